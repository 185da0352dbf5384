// Stands in for the resource server (CDN): the files the client GETs from RESOURCE_SERVER, made from what the world holds, zipped as the client unzips them (first entry, no password).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GameServer
{
	public class Resources
	{
		readonly World world;
		readonly Addresses addr;
		/// <summary>Name (the key after RESOURCE_SERVER) -> file maker; issue-by-issue more names come here.</summary>
		readonly Dictionary<string, Func<byte[]>> files = new Dictionary<string, Func<byte[]>>(StringComparer.Ordinal);

		public Resources(World world, Addresses addr)
		{
			this.world = world;
			this.addr = addr;
			// NetworkConfig.setParametersFromConfigure reads both; the second also holds ImmediateEffectConfig's keys.
			files["overwrite_network_a.txt"] = () => Zip("overwrite_network_a.txt", Lines(addr.NetworkSettings()));
			files["immediate_effect_config_file_a.txt"] = () => Zip("immediate_effect_config_file_a.txt", Lines(Concat(addr.NetworkSettings(), ImmediateEffect())));
			files["version_a"] = VersionFile;
			files["idfilelist.txt"] = () => Zip("idfilelist.txt", Lines(Pairs(world.FileIds, ",")));
			files["fv.txt"] = () => Zip("fv.txt", Lines(Versions("# field package versions", world.FieldVersions)));
			files["dv.txt"] = () => Zip("dv.txt", Lines(Versions("# design resource versions", world.DesignVersions)));
			files["bgm2.zip"] = BgmTable;
			MasterResources.Register(this, world);
			FieldPackage.Register(this, world);
			MigrationResources.Register(this, addr);
			Scripts.Register(this, world);
		}

		public void Add(string name, Func<byte[]> maker)
		{
			files[name] = maker;
		}

		/// <summary>The file served as RESOURCE_SERVER + name, or null.</summary>
		public byte[] Get(string name)
		{
			Func<byte[]> maker;
			if (files.TryGetValue(name, out maker))
			{
				return maker();
			}
			// A BGM track of sound.dat: "<name>.zip" with the track as its first entry.
			if (name.EndsWith(".zip", StringComparison.Ordinal))
			{
				string track = name.Substring(0, name.Length - 4);
				byte[] data;
				if (world.BgmTracks.TryGetValue(track, out data))
				{
					return Zip(track + ".ogg", data);
				}
			}
			foreach (Topic t in world.Topics)
			{
				if (t.Image == name)
				{
					return Png.Blank(t.Width, t.Height);
				}
			}
			return FieldPackage.Get(world, name);
		}

		/// <summary>version_a, not zipped: VersionCheck reads 32 bits least significant first, i.e. a little-endian int.</summary>
		byte[] VersionFile()
		{
			byte[] b = new byte[4];
			System.Buffers.Binary.BinaryPrimitives.WriteInt32LittleEndian(b, world.Version);
			return b;
		}

		/// <summary>bgm2.zip: the table "name=length" that AudioManager.CheckBGMVersion compares with its cached copy.</summary>
		byte[] BgmTable()
		{
			List<string> lines = new List<string>();
			foreach (var kv in world.BgmTracks)
			{
				lines.Add(kv.Key + "=" + Zip(kv.Key + ".ogg", kv.Value).Length);
			}
			// Read with StreamReader.ReadLine; every line must be "name=length".
			return Zip("bgm2.txt", Encoding.UTF8.GetBytes(string.Join("\r\n", lines)));
		}

		static IEnumerable<string> ImmediateEffect()
		{
			yield return "enable_guide_arrow=on";
			yield return "enable_new_auth=off";
			yield return "enable_light_graphics=off";
			yield return "minion_max_free_course=1";
			yield return "minion_max_monthly_course=3";
			yield return "minion_take_damage_percent_max=100";
			yield return "enable_ssl_url=off";
			yield return "enable_user_agent=off";
			yield return "level_cap=99";
			yield return "time_to_logout=10";
			yield return "suspend_time_to_delete_masterdata=5";
			yield return "suspend_time_to_close_application_absolutely=-1";
			yield return "decode_garnorexpayment_url=off";
			yield return "prevent_return_title_at_google_purchase_dialog=on";
			for (int i = 0; i <= 4; i++)
			{
				yield return "enable_messageboard" + i + "=on";
			}
		}

		static IEnumerable<string> Concat(IEnumerable<string> a, IEnumerable<string> b)
		{
			foreach (string s in a) yield return s;
			foreach (string s in b) yield return s;
		}

		static IEnumerable<string> Pairs(IDictionary<string, string> map, string sep)
		{
			foreach (var kv in map) yield return kv.Key + sep + kv.Value;
		}

		static IEnumerable<string> Versions(string comment, IDictionary<string, int> map)
		{
			yield return comment;
			foreach (var kv in map) yield return kv.Key + "=" + kv.Value;
		}

		/// <summary>Configure text: UTF-8, every line ended with CRLF.</summary>
		public static byte[] Lines(IEnumerable<string> lines)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string l in lines)
			{
				sb.Append(l).Append("\r\n");
			}
			return Encoding.UTF8.GetBytes(sb.ToString());
		}

		/// <summary>A zip holding one entry (Tools_common.ReadZipArray reads the first entry).</summary>
		public static byte[] Zip(string entryName, byte[] data)
		{
			MemoryStream ms = new MemoryStream();
			using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
			{
				ZipArchiveEntry e = zip.CreateEntry(entryName, CompressionLevel.Optimal);
				using (Stream s = e.Open())
				{
					s.Write(data, 0, data.Length);
				}
			}
			return ms.ToArray();
		}
	}

	/// <summary>The stand-in's own addresses, as the client's settings name them.</summary>
	public class Addresses
	{
		public string Host = "127.0.0.1";
		public int HttpPort;
		public int TcpPort;

		public string Http { get { return "http://" + Host + ":" + HttpPort; } }
		public string ResourceServer { get { return Http + "/res/"; } }
		public string GameServer { get { return Http + "/game"; } }
		public string TcpGameServer { get { return "socket://" + Host + ":" + TcpPort; } }

		/// <summary>The NetworkConfig keys (same as Assets/res/config/network.txt), pointing at this server.</summary>
		public IEnumerable<string> NetworkSettings()
		{
			yield return "RESOURCE_SERVER=" + ResourceServer;
			yield return "GAME_SERVER_A=" + GameServer;
			yield return "TCP_GAME_SERVER=" + TcpGameServer;
			// DOMAIN_URL goes back to its default on every read, so each file sets it.
			yield return "DOMAIN_URL=" + Http;
			yield return "GAME_API_URL=" + Http;
			yield return "PUBLISHER_API_URL=" + Http;
			yield return "WEBVIEW_NOTICE=" + Http + "/notice";
			yield return "AUTH_CHECK_URL=" + Http + "/auth/check?token=";
			yield return "AUTH_LOGIN_URL=" + Http + "/auth/login?auth=";
			yield return "AUTH_CREATE_URL=" + Http + "/auth/create";
			yield return "DB_SERVER=" + Http + "/db";
		}
	}
}
