using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Ellicia.Tests
{
	// The program started as its users start it (the example launching Activity1 on the stand-in host)
	// runs CommonInitialize from its first state through INIT_GAME against the server stand-in.
	public class StartTests
	{
		static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		static Process Start(string dll, string data, StringBuilder log, params string[] args)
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
			start.Environment["ELLICIA_DATA_DIR"] = data;
			start.Environment["ELLICIA_PACKAGE"] = Path.Combine(data, "Ellicia.apk");
			Process p = Process.Start(start);
			p.OutputDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
			p.BeginOutputReadLine();
			return p;
		}

		static bool WaitFor(StringBuilder log, string text)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (watch.ElapsedMilliseconds < 60000)
			{
				lock (log)
				{
					if (log.ToString().Contains(text))
					{
						return true;
					}
				}
				System.Threading.Thread.Sleep(100);
			}
			return false;
		}

		[Fact]
		public void StartRunsCommonInitializeToInitGame()
		{
			int http = FreePort();
			int tcp = FreePort();
			string data = Path.Combine(Path.GetTempPath(), "ellicia-start-" + http);
			Directory.CreateDirectory(data);
			// The package as built, with network.txt pointing at this test's server.
			string package = Path.Combine(data, "Ellicia.apk");
			File.Copy(Path.Combine(AppContext.BaseDirectory, "Ellicia.apk"), package, true);
			using (ZipArchive zip = ZipFile.Open(package, ZipArchiveMode.Update))
			{
				ZipArchiveEntry entry = zip.GetEntry("res/config/network.txt");
				string text;
				using (StreamReader r = new StreamReader(entry.Open()))
				{
					text = r.ReadToEnd();
				}
				entry.Delete();
				text = Regex.Replace(text, "127.0.0.1:18081", "127.0.0.1:" + tcp).Replace("127.0.0.1:18080", "127.0.0.1:" + http);
				using (StreamWriter w = new StreamWriter(zip.CreateEntry("res/config/network.txt").Open()))
				{
					w.Write(text);
				}
			}

			StringBuilder serverLog = new StringBuilder();
			StringBuilder gameLog = new StringBuilder();
			using Process server = Start("GameServer.dll", data, serverLog, "--http", http.ToString(), "--tcp", tcp.ToString());
			Process game = null;
			try
			{
				Assert.True(WaitFor(serverLog, "game server stand-in"));
				game = Start("Example.dll", data, gameLog);
				// INIT_GAME is the last state: it loads the resource id list and the BGM table.
				Assert.True(WaitFor(serverLog, "/res/idfilelist.txt"), serverLog.ToString());
				string seen = serverLog.ToString();
				int order = 0;
				foreach (string step in new[] { "/res/overwrite_network_a.txt", "/res/immediate_effect_config_file_a.txt", "/res/version_a", "/api/checkGameMaintenance", "/api/checkOpenBrowser", "/api/checkDisplayTitle", "/res/idfilelist.txt" })
				{
					int at = seen.IndexOf(step, StringComparison.Ordinal);
					Assert.True(at > order, step + " out of order in:\n" + seen);
					order = at;
				}
			}
			finally
			{
				if (game != null)
				{
					game.Kill(true);
				}
				server.Kill(true);
				server.WaitForExit();
				Directory.Delete(data, true);
			}
		}
	}
}
