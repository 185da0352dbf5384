/*
 * Performs one blocking HTTP request and buffers the whole response body in memory. The caller
 * sets the URL, method and content type, writes a POST body through openOutputStream and flushes
 * it so SetFlushBuffer stores the bytes, then calls connect. Afterwards getLength and
 * openInputStream read from that buffered copy. Any exception inside connect is traced and
 * swallowed, so the buffer can be left unset.
 */
using com.garnorex.ellicia;
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
namespace com.tordetra.io
{
	public class HttpConnection
	{
		/// <summary>
		/// These are the values setRequestMethod expects; with any other value no request is sent,
		/// and the null stream fails inside the try.
		/// </summary>
		public const int POST = 0;
		public const int GET = 1;
		private string m_url;
		private int m_type;
		private string m_propaty;
		private string m_contentType;
		private Stream m_stream;
		private byte[] m_buf;
		private byte[] m_flushBuffer;

		public void connect()
		{
			try
			{
				var request = (HttpWebRequest)WebRequest.Create(m_url);
				request.Timeout = 15000;
				switch (m_type)
				{
				case POST:
					request.Method = "POST";
					request.ContentType = m_contentType;
					// Needs SetFlushBuffer to have run first; a null body throws here, and the
					// catch below logs it.
					request.ContentLength = m_flushBuffer.Length;
					request.GetRequestStream().Write(m_flushBuffer, 0, m_flushBuffer.Length);
					request.GetRequestStream().Close();
					var resp = request.GetResponse();
					m_stream = resp.GetResponseStream();
					break;
				case GET:
					request.Method = "GET";
					var response = request.GetResponse();
					m_stream = response.GetResponseStream();
					break;
				}
				getStreamBuf(m_stream);
			}
			catch (System.Exception e)
			{
				Tools.trace("exception in tordetra.cs:HttpConnection:connect()");
				ExMethod.printStackTrace(e);
				Tools.trace("m_url " + m_url);
			}
			Tools.trace("connect():end");
		}

		public void close()
		{
			if (m_stream != null)
			{
				m_stream.Close();
			}
		}

		public void setURL(string url)
		{
			m_url = url;
		}

		public void setRequestMethod(int type)
		{
			m_type = type;
		}

		public void setRequestProperty(string propaty, string contentType)
		{
			m_propaty = propaty;
			m_contentType = contentType;
		}

		public java.io.OutputStream openOutputStream()
		{
			return new HttpOutputStream(this);
		}

		public java.io.DataInputStream openDataInputStream()
		{
			return new java.io.DataInputStream(openInputStream());
		}

		/// <summary>
		/// Throws if connect never filled m_buf.
		/// </summary>
		public int getLength()
		{
			return m_buf.Length;
		}

		public java.io.InputStream openInputStream()
		{
			var inputStream = new java.io.InputStream(m_buf);
			return inputStream;
		}

		public void SetFlushBuffer(byte[] buffer)
		{
			m_flushBuffer = buffer;
		}

		/// <summary>
		/// Reads the stream to its end into m_buf and disposes the stream, so the response stream
		/// is closed once this returns.
		/// </summary>
		private void getStreamBuf(Stream stream) 
		{
			using (Stream input = stream) {
				using (MemoryStream memoryStream = new MemoryStream()) {
					input.CopyTo(memoryStream);
					m_buf = memoryStream.ToArray();
				}
			}
		}
	}
}
