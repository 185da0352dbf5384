/*
 * Reference wrapper around a float, so a float value can be null or stored where objects are
 * expected. Equals compares the wrapped values. parseFloat always uses "." as the decimal
 * separator, so "1.5" gives 1.5 under any culture.
 */
using System;

namespace com.garnorex.ellicia
{
	/** ja
	 * オブジェクト型のfloat
	 *
	 * null入れたりできる
	 * 値型なので参照型と一緒に扱えるようにする
	 */
	/** en
	 * Float type object
	 *
	 * null can be inserted.
	 * It is a value type, so that it can be treated with a reference type.
	 */
	public class Float
	{
		private float value;

		public static bool operator !=(float a, global::com.garnorex.ellicia.Float b)
		{
			return !(a == b.value);
		}

		public static bool operator ==(float a, global::com.garnorex.ellicia.Float b)
		{
			return a == b.value;
		}

		public override bool Equals(object obj){
			Float a = obj as Float;
			if (a == null) {
				return false;
			}
	
			return a.value == this.value;
		}

		public override int GetHashCode ()
		{
			return 0;
		}


		public Float(System.Single i)
		{
			this.value = i;
		}

		public System.Single floatValue()
		{
			return this.value;
		}

		public static float parseFloat(System.String str)
		{
			System.Globalization.NumberFormatInfo format = new System.Globalization.NumberFormatInfo();
			format.NumberDecimalSeparator = ".";
			return float.Parse(str, format);
		}

		public static int parseInt (System.String str, int i)
		{
			// The second argument is the number base; for example, ("ff", 16) gives 255.
			return System.Convert.ToInt32(str, i);
		}

		public override string ToString ()
		{
			return this.value.ToString();
		}
	}
}
