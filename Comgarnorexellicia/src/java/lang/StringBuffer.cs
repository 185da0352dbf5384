using System.Text;

namespace java.lang
{
	//Provides a mutable string of characters
	public class StringBuffer
	{
		private StringBuilder m_buffer;

		//Returns the current length
		public int Length { get { return m_buffer.Length; } }

		//Constructors---------------------------------------------------------

		//Creates a new StringBuffer object with initial capacity of 16 chars,
		//and whose value is an empty string.
		public StringBuffer()
		{
			m_buffer = new StringBuilder();
		}

		//Creates a new StringBuffer object with given string.
		public StringBuffer(string str)
		{
			// A null string gives an empty buffer.
			m_buffer = new StringBuilder(str);
		}
		//---------------------------------------------------------------------

		//Inserts a character
		//@param i The index position at which the character is to be inserted
		//@param c The character to be inserted
		public void insert(int i, char c)
		{
			// i must be between 0 and Length, or StringBuilder throws ArgumentOutOfRangeException.
			m_buffer.Insert(i, c);
		}

		//Appends a string representation of an integer to this StringBuffer.
		//The integer is converted to a string by the sting conversion method.
		//@param i An integer
		public void append(int i)
		{
			m_buffer.Append(i);
		}

		//Appends a string representation of a float to this StringBuffer.
		//The float is converted to a string by the sting conversion method.
		//@param f A float
		public void append(float f)
		{
			// Formatting follows the current culture, so the decimal separator can differ between
			// devices.
			m_buffer.Append(f);
		}

		//Appends a string to this StringBuffer.
		//@param s A string
		public void append(string s)
		{
			// A null string appends nothing.
			m_buffer.Append(s);
		}

		//Returns the current buffer as a string
		//@return The current buffer as a string
		public override string ToString()
		{
			string str = m_buffer.ToString();
			return str;
		}
	}

} // namespace java.lang
