// Stands in for the game server's social services between players: trade, party, guild, friends, black list, message board and footprints.
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>A party of at most five: its members in joining order, the leader, and the member the others' levels are synchronised down to (8/9).</summary>
	public class Party
	{
		public List<Character> Members = new List<Character>();
		public Character Leader;
		public Character SyncTarget;
	}

	/// <summary>A guild: its members with their GuildMember type (1 member, 2 master, 3 sub-master), its societies, dedication rate, and the master shift asked for (9/13-9/15).</summary>
	public class Guild
	{
		public string Name;
		public List<Character> Members = new List<Character>();
		public Dictionary<Character, int> Types = new Dictionary<Character, int>();
		public int SocietyId;
		public int SubSocietyId;
		public int Dedication;
		public Character ShiftFrom;
		public Character ShiftTo;
		public DateTime ShiftAsked;
		/// <summary>The answer to the shift asked for: null none yet.</summary>
		public bool? ShiftAnswer;
		public DateTime LastShift = DateTime.MinValue;
	}

	/// <summary>One side of a trade, as 11/5 shows it: the items put in with the stack given, the money, the two confirmations.</summary>
	public class TradeBox
	{
		public Character Owner;
		public List<KeyValuePair<PlayerItem, int>> Items = new List<KeyValuePair<PlayerItem, int>>();
		public int Money;
		public bool FixFirst;
		public bool FixSecond;
	}

	/// <summary>A message board post (16/1-16/5): its board category, the author's guild on the guild board, and who left a footprint.</summary>
	public class BoardMessage
	{
		public string Id;
		public Character Author;
		public int Category;
		public string Text;
		public DateTime Time;
		public Guild Guild;
		public List<Character> Footprints = new List<Character>();
	}

	public partial class World
	{
		internal readonly object social = new object();
		/// <summary>Invitations waiting for their answer: kind + "/" + the invitee's id -> the inviter.</summary>
		internal readonly Dictionary<string, Character> invites = new Dictionary<string, Character>();
		internal readonly Dictionary<Character, Party> parties = new Dictionary<Character, Party>();
		internal readonly Dictionary<Character, Guild> guilds = new Dictionary<Character, Guild>();
		internal readonly Dictionary<Character, List<Character>> friends = new Dictionary<Character, List<Character>>();
		internal readonly Dictionary<Character, List<Character>> blackLists = new Dictionary<Character, List<Character>>();
		/// <summary>A trading character -> its two boxes, its own first.</summary>
		internal readonly Dictionary<Character, TradeBox[]> trades = new Dictionary<Character, TradeBox[]>();
		internal readonly List<BoardMessage> board = new List<BoardMessage>();
		internal readonly Dictionary<Character, DateTime> lastPost = new Dictionary<Character, DateTime>();
		internal int nextMessage = 1;
	}

	public static class SocialHandlers
	{
		public const int PARTY_MAX = 5, GUILD_MAX = 50, FRIEND_MAX = 64, BLACKLIST_MAX = 16, BOARD_MAX = 30;
		public const int GUILD_MEMBER = 1, GUILD_MASTER = 2, GUILD_SUB_MASTER = 3;
		public const int CATEGORY_GUILD_BOARD = 6;
		/// <summary>How long a master shift waits for its answer, and how long after one the next may be asked (9/13 error 4, 9/14 error 6).</summary>
		public static readonly TimeSpan ShiftWait = TimeSpan.FromMinutes(5);
		/// <summary>How long after a post the next one is refused (16/2 error 4; FieldMessageBoardEditDialog.MESSAGE_INTERVAL).</summary>
		public static readonly TimeSpan PostInterval = TimeSpan.FromSeconds(60);

		public static void Register()
		{
			GameProtocol.Register(8, 4, "PartyInviteSet", (c, q, r) => Invite(c, q, r, "party"));
			GameProtocol.Register(8, 5, "PartyAnswerSet", (c, q, r) => Answer(c, q, r, "party", PartyJoin));
			GameProtocol.Register(8, 6, "PartyLeaveSet", PartyLeave);
			GameProtocol.Register(8, 7, "PartyExpelSet", PartyExpel);
			GameProtocol.Register(8, 8, "PartyLeaderChangeSet", PartyLeader);
			GameProtocol.Register(8, 9, "PartySynchronizeSet", PartySynchronize);
			GameProtocol.Register(9, 1, "GuildCreateSet", GuildCreate);
			GameProtocol.Register(9, 3, "GuildDataRequest", GuildData);
			GameProtocol.Register(9, 4, "GuildInviteSet", (c, q, r) => Invite(c, q, r, "guild"));
			GameProtocol.Register(9, 5, "GuildAnswerSet", (c, q, r) => Answer(c, q, r, "guild", GuildJoin));
			GameProtocol.Register(9, 6, "GuildLeaveSet", GuildLeave);
			GameProtocol.Register(9, 7, "GuildExpelSet", (c, q, r) => GuildMemberSet(c, q, r, "expel"));
			GameProtocol.Register(9, 8, "GuildSubMasterAddSet", (c, q, r) => GuildMemberSet(c, q, r, "sub-master"));
			GameProtocol.Register(9, 9, "GuildSubMasterDeleteSet", (c, q, r) => GuildMemberSet(c, q, r, "member"));
			GameProtocol.Register(9, 10, "GuildSocietySet", (c, q, r) => GuildSocietySet(c, q, r, false));
			GameProtocol.Register(9, 11, "GuildDedicationExpSet", GuildDedication);
			GameProtocol.Register(9, 12, "GuildSocietyInfoRequest", (c, q, r) => GuildSocieties(c, q, r, false));
			GameProtocol.Register(9, 13, "GuildMasterShiftPacket", GuildShift);
			GameProtocol.Register(9, 14, "GuildMasterShiftCheck", GuildShiftCheck);
			GameProtocol.Register(9, 15, "GuildMasterShiftAnswerSet", GuildShiftAnswer);
			GameProtocol.Register(9, 16, "GuildSubSocietySet", (c, q, r) => GuildSocietySet(c, q, r, true));
			GameProtocol.Register(9, 17, "GuildSubSocietyInfoRequest", (c, q, r) => GuildSocieties(c, q, r, true));
			GameProtocol.Register(11, 1, "TradeInviteSet", (c, q, r) => Invite(c, q, r, "trade"));
			GameProtocol.Register(11, 2, "TradeAnswerSet", (c, q, r) => Answer(c, q, r, "trade", TradeOpen));
			GameProtocol.Register(11, 3, "TradeFixFirstSet", (c, q, r) => TradeFix(c, q, r, false));
			GameProtocol.Register(11, 4, "TradeFixSecondSet", (c, q, r) => TradeFix(c, q, r, true));
			GameProtocol.Register(11, 7, "TradeBoxItemSet", TradeItem);
			GameProtocol.Register(11, 8, "TradeBoxMoneySet", TradeMoney);
			GameProtocol.Register(11, 9, "TradeCancelSet", TradeCancel);
			GameProtocol.Register(12, 1, "FriendInviteSet", (c, q, r) => Invite(c, q, r, "friend"));
			GameProtocol.Register(12, 2, "FriendAnswerSet", (c, q, r) => Answer(c, q, r, "friend", FriendJoin));
			GameProtocol.Register(12, 3, "FriendListRequest", FriendList);
			GameProtocol.Register(12, 4, "FriendExpelSet", FriendExpel);
			GameProtocol.Register(14, 1, "BlackListRequest", BlackList);
			GameProtocol.Register(14, 2, "BlackListAddSet", (c, q, r) => BlackListSet(c, q, r, true));
			GameProtocol.Register(14, 3, "BlackListDeleteSet", (c, q, r) => BlackListSet(c, q, r, false));
			GameProtocol.Register(16, 1, "MessageRequest", Messages);
			GameProtocol.Register(16, 2, "MessageAddSet", MessageAdd);
			GameProtocol.Register(16, 3, "MessageDeleteSet", MessageDelete);
			GameProtocol.Register(16, 4, "FootPrintRequest", Footprints);
			GameProtocol.Register(16, 5, "FootPrintAddSet", FootprintAdd);
		}

		/// <summary>The character this batch comes from, or null before login.</summary>
		static Character Me(GameRequest ctx)
		{
			return ctx.World.PlayingCharacter(ctx.Account);
		}

		/// <summary>A refusal: logged, and told to the character as a system line.</summary>
		static bool Refuse(World w, Character to, string why)
		{
			Log.Line("  refused: " + why);
			if (to != null)
			{
				FieldHandlers.ChatLine(w, to, FieldHandlers.CHAT_SYSTEM, why, "");
			}
			return false;
		}

		/// <summary>A set's reply (result, error) and the field's pushes.</summary>
		static void Done(GameRequest ctx, JavaWriter reply, bool ok, int error = 0)
		{
			GameProtocol.WriteResult(reply, ok, ok ? 0 : error);
			FieldHandlers.AddFieldPushes(ctx);
		}

		static List<string> ReadUTFs(JavaReader req)
		{
			int n = req.ReadUnsignedByte();
			List<string> list = new List<string>();
			for (int i = 0; i < n; i++)
			{
				list.Add(req.ReadUTF());
			}
			return list;
		}

		static List<Character> ListOf(Dictionary<Character, List<Character>> lists, Character c)
		{
			List<Character> list;
			if (!lists.TryGetValue(c, out list))
			{
				lists[c] = list = new List<Character>();
			}
			return list;
		}

		// ---- invitations -------------------------------------------------------------------------

		/// <summary>
		/// PartyInviteSet, GuildInviteSet, TradeInviteSet, FriendInviteSet: u8 n, n display names. Each invitee the inviter
		/// may invite gets the push its client opens the answer dialog from (5/35, 5/38, 5/56, 5/32), and the invitation is
		/// kept for its answer. Reply result only.
		/// </summary>
		static void Invite(GameRequest ctx, JavaReader req, JavaWriter reply, string kind)
		{
			List<string> names = ReadUTFs(req);
			World w = ctx.World;
			Character me = Me(ctx);
			Log.Line("  " + kind + " invite: " + (me != null ? me.Name : "nobody") + " -> " + string.Join(",", names));
			foreach (string name in names)
			{
				Character to = w.CharacterByName(name);
				if (me == null)
				{
					break;
				}
				if (to == me)
				{
					continue;
				}
				if (!w.IsPlaying(to))
				{
					Refuse(w, me, name + "さんはログインしていません。");
					continue;
				}
				lock (w.social)
				{
					if (kind == "party" && CanInviteParty(w, me, to) || kind == "guild" && CanInviteGuild(w, me, to)
						|| kind == "trade" && CanInviteTrade(w, me, to) || kind == "friend" && CanInviteFriend(w, me, to))
					{
						w.invites[kind + "/" + to.Id] = me;
						Guild g = kind == "guild" ? w.guilds[me] : null;
						w.Push(to, 5, kind == "party" ? 35 : kind == "guild" ? 38 : kind == "trade" ? 56 : 32, b =>
						{
							b.WriteUTF(me.Name);
							if (g != null)
							{
								b.WriteUTF(g.Name);
							}
						});
					}
				}
			}
			Done(ctx, reply, true);
		}

		/// <summary>Party.isInvite's rule: the inviter has no party, or leads one with room; the invitee is in none.</summary>
		static bool CanInviteParty(World w, Character me, Character to)
		{
			Party p;
			if (w.parties.ContainsKey(to))
			{
				return Refuse(w, me, to.Name + "さんは既にﾊﾟｰﾃｨｰに参加しています。");
			}
			if (w.parties.TryGetValue(me, out p) && (p.Leader != me || p.Members.Count >= PARTY_MAX))
			{
				return Refuse(w, me, "ﾊﾟｰﾃｨｰに勧誘できません。");
			}
			return true;
		}

		/// <summary>Guild.isInvite's rule: the inviter is a master or sub-master of a guild with room; the invitee is in none.</summary>
		static bool CanInviteGuild(World w, Character me, Character to)
		{
			Guild g;
			if (!w.guilds.TryGetValue(me, out g) || g.Types[me] == GUILD_MEMBER || g.Members.Count >= GUILD_MAX)
			{
				return Refuse(w, me, "ｷﾞﾙﾄﾞに勧誘できません。");
			}
			if (w.guilds.ContainsKey(to))
			{
				return Refuse(w, me, to.Name + "さんは既にｷﾞﾙﾄﾞに所属しています。");
			}
			return true;
		}

		static bool CanInviteTrade(World w, Character me, Character to)
		{
			if (w.trades.ContainsKey(me) || w.trades.ContainsKey(to))
			{
				return Refuse(w, me, to.Name + "さんはﾄﾚｰﾄﾞ中です。");
			}
			return true;
		}

		/// <summary>FriendList.isInvite's rule: not friends yet, and both lists with room.</summary>
		static bool CanInviteFriend(World w, Character me, Character to)
		{
			if (ListOf(w.friends, me).Contains(to) || ListOf(w.friends, me).Count >= FRIEND_MAX || ListOf(w.friends, to).Count >= FRIEND_MAX)
			{
				return Refuse(w, me, to.Name + "さんをﾌﾚﾝﾄﾞに登録できません。");
			}
			return true;
		}

		/// <summary>
		/// PartyAnswerSet, GuildAnswerSet, TradeAnswerSet, FriendAnswerSet: u8 1 yes / 0 no, for the invitation kept for
		/// this character. Yes carries it out (join is called under the social lock); no is told to the inviter.
		/// </summary>
		static void Answer(GameRequest ctx, JavaReader req, JavaWriter reply, string kind, Func<World, Character, Character, bool> join)
		{
			bool yes = req.ReadUnsignedByte() == 1;
			World w = ctx.World;
			Character me = Me(ctx);
			bool ok = false;
			lock (w.social)
			{
				Character from;
				if (me != null && w.invites.TryGetValue(kind + "/" + me.Id, out from))
				{
					w.invites.Remove(kind + "/" + me.Id);
					Log.Line("  " + kind + " answer: " + me.Name + (yes ? " accepts " : " refuses ") + from.Name);
					if (!yes)
					{
						FieldHandlers.ChatLine(w, from, FieldHandlers.CHAT_SYSTEM, me.Name + "さんが勧誘を断りました。", "");
					}
					else if (w.IsPlaying(from))
					{
						ok = join(w, from, me);
					}
				}
				else
				{
					Log.Line("  " + kind + " answer with no invitation waiting");
				}
			}
			Done(ctx, reply, ok);
		}

		// ---- party -------------------------------------------------------------------------------

		static bool PartyJoin(World w, Character leader, Character me)
		{
			Party p;
			if (w.parties.ContainsKey(me) || !CanInviteParty(w, leader, me))
			{
				return false;
			}
			if (!w.parties.TryGetValue(leader, out p))
			{
				p = new Party { Leader = leader };
				p.Members.Add(leader);
				w.parties[leader] = p;
			}
			p.Members.Add(me);
			w.parties[me] = p;
			Log.Line("  party of " + p.Leader.Name + ": " + string.Join(", ", p.Members.ConvertAll(m => m.Name)));
			PushParty(w, p);
			return true;
		}

		/// <summary>PartyLeaveSet: header only.</summary>
		static void PartyLeave(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			World w = ctx.World;
			Character me = Me(ctx);
			bool ok;
			lock (w.social)
			{
				ok = me != null && Leave(w, me);
			}
			Done(ctx, reply, ok);
		}

		/// <summary>PartyExpelSet: u8 n, n member ids; the leader only.</summary>
		static void PartyExpel(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<string> ids = ReadUTFs(req);
			World w = ctx.World;
			Character me = Me(ctx);
			bool ok = false;
			lock (w.social)
			{
				Party p = LedBy(w, me);
				foreach (string id in ids)
				{
					Character m = p != null ? p.Members.Find(x => x.Id == id && x != me) : null;
					if (m != null)
					{
						FieldHandlers.ChatLine(w, m, FieldHandlers.CHAT_SYSTEM, "ﾊﾟｰﾃｨｰから除名されました。", "");
						ok = Leave(w, m);
					}
				}
			}
			Done(ctx, reply, ok);
		}

		/// <summary>PartyLeaderChangeSet: UTF member id; the leader only.</summary>
		static void PartyLeader(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			string id = req.ReadUTF();
			World w = ctx.World;
			bool ok = false;
			lock (w.social)
			{
				Party p = LedBy(w, Me(ctx));
				Character m = p != null ? p.Members.Find(x => x.Id == id) : null;
				if (m != null)
				{
					p.Leader = m;
					Log.Line("  party leader: " + m.Name);
					PushParty(w, p);
					ok = true;
				}
			}
			Done(ctx, reply, ok);
		}

		/// <summary>PartySynchronizeSet: u8 1 on / 0 off, UTF member id ("" when off); the leader only. The members above the target's level are sent at its level (level type 3).</summary>
		static void PartySynchronize(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			bool on = req.ReadUnsignedByte() == 1;
			string id = req.ReadUTF();
			World w = ctx.World;
			bool ok = false;
			lock (w.social)
			{
				Party p = LedBy(w, Me(ctx));
				Character m = p != null && on ? p.Members.Find(x => x.Id == id) : null;
				if (p != null && (m != null || !on))
				{
					p.SyncTarget = m;
					Log.Line("  party sync: " + (m != null ? "Lv" + m.Level + " of " + m.Name : "off"));
					PushParty(w, p);
					ok = true;
				}
			}
			Done(ctx, reply, ok);
		}

		static Party LedBy(World w, Character c)
		{
			Party p;
			return c != null && w.parties.TryGetValue(c, out p) && p.Leader == c ? p : null;
		}

		/// <summary>Takes a member out: it gets an empty 8/3; a party left with one member ends; a leader leaving hands on to the next member.</summary>
		static bool Leave(World w, Character c)
		{
			Party p;
			if (!w.parties.TryGetValue(c, out p))
			{
				return false;
			}
			p.Members.Remove(c);
			w.parties.Remove(c);
			w.PushWhole(c, 8, 3, new byte[4]);
			Log.Line("  party: " + c.Name + " leaves");
			if (p.SyncTarget == c)
			{
				p.SyncTarget = null;
			}
			if (p.Members.Count == 1)
			{
				w.parties.Remove(p.Members[0]);
				w.PushWhole(p.Members[0], 8, 3, new byte[4]);
				Log.Line("  party of " + p.Members[0].Name + " ends");
				return true;
			}
			if (p.Leader == c)
			{
				p.Leader = p.Members[0];
			}
			PushParty(w, p);
			return true;
		}

		/// <summary>8/3 to each member: its own view of the party (who stands in its field has HP/SP).</summary>
		static void PushParty(World w, Party p)
		{
			foreach (Character to in p.Members)
			{
				JavaWriter b = new JavaWriter();
				b.WriteInt(p.Members.Count);
				foreach (Character m in p.Members)
				{
					WritePartyMember(w, b, p, m, to);
				}
				w.PushWhole(to, 8, 3, b.ToArray());
			}
		}

		/// <summary>
		/// PartyMember.read: UTF id, UTF name, s16 level, u8 level type (1, 3 synchronised), int job, s16 job level,
		/// u8 type (1, 2 leader), u8 the synchronisation target, u8 same place, and then int max HP, HP, max SP, SP, u16 buff group.
		/// </summary>
		static void WritePartyMember(World w, JavaWriter b, Party p, Character m, Character to)
		{
			int level = p.SyncTarget != null && m.Level > p.SyncTarget.Level ? p.SyncTarget.Level : m.Level;
			bool samePlace = w.IsPlaying(m) && m.FieldId == to.FieldId;
			b.WriteUTF(m.Id);
			b.WriteUTF(m.Name);
			b.WriteShort(level);
			b.WriteByte(level != m.Level ? 3 : 1);
			b.WriteInt(m.JobId);
			b.WriteShort(m.JobLevel);
			b.WriteByte(m == p.Leader ? 2 : 1);
			b.WriteBoolean(m == p.SyncTarget);
			b.WriteBoolean(samePlace);
			if (samePlace)
			{
				MstJob job = w.Jobs.Find(j => j.Id == m.JobId);
				b.WriteInt(MaxStatus(m.BaseStatus[1] * level + level * 20 + 30, job != null ? job.MultiHp : 1000));
				b.WriteInt(m.Hp);
				b.WriteInt(MaxStatus((int)(m.BaseStatus[2] * level * 0.5f) + m.BaseStatus[2] + 60, job != null ? job.MultiSp : 1000));
				b.WriteInt(m.Sp);
				b.WriteShort(0);
			}
		}

		/// <summary>The client's maximum (StatusUtil.calcMaxHP / calcMaxSP, at least 1, times the job's correction over MULTI_BASE 1000).</summary>
		static int MaxStatus(int value, int jobMulti)
		{
			return (int)((long)Math.Max(1, value) * jobMulti / 1000);
		}

		/// <summary>After a member's HP/SP changed (5/23): the party sees it.</summary>
		public static void PartyChanged(World w, Character c)
		{
			lock (w.social)
			{
				Party p;
				if (w.parties.TryGetValue(c, out p))
				{
					PushParty(w, p);
				}
			}
		}

		/// <summary>The other members of the character's party (party chat) or guild (guild chat) being played now.</summary>
		public static List<Character> ChatMembers(World w, Character c, bool party)
		{
			lock (w.social)
			{
				Party p;
				Guild g;
				List<Character> members = party ? (w.parties.TryGetValue(c, out p) ? p.Members : null) : (w.guilds.TryGetValue(c, out g) ? g.Members : null);
				return members != null ? members.FindAll(m => m != c && w.IsPlaying(m)) : new List<Character>();
			}
		}

		/// <summary>6/12's party and guild bytes as the viewer sees the other (same party, same guild), and the other's guild name, position (1 master, 2 sub-master) and icon (its society).</summary>
		public static void WriteFieldBlock(World w, JavaWriter b, Character viewer, Character c)
		{
			lock (w.social)
			{
				Party p;
				Guild g, mine;
				w.guilds.TryGetValue(c, out g);
				w.guilds.TryGetValue(viewer, out mine);
				b.WriteBoolean(w.parties.TryGetValue(c, out p) && p.Members.Contains(viewer));
				b.WriteBoolean(g != null && g == mine);
				b.WriteUTF(g != null ? g.Name : "");
				b.WriteByte(g == null ? 0 : g.Types[c] == GUILD_MASTER ? 1 : g.Types[c] == GUILD_SUB_MASTER ? 2 : 0);
				b.WriteByte(g != null ? g.SocietyId : 0);
			}
		}

		// ---- guild -------------------------------------------------------------------------------

		/// <summary>GuildCreateSet: UTF name. Takes one guild emblem (item 122) out of the bag; the name must be new and clean.</summary>
		static void GuildCreate(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			string name = req.ReadUTF().Trim();
			World w = ctx.World;
			Character me = Me(ctx);
			bool ok = false;
			lock (w.social)
			{
				PlayerItem emblem = null;
				if (me != null)
				{
					lock (me.Items)
					{
						emblem = me.Items.Find(i => i.MasterId == 122);
					}
				}
				if (me == null || w.guilds.ContainsKey(me))
				{
					Refuse(w, me, "既にｷﾞﾙﾄﾞに所属しています。");
				}
				else if (emblem == null)
				{
					Refuse(w, me, "ｷﾞﾙﾄﾞ章がありません。");
				}
				else if (name.Length == 0 || w.BannedWords.Exists(x => name.IndexOf(x, StringComparison.OrdinalIgnoreCase) >= 0)
					|| new List<Guild>(w.guilds.Values).Exists(g => g.Name == name))
				{
					Refuse(w, me, "そのｷﾞﾙﾄﾞ名は使えません。");
				}
				else
				{
					lock (me.Items)
					{
						if (--emblem.Stack <= 0)
						{
							me.Items.Remove(emblem);
						}
					}
					Guild g = new Guild { Name = name };
					g.Members.Add(me);
					g.Types[me] = GUILD_MASTER;
					w.guilds[me] = g;
					Log.Line("  guild " + name + " made by " + me.Name);
					ok = true;
				}
			}
			Done(ctx, reply, ok);
		}

		/// <summary>GuildDataRequest: DataRequest mode. Reply: int n, GuildMember.read each (UTF id, UTF name, s16 level, int job, s16 job level, u8 login, u8 type), UTF guild name; no guild = 0 members.</summary>
		static void GuildData(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			World w = ctx.World;
			Character me = Me(ctx);
			lock (w.social)
			{
				Guild g = null;
				if (me != null)
				{
					w.guilds.TryGetValue(me, out g);
				}
				List<Character> members = g != null ? g.Members : new List<Character>();
				reply.WriteInt(members.Count);
				foreach (Character m in members)
				{
					reply.WriteUTF(m.Id);
					reply.WriteUTF(m.Name);
					reply.WriteShort(m.Level);
					reply.WriteInt(m.JobId);
					reply.WriteShort(m.JobLevel);
					reply.WriteBoolean(w.IsPlaying(m));
					reply.WriteByte(g.Types[m]);
				}
				reply.WriteUTF(g != null ? g.Name : "");
			}
		}

		static bool GuildJoin(World w, Character from, Character me)
		{
			Guild g;
			if (w.guilds.ContainsKey(me) || !w.guilds.TryGetValue(from, out g) || !CanInviteGuild(w, from, me))
			{
				return false;
			}
			g.Members.Add(me);
			g.Types[me] = GUILD_MEMBER;
			w.guilds[me] = g;
			Log.Line("  guild " + g.Name + ": " + string.Join(", ", g.Members.ConvertAll(m => m.Name)));
			return true;
		}

		static void GuildRemove(World w, Guild g, Character c)
		{
			g.Members.Remove(c);
			g.Types.Remove(c);
			w.guilds.Remove(c);
		}

		/// <summary>GuildLeaveSet: header only. A master may leave only when alone, which ends the guild; else the master shifts first.</summary>
		static void GuildLeave(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			World w = ctx.World;
			Character me = Me(ctx);
			bool ok = false;
			lock (w.social)
			{
				Guild g = null;
				if (me == null || !w.guilds.TryGetValue(me, out g))
				{
					Refuse(w, me, "ｷﾞﾙﾄﾞに所属していません。");
				}
				else if (g.Types[me] == GUILD_MASTER && g.Members.Count > 1)
				{
					Refuse(w, me, "ﾏｽﾀｰ権限を移行してから脱退してください。");
				}
				else
				{
					GuildRemove(w, g, me);
					FieldHandlers.ChatLine(w, me, FieldHandlers.CHAT_SYSTEM, g.Name + "から脱退しました。", "");
					Log.Line("  guild " + g.Name + ": " + me.Name + " leaves" + (g.Members.Count == 0 ? "; the guild ends" : ""));
					ok = true;
				}
			}
			Done(ctx, reply, ok);
		}

		/// <summary>
		/// GuildExpelSet (master or sub-master; a sub-master only plain members), GuildSubMasterAddSet and
		/// GuildSubMasterDeleteSet (master only): u8 n, n member ids.
		/// </summary>
		static void GuildMemberSet(GameRequest ctx, JavaReader req, JavaWriter reply, string what)
		{
			List<string> ids = ReadUTFs(req);
			World w = ctx.World;
			Character me = Me(ctx);
			bool ok = false;
			lock (w.social)
			{
				Guild g = null;
				if (me != null)
				{
					w.guilds.TryGetValue(me, out g);
				}
				foreach (string id in ids)
				{
					Character m = g != null ? g.Members.Find(x => x.Id == id && x != me) : null;
					if (m == null)
					{
						continue;
					}
					int mine = g.Types[me], theirs = g.Types[m];
					if (what == "expel" && (mine == GUILD_MASTER || mine == GUILD_SUB_MASTER && theirs == GUILD_MEMBER))
					{
						GuildRemove(w, g, m);
						FieldHandlers.ChatLine(w, m, FieldHandlers.CHAT_SYSTEM, g.Name + "から除名されました。", "");
						ok = true;
					}
					else if (mine == GUILD_MASTER && (what == "sub-master" && theirs == GUILD_MEMBER || what == "member" && theirs == GUILD_SUB_MASTER))
					{
						g.Types[m] = what == "sub-master" ? GUILD_SUB_MASTER : GUILD_MEMBER;
						ok = true;
					}
					Log.Line("  guild " + g.Name + ": " + m.Name + " " + what + (ok ? "" : " refused"));
				}
			}
			Done(ctx, reply, ok);
		}

		/// <summary>
		/// GuildSocietySet / GuildSubSocietySet: int society id (0 = none); the master only. A sub society needs a main one
		/// and another id (GuildSubSocietySet's errors 2 not master, 3 no main society, 4 it is the main one, 5 it is the sub one).
		/// </summary>
		static void GuildSocietySet(GameRequest ctx, JavaReader req, JavaWriter reply, bool sub)
		{
			int id = req.ReadInt();
			World w = ctx.World;
			Character me = Me(ctx);
			int error = 0;
			lock (w.social)
			{
				Guild g = null;
				if (me == null || !w.guilds.TryGetValue(me, out g) || g.Types[me] != GUILD_MASTER)
				{
					error = 2;
				}
				else if (id != 0 && !w.Societies.Exists(s => (int)s[0] == id))
				{
					error = 1;
				}
				else if (sub && g.SocietyId == 0)
				{
					error = 3;
				}
				else if (sub && id != 0 && id == g.SocietyId)
				{
					error = 4;
				}
				else if (id != 0 && id == g.SubSocietyId)
				{
					error = 5;
				}
				else if (sub)
				{
					g.SubSocietyId = id;
				}
				else
				{
					g.SocietyId = id;
				}
				Log.Line("  guild " + (g != null ? g.Name : "(none)") + (sub ? " sub" : "") + " society " + id + (error == 0 ? "" : " refused, error " + error));
			}
			Done(ctx, reply, error == 0, error);
		}

		/// <summary>GuildDedicationExpSet: int rate (%); the master only.</summary>
		static void GuildDedication(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int rate = req.ReadInt();
			World w = ctx.World;
			Character me = Me(ctx);
			bool ok = false;
			lock (w.social)
			{
				Guild g;
				if (me != null && w.guilds.TryGetValue(me, out g) && g.Types[me] == GUILD_MASTER && rate >= 0 && rate <= 100)
				{
					g.Dedication = rate;
					Log.Line("  guild " + g.Name + " dedication " + rate + "%");
					ok = true;
				}
			}
			Done(ctx, reply, ok);
		}

		/// <summary>
		/// GuildSocietyInfoRequest: int n (1 in a society), then int id, u8 level, long exp, int dedication rate.
		/// GuildSubSocietyInfoRequest: int n (2 with a sub society), the main record as above, then the sub one's int id, u8 level, long exp.
		/// The stand-in's societies stay at level 1.
		/// </summary>
		static void GuildSocieties(GameRequest ctx, JavaReader req, JavaWriter reply, bool sub)
		{
			DataRequest.Read(req);
			World w = ctx.World;
			Character me = Me(ctx);
			lock (w.social)
			{
				Guild g = null;
				if (me != null)
				{
					w.guilds.TryGetValue(me, out g);
				}
				if (g == null || g.SocietyId == 0 || sub && g.SubSocietyId == 0)
				{
					reply.WriteInt(0);
					return;
				}
				reply.WriteInt(sub ? 2 : 1);
				reply.WriteInt(g.SocietyId);
				reply.WriteByte(1);
				reply.WriteLong(0);
				reply.WriteInt(g.Dedication);
				if (sub)
				{
					reply.WriteInt(g.SubSocietyId);
					reply.WriteByte(1);
					reply.WriteLong(0);
				}
			}
		}

		/// <summary>
		/// GuildMasterShiftPacket: UTF member id; the target gets 5/92 (UTF master name, UTF guild name). Errors: 2 not the
		/// master, 3 not a member, 4 within five minutes of the last shift, 5 the target is not playing.
		/// </summary>
		static void GuildShift(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			string id = req.ReadUTF();
			World w = ctx.World;
			Character me = Me(ctx);
			int error = 0;
			lock (w.social)
			{
				Guild g = null;
				Character to = null;
				if (me == null || !w.guilds.TryGetValue(me, out g) || g.Types[me] != GUILD_MASTER)
				{
					error = 2;
				}
				else if ((to = g.Members.Find(m => m.Id == id && m != me)) == null)
				{
					error = 3;
				}
				else if (DateTime.UtcNow - g.LastShift < ShiftWait || g.ShiftTo != null && g.ShiftAnswer == null && DateTime.UtcNow - g.ShiftAsked < ShiftWait)
				{
					error = 4;
				}
				else if (!w.IsPlaying(to))
				{
					error = 5;
				}
				else
				{
					g.ShiftFrom = me;
					g.ShiftTo = to;
					g.ShiftAsked = DateTime.UtcNow;
					g.ShiftAnswer = null;
					string guildName = g.Name;
					w.Push(to, 5, 92, b =>
					{
						b.WriteUTF(me.Name);
						b.WriteUTF(guildName);
					});
				}
				Log.Line("  guild master shift " + (me != null ? me.Name : "nobody") + " -> " + (to != null ? to.Name : id) + (error == 0 ? " asked" : " refused, error " + error));
			}
			Done(ctx, reply, error == 0, error);
		}

		/// <summary>
		/// GuildMasterShiftCheck: header only, from the master who asked. Result ok = accepted; errors 2 nothing asked,
		/// 3 no answer yet, 4 refused, 5 the target logged out, 6 five minutes without an answer.
		/// </summary>
		static void GuildShiftCheck(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			World w = ctx.World;
			Character me = Me(ctx);
			int error;
			lock (w.social)
			{
				Guild g = null;
				if (me == null || !w.guilds.TryGetValue(me, out g) || g.ShiftFrom != me)
				{
					error = 2;
				}
				else if (g.ShiftAnswer == true)
				{
					error = 0;
				}
				else if (g.ShiftAnswer == false)
				{
					error = 4;
				}
				else if (!w.IsPlaying(g.ShiftTo))
				{
					error = 5;
				}
				else
				{
					error = DateTime.UtcNow - g.ShiftAsked >= ShiftWait ? 6 : 3;
				}
				if (error != 2 && error != 3)
				{
					Log.Line("  guild master shift to " + g.ShiftTo.Name + (error == 0 ? " done" : " ended, error " + error));
					g.ShiftFrom = g.ShiftTo = null;
				}
			}
			Done(ctx, reply, error == 0, error);
		}

		/// <summary>GuildMasterShiftAnswerSet: u8 1 yes / 0 no. Yes makes this member the master and the old one a sub-master.</summary>
		static void GuildShiftAnswer(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			bool yes = req.ReadUnsignedByte() == 1;
			World w = ctx.World;
			Character me = Me(ctx);
			bool ok = false;
			lock (w.social)
			{
				Guild g;
				if (me != null && w.guilds.TryGetValue(me, out g) && g.ShiftTo == me && g.ShiftAnswer == null && g.Members.Contains(g.ShiftFrom))
				{
					g.ShiftAnswer = yes;
					if (yes)
					{
						g.Types[g.ShiftFrom] = GUILD_SUB_MASTER;
						g.Types[me] = GUILD_MASTER;
						g.LastShift = DateTime.UtcNow;
					}
					Log.Line("  guild " + g.Name + ": " + me.Name + (yes ? " accepts" : " refuses") + " the master shift");
					ok = true;
				}
			}
			Done(ctx, reply, ok);
		}

		// ---- trade -------------------------------------------------------------------------------

		static bool TradeOpen(World w, Character from, Character me)
		{
			if (!CanInviteTrade(w, from, me))
			{
				return false;
			}
			TradeBox a = new TradeBox { Owner = from }, b = new TradeBox { Owner = me };
			w.trades[from] = new[] { a, b };
			w.trades[me] = new[] { b, a };
			Log.Line("  trade " + from.Name + " <-> " + me.Name + " opened");
			PushTrade(w, a, b, false);
			return true;
		}

		/// <summary>
		/// 11/5 to both sides, whole: int 2, then per box (the partner's first) u8 end, UTF name, u8 first confirmation,
		/// s8 n + Item.read with the stack put in, int money.
		/// </summary>
		static void PushTrade(World w, TradeBox a, TradeBox b, bool end)
		{
			w.PushWhole(a.Owner, 11, 5, TradeBody(w, b, a, end));
			w.PushWhole(b.Owner, 11, 5, TradeBody(w, a, b, end));
		}

		static byte[] TradeBody(World w, TradeBox first, TradeBox second, bool end)
		{
			JavaWriter body = new JavaWriter();
			body.WriteInt(2);
			foreach (TradeBox box in new[] { first, second })
			{
				body.WriteBoolean(end);
				body.WriteUTF(box.Owner.Name);
				body.WriteBoolean(box.FixFirst);
				body.WriteByte(box.Items.Count);
				foreach (KeyValuePair<PlayerItem, int> kv in box.Items)
				{
					PlayerItem it = kv.Key;
					w.WriteItem(body, new PlayerItem
					{
						Id = it.Id, MasterId = it.MasterId, Upgrade = it.Upgrade, HighQuality = it.HighQuality, Lock = it.Lock, Stack = kv.Value,
						Maker = it.Maker, Rental = it.Rental, RentalSeconds = it.RentalSeconds, Bonus = it.Bonus, Spheres = it.Spheres,
					});
				}
				body.WriteInt(box.Money);
			}
			return body.ToArray();
		}

		/// <summary>The sender's trade boxes (its own first) under the social lock, or null.</summary>
		static TradeBox[] TradeOf(World w, Character me)
		{
			TradeBox[] t;
			return me != null && w.trades.TryGetValue(me, out t) ? t : null;
		}

		/// <summary>TradeBoxItemSet: u8 n, n x (UTF item id, int stack); items of the bag, before the first confirmation.</summary>
		static void TradeItem(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			World w = ctx.World;
			Character me = Me(ctx);
			bool ok = false;
			lock (w.social)
			{
				TradeBox[] t = TradeOf(w, me);
				for (int i = 0; i < n; i++)
				{
					string id = req.ReadUTF();
					int stack = req.ReadInt();
					PlayerItem it = null;
					if (t != null)
					{
						lock (me.Items)
						{
							it = me.Items.Find(x => x.Id == id);
						}
					}
					if (t != null && !t[0].FixFirst && it != null && stack >= 1 && stack <= it.Stack && !t[0].Items.Exists(kv => kv.Key == it))
					{
						t[0].Items.Add(new KeyValuePair<PlayerItem, int>(it, stack));
						Log.Line("  trade: " + me.Name + " puts " + w.ItemMaster(it.MasterId).Name + " x" + stack);
						ok = true;
					}
				}
				if (ok)
				{
					PushTrade(w, t[0], t[1], false);
				}
			}
			Done(ctx, reply, ok);
		}

		/// <summary>TradeBoxMoneySet: int money, at most what the character holds, before the first confirmation.</summary>
		static void TradeMoney(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int money = req.ReadInt();
			World w = ctx.World;
			Character me = Me(ctx);
			bool ok = false;
			lock (w.social)
			{
				TradeBox[] t = TradeOf(w, me);
				if (t != null && !t[0].FixFirst && money >= 0 && money <= me.Money)
				{
					t[0].Money = money;
					Log.Line("  trade: " + me.Name + " puts " + money + " ｲﾃﾞｱ");
					PushTrade(w, t[0], t[1], false);
					ok = true;
				}
			}
			Done(ctx, reply, ok);
		}

		/// <summary>
		/// TradeFixFirstSet / TradeFixSecondSet: u8 1. The second needs both first ones; when both sides sent it the goods
		/// change hands and both boxes go out ended (the clients read their bags and money again).
		/// </summary>
		static void TradeFix(GameRequest ctx, JavaReader req, JavaWriter reply, bool second)
		{
			req.ReadUnsignedByte();
			World w = ctx.World;
			Character me = Me(ctx);
			bool ok = false;
			lock (w.social)
			{
				TradeBox[] t = TradeOf(w, me);
				if (t != null && (!second || t[0].FixFirst && t[1].FixFirst))
				{
					if (second)
					{
						t[0].FixSecond = true;
					}
					else
					{
						t[0].FixFirst = true;
					}
					Log.Line("  trade: " + me.Name + (second ? " confirms again" : " confirms"));
					ok = true;
					if (t[0].FixSecond && t[1].FixSecond)
					{
						Exchange(w, t[0], t[1]);
						w.trades.Remove(t[0].Owner);
						w.trades.Remove(t[1].Owner);
					}
					PushTrade(w, t[0], t[1], t[0].FixSecond && t[1].FixSecond);
				}
			}
			Done(ctx, reply, ok);
		}

		/// <summary>Moves each box's goods to the other side: a whole stack moves as it is, part of one as a new item.</summary>
		static void Exchange(World w, TradeBox a, TradeBox b)
		{
			foreach (TradeBox[] pair in new[] { new[] { a, b }, new[] { b, a } })
			{
				Character from = pair[0].Owner, to = pair[1].Owner;
				int money = Math.Min(pair[0].Money, from.Money);
				from.Money -= money;
				to.Money += money;
				foreach (KeyValuePair<PlayerItem, int> kv in pair[0].Items)
				{
					PlayerItem it = kv.Key, given = it;
					lock (from.Items)
					{
						if (!from.Items.Contains(it))
						{
							continue;
						}
						if (kv.Value >= it.Stack)
						{
							from.Items.Remove(it);
						}
						else
						{
							it.Stack -= kv.Value;
							given = w.NewItem(it.MasterId, kv.Value);
						}
					}
					lock (to.Items)
					{
						to.Items.Add(given);
					}
				}
				Log.Line("  trade: " + from.Name + " gives " + to.Name + " " + money + " ｲﾃﾞｱ and " + pair[0].Items.Count + " items");
			}
		}

		/// <summary>TradeCancelSet: header only; the partner's window gets ended boxes (the sender closed its own).</summary>
		static void TradeCancel(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			World w = ctx.World;
			Character me = Me(ctx);
			bool ok = false;
			lock (w.social)
			{
				TradeBox[] t = TradeOf(w, me);
				if (t != null)
				{
					w.trades.Remove(t[0].Owner);
					w.trades.Remove(t[1].Owner);
					w.PushWhole(t[1].Owner, 11, 5, TradeBody(w, t[0], t[1], true));
					FieldHandlers.ChatLine(w, t[1].Owner, FieldHandlers.CHAT_SYSTEM, me.Name + "さんがﾄﾚｰﾄﾞをｷｬﾝｾﾙしました。", "");
					Log.Line("  trade: " + me.Name + " cancels");
					ok = true;
				}
			}
			Done(ctx, reply, ok);
		}

		// ---- friends and black list ----------------------------------------------------------------

		static bool FriendJoin(World w, Character from, Character me)
		{
			if (!CanInviteFriend(w, from, me))
			{
				return false;
			}
			ListOf(w.friends, from).Add(me);
			ListOf(w.friends, me).Add(from);
			Log.Line("  friends: " + from.Name + " and " + me.Name);
			return true;
		}

		/// <summary>FriendListRequest: DataRequest mode. Reply: int n, Friend.read each (UTF id, UTF name, s16 level, int job, s16 job level, u8 login).</summary>
		static void FriendList(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			World w = ctx.World;
			Character me = Me(ctx);
			lock (w.social)
			{
				List<Character> list = me != null ? ListOf(w.friends, me) : new List<Character>();
				reply.WriteInt(list.Count);
				foreach (Character f in list)
				{
					reply.WriteUTF(f.Id);
					reply.WriteUTF(f.Name);
					reply.WriteShort(f.Level);
					reply.WriteInt(f.JobId);
					reply.WriteShort(f.JobLevel);
					reply.WriteBoolean(w.IsPlaying(f));
				}
			}
		}

		/// <summary>FriendExpelSet: u8 n, n friend ids; taken off both lists.</summary>
		static void FriendExpel(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<string> ids = ReadUTFs(req);
			World w = ctx.World;
			Character me = Me(ctx);
			bool ok = false;
			lock (w.social)
			{
				foreach (string id in ids)
				{
					Character f = me != null ? ListOf(w.friends, me).Find(x => x.Id == id) : null;
					if (f != null)
					{
						ListOf(w.friends, me).Remove(f);
						ListOf(w.friends, f).Remove(me);
						Log.Line("  friends: " + me.Name + " drops " + f.Name);
						ok = true;
					}
				}
			}
			Done(ctx, reply, ok);
		}

		/// <summary>BlackListRequest: DataRequest mode. Reply: int n, n x (UTF id, UTF name).</summary>
		static void BlackList(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			World w = ctx.World;
			Character me = Me(ctx);
			lock (w.social)
			{
				List<Character> list = me != null ? ListOf(w.blackLists, me) : new List<Character>();
				reply.WriteInt(list.Count);
				foreach (Character b in list)
				{
					reply.WriteUTF(b.Id);
					reply.WriteUTF(b.Name);
				}
			}
		}

		/// <summary>BlackListAddSet: u8 n, n display names; BlackListDeleteSet: u8 n, n ids. Kept per character, at most 16.</summary>
		static void BlackListSet(GameRequest ctx, JavaReader req, JavaWriter reply, bool add)
		{
			List<string> keys = ReadUTFs(req);
			World w = ctx.World;
			Character me = Me(ctx);
			bool ok = false;
			lock (w.social)
			{
				List<Character> list = me != null ? ListOf(w.blackLists, me) : null;
				foreach (string key in keys)
				{
					Character c = add ? w.CharacterByName(key) : list != null ? list.Find(x => x.Id == key) : null;
					if (list == null || c == null || c == me || add == list.Contains(c) || add && list.Count >= BLACKLIST_MAX)
					{
						continue;
					}
					if (add)
					{
						list.Add(c);
					}
					else
					{
						list.Remove(c);
					}
					Log.Line("  black list of " + me.Name + (add ? ": adds " : ": deletes ") + c.Name + " (" + list.Count + "/" + BLACKLIST_MAX + ")");
					ok = true;
				}
			}
			Done(ctx, reply, ok);
		}

		// ---- message board -----------------------------------------------------------------------

		/// <summary>
		/// MessageRequest: DataRequest page (page from 1, length), u8 category, u8 type (0 all, 1 party, 2 guild, 3 friends'
		/// posts, 4 own), UTF name ("" = anyone). Reply (no result byte): int n, n x (UTF id, UTF text, UTF name, u8 login,
		/// u8 whisper, long ms, u8 same channel, UTF guild), int total; newest first. The guild board (6) shows the own guild's posts only.
		/// </summary>
		static void Messages(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest r = DataRequest.Read(req);
			int category = req.ReadUnsignedByte();
			int type = req.ReadUnsignedByte();
			string name = req.ReadUTF();
			World w = ctx.World;
			Character me = Me(ctx);
			lock (w.social)
			{
				Guild mine = null;
				Party party = null;
				if (me != null)
				{
					w.guilds.TryGetValue(me, out mine);
					w.parties.TryGetValue(me, out party);
				}
				List<Character> friends = me != null ? ListOf(w.friends, me) : new List<Character>();
				List<BoardMessage> found = w.board.FindAll(m => m.Category == category && (category != CATEGORY_GUILD_BOARD || m.Guild != null && m.Guild == mine)
					&& (type != 1 || party != null && party.Members.Contains(m.Author)) && (type != 2 || mine != null && mine.Members.Contains(m.Author))
					&& (type != 3 || friends.Contains(m.Author)) && (type != 4 || m.Author == me) && (name == "" || m.Author.Name.Contains(name)));
				found.Reverse();
				int skip = Math.Max(0, r.Page - 1) * r.Length;
				List<BoardMessage> page = found.GetRange(Math.Min(skip, found.Count), Math.Max(0, Math.Min(r.Length, found.Count - skip)));
				Log.Line("  16/1 board " + category + " type " + type + (name != "" ? " name " + name : "") + " " + r + " -> " + page.Count + " of " + found.Count);
				reply.WriteInt(page.Count);
				foreach (BoardMessage m in page)
				{
					Guild g;
					w.guilds.TryGetValue(m.Author, out g);
					reply.WriteUTF(m.Id);
					reply.WriteUTF(m.Text);
					reply.WriteUTF(m.Author.Name);
					reply.WriteBoolean(w.IsPlaying(m.Author));
					reply.WriteBoolean(true);
					reply.WriteLong(new DateTimeOffset(m.Time).ToUnixTimeMilliseconds());
					reply.WriteBoolean(w.IsPlaying(m.Author));
					reply.WriteUTF(g != null ? g.Name : "");
				}
				reply.WriteInt(found.Count);
			}
		}

		/// <summary>
		/// MessageAddSet: u8 category, UTF text. Errors (MessageAddSet.ERROR_*): 2 a banned word, 3 the character's 30 posts
		/// of the category, 4 within a minute of its last post, 5 no text, 7 the guild board without a guild.
		/// </summary>
		static void MessageAdd(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int category = req.ReadUnsignedByte();
			string text = req.ReadUTF();
			World w = ctx.World;
			Character me = Me(ctx);
			int error = 0;
			lock (w.social)
			{
				Guild g = null;
				DateTime last;
				if (me != null)
				{
					w.guilds.TryGetValue(me, out g);
				}
				if (me == null)
				{
					error = 1;
				}
				else if (text.Trim().Length == 0)
				{
					error = 5;
				}
				else if (w.BannedWords.Exists(x => text.IndexOf(x, StringComparison.OrdinalIgnoreCase) >= 0))
				{
					error = 2;
				}
				else if (category == CATEGORY_GUILD_BOARD && g == null)
				{
					error = 7;
				}
				else if (w.board.FindAll(m => m.Author == me && m.Category == category).Count >= BOARD_MAX)
				{
					error = 3;
				}
				else if (w.lastPost.TryGetValue(me, out last) && DateTime.UtcNow - last < PostInterval)
				{
					error = 4;
				}
				else
				{
					w.board.Add(new BoardMessage { Id = "M" + (w.nextMessage++).ToString("D7"), Author = me, Category = category, Text = text, Time = DateTime.UtcNow, Guild = category == CATEGORY_GUILD_BOARD ? g : null });
					w.lastPost[me] = DateTime.UtcNow;
				}
				Log.Line("  16/2 board " + category + " \"" + text + "\" by " + (me != null ? me.Name : "nobody") + (error == 0 ? " posted" : " refused, error " + error));
			}
			Done(ctx, reply, error == 0, error);
		}

		/// <summary>MessageDeleteSet: u8 n, n message ids; the author's own, or on the guild board its master's and sub-masters'.</summary>
		static void MessageDelete(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<string> ids = ReadUTFs(req);
			World w = ctx.World;
			Character me = Me(ctx);
			bool ok = false;
			lock (w.social)
			{
				foreach (string id in ids)
				{
					BoardMessage m = w.board.Find(x => x.Id == id);
					if (m != null && me != null && (m.Author == me || m.Guild != null && m.Guild.Types.ContainsKey(me) && m.Guild.Types[me] != GUILD_MEMBER))
					{
						w.board.Remove(m);
						Log.Line("  16/3 " + me.Name + " deletes " + m.Id);
						ok = true;
					}
				}
			}
			Done(ctx, reply, ok);
		}

		/// <summary>FootPrintRequest: DataRequest by UUIds (the message id). Reply: int n, n names who left a footprint.</summary>
		static void Footprints(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest r = DataRequest.Read(req, true);
			World w = ctx.World;
			lock (w.social)
			{
				List<string> names = new List<string>();
				foreach (string id in r.UUIds ?? new string[0])
				{
					BoardMessage m = w.board.Find(x => x.Id == id);
					if (m != null)
					{
						names.AddRange(m.Footprints.ConvertAll(c => c.Name));
					}
				}
				Log.Line("  16/4 footprints " + r + " -> " + string.Join(", ", names));
				reply.WriteInt(names.Count);
				foreach (string n in names)
				{
					reply.WriteUTF(n);
				}
			}
		}

		/// <summary>FootPrintAddSet: u8 n, n message ids; a footprint of the sender on someone else's post, once.</summary>
		static void FootprintAdd(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<string> ids = ReadUTFs(req);
			World w = ctx.World;
			Character me = Me(ctx);
			bool ok = false;
			lock (w.social)
			{
				foreach (string id in ids)
				{
					BoardMessage m = w.board.Find(x => x.Id == id);
					if (m != null && me != null && m.Author != me && !m.Footprints.Contains(me))
					{
						m.Footprints.Add(me);
						Log.Line("  16/5 " + me.Name + " leaves a footprint on " + m.Id + " of " + m.Author.Name);
						ok = true;
					}
				}
			}
			Done(ctx, reply, ok);
		}
	}
}
