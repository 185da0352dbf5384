/*
 * DataOutputStream that writes into an in-memory buffer; toByteArray returns everything written so
 * far.
 */
using java.io;
namespace com.garnorex.ellicia.media
{
	public class ByteDataOutputStream : DataOutputStream
	{
		public ByteDataOutputStream() : base(new ByteArrayOutputStream())
		{
		}

		public sbyte[] toByteArray()
		{
			return ((ByteArrayOutputStream)(object)this.Out).toByteArray();
		}
	}
}
