namespace java.io
{
	/// <summary>
	/// Writes what DataInputStream reads: big-endian numbers, and strings as a two-byte length
	/// followed by modified UTF-8.
	/// </summary>
	public class DataOutputStream
	{
		private OutputStream m_stream;

		public DataOutputStream(OutputStream stream) { m_stream = stream; }

		/// <summary>
		/// The stream the bytes are written to.
		/// </summary>
		protected OutputStream Out { get { return m_stream; } }

		public virtual void write(int b) { m_stream.write(b); }
		public virtual void write(sbyte[] data) { m_stream.write(data); }
		public virtual void writeByte(int v) { m_stream.write(v); }

		public virtual void writeShort(int v)
		{
			// 258 writes 01 02; only the low 16 bits are kept.
			m_stream.write(v >> 8);
			m_stream.write(v);
		}

		public virtual void writeInt(int v)
		{
			// 258 writes 00 00 01 02.
			m_stream.write(v >> 24);
			m_stream.write(v >> 16);
			m_stream.write(v >> 8);
			m_stream.write(v);
		}

		public virtual void writeFloat(float v)
		{
			writeInt(System.BitConverter.SingleToInt32Bits(v));
		}

		public virtual void writeUTF(string str)
		{
			// Modified UTF-8: U+0001 to U+007F take one byte, U+0000 and U+0080 to U+07FF two, the
			// rest three, and a surrogate pair is written as two three-byte halves. "aあ" writes
			// 00 04 61 E3 81 82.
			int length = 0;
			for (int i = 0; i < str.Length; i++)
			{
				char c = str[i];
				if (c >= 0x0001 && c <= 0x007F) length += 1;
				else if (c > 0x07FF) length += 3;
				else length += 2;
			}
			if (length > 0xFFFF)
				throw new System.IO.IOException("encoded string too long: " + length + " bytes");

			writeShort(length);
			for (int i = 0; i < str.Length; i++)
			{
				char c = str[i];
				if (c >= 0x0001 && c <= 0x007F)
				{
					m_stream.write(c);
				}
				else if (c > 0x07FF)
				{
					m_stream.write(0xE0 | ((c >> 12) & 0x0F));
					m_stream.write(0x80 | ((c >> 6) & 0x3F));
					m_stream.write(0x80 | (c & 0x3F));
				}
				else
				{
					m_stream.write(0xC0 | ((c >> 6) & 0x1F));
					m_stream.write(0x80 | (c & 0x3F));
				}
			}
		}

		public virtual void flush() { m_stream.flush(); }
		/// <summary>
		/// Closes the stream without flushing it first; callers flush before they close.
		/// </summary>
		public virtual void close() { m_stream.close(); }
	}
} // namespace java.io
