/*
 * Extension methods that give C# collections and strings the Java-style names used elsewhere in
 * the code. Each one forwards to the matching .NET member, with a few changes in edge cases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace com.garnorex.ellicia
{
    /**
     * javaの配列用機能を追加する拡張クラス
     *
     * javaはC#の拡張メソッドが使えないのでこうしてる。.
     * 
     * メソッドの使い方はget,elementAtを参照
     */

    public static class ExMethod
    {

        public static T get<T>(this IList<T> a, int index)
        {
            return a[index];
        }

        public static T elementAt<T>(this IList<T> a, int index)
        {
            return a[index];
        }

        /**ja java.util.Hashtableの疑似メソッド*/
        /**en Pseudo method of java.util.Hashtable*/
        public static T2 get<T1, T2>(this IDictionary<T1, T2> a, T1 key)
        {
            // A missing key gives the type's default, null or 0, instead of throwing.
            return a.ContainsKey(key) ? a[key] : default(T2);
        }

        /**ja java.lang.Stringの疑似メソッド*/
        /**en Pseudo method of java.lang.String*/
        public static char charAt(this string a, int index)
        {
            return a[index];
        }

        public static string concat(this string a, string b)
        {
            return a + b;
        }

        public static bool Eequals(this string a, string b)
        {
            return a == b;
        }

        public static string[] Split(this string a, string b, int num)
        {
            // Splits on any single character of b, not on b as a whole, into at most num parts.
            // For example, "a,b;c" with ",;" and 2 gives "a" and "b;c".
            return a.Split(b.ToCharArray(), num);
        }

        /**ja java用サブストリング*/
        /**en Substring substring java*/
        public static string substring(this String a, int start, int end)
        {
            // Takes an end index rather than a length, and an end before start yields "". For
            // example, ("hello", 1, 3) gives "el". An out-of-range start still throws.
            int len = Math.Max(end - start, 0);
            return a.Substring(start, len);
        }

        /**ja java用サブストリング*/
        /**en Substring substring java*/
        public static string substring(this String a, int start)
        {
            // A start past the end gives "" instead of throwing.
            try
            {
                return a.Substring(start);
            }
            catch (Exception e)
			{
                return "";
            }
        }

        /**ja java用よくわからないCharset関数*/
        /**en For some reason, I do not know the java Charset function*/
        public static SByte[] getBytes(this String a)
        {
            // The UTF-8 bytes are viewed as signed, so values above 127 read as negative; for
            // example, 200 reads as -56.
            Byte[] bytes = Encoding.UTF8.GetBytes(a);
            return (SByte[])(Object)bytes;
        }

        /**ja java用のstartsWith関数*/
        /**en StartsWith called for java*/
        public static bool startsWith(this string a, string b)
        {
            return a.StartsWith(b);
        }

        /**ja java用のindexOf関数*/
		/**en It is called IndexOf for java*/
        public static int indexOf(this string a, string b)
        {
            return a.IndexOf(b);
        }

        /**ja java,cs共通の例外トレース関数*/
        /**en Exception trace function of java, cs common*/
        public static void printStackTrace(this Exception e)
        {
            Tools.trace("### printStackTrace ###");
            Tools.trace(e.Message);
            Tools.trace(e.StackTrace);
        }
    }
}
