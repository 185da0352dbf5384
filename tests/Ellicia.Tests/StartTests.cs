using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Ellicia.Tests
{
	// The program started as its users start it (the example launching Activity1 on the stand-in host)
	// runs CommonInitialize from its first state through INIT_GAME against the server stand-in.
	public class StartTests
	{
		[Fact]
		public void StartRunsCommonInitializeToInitGame()
		{
			int http = Programs.FreePort();
			int tcp = Programs.FreePort();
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
			Dictionary<string, string> device = new Dictionary<string, string> { { "ELLICIA_DATA_DIR", data }, { "ELLICIA_PACKAGE", package } };
			using Process server = Programs.Start("GameServer.dll", serverLog, device, "--http", http.ToString(), "--tcp", tcp.ToString());
			Process game = null;
			try
			{
				Assert.True(Programs.WaitFor(serverLog, "game server stand-in", 60000));
				game = Programs.Start("Example.dll", gameLog, device);
				// INIT_GAME is the last state: it loads the resource id list and the BGM table.
				Assert.True(Programs.WaitFor(serverLog, "/res/idfilelist.txt", 60000), Programs.Text(serverLog));
				string seen = Programs.Text(serverLog);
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
