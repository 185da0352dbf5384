// Stands in for Mono.Android's Java.Net (URL, HttpURLConnection doing real HTTP through .NET, URLEncoder/URLDecoder).
using System;
using System.IO;
using System.Net.Http;

namespace Java.Net
{
	public class MalformedURLException : Java.IO.IOException
	{
		public MalformedURLException(string message) : base(message)
		{
		}
	}

	public class URL : Java.Lang.Object
	{
		readonly System.Uri uri;

		public URL(string spec)
		{
			if (!System.Uri.TryCreate(spec, UriKind.Absolute, out uri))
			{
				throw new MalformedURLException(spec);
			}
		}

		public URLConnection OpenConnection()
		{
			// Only http and https get a connection here; Java's URL also opens file, jar and other
			// protocols it has a handler for.
			if (uri.Scheme != "http" && uri.Scheme != "https")
			{
				throw new Java.IO.IOException("unsupported protocol: " + uri.Scheme);
			}
			return new HttpURLConnection(uri);
		}

		public override string ToString()
		{
			return uri.ToString();
		}
	}

	public abstract class URLConnection : Java.Lang.Object
	{
		protected readonly System.Uri uri;

		protected URLConnection(System.Uri uri)
		{
			this.uri = uri;
		}

		public bool DoOutput { get; set; }

		public abstract Stream OutputStream { get; }

		public abstract Stream InputStream { get; }
	}

	/// <summary>
	/// Collects what is written to OutputStream and sends the request when InputStream is first read,
	/// as Java's HttpURLConnection does (POST when DoOutput, else RequestMethod).
	/// </summary>
	public class HttpURLConnection : URLConnection
	{
		/// <summary>
		/// Requests time out after 30 seconds here; Java's HttpURLConnection has no connect or read
		/// timeout unless one is set.
		/// </summary>
		static readonly HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(30) };

		MemoryStream body;
		HttpResponseMessage response;
		Stream responseStream;
		string requestMethod;

		internal HttpURLConnection(System.Uri uri) : base(uri)
		{
		}

		public string RequestMethod
		{
			get { return requestMethod ?? (DoOutput ? "POST" : "GET"); }
			set { requestMethod = value; }
		}

		public bool DoInput { get; set; } = true;

		public override Stream OutputStream
		{
			get
			{
				if (body == null)
				{
					body = new MemoryStream();
				}
				return body;
			}
		}

		public override Stream InputStream
		{
			get
			{
				if (responseStream == null)
				{
					try
					{
						HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(RequestMethod), uri);
						if (body != null)
						{
							request.Content = new ByteArrayContent(body.ToArray());
							request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
						}
						response = client.Send(request);
						// Every status of 400 or more gives a plain IOException here, while Java's
						// HttpURLConnection throws FileNotFoundException, an IOException subclass,
						// for 404.
						if ((int)response.StatusCode >= 400)
						{
							throw new Java.IO.IOException("Server returned HTTP response code: " + (int)response.StatusCode + " for URL: " + uri);
						}
						responseStream = response.Content.ReadAsStream();
					}
					catch (Java.IO.IOException)
					{
						throw;
					}
					catch (System.Exception e)
					{
						throw new Java.IO.IOException(e.Message, e);
					}
				}
				return responseStream;
			}
		}

		public void Disconnect()
		{
			if (response != null)
			{
				response.Dispose();
			}
		}
	}

	public static class URLEncoder
	{
		/// <summary>application/x-www-form-urlencoded, spaces as '+', as java.net.URLEncoder.</summary>
		public static string Encode(string s, string enc)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// An unknown encoding name makes Encoding.GetEncoding throw ArgumentException, where
			// java.net.URLEncoder throws UnsupportedEncodingException.
			foreach (byte b in System.Text.Encoding.GetEncoding(enc).GetBytes(s))
			{
				char c = (char)b;
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '.' || c == '-' || c == '*' || c == '_')
				{
					sb.Append(c);
				}
				else if (c == ' ')
				{
					sb.Append('+');
				}
				else
				{
					sb.Append('%').Append(b.ToString("X2"));
				}
			}
			return sb.ToString();
		}
	}

	public static class URLDecoder
	{
		public static string Decode(string s, string enc)
		{
			// HttpUtility.UrlDecode leaves a malformed %-escape as it is, where
			// java.net.URLDecoder throws IllegalArgumentException; an unknown encoding name throws
			// ArgumentException, not UnsupportedEncodingException.
			return System.Web.HttpUtility.UrlDecode(s, System.Text.Encoding.GetEncoding(enc));
		}
	}
}
