/*
 * flush hands the bytes written so far to the connection as its POST body.
 */
using java.io;

namespace com.tordetra.io
{
	public class HttpOutputStream : OutputStream
	{
		private HttpConnection m_con;

		public HttpOutputStream(HttpConnection con)
		{
			m_con = con;
		}

		public override void flush ()
		{
			m_con.SetFlushBuffer(m_memory.ToArray());
		}
	}
}
