/*
 * Reads a whole resource into a signed byte array, returning null on any read or close failure,
 * and masks integers down to their low 8 or 16 bits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.garnorex.ellicia.media;
using Dictionary = System.Collections.Hashtable;

namespace com.garnorex.ellicia.util
{
    public abstract class ByteUtil
    {
        /// <summary>
        /// Any exception, whether in the read or in the final close, makes the result null rather
        /// than partial bytes, so callers need only a null check.
        /// </summary>
        public static sbyte[] loadBytes(string path)
        {
            java.io.InputStream input = null;
            sbyte[] numArray1 = null;
            try
            {
                input = LocalResourceManager.load(path);
                // The buffer size relies on available() reporting the whole stream.
                numArray1 = new sbyte[input.available()];
                // A single read call is relied on to fill the whole buffer; the count it returns
                // is not checked.
                input.read(ref numArray1);
                input.close();
                // Clearing the reference after a successful close keeps the finally block from
                // closing the stream a second time.
                input = null;
            }
            catch (Exception ex)
            {
                ExMethod.printStackTrace(ex);
                numArray1 = null;
            }
            finally
            {
                try
                {
                    if (input != null)
                        input.close();
                }
                catch (Exception ex)
                {
                    ExMethod.printStackTrace(ex);
                    // A close that fails here throws away bytes that were already read, so the
                    // method still returns null.
                    numArray1 = null;
                }
                input = null;
                // Collection is requested after every load, whether or not it succeeded.
                Tools_common.SystemGCCollect();
            }
            return numArray1;
        }

        /// <summary>
        /// Keeps only the low 8 bits, e.g. 300 becomes 44.
        /// </summary>
        public static int intTo1Byte(int value)
        {
            return value & byte.MaxValue;
        }

        /// <summary>
        /// Keeps only the low 16 bits, e.g. 70000 becomes 4464.
        /// </summary>
        public static int intTo2Byte(int value)
        {
            return value & ushort.MaxValue;
        }
    }
}
