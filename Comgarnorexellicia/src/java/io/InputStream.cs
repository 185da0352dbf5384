/*
 * Reads big-endian values from a byte array held fully in memory, moving one index forward as it
 * goes. The array comes from the caller or is filled up front from a BinaryReader.
 * ByteArrayInputStream accepts sbyte or byte data, and DataInputStream forwards its calls to these
 * methods.
 */
using System.IO;
using com.garnorex.ellicia;

namespace java.io
{
	/// <summary>
	/// Reads other than read() move m_index with no bounds check, so reading past the buffer
	/// throws IndexOutOfRangeException.
	/// </summary>
	public class InputStream
	{
		protected BinaryReader m_binary;
		protected int m_length;
		protected byte[] m_buff;
		private int m_index;

		// Default constructor
		public InputStream() { }

		public int getIndex() { return m_index; }

		public InputStream(byte[] buf)
		{
			m_buff = buf;
			m_length = buf.Length;
		}

		// Constructor
		public InputStream(BinaryReader binary, int length)
		{
			m_binary = binary;
			m_length = length;
			// The whole stream is read during construction, so later reads never touch the
			// BinaryReader.
			InitBuffer();
		}
		// Initialize the buffer;
		protected int InitBuffer()
		{
			// Allocate memory
			m_buff = new byte[m_length];

			// Read the streaming file
			int read = 0;
			do
			{
				// Waits 100 ms before each chunk, including the first.
				System.Threading.Thread.Sleep(100);
				int size = m_binary.Read(m_buff, read, m_length - read);

				// If data ends early, the rest of m_buff stays zero while m_length keeps the
				// requested size.
				if (size == 0)
					break; // EOF

				read += size;
			} while (read < m_length);
			return read;
		}
		public virtual void close() { }
		public virtual int read()
		{
			// The result is 0 to 255, or -1 at the end of the data.
			if (m_index >= m_length)
				return -1;
			sbyte wk = readByte();
			// readByte yields a signed value; masking turns byte 0xFF (-1) into 255.
			return wk & 0xFF;
		}

		public virtual int read(ref sbyte[] data)
		{
			// data becomes the same array as m_buff viewed as signed bytes; m_index does not move.
			data = (object)m_buff as sbyte[];
			return data.Length;
		}

		public virtual int read(ref sbyte[] data, int offset, int size)
		{
			for (int i = 0; i < size; ++i) data[i + offset] = (sbyte)m_buff[m_index++];
			return size;
		}

		public virtual void skip(int num) { m_index += num; }
		/// <summary>
		/// Returns the total length, not the bytes left after m_index.
		/// </summary>
		public virtual int available() { return m_length; }
		public virtual byte[] readBytes()
		{
			return m_buff;
		}

		public virtual string readUTF()
		{
			// A two-byte big-endian length precedes the UTF-8 bytes: 00 03 61 62 63 gives "abc"
			// and moves m_index by 5.
			int length = (m_buff[m_index] << 8 | m_buff[m_index + 1]);
			m_index += 2;

			if (length == 0)
				return "";

			string str = System.Text.Encoding.UTF8.GetString(m_buff, m_index, length);
			m_index += length;

			return str;
		}
		public virtual int readInt()
		{
			// Big-endian: bytes 00 00 01 02 give 258.
			int value = ((m_buff[m_index] << 24) | (m_buff[m_index + 1] << 16) | (m_buff[m_index + 2] << 8) | (m_buff[m_index + 3]));
			m_index += 4;
			return value;
		}
		public virtual sbyte readByte()
		{
			return (sbyte)m_buff[m_index++];
		}
		public virtual short readShort()
		{
			int value = (short)(m_buff[m_index] << 8 | m_buff[m_index + 1]);
			m_index += 2;
			return (short)value;
		}
		public virtual float readFloat()
		{
			byte[] wkByte = new byte[4];
			for (int i = 0; i < 4; i++)
			{
				// Bytes are reversed because BitConverter uses host byte order, so a big-endian
				// value decodes correctly on a little-endian host.
				wkByte[3 - i] = m_buff[m_index++];
			}

			float wkf = System.BitConverter.ToSingle(wkByte, 0);
			return wkf;
		}

		public virtual long readLong()
		{
			byte[] wkByte = new byte[8];
			for (int i = 0; i < 8; i++)
			{
				wkByte[7 - i] = m_buff[m_index++];
			}

			long wkLong = System.BitConverter.ToInt64(wkByte, 0);
			return wkLong;
		}

		public virtual ushort readUnsignedShort()
		{
			int value = (ushort)(m_buff[m_index] << 8 | m_buff[m_index + 1]);
			m_index += 2;
			return (ushort)value;
		}

		public virtual int readUnsignedByte()
		{
			int value = m_buff[m_index++];
			return value;
		}

		public int getLength() { return m_length; }
		public int getCurrentIndex() { return m_index; }
	}

	public class ByteArrayInputStream : InputStream
	{
		public ByteArrayInputStream(sbyte[] data)
		{
			m_length = data.Length;
			// Copies the signed data into a new array; the byte[] overload keeps the caller's
			// array.
			m_buff = new byte[m_length];
			for (int i = 0; i < m_length; i++)
				m_buff[i] = (byte)data[i];
		}
		public ByteArrayInputStream(byte[] data)
		{
			m_length = data.Length;
			m_buff = data;
		}
	}
} // namespace java.io
