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
	}
}
