using System.IO;

namespace java.io
{
	/// <summary>
	/// Writes collect in m_memory. The base flush and close do nothing, so a subclass decides
	/// where the collected bytes go (HttpOutputStream hands them to its connection on flush).
	/// </summary>
	public class OutputStream
	{
		protected MemoryStream m_memory = new MemoryStream();

		// Default constructor
		public OutputStream() { }

		public MemoryStream getMemory() { return m_memory; }

		public virtual void write(int b)
		{
			// Only the low 8 bits are kept, so 0x1FF writes FF.
			m_memory.WriteByte((byte)b);
		}

		public virtual void write(sbyte[] data)
		{
			for (int i = 0; i < data.Length; i++) m_memory.WriteByte((byte)data[i]);
		}

		public virtual void flush() { }
		public virtual void close() { }
	}

	public class ByteArrayOutputStream : OutputStream
	{
		public ByteArrayOutputStream() { }

		/// <summary>
		/// Returns a copy of everything written so far.
		/// </summary>
		public sbyte[] toByteArray()
		{
			byte[] data = m_memory.ToArray();
			sbyte[] copy = new sbyte[data.Length];
			System.Buffer.BlockCopy(data, 0, copy, 0, data.Length);
			return copy;
		}
	}
} // namespace java.io
