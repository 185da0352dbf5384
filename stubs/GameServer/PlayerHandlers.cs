// Stands in for the game server's player side: the account's characters (4/6), character create/delete (5/1, 5/2), the world's channels (2/17), login/logout/keep-alive (5/3-5/5), the player data FieldData.load reads, the account's settings (4/8) and the client's error log (1/3).
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>The look of one worn item as AccountPlayer reads it (MasterEquipment.createInstanceModel).</summary>
	public class EquipLook
	{
		/// <summary>The player item's id, as EquipmentRequest/AvatarRequest list it.</summary>
		public string ItemUuid;
		public int MasterItemId;
		public sbyte[] EquipmentSlot = new sbyte[0];
		public sbyte[] Slot = new sbyte[0];
		public int WeaponId;
		/// <summary>Model and texture ids for the wearer's sex.</summary>
		public int[] MbacIds = new int[0];
		public int[] TexIds = new int[0];
	}

	/// <summary>One character, kept for the run: made by 5/1, listed by 4/6, logged in by 5/3.</summary>
	public class Character
	{
		public string Id;
		public Account Owner;
		public string Name;
		public int Sex;
		public int HairId;
		public int HairColorId;
		public int FaceId;
		public int JobId;
		public int Level = 1;
		public long Experience;
		public int TransmigrationCount;
		public int JobLevel = 1;
		public long JobExperience;
		public int SkillSlotCurrent = 3;
		public int SkillSlotPreserve;
		/// <summary>The jobs held before (job id -> its row), kept by PlayerJobChange for JobLevelRequest.</summary>
		public SortedDictionary<int, JobRow> PastJobs = new SortedDictionary<int, JobRow>();
		public int Money;
		public int Hp = 100;
		public int Sp = 50;
		/// <summary>BaseStatus: str, vit, inte, agi, dex, luk.</summary>
		public short[] BaseStatus = { 1, 1, 1, 1, 1, 1 };
		public int ItemBagSlot = 40;
		public int ItemBagSlotBonus;
		public int RecipeSlotMax = 5;
		/// <summary>The recipes learned (5/74; lock the list to change it).</summary>
		public List<int> Recipes = new List<int>();
		public List<EquipLook> Equipment = new List<EquipLook>();
		public List<EquipLook> Avatars = new List<EquipLook>();
		/// <summary>The bag (Items.cs); lock the list to change it.</summary>
		public List<PlayerItem> Items = new List<PlayerItem>();
		/// <summary>Learned skills: skill id -> point (proficiency).</summary>
		public SortedDictionary<int, int> Skills = new SortedDictionary<int, int>();

		/// <summary>Where the character stands (PlayerPosition): field id, x, y, z, degree.</summary>
		public int FieldId;
		public float X;
		public float Y;
		public float Z;
		public float Degree;

		/// <summary>The save point (PlayerSavePoint): its id, field and position.</summary>
		public int SavePointId = 1;
		public int SaveFieldId;
		public float SaveX;
		public float SaveY;
		public float SaveZ;

		/// <summary>The keep-alive length 5/5 last sent (seconds).</summary>
		public int TimeOut;
	}

	/// <summary>A channel of the world (MasterChannel); all of them are this server.</summary>
	public class Channel
	{
		public int Id;
		public string Name;
		/// <summary>MasterChannel.STATE_STOP 1, GOOD 2, GREAT 3, FULL 4.</summary>
		public int State = 2;
	}

	public partial class World
	{
		/// <summary>This server's HTTP and TCP addresses, given out as the channels' URLs.</summary>
		public Addresses ServerAddresses;

		/// <summary>The world CharacterSelectScene and CharacterSelectMenu ask for (id 1).</summary>
		public int WorldId = 1;
		public string WorldName = "ｴﾘｼｱ";
		public List<Channel> Channels = new List<Channel>
		{
			new Channel { Id = 1, Name = "ﾁｬﾝﾈﾙ1" },
			new Channel { Id = 2, Name = "ﾁｬﾝﾈﾙ2" },
		};

		/// <summary>Words a character name may not contain (PlayerNewCharacter error 3); compared ignoring case.</summary>
		public List<string> BannedWords = new List<string> { "GM", "ＧＭ", "admin", "運営", "ｼﾈ", "死ね" };

		/// <summary>Where a new character starts (and saves): a field of the field master, its position.</summary>
		public int StartFieldId = 1;
		public float StartX;
		public float StartY;
		public float StartZ;
		public float StartDegree;

		readonly object playerSync = new object();
		readonly List<Character> characters = new List<Character>();
		readonly Dictionary<Account, Character> playing = new Dictionary<Account, Character>();
		int nextCharacter = 1;

		public List<Character> CharactersOf(Account a)
		{
			lock (playerSync)
			{
				return characters.FindAll(c => c.Owner == a);
			}
		}

		/// <summary>The character the account logged in with (5/3), or null; the player requests carry no character id.</summary>
		public Character PlayingCharacter(Account a)
		{
			if (a == null)
			{
				return null;
			}
			lock (playerSync)
			{
				Character c;
				playing.TryGetValue(a, out c);
				return c;
			}
		}

		public Character CharacterById(Account a, string id)
		{
			lock (playerSync)
			{
				return characters.Find(c => c.Owner == a && c.Id == id);
			}
		}

		/// <summary>0 = made, else PlayerNewCharacter's error (2 name taken, 3 banned word).</summary>
		public int NewCharacter(Account a, string name, int sex, int hair, int hairColor, int face, int job, out Character made)
		{
			made = null;
			foreach (string w in BannedWords)
			{
				if (name.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					return PlayerHandlers.ERROR_NG_WORD;
				}
			}
			lock (playerSync)
			{
				if (characters.Exists(c => c.Name == name))
				{
					return PlayerHandlers.ERROR_NAME_DUPLICATE;
				}
				Character n = new Character();
				n.Id = "P" + (nextCharacter++).ToString("D7");
				n.Owner = a;
				n.Name = name;
				n.Sex = sex;
				n.HairId = hair;
				n.HairColorId = hairColor;
				n.FaceId = face;
				n.JobId = job;
				n.Level = StartLevel;
				n.FieldId = n.SaveFieldId = StartFieldId;
				n.X = n.SaveX = StartX;
				n.Y = n.SaveY = StartY;
				n.Z = n.SaveZ = StartZ;
				n.Degree = StartDegree;
				n.Money = StartMoney;
				foreach (int[] i in StartItems)
				{
					for (int k = 0; k < (ItemMaster(i[0]).Category == 1 ? i[1] : 1); k++)
					{
						n.Items.Add(NewItem(i[0], ItemMaster(i[0]).Category == 1 ? 1 : i[1]));
						n.Items[n.Items.Count - 1].Bonus = BonusRow(i.Length > 2 ? i[2] : 0);
					}
				}
				MstJob j = Jobs.Find(x => x.Id == job);
				foreach (int s in j != null ? j.SkillIds : new int[0])
				{
					n.Skills[s] = 1;
				}
				n.Skills[FishingSkillId] = 1;
				characters.Add(n);
				made = n;
				return 0;
			}
		}

		public bool DeleteCharacter(Account a, string id)
		{
			lock (playerSync)
			{
				Character c = characters.Find(x => x.Owner == a && x.Id == id);
				if (c == null)
				{
					return false;
				}
				characters.Remove(c);
				if (playing.ContainsKey(a) && playing[a] == c)
				{
					playing.Remove(a);
				}
				return true;
			}
		}

		public void SetPlaying(Account a, Character c)
		{
			lock (playerSync)
			{
				if (c == null)
				{
					playing.Remove(a);
				}
				else
				{
					playing[a] = c;
				}
			}
		}
	}

	public static class PlayerHandlers
	{
		public const int ERROR_NONE = 0;
		public const int ERROR_FAILED = 1;
		public const int ERROR_NAME_DUPLICATE = 2;
		public const int ERROR_NG_WORD = 3;

		/// <summary>What the player requests answer when no character is logged in: zero values, so the replies still read.</summary>
		static readonly Character Nobody = new Character { Id = "", Name = "" };

		public static void Register()
		{
			GameProtocol.Register(4, 6, "ACCOUNTPlayerRequest", AccountPlayers);
			GameProtocol.Register(4, 8, "AccountConfigSet", AccountConfigSet);
			GameProtocol.Register(5, 1, "PlayerNewCharacter", NewCharacter);
			GameProtocol.Register(5, 2, "PlayerDelete", Delete);
			GameProtocol.Register(5, 3, "PlayerSignal login", Login);
			GameProtocol.Register(5, 4, "PlayerSignal logout", Logout);
			GameProtocol.Register(5, 5, "PlayerSignal continueTimeOut", ContinueTimeOut);
			GameProtocol.Register(2, 17, "MasterWorldRequest", Worlds);
			GameProtocol.Register(1, 3, "EtcErrorLogSet", ErrorLog);
			GameProtocol.Register(1, 1, "ETCGameServerTimeRequest", ServerTime);
			GameProtocol.Register(5, 15, "MoneyRequest", Money);
			GameProtocol.Register(5, 27, "ItemBagRequest", ItemBag);
			GameProtocol.Register(13, 1, "ECItemBagRequest", ECItemBag);
			GameProtocol.Register(5, 62, "SkillInventoryRequest", SkillInventory);
			GameProtocol.Register(5, 45, "EquipmentRequest", (ctx, req, reply) => WornIds(ctx, req, reply, false));
			GameProtocol.Register(5, 9, "AvatarRequest", (ctx, req, reply) => WornIds(ctx, req, reply, true));
			GameProtocol.Register(5, 11, "BaseLevelRequest", BaseLevel);
			GameProtocol.Register(5, 12, "JobLevelRequest", JobLevel);
			GameProtocol.Register(5, 13, "StatusRequest", Status);
			GameProtocol.Register(5, 14, "BaseStatusRequest", BaseStatus);
			GameProtocol.Register(5, 40, "MacroRequest", Macro);
			GameProtocol.Register(5, 51, "SavePointRequest", SavePoint);
			GameProtocol.Register(5, 59, "QuestRequest", Quest);
			GameProtocol.Register(5, 74, "RecipeRequest", Recipe);
			GameProtocol.Register(5, 78, "FieldWorkConfigRequest", ActivityHandlers.FieldWorkConfig);
		}

		static Character Playing(GameRequest ctx)
		{
			Character c = ctx.World.PlayingCharacter(ctx.Account);
			if (c == null)
			{
				Log.Line("  no character logged in for " + (ctx.Account != null ? ctx.Account.Id : "no account") + "; zero values sent");
				return Nobody;
			}
			return c;
		}

		/// <summary>
		/// ACCOUNTPlayerRequest: DataRequest mode, int world. Reply: int world, UTF account id, int n, then
		/// AccountPlayer.read each: UTF id, UTF name, byte sex, int hair, hair colour, face, field, u16 level,
		/// int job, u16 job level, u8 n + worn looks, u8 n + avatar looks (MasterEquipment.createInstanceModel).
		/// </summary>
		static void AccountPlayers(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			int worldId = req.ReadInt();
			List<Character> list = ctx.Account != null && worldId == ctx.World.WorldId ? ctx.World.CharactersOf(ctx.Account) : new List<Character>();
			Log.Line("  4/6 world " + worldId + ": " + list.Count + " characters" + (list.Count > 0 ? " (" + string.Join(", ", list.ConvertAll(c => c.Id + " " + c.Name)) + ")" : ""));
			reply.WriteInt(worldId);
			reply.WriteUTF(ctx.Account != null ? ctx.Account.Id : "");
			reply.WriteInt(list.Count);
			foreach (Character c in list)
			{
				reply.WriteUTF(c.Id);
				reply.WriteUTF(c.Name);
				reply.WriteByte(c.Sex);
				reply.WriteInt(c.HairId);
				reply.WriteInt(c.HairColorId);
				reply.WriteInt(c.FaceId);
				reply.WriteInt(c.FieldId);
				reply.WriteShort(c.Level);
				reply.WriteInt(c.JobId);
				reply.WriteShort(c.JobLevel);
				WriteLooks(reply, c.Equipment);
				WriteLooks(reply, c.Avatars);
			}
		}

		/// <summary>MasterEquipment.createInstanceModel records (also in the field's player pushes): u8 n, then per item: int id, equipmentSlot and slot (u8 n + bytes), int weaponId, mbacIds and texIds (u8 n + ints).</summary>
		internal static void WriteLooks(JavaWriter reply, List<EquipLook> looks)
		{
			reply.WriteByte(looks.Count);
			foreach (EquipLook e in looks)
			{
				reply.WriteInt(e.MasterItemId);
				reply.WriteByte(e.EquipmentSlot.Length);
				foreach (sbyte b in e.EquipmentSlot) reply.WriteByte(b);
				reply.WriteByte(e.Slot.Length);
				foreach (sbyte b in e.Slot) reply.WriteByte(b);
				reply.WriteInt(e.WeaponId);
				reply.WriteByte(e.MbacIds.Length);
				foreach (int id in e.MbacIds) reply.WriteInt(id);
				reply.WriteByte(e.TexIds.Length);
				foreach (int id in e.TexIds) reply.WriteInt(id);
			}
		}

		/// <summary>
		/// AccountConfigSet (via Configuration.write): u8 n, n x (int id, byte value); kept for 4/7.
		/// Reply: DataSetProtocol result, error.
		/// </summary>
		static void AccountConfigSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			List<string> set = new List<string>();
			for (int i = 0; i < n; i++)
			{
				int id = req.ReadInt();
				sbyte value = req.ReadByte();
				set.Add(id + "=" + value);
				if (ctx.Account != null)
				{
					lock (ctx.Account.Config)
					{
						ctx.Account.Config[id] = value;
					}
				}
			}
			Log.Line("  4/8 " + n + " settings: " + string.Join(" ", set));
			GameProtocol.WriteResult(reply, ctx.Account != null, ctx.Account != null ? ERROR_NONE : ERROR_FAILED);
		}

		/// <summary>
		/// PlayerNewCharacter: UTF name, byte sex, int hair, hair colour, face, job. Reply: result, error
		/// (2 name taken, 3 banned word).
		/// </summary>
		static void NewCharacter(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			string name = req.ReadUTF();
			int sex = req.ReadByte();
			int hair = req.ReadInt();
			int hairColor = req.ReadInt();
			int face = req.ReadInt();
			int job = req.ReadInt();
			int error = ERROR_FAILED;
			Character made = null;
			if (ctx.Account != null)
			{
				error = ctx.World.NewCharacter(ctx.Account, name, sex, hair, hairColor, face, job, out made);
			}
			Log.Line("  5/1 \"" + name + "\" sex " + sex + ", hair " + hair + "/" + hairColor + ", face " + face + ", job " + job + " -> "
				+ (made != null ? "made " + made.Id + " on field " + made.FieldId : "error " + error));
			GameProtocol.WriteResult(reply, made != null, made != null ? ERROR_NONE : error);
		}

		/// <summary>PlayerDelete: UTF player id. Reply: result, error.</summary>
		static void Delete(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			string id = req.ReadUTF();
			bool ok = ctx.Account != null && ctx.World.DeleteCharacter(ctx.Account, id);
			Log.Line("  5/2 " + id + " -> " + (ok ? "deleted" : "no such character on the account"));
			GameProtocol.WriteResult(reply, ok, ok ? ERROR_NONE : ERROR_FAILED);
		}

		/// <summary>
		/// PlayerSignal.login: UTF player id, u8 client type, int version. Reply: result, error, then on
		/// success PlayerPosition.create: int field id, float x, y, z, degree.
		/// </summary>
		static void Login(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			string id = req.ReadUTF();
			int clientType = req.ReadUnsignedByte();
			int version = req.ReadInt();
			Character c = ctx.Account != null ? ctx.World.CharacterById(ctx.Account, id) : null;
			int error = ERROR_NONE;
			if (c == null)
			{
				error = ERROR_FAILED;
			}
			else if (clientType != ctx.World.ClientType)
			{
				error = AccountHandlers.ERROR_TYPE;
			}
			else if (version < ctx.World.Version)
			{
				error = AccountHandlers.ERROR_VERSION;
			}
			if (error == ERROR_NONE)
			{
				if (ctx.World.PlayingCharacter(ctx.Account) != null)
				{
					ctx.Account.Takeovers++;
					ctx.Account.EndedSessions++;
				}
				ctx.World.SetPlaying(ctx.Account, c);
				ctx.World.ClearMinions(c);
			}
			Log.Line("  5/3 " + id + " client type " + clientType + ", version " + version + " -> "
				+ (error == ERROR_NONE ? "logged in " + c.Name + " at field " + c.FieldId + " (" + c.X + ", " + c.Y + ", " + c.Z + ") " + c.Degree : "error " + error));
			GameProtocol.WriteResult(reply, error == ERROR_NONE, error);
			if (error == ERROR_NONE)
			{
				reply.WriteInt(c.FieldId);
				reply.WriteFloat(c.X);
				reply.WriteFloat(c.Y);
				reply.WriteFloat(c.Z);
				reply.WriteFloat(c.Degree);
			}
		}

		/// <summary>PlayerSignal.logout: UTF player id. Reply: result, error.</summary>
		static void Logout(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			string id = req.ReadUTF();
			Character c = ctx.World.PlayingCharacter(ctx.Account);
			bool ok = c != null && c.Id == id;
			// The logout of a session a later login ended (5/37) leaves the later one in.
			bool ended = ctx.Account != null && ctx.Account.EndedSessions > 0;
			if (ended)
			{
				ctx.Account.EndedSessions--;
			}
			else if (ok)
			{
				ctx.World.SetPlaying(ctx.Account, null);
			}
			Log.Line("  5/4 " + id + " -> " + (ended ? "a session a later login ended" : ok ? "logged out" : "was not logged in"));
			GameProtocol.WriteResult(reply, ok, ok ? ERROR_NONE : ERROR_FAILED);
		}

		/// <summary>PlayerSignal.continueTimeOut: UTF player id, int seconds. Reply: result, error.</summary>
		static void ContinueTimeOut(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			string id = req.ReadUTF();
			int seconds = req.ReadInt();
			Character c = ctx.Account != null ? ctx.World.CharacterById(ctx.Account, id) : null;
			if (c != null)
			{
				c.TimeOut = seconds;
			}
			GameProtocol.WriteResult(reply, c != null, c != null ? ERROR_NONE : ERROR_FAILED);
		}

		/// <summary>
		/// MasterWorldRequest: DataRequest (ids), u8 1, u8 debug. Reply: int n, then MasterWorld.read each:
		/// int id, UTF name, int n channels, MasterChannel.read each: int id, UTF name, UTF http URL,
		/// UTF tcp URL, UTF udp URL, byte state, byte 1 = can log in.
		/// </summary>
		static void Worlds(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest r = DataRequest.Read(req);
			req.ReadUnsignedByte();
			req.ReadUnsignedByte();
			World w = ctx.World;
			bool asked = r.Ids == null || Array.IndexOf(r.Ids, w.WorldId) >= 0;
			Addresses addr = w.ServerAddresses;
			reply.WriteInt(asked ? 1 : 0);
			if (!asked)
			{
				return;
			}
			reply.WriteInt(w.WorldId);
			reply.WriteUTF(w.WorldName);
			reply.WriteInt(w.Channels.Count);
			foreach (Channel ch in w.Channels)
			{
				reply.WriteInt(ch.Id);
				reply.WriteUTF(ch.Name);
				reply.WriteUTF(addr.GameServer);
				reply.WriteUTF(addr.TcpGameServer);
				reply.WriteUTF("");
				reply.WriteByte(ch.State);
				reply.WriteByte(ch.State == 1 ? 0 : 1);
			}
			Log.Line("  2/17 world " + w.WorldId + ": " + w.Channels.Count + " channels at " + addr.GameServer + ", " + addr.TcpGameServer);
		}

		/// <summary>EtcErrorLogSet: u8 n, n x (int code, UTF text). Reply: result, error.</summary>
		static void ErrorLog(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			for (int i = 0; i < n; i++)
			{
				int code = req.ReadInt();
				string text = req.ReadUTF();
				Log.Line("  1/3 client error " + code + ": " + text);
			}
			GameProtocol.WriteResult(reply, true, ERROR_NONE);
		}

		/// <summary>ETCGameServerTimeRequest: DataRequest mode. Reply: int (discarded), long epoch ms.</summary>
		static void ServerTime(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			reply.WriteInt(1);
			reply.WriteLong(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
		}

		/// <summary>The int and UTF several player replies start with: one record, of this character.</summary>
		static void WriteRecordHead(JavaWriter reply, Character c)
		{
			reply.WriteInt(1);
			reply.WriteUTF(c.Id);
		}

		/// <summary>MoneyRequest: DataRequest mode, byte 1. Reply: int, UTF, int money.</summary>
		static void Money(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			req.ReadByte();
			Character c = Playing(ctx);
			WriteRecordHead(reply, c);
			reply.WriteInt(c.Money);
		}

		/// <summary>ItemBagRequest: DataRequest mode. Reply: int, UTF, int slot, int slot bonus, int n, Item x n.</summary>
		static void ItemBag(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			Character c = Playing(ctx);
			WriteRecordHead(reply, c);
			reply.WriteInt(c.ItemBagSlot);
			reply.WriteInt(c.ItemBagSlotBonus);
			lock (c.Items)
			{
				reply.WriteInt(c.Items.Count);
				foreach (PlayerItem it in c.Items)
				{
					ctx.World.WriteItem(reply, it);
				}
			}
		}

		/// <summary>ECItemBagRequest: DataRequest (page, length), int category. Reply: int page, int n, int category, ECItem x n (int id, Item) of the account's premium bag of that item category, int total.</summary>
		static void ECItemBag(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest r = DataRequest.Read(req);
			int category = req.ReadInt();
			List<EcItem> ec = ctx.Account != null ? ctx.World.EcItemsOf(ctx.Account) : new List<EcItem>();
			List<EcItem> page;
			lock (ec)
			{
				page = ec.FindAll(e => ctx.World.ItemMaster(e.Item.MasterId).Category == category);
			}
			int total = page.Count;
			int from = Math.Min(total, (Math.Max(r.Page, 1) - 1) * r.Length);
			page = page.GetRange(from, Math.Min(r.Length, total - from));
			Log.Line("  13/1 premium bag, category " + category + ": " + total + (total > 0 ? " (" + string.Join(", ", page.ConvertAll(e => e.Id + " " + ctx.World.ItemMaster(e.Item.MasterId).Name + " x" + e.Item.Stack)) + ")" : ""));
			reply.WriteInt(r.Page);
			reply.WriteInt(page.Count);
			reply.WriteInt(category);
			foreach (EcItem e in page)
			{
				reply.WriteInt(e.Id);
				ctx.World.WriteItem(reply, e.Item);
			}
			reply.WriteInt(total);
		}

		/// <summary>
		/// SkillInventoryRequest: DataRequest mode. Reply: int, int n, n x (byte state, int id, int point): the learned skills,
		/// Skill.STATE_CURRENT 2 / PRESERVE 3 / GUILD 4 as the last 5/64, 5/65, 5/88 set them, else STATE_NO_USE 1.
		/// </summary>
		static void SkillInventory(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			Character c = Playing(ctx);
			FieldPresence p = c != Nobody ? ctx.World.PresenceOf(c) : new FieldPresence();
			reply.WriteInt(1);
			lock (c.Skills)
			{
				reply.WriteInt(c.Skills.Count);
				foreach (var kv in c.Skills)
				{
					reply.WriteByte(Array.IndexOf(p.CurrentSkills, kv.Key) >= 0 ? 2 : Array.IndexOf(p.PreserveSkills, kv.Key) >= 0 ? 3 : Array.IndexOf(p.GuildSkills, kv.Key) >= 0 ? 4 : 1);
					reply.WriteInt(kv.Key);
					reply.WriteInt(kv.Value);
				}
			}
		}

		/// <summary>EquipmentRequest / AvatarRequest: DataRequest mode. Reply: int n, n x UTF player item id worn.</summary>
		static void WornIds(GameRequest ctx, JavaReader req, JavaWriter reply, bool avatar)
		{
			DataRequest.Read(req);
			Character c = Playing(ctx);
			List<EquipLook> worn = avatar ? c.Avatars : c.Equipment;
			reply.WriteInt(worn.Count);
			foreach (EquipLook e in worn)
			{
				reply.WriteUTF(e.ItemUuid);
			}
		}

		/// <summary>BaseLevelRequest: DataRequest mode, byte 1. Reply: int, UTF, u16 level, long experience, u8 transmigrations.</summary>
		static void BaseLevel(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			req.ReadByte();
			Character c = Playing(ctx);
			WriteRecordHead(reply, c);
			reply.WriteShort(c.Level);
			reply.WriteLong(c.Experience);
			reply.WriteByte(c.TransmigrationCount);
		}

		/// <summary>
		/// JobLevelRequest: DataRequest mode. Reply: int n, n x (int job id, short level, long experience,
		/// int current skill slots, int preserve skill slots), then int current job id.
		/// </summary>
		static void JobLevel(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			Character c = Playing(ctx);
			bool any = c != Nobody;
			reply.WriteInt(any ? 1 + c.PastJobs.Count : 0);
			if (any)
			{
				reply.WriteInt(c.JobId);
				reply.WriteShort(c.JobLevel);
				reply.WriteLong(c.JobExperience);
				reply.WriteInt(c.SkillSlotCurrent);
				reply.WriteInt(c.SkillSlotPreserve);
				foreach (var kv in c.PastJobs)
				{
					reply.WriteInt(kv.Key);
					reply.WriteShort(kv.Value.Level);
					reply.WriteLong(kv.Value.Experience);
					reply.WriteInt(kv.Value.SkillSlotCurrent);
					reply.WriteInt(kv.Value.SkillSlotPreserve);
				}
			}
			reply.WriteInt(c.JobId);
		}

		/// <summary>StatusRequest: DataRequest mode, byte 1. Reply: int, UTF, int hp, int sp.</summary>
		static void Status(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			req.ReadByte();
			Character c = Playing(ctx);
			WriteRecordHead(reply, c);
			reply.WriteInt(c.Hp);
			reply.WriteInt(c.Sp);
		}

		/// <summary>BaseStatusRequest: DataRequest mode, byte 1. Reply: int, UTF, six shorts (str, vit, inte, agi, dex, luk).</summary>
		static void BaseStatus(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			req.ReadByte();
			Character c = Playing(ctx);
			WriteRecordHead(reply, c);
			foreach (short s in c.BaseStatus)
			{
				reply.WriteShort(s);
			}
		}

		/// <summary>MacroRequest: DataRequest mode. Reply: int, u8 n names (page, macro, UTF), u8 n commands (page, macro, command, UTF), as 5/69 and 5/41 set them.</summary>
		static void Macro(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			Character c = Playing(ctx);
			FieldPresence p = c != Nobody ? ctx.World.PresenceOf(c) : new FieldPresence();
			List<string[]> names = new List<string[]>();
			List<string[]> commands = new List<string[]>();
			lock (p.Macros)
			{
				foreach (var kv in p.Macros)
				{
					string[] key = kv.Key.Split('/');
					(key[2] == "name" ? names : commands).Add(new[] { key[0], key[1], key[2], kv.Value });
				}
			}
			reply.WriteInt(1);
			reply.WriteByte(names.Count);
			foreach (string[] m in names)
			{
				reply.WriteByte(int.Parse(m[0]));
				reply.WriteByte(int.Parse(m[1]));
				reply.WriteUTF(m[3]);
			}
			reply.WriteByte(commands.Count);
			foreach (string[] m in commands)
			{
				reply.WriteByte(int.Parse(m[0]));
				reply.WriteByte(int.Parse(m[1]));
				reply.WriteByte(int.Parse(m[2]));
				reply.WriteUTF(m[3]);
			}
		}

		/// <summary>SavePointRequest: DataRequest mode. Reply: int n, n x (int save point id, int field id, float x, y, z).</summary>
		static void SavePoint(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			Character c = Playing(ctx);
			reply.WriteInt(1);
			reply.WriteInt(c.SavePointId);
			reply.WriteInt(c.SaveFieldId);
			reply.WriteFloat(c.SaveX);
			reply.WriteFloat(c.SaveY);
			reply.WriteFloat(c.SaveZ);
		}

		/// <summary>QuestRequest: DataRequest mode. Reply: int n, n x (int id, byte ordered, byte cleared, byte n flags (number, value)), as World.WriteQuests writes them.</summary>
		static void Quest(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			Character c = Playing(ctx);
			ctx.World.WriteQuests(reply, c != Nobody ? ctx.World.PresenceOf(c) : new FieldPresence());
		}

		/// <summary>RecipeRequest: DataRequest mode. Reply: int n lists, RecipeList.read each: int slot max, int n, n x int recipe id.</summary>
		static void Recipe(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			Character c = Playing(ctx);
			reply.WriteInt(1);
			reply.WriteInt(c.RecipeSlotMax);
			lock (c.Recipes)
			{
				reply.WriteInt(c.Recipes.Count);
				c.Recipes.ForEach(reply.WriteInt);
			}
		}
	}
}
