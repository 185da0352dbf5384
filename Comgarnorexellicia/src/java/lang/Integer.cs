// Most callers name Integer without importing java.lang, as Java code does.
global using Integer = java.lang.Integer;

namespace java.lang
{
	/// <summary>
	/// A boxed int. Two Integers holding the same value are Equals and hash alike, so either one
	/// finds a Hashtable entry. An Integer converts to int wherever an int is expected.
	/// </summary>
	public class Integer
	{
		public const int MaxValue = int.MaxValue;

		private int value;

		public Integer(int value)
		{
			this.value = value;
		}

		public int intValue()
		{
			return this.value;
		}

		/// <summary>
		/// A null Integer throws NullReferenceException here, as unboxing null does in Java.
		/// </summary>
		public static implicit operator int(Integer i)
		{
			return i.value;
		}

		public override bool Equals(object obj)
		{
			Integer a = obj as Integer;
			if (a == null)
			{
				return false;
			}
			return a.value == this.value;
		}

		public override int GetHashCode()
		{
			return this.value;
		}

		public override string ToString()
		{
			return this.value.ToString();
		}

		public static int parseInt(string s)
		{
			return parseInt(s, 10);
		}

		/// <summary>
		/// Parses as Java does: an optional '+' or '-', then at least one digit of the radix and
		/// nothing else. Spaces, a "0x" prefix and values outside the int range throw
		/// FormatException, so " 12", "0x1F" and "80000000" (radix 16) are refused, while "-ff"
		/// (radix 16) gives -255. Fullwidth digits count as digits, as in Java.
		/// </summary>
		public static int parseInt(string s, int radix)
		{
			if (s == null)
				throw new System.FormatException("Cannot parse null string");
			if (radix < 2 || radix > 36)
				throw new System.FormatException("radix " + radix + " out of range");

			int i = 0;
			bool negative = false;
			if (s.Length > 0 && (s[0] == '-' || s[0] == '+'))
			{
				negative = s[0] == '-';
				i = 1;
			}
			if (i >= s.Length)
				throw forInputString(s, radix);

			// The sum is checked against the int range after each digit; a negative number may
			// reach 2147483648.
			long result = 0;
			long limit = negative ? -(long)int.MinValue : int.MaxValue;
			for (; i < s.Length; i++)
			{
				int d = digit(s[i], radix);
				if (d < 0)
					throw forInputString(s, radix);
				result = result * radix + d;
				if (result > limit)
					throw forInputString(s, radix);
			}
			return (int)(negative ? -result : result);
		}

		// The value of c as a digit of radix, or -1, following Java's Character.digit.
		private static int digit(char c, int radix)
		{
			int d = -1;
			if (char.IsDigit(c))
				d = System.Globalization.CharUnicodeInfo.GetDecimalDigitValue(c);
			else if (c >= 'A' && c <= 'Z')
				d = c - 'A' + 10;
			else if (c >= 'a' && c <= 'z')
				d = c - 'a' + 10;
			else if (c >= '\uFF21' && c <= '\uFF3A')
				d = c - '\uFF21' + 10;
			else if (c >= '\uFF41' && c <= '\uFF5A')
				d = c - '\uFF41' + 10;
			return d < radix ? d : -1;
		}

		private static System.FormatException forInputString(string s, int radix)
		{
			return new System.FormatException("For input string: \"" + s + "\"" + (radix == 10 ? "" : " under radix " + radix));
		}
	}
} // namespace java.lang
