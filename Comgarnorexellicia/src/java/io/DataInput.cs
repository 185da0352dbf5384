/*
 * Base reader whose readInt returns 0 unless a subclass such as DataInputStream overrides it.
 */
namespace java.io
{
	public class DataInput
	{
		public DataInput() {}
		public virtual int readInt() { return 0; }
	};
} // namespace java.io
