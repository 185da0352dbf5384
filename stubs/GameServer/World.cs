// Stands in for the game server's databases: what the server holds, in memory for the run (accounts by sign-in token, their settings, device-transfer codes, registered receipts, the served resource tables).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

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
		/// <summary>How often a character of the account logged in (5/3) while one was still in: a field connection from before that is ended (5/37).</summary>
		public int Takeovers;
		/// <summary>The sessions so ended whose logout (5/4) has not come yet.</summary>
		public int EndedSessions;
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

	/// <summary>A device-transfer code getMigrationCode gave an account: whoever enters it (4/12) takes over the account's characters.</summary>
	public class MigrationCode
	{
		public string Code;
		public Account Issuer;
		public DateTime Issued;
		public bool Used;
	}

	public partial class World
	{
		readonly object sync = new object();

		/// <summary>The client version the game checks against (version_a and AccountCertification); GAMESERVER_VERSION sets a newer one.</summary>
		public int Version = int.Parse(Environment.GetEnvironmentVariable("GAMESERVER_VERSION") ?? "171");
		/// <summary>The client type AccountCertification must send (Ellicia.getClientType).</summary>
		public int ClientType = 5;
		/// <summary>checkGameMaintenance (and 4/3 for non-GM accounts); GAMESERVER_MAINTENANCE=1.</summary>
		public bool Maintenance = Environment.GetEnvironmentVariable("GAMESERVER_MAINTENANCE") == "1";
		/// <summary>checkOpenBrowser for every sign-in (the browser registration); GAMESERVER_OPEN_BROWSER=1.</summary>
		public bool OpenBrowser = Environment.GetEnvironmentVariable("GAMESERVER_OPEN_BROWSER") == "1";
		/// <summary>A new account's DisplayTitle; GAMESERVER_DISPLAY_TITLE=0 gives the free-course registration.</summary>
		public bool DisplayTitle = Environment.GetEnvironmentVariable("GAMESERVER_DISPLAY_TITLE") != "0";
		/// <summary>How long a device-transfer code can be entered.</summary>
		public TimeSpan MigrationCodeLife = TimeSpan.FromHours(24);
		/// <summary>The GM level every account gets (setting GAMESERVER_GM_LEVEL; 0 = a player).</summary>
		public int AccountGmLevel = int.Parse(Environment.GetEnvironmentVariable("GAMESERVER_GM_LEVEL") ?? "0");

		readonly Dictionary<string, Account> byToken = new Dictionary<string, Account>();
		readonly Dictionary<string, Account> byId = new Dictionary<string, Account>();
		int nextAccount = 1;
		readonly Dictionary<string, MigrationCode> migrationCodes = new Dictionary<string, MigrationCode>();
		/// <summary>Purchase token -> the account coinRegisterV3 registered the receipt to.</summary>
		readonly Dictionary<string, Account> receipts = new Dictionary<string, Account>();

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
					a.DisplayTitle = DisplayTitle;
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

		/// <summary>The account's transfer code still open, or a new one (8 digits).</summary>
		public string MigrationCodeOf(Account a)
		{
			lock (sync)
			{
				foreach (MigrationCode m in migrationCodes.Values)
				{
					if (m.Issuer == a && Open(m))
					{
						return m.Code;
					}
				}
				MigrationCode n = new MigrationCode { Issuer = a, Issued = DateTime.UtcNow };
				do
				{
					n.Code = RandomNumberGenerator.GetInt32(10000000, 100000000).ToString();
				}
				while (migrationCodes.ContainsKey(n.Code));
				migrationCodes[n.Code] = n;
				Log.Line("account " + a.Id + " transfer code " + n.Code);
				return n.Code;
			}
		}

		bool Open(MigrationCode m)
		{
			return !m.Used && DateTime.UtcNow - m.Issued < MigrationCodeLife;
		}

		/// <summary>
		/// 0 when account to may take over the code's characters, else ChangeTypesOfMachinePacket's error:
		/// 1 used, 2 no such code, 3 expired, 4 the issuer still has a monthly course (a course other than 5),
		/// 5 not possible (to is the issuer or unknown, or its slots cannot hold both lists),
		/// 6 to is itself being moved away (it holds an open code).
		/// </summary>
		public int CheckMigration(Account to, string code)
		{
			lock (sync)
			{
				MigrationCode m;
				return CheckMigration(to, code, out m);
			}
		}

		int CheckMigration(Account to, string code, out MigrationCode m)
		{
			migrationCodes.TryGetValue(code ?? "", out m);
			if (m == null)
			{
				return 2;
			}
			if (m.Used)
			{
				return 1;
			}
			if (!Open(m))
			{
				return 3;
			}
			if (m.Issuer.Courses.Exists(c => c != 5))
			{
				return 4;
			}
			if (to == null || to == m.Issuer || CharactersOf(m.Issuer).Count + CharactersOf(to).Count > to.CharacterMax)
			{
				return 5;
			}
			foreach (MigrationCode o in migrationCodes.Values)
			{
				if (o.Issuer == to && Open(o))
				{
					return 6;
				}
			}
			return 0;
		}

		/// <summary>Moves the code's issuer's characters to account to and uses the code up; the result as CheckMigration.</summary>
		public int Migrate(Account to, string code)
		{
			lock (sync)
			{
				MigrationCode m;
				int error = CheckMigration(to, code, out m);
				if (error == 0)
				{
					m.Used = true;
					lock (playerSync)
					{
						foreach (Character c in characters)
						{
							if (c.Owner == m.Issuer)
							{
								c.Owner = to;
							}
						}
					}
				}
				return error;
			}
		}

		/// <summary>Registers a store receipt (its purchase token) to the account; false when it was registered before.</summary>
		public bool RegisterReceipt(Account a, string purchaseToken)
		{
			lock (sync)
			{
				if (receipts.ContainsKey(purchaseToken))
				{
					return false;
				}
				receipts[purchaseToken] = a;
				return true;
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
