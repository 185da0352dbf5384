/*
 * Forwards every read to one wrapped InputStream, so reads advance that stream's index and use its
 * big-endian formats.
 */
namespace java.io
{
	public class DataInputStream : DataInput
	{
		private InputStream m_stream;

		/// <summary>
		/// Leaves the stream null: close then does nothing, but every other call throws
		/// NullReferenceException.
		/// </summary>
		public DataInputStream() { }
		public DataInputStream(InputStream stream) { m_stream = stream; }

		public int getIndex() { return m_stream.getIndex(); }

		public override int readInt() { return m_stream.readInt(); }
		/// <summary>
		/// Hands back the wrapped stream's whole buffer through buf.
		/// </summary>
		public virtual int read(ref sbyte[] buf) { return m_stream.read(ref buf); }
		public virtual string readUTF() { return m_stream.readUTF(); }
		public virtual sbyte readByte() { return m_stream.readByte(); }
		public virtual short readShort() { return m_stream.readShort(); }
		public virtual float readFloat() { return m_stream.readFloat(); }
		public virtual long readLong() { return m_stream.readLong(); }
		public virtual ushort readUnsignedShort() { return m_stream.readUnsignedShort(); }
		public virtual int readUnsignedByte() { return m_stream.readUnsignedByte(); }
		public virtual void close() { if (m_stream != null) m_stream.close(); }
	}
} // namespace java.io
