using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Ellicia.Tests
{
	// Free loopback ports, and the programs beside the tests (the server stand-in, the example) run as
	// processes whose standard output is kept.
	static class Programs
	{
		public static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		public static Process Start(string dll, StringBuilder log, IDictionary<string, string> environment, params string[] args)
		{
			ProcessStartInfo start = new ProcessStartInfo("dotnet");
			start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, dll));
			foreach (string a in args)
			{
				start.ArgumentList.Add(a);
			}
			start.RedirectStandardOutput = true;
			start.RedirectStandardInput = true;
			start.UseShellExecute = false;
			foreach (KeyValuePair<string, string> e in environment)
			{
				start.Environment[e.Key] = e.Value;
			}
			Process p = Process.Start(start);
			p.OutputDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
			p.BeginOutputReadLine();
			return p;
		}

		public static string Text(StringBuilder log)
		{
			lock (log)
			{
				return log.ToString();
			}
		}

		public static bool WaitFor(StringBuilder log, string text, int milliseconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!Text(log).Contains(text))
			{
				if (watch.ElapsedMilliseconds >= milliseconds)
				{
					return false;
				}
				System.Threading.Thread.Sleep(50);
			}
			return true;
		}

		// A request answered by a server stand-in's world in this process, framed as the HTTP connector frames it
		// (byte 1, the account id, byte 0, short count 1).
		public static T Handle<T>(GameServer.World world, string accountId, T protocol) where T : com.garnorex.ellicia.network.GameServerProtocol
		{
			com.garnorex.ellicia.media.ByteDataOutputStream dos = new com.garnorex.ellicia.media.ByteDataOutputStream();
			dos.writeByte(1);
			dos.writeUTF(accountId);
			dos.writeByte(0);
			dos.writeShort(1);
			Xunit.Assert.True(protocol.setParameter(dos));
			java.io.DataInputStream dis = new java.io.DataInputStream(new java.io.ByteArrayInputStream(GameServer.GameProtocol.Handle(world, (byte[])(object)dos.toByteArray(), "HTTP")));
			dis.readByte();
			dis.readShort();
			Xunit.Assert.True(protocol.getParameter(dis));
			return protocol;
		}
	}
}
