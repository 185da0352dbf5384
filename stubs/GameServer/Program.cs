// Stands in for the game's servers on 127.0.0.1: HTTP (resources under /res/, web APIs under /api/ and /registerMac, the game protocol at /game) and TCP (the in-field game protocol).
//
//   dotnet run --project stubs/GameServer [--http PORT] [--tcp PORT]
//   env GAMESERVER_HTTP_PORT, GAMESERVER_TCP_PORT; defaults 18080 and 18081 (as Assets/res/config/network.txt says).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public const int DEFAULT_HTTP_PORT = 18080;
		public const int DEFAULT_TCP_PORT = 18081;

		static World world;
		static Addresses addr;
		static Resources resources;
		static WebApi webApi;

		public static int Main(string[] args)
		{
			addr = new Addresses();
			addr.HttpPort = Port(args, "--http", "GAMESERVER_HTTP_PORT", DEFAULT_HTTP_PORT);
			addr.TcpPort = Port(args, "--tcp", "GAMESERVER_TCP_PORT", DEFAULT_TCP_PORT);
			world = new World();
			world.ServerAddresses = addr;
			resources = new Resources(world, addr);
			webApi = new WebApi(world, addr);

			HttpListener http = new HttpListener();
			http.Prefixes.Add(addr.Http + "/");
			http.Start();
			TcpListener tcp = new TcpListener(IPAddress.Loopback, addr.TcpPort);
			tcp.Start();
			Log.Line("game server stand-in: HTTP " + addr.Http + "/ (resources " + addr.ResourceServer + ", game " + addr.GameServer + "), TCP " + addr.TcpGameServer);

			Thread tcpThread = new Thread(() => AcceptTcp(tcp));
			tcpThread.IsBackground = true;
			tcpThread.Start();
			while (true)
			{
				HttpListenerContext ctx = http.GetContext();
				ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
			}
		}

		static int Port(string[] args, string flag, string env, int fallback)
		{
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == flag)
				{
					return int.Parse(args[i + 1]);
				}
			}
			string v = Environment.GetEnvironmentVariable(env);
			return string.IsNullOrEmpty(v) ? fallback : int.Parse(v);
		}

		static void Serve(HttpListenerContext ctx)
		{
			HttpListenerRequest req = ctx.Request;
			string path = req.Url.AbsolutePath;
			int status = 200;
			byte[] body = null;
			string type = "application/octet-stream";
			try
			{
				byte[] posted = ReadAll(req.InputStream);
				if (path == "/game")
				{
					body = GameProtocol.Handle(world, posted, "HTTP");
				}
				else if (path.StartsWith("/res/", StringComparison.Ordinal))
				{
					body = resources.Get(Uri.UnescapeDataString(path.Substring(5)));
				}
				else
				{
					string name = path.StartsWith("/api/", StringComparison.Ordinal) ? path.Substring(5) : path.TrimStart('/');
					string form = req.HttpMethod == "POST" ? Encoding.UTF8.GetString(posted) : req.Url.Query;
					string json = webApi.Answer(name, WebApi.ParseForm(form));
					if (json != null)
					{
						body = Encoding.UTF8.GetBytes(json);
						type = "application/json; charset=utf-8";
						Log.Line("HTTP " + req.HttpMethod + " " + path + " " + Mask(form) + " -> " + json);
					}
				}
				if (body == null)
				{
					status = 404;
					body = Encoding.UTF8.GetBytes("not found: " + path);
					type = "text/plain";
				}
			}
			catch (Exception e)
			{
				status = 500;
				body = Encoding.UTF8.GetBytes(e.ToString());
				type = "text/plain";
				Log.Line("HTTP " + req.HttpMethod + " " + path + " failed: " + e);
			}
			if (path.StartsWith("/res/", StringComparison.Ordinal) || status != 200)
			{
				Log.Line("HTTP " + req.HttpMethod + " " + path + " -> " + status + ", " + body.Length + " bytes");
			}
			try
			{
				ctx.Response.StatusCode = status;
				ctx.Response.ContentType = type;
				ctx.Response.ContentLength64 = body.Length;
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.OutputStream.Close();
			}
			catch (Exception e)
			{
				Log.Line("HTTP reply to " + path + " failed: " + e.Message);
			}
		}

		static string Mask(string form)
		{
			return form == null ? "" : form.Replace("\r", "").Replace("\n", "");
		}

		/// <summary>TCP: each request is int32 length (big-endian) + body; each reply the same, on one kept connection.</summary>
		static void AcceptTcp(TcpListener tcp)
		{
			while (true)
			{
				TcpClient client = tcp.AcceptTcpClient();
				client.NoDelay = true;
				Thread t = new Thread(() => ServeTcp(client));
				t.IsBackground = true;
				t.Start();
			}
		}

		static void ServeTcp(TcpClient client)
		{
			string who = client.Client.RemoteEndPoint.ToString();
			Log.Line("TCP " + who + " connected");
			try
			{
				using (client)
				using (NetworkStream s = client.GetStream())
				{
					byte[] head = new byte[4];
					while (ReadFully(s, head))
					{
						int len = head[0] << 24 | head[1] << 16 | head[2] << 8 | head[3];
						byte[] body = new byte[len];
						if (!ReadFully(s, body))
						{
							break;
						}
						byte[] reply = GameProtocol.Handle(world, body, "TCP");
						byte[] frame = new byte[4 + reply.Length];
						frame[0] = (byte)(reply.Length >> 24);
						frame[1] = (byte)(reply.Length >> 16);
						frame[2] = (byte)(reply.Length >> 8);
						frame[3] = (byte)reply.Length;
						Buffer.BlockCopy(reply, 0, frame, 4, reply.Length);
						s.Write(frame, 0, frame.Length);
					}
				}
			}
			catch (Exception e)
			{
				Log.Line("TCP " + who + " failed: " + e.Message);
			}
			Log.Line("TCP " + who + " closed");
		}

		static bool ReadFully(Stream s, byte[] buf)
		{
			int got = 0;
			while (got < buf.Length)
			{
				int n = s.Read(buf, got, buf.Length - got);
				if (n <= 0)
				{
					return false;
				}
				got += n;
			}
			return true;
		}

		static byte[] ReadAll(Stream s)
		{
			MemoryStream ms = new MemoryStream();
			s.CopyTo(ms);
			return ms.ToArray();
		}
	}
}
