/*
 * Runs request/reply exchanges over one TCP connection whose replies begin with a 4-byte length.
 * Writes to the openDataOutputStream stream collect in memory until flush, which calls Send to
 * write them and read the reply into a shared 100000-byte buffer. The openDataInputStream stream
 * then reads that buffer, so flush must come before any read. Each Send overwrites the previous
 * reply.
 */
using com.garnorex.ellicia;
using System;
using System.Net.Sockets;
namespace com.tordetra.io
{
	public class SocketConnection
	{
		private string m_url;
		private TcpClient m_tcp;
		private byte[] m_buf;
		private int m_bufSize;

		public SocketConnection()
		{
			m_tcp = new TcpClient();
			m_tcp.NoDelay = true;
			m_buf = new byte[100000];
		}

		public void connect()
		{
			var index = m_url.LastIndexOf(':');
			var ip = m_url.Substring(0, index);
			var port = m_url.Substring(index+1);
			var host = ip.Replace ("socket://", "");
			m_tcp.Connect(host, int.Parse(port));
		}

		public void close()
		{
			m_tcp.Close();
			m_tcp = null;
		}

		public void openRemotePort()
		{
		
		}

		public java.io.DataOutputStream openDataOutputStream()
		{
			return new TcpDataOutputStream (this);
		}

		public java.io.DataInputStream openDataInputStream()
		{
			return new TcpDataInputStream(this);
		}

		public void setURL(string url)
		{
			m_url = url;
		}

		public void Send(byte[] buf)
		{
			NetworkStream stream = m_tcp.GetStream();
			stream.Write(buf, 0, buf.Length);
			// size holds the big-endian length from the first 4 bytes; header 0,0,1,2 announces
			// 258, so reading stops at 262 bytes, or earlier if the buffer fills or a read returns
			// 0.
			int size = 0;
			bool first = true;
			m_bufSize = 0;
			int readSize;
			do{
				int room = m_buf.Length - m_bufSize;
				if (room <= 0) {
					break;
				}
				// Each read takes at most 1000 bytes and never more than the space left.
				readSize = stream.Read(m_buf, m_bufSize, Math.Min(1000, room));
				m_bufSize += readSize;
				if (first && m_bufSize >= 4) {
					first = false;
					for (int i = 0; i < 4; i++) {
						size += m_buf [i] << 8 * (3 - i);
					}
				}
			}while(readSize > 0 && m_bufSize < size+4);
		}

		public int getRecvSize()
		{
			return m_bufSize;
		}

		public byte[] getBuf()
		{
			return m_buf;
		}
	}

	public class TcpDataOutputStream : java.io.DataOutputStream
	{
		private SocketConnection m_con;

		public TcpDataOutputStream(SocketConnection con) : base(new java.io.ByteArrayOutputStream())
		{
			m_con = con;
		}

		public override void flush ()
		{
			m_con.Send(Out.getMemory().ToArray());
		}
	}

	public class TcpDataInputStream : java.io.DataInputStream
	{
		private SocketConnection m_con;

		public TcpDataInputStream (SocketConnection con)
		{
			m_con = con;
		}

		public override int readInt ()
		{	
			// Reports the payload length, the received count minus the 4 header bytes, without
			// consuming anything.
			return Math.Max(m_con.getRecvSize()-4,0);
		}

		public override int read (ref sbyte[] buf)
		{
			byte[] bbuf = m_con.getBuf();
			int size = Math.Max(m_con.getRecvSize()-4,0);
			if (buf == null) {
				size = 0;
			} else if (size > buf.Length) {
				size = buf.Length;
			}
			// Copies the payload from offset 4, cut to buf's length; a null buf yields 0.
			for (int i = 0; i < size; i++) {
				buf [i] = (sbyte)bbuf [i+4];
			}
			return size;
		}
	}
}
