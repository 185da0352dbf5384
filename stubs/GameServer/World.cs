// Stands in for the game server's databases: what the server holds, in memory for the run (accounts by sign-in token, their settings, the served resource tables).
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>One account, made the first time its sign-in token certifies (4/3).</summary>
	public class Account
	{
		public string Id;
		public string Token;
		public string Guid;
		public int GmLevel;
		/// <summary>Character slots, sent as MasterData.CHARACTER_MAX.</summary>
		public int CharacterMax = 3;
		/// <summary>Course bytes (MasterData.USER_COURSE); 5 alone = free course only.</summary>
		public List<byte> Courses = new List<byte> { 5 };
		/// <summary>The account's game settings (configuration id -> value), read by 4/7; the client's defaults stand for absent ids.</summary>
		public SortedDictionary<int, sbyte> Config = new SortedDictionary<int, sbyte>();
		/// <summary>is_display_title of checkDisplayTitle (false opens the free-course registration).</summary>
		public bool DisplayTitle = true;
		/// <summary>The hashed device id registerMac last sent.</summary>
		public string Mac;
	}

	/// <summary>A title banner of getTopicList: a picture served under /res/ and the page a tap opens.</summary>
	public class Topic
	{
		public string Image;
		public int Width;
		public int Height;
		public string Page;
		public bool Transition;
	}

	public partial class World
	{
		readonly object sync = new object();

		/// <summary>The client version the game checks against (version_a and AccountCertification).</summary>
		public int Version = 171;
		/// <summary>The client type AccountCertification must send (Ellicia.getClientType).</summary>
		public int ClientType = 5;
		public bool Maintenance = false;
		/// <summary>The GM level every account gets (setting GAMESERVER_GM_LEVEL; 0 = a player).</summary>
		public int AccountGmLevel = int.Parse(Environment.GetEnvironmentVariable("GAMESERVER_GM_LEVEL") ?? "0");

		readonly Dictionary<string, Account> byToken = new Dictionary<string, Account>();
		readonly Dictionary<string, Account> byId = new Dictionary<string, Account>();
		int nextAccount = 1;

		/// <summary>idfilelist.txt: resource id -> file name under the resource server.</summary>
		public SortedDictionary<string, string> FileIds = new SortedDictionary<string, string>(StringComparer.Ordinal);
		/// <summary>fv.txt: field package name -> version.</summary>
		public SortedDictionary<string, int> FieldVersions = new SortedDictionary<string, int>(StringComparer.Ordinal);
		/// <summary>dv.txt: design resource id -> version.</summary>
		public SortedDictionary<string, int> DesignVersions = new SortedDictionary<string, int>(StringComparer.Ordinal);
		/// <summary>BGM tracks (sound.dat names): name -> the track file inside its zip (blank).</summary>
		public SortedDictionary<string, byte[]> BgmTracks = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);
		public List<Topic> Topics = new List<Topic>();

		public World()
		{
			// The title BGM (TitleScene.TITLE_BGM = 2 -> "bgm002" in sound.dat); bgm001/bgm034 are bundled in the package.
			BgmTracks["bgm002"] = new byte[0];
			Topics.Add(new Topic { Image = "banner_1.png", Width = 300, Height = 100, Page = null, Transition = false });
		}

		/// <summary>The account of a sign-in token; any non-empty token is accepted and gets its own account.</summary>
		public Account AccountByToken(string token)
		{
			if (string.IsNullOrEmpty(token))
			{
				return null;
			}
			lock (sync)
			{
				Account a;
				if (!byToken.TryGetValue(token, out a))
				{
					a = new Account();
					a.Id = "A" + (nextAccount++).ToString("D7");
					a.Token = token;
					a.Guid = System.Guid.NewGuid().ToString("N");
					a.GmLevel = AccountGmLevel;
					byToken[token] = a;
					byId[a.Id] = a;
					Log.Line("new account " + a.Id + " for token " + Short(token));
				}
				return a;
			}
		}

		/// <summary>The account of an id given by AccountCertification earlier, or null.</summary>
		public Account AccountById(string id)
		{
			if (string.IsNullOrEmpty(id))
			{
				return null;
			}
			lock (sync)
			{
				Account a;
				byId.TryGetValue(id, out a);
				return a;
			}
		}

		public static string Short(string s)
		{
			if (s == null)
			{
				return "(null)";
			}
			return s.Length <= 12 ? s : s.Substring(0, 12) + "...";
		}
	}
}
