// Stands in for the game server's field play: areas, warps and save points, battle with monsters and what it gives, death, other players, chat and GM commands.
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>What killing a monster gives (the server's own table: the client's monster master has none of it).</summary>
	public class MonsterReward
	{
		public int Exp;
		public int JobExp;
		public int Money;
		/// <summary>Item master id, stack, odds in percent.</summary>
		public int[][] Drops = new int[0][];
	}

	/// <summary>A buff in force on a character (PlayerBuffSet), until its master's delay has passed.</summary>
	public class ActiveBuff
	{
		public int Id;
		public float Scale;
		public DateTime Until;
	}

	/// <summary>
	/// A character's battle side: the entries of its action log the others are shown (6/12: tag 2 action, 3 emotion,
	/// 4 HP change, numbered), its buffs, its highest HP seen (the client sends no max HP), and, as a viewer, what it
	/// saw of each other character and what its client holds of each monster's HP.
	/// </summary>
	public class BattleState
	{
		public readonly List<KeyValuePair<int, byte[]>> Log = new List<KeyValuePair<int, byte[]>>();
		public int NextSeq = 1;
		public readonly List<ActiveBuff> Buffs = new List<ActiveBuff>();
		public int MaxHp;
		/// <summary>Other character id -> the last log entry this character was sent of it.</summary>
		public readonly Dictionary<string, int> SeenLog = new Dictionary<string, int>(StringComparer.Ordinal);
		/// <summary>Other character id -> its HP as this character was last sent it.</summary>
		public readonly Dictionary<string, int> SeenHp = new Dictionary<string, int>(StringComparer.Ordinal);
		/// <summary>Monster id -> its HP as this character's client holds it (its own hits included), and the HP the pushes of the batch being answered tell it.</summary>
		public readonly Dictionary<string, int> KnownHp = new Dictionary<string, int>(StringComparer.Ordinal);
		public readonly Dictionary<string, int> TellingHp = new Dictionary<string, int>(StringComparer.Ordinal);
		public GameRequest TellingBatch;
	}

	public partial class World
	{
		/// <summary>The areas of each field (FieldAreaRequest), and how many characters make one full (half of it: 盛況).</summary>
		public int AreaCount = 3;
		public int AreaCapacity = 20;
		/// <summary>How long a field's monster stays away after it was killed.</summary>
		public TimeSpan MonsterRespawn = TimeSpan.FromSeconds(15);

		public readonly SortedDictionary<int, MonsterReward> MonsterRewards = new SortedDictionary<int, MonsterReward>
		{
			{ 1, new MonsterReward { Exp = 80, JobExp = 30, Money = 25, Drops = new[] { new[] { 5, 1, 100 }, new[] { 3, 1, 30 } } } },
			{ 2, new MonsterReward { Exp = 200, JobExp = 80, Money = 60, Drops = new[] { new[] { 3, 2, 100 } } } },
		};

		/// <summary>Killed field monsters waiting to stand again: when, field id, the monster as it stood.</summary>
		readonly List<Tuple<DateTime, int, FieldMob>> respawns = new List<Tuple<DateTime, int, FieldMob>>();
		int nextMob = 1000;
		readonly Random random = new Random();

		/// <summary>A new monster of a master standing at x, z, with a new id.</summary>
		public FieldMob NewMob(int fieldId, int masterId, float x, float z, float degree)
		{
			FieldMob mob = new FieldMob();
			lock (respawns)
			{
				mob.Id = "M" + fieldId + "-" + (nextMob++);
			}
			mob.MasterId = masterId;
			mob.Hp = mob.MaxHp = MonsterMasters[masterId].Hp;
			mob.X = x;
			mob.Y = FieldPackage.GroundHeight;
			mob.Z = z;
			mob.Degree = degree;
			return mob;
		}

		/// <summary>The characters playing and heard from lately in the field, per area (index 0 = area 1).</summary>
		public int[] AreaCounts(int fieldId)
		{
			int[] counts = new int[AreaCount];
			lock (presences)
			{
				DateTime now = DateTime.UtcNow;
				foreach (FieldPresence p in presences.Values)
				{
					if (p.Character.FieldId == fieldId && p.Area >= 1 && p.Area <= AreaCount && IsPlaying(p.Character) && now - p.Seen < FieldPresenceTimeout)
					{
						counts[p.Area - 1]++;
					}
				}
			}
			return counts;
		}
	}

	public static class BattleHandlers
	{
		/// <summary>MasterArea.STATE_*.</summary>
		const int AREA_GOOD = 2, AREA_GREAT = 3, AREA_FULL = 4;
		/// <summary>Configuration.ID_AREA (ｴﾘｱ移動優先条件: 0 ｴﾘｱ1, 1 PTM優先, 2 人数少, 3 ﾗﾝﾀﾞﾑ; the client's default 1) and ID_REJECT_WISPER.</summary>
		const int CONFIG_AREA = 64, CONFIG_REJECT_WISPER = 56;

		public static void Register()
		{
			GameProtocol.Register(6, 1, "FieldAreaRequest", Areas);
			GameProtocol.Register(6, 2, "FieldCheckSet", FieldCheck);
			GameProtocol.Register(5, 71, "PlayerCheckField", PlayerCheckField);
			GameProtocol.Register(5, 50, "PlayerSavePointSet", SavePointSet);
			GameProtocol.Register(2, 36, "MasterSavePointRequest", MasterSavePoints);
			GameProtocol.Register(5, 17, "PlayerMonsterTarget", MonsterTarget);
			GameProtocol.Register(7, 1, "MonsterCreateSet", (c, q, r) => MonsterCreate(c, r, q.ReadInt(), null, 1));
			GameProtocol.Register(7, 3, "MonsterCreate2Set", (c, q, r) => MonsterCreate(c, r, q.ReadInt(), new[] { q.ReadFloat(), q.ReadFloat() }, q.ReadUnsignedByte()));
			GameProtocol.Register(6, 11, "FieldMonsterCountRequest", MonsterCount);
			GameProtocol.Register(2, 28, "MasterSaveFileRequest", SaveFiles);
		}

		static MstField FieldOf(GameRequest ctx)
		{
			FieldPresence p = FieldHandlers.Me(ctx);
			return p != null ? ctx.World.FieldById(p.Character.FieldId) : null;
		}

		/// <summary>FieldAreaRequest (mode all): int n, n MasterArea (byte number, byte state, byte party members there) of the sender's field.</summary>
		static void Areas(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			World w = ctx.World;
			MstField f = FieldOf(ctx);
			int[] counts = f != null ? w.AreaCounts(f.Id) : new int[0];
			List<string> said = new List<string>();
			reply.WriteInt(counts.Length);
			for (int i = 0; i < counts.Length; i++)
			{
				int state = counts[i] >= w.AreaCapacity ? AREA_FULL : counts[i] >= w.AreaCapacity / 2 ? AREA_GREAT : AREA_GOOD;
				reply.WriteByte(i + 1);
				reply.WriteByte(state);
				// The stand-in keeps no parties: no party member is anywhere.
				reply.WriteByte(0);
				said.Add((i + 1) + ": " + counts[i]);
			}
			Log.Line("  6/1 areas of field " + (f != null ? f.Id.ToString() : "-") + " (area: characters) " + string.Join(", ", said));
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>The area a character entering a field is put in, as its account's ｴﾘｱ移動優先条件 says; a full area is passed over.</summary>
		public static int EnterArea(World w, FieldPresence p, int fieldId)
		{
			sbyte rule;
			lock (p.Character.Owner.Config)
			{
				if (!p.Character.Owner.Config.TryGetValue(CONFIG_AREA, out rule))
				{
					rule = 1;
				}
			}
			int[] counts = w.AreaCounts(fieldId);
			List<int> open = new List<int>();
			for (int i = 0; i < counts.Length; i++)
			{
				if (counts[i] < w.AreaCapacity)
				{
					open.Add(i);
				}
			}
			if (open.Count == 0)
			{
				return 1;
			}
			if (rule == 2)
			{
				open.Sort((a, b) => counts[a].CompareTo(counts[b]));
			}
			else if (rule == 3)
			{
				return open[(int)(w.NextRandom() * open.Count)] + 1;
			}
			// 1 (PTM優先) with no party members anywhere takes the first open area, as 0 does.
			return open[0] + 1;
		}

		/// <summary>FieldCheckSet: int field id. Reply result: whether the field can be entered (it is in the field master).</summary>
		static void FieldCheck(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int fieldId = req.ReadInt();
			bool ok = ctx.World.FieldById(fieldId) != null;
			Log.Line("  6/2 field " + fieldId + " -> " + (ok ? "there" : "no such field"));
			GameProtocol.WriteResult(reply, ok, ok ? 0 : 1);
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>PlayerCheckField: int field id. Reply result, error, and when ok int the characters in that field (an unknown field: error 1).</summary>
		static void PlayerCheckField(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int fieldId = req.ReadInt();
			bool ok = ctx.World.FieldById(fieldId) != null;
			int members = 0;
			if (ok)
			{
				foreach (int n in ctx.World.AreaCounts(fieldId))
				{
					members += n;
				}
			}
			Log.Line("  5/71 field " + fieldId + " -> " + (ok ? members + " characters" : "no such field"));
			GameProtocol.WriteResult(reply, ok, ok ? 0 : 1);
			if (ok)
			{
				reply.WriteInt(members);
			}
			FieldHandlers.AddFieldPushes(ctx);
		}

		static object[] SavePointRow(World w, int id)
		{
			return w.SavePoints.Find(r => Convert.ToInt32(r[0]) == id);
		}

		/// <summary>PlayerSavePointSet: int save point id of the world's table; it becomes the character's (5/51). Reply result, error (1: no such point).</summary>
		static void SavePointSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int id = req.ReadInt();
			FieldPresence p = FieldHandlers.Me(ctx);
			object[] row = SavePointRow(ctx.World, id);
			if (p != null && row != null)
			{
				Character c = p.Character;
				c.SavePointId = id;
				c.SaveFieldId = Convert.ToInt32(row[1]);
				c.SaveX = Convert.ToSingle(row[2]);
				c.SaveY = Convert.ToSingle(row[3]);
				c.SaveZ = Convert.ToSingle(row[4]);
			}
			Log.Line("  5/50 save point " + id + " -> " + (row == null ? "no such point" : p == null ? "no character" : "set, field " + row[1]));
			GameProtocol.WriteResult(reply, p != null && row != null, p != null && row != null ? 0 : 1);
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>MasterSavePointRequest (by ids): int n, n PlayerSavePoint records (int id, int field id, float x, y, z).</summary>
		static void MasterSavePoints(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest r = DataRequest.Read(req);
			List<object[]> rows = ctx.World.SavePoints.FindAll(row => r.Ids == null || Array.IndexOf(r.Ids, Convert.ToInt32(row[0])) >= 0);
			Log.Line("  2/36 save points " + r + " -> " + rows.Count);
			reply.WriteInt(rows.Count);
			foreach (object[] row in rows)
			{
				reply.WriteInt(Convert.ToInt32(row[0]));
				reply.WriteInt(Convert.ToInt32(row[1]));
				reply.WriteFloat(Convert.ToSingle(row[2]));
				reply.WriteFloat(Convert.ToSingle(row[3]));
				reply.WriteFloat(Convert.ToSingle(row[4]));
			}
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>PlayerMonsterTarget: byte 1, byte 2, UTF monster id (an active monster took the sender for its target; its attacks are the client's). Reply result.</summary>
		static void MonsterTarget(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			req.ReadByte();
			req.ReadByte();
			string id = req.ReadUTF();
			FieldPresence p = FieldHandlers.Me(ctx);
			Log.Line("  5/17 monster " + id + " targets " + (p != null ? p.Character.Name : "nobody"));
			GameProtocol.WriteResult(reply, p != null, p != null ? 0 : 1);
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>
		/// MonsterCreateSet (int monster id: one by the sender) and MonsterCreate2Set (int monster id, float x, z, byte n:
		/// n there): monsters of the sender's field that do not come back once killed. Reply result, error (1: no such
		/// monster or no field).
		/// </summary>
		static void MonsterCreate(GameRequest ctx, JavaWriter reply, int masterId, float[] at, int n)
		{
			World w = ctx.World;
			FieldPresence p = FieldHandlers.Me(ctx);
			bool ok = p != null && w.MonsterMasters.ContainsKey(masterId);
			if (ok)
			{
				Character c = p.Character;
				MstField f = w.FieldById(c.FieldId);
				List<FieldMob> mobs = w.MonstersOf(c.FieldId, f != null ? f.MonsterIds : new int[0]);
				for (int i = 0; i < n; i++)
				{
					float x = at != null ? at[0] : c.X + (float)(w.NextRandom() * 6 - 3);
					float z = at != null ? at[1] : c.Z + (float)(w.NextRandom() * 6 - 3);
					FieldMob mob = w.NewMob(c.FieldId, masterId, x, z, c.Degree);
					w.Made(mob);
					lock (mobs)
					{
						mobs.Add(mob);
					}
				}
			}
			Log.Line("  7/" + (at != null ? 3 : 1) + " monster " + masterId + " x" + n + (at != null ? " at " + at[0].ToString("0.0") + "," + at[1].ToString("0.0") : "") + " -> " + (ok ? "made in field " + p.Character.FieldId : "no such monster or field"));
			GameProtocol.WriteResult(reply, ok, ok ? 0 : 1);
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>FieldMonsterCountRequest: by ids (int n, each id's monsters standing in the sender's field) or all (int 1, all of them).</summary>
		static void MonsterCount(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest r = DataRequest.Read(req);
			MstField f = FieldOf(ctx);
			List<FieldMob> mobs = f != null ? ctx.World.MonstersOf(f.Id, f.MonsterIds) : new List<FieldMob>();
			int[] ids = r.Ids ?? new[] { 0 };
			List<int> counts = new List<int>();
			lock (mobs)
			{
				foreach (int id in ids)
				{
					counts.Add(mobs.FindAll(m => id == 0 || m.MasterId == id).Count);
				}
			}
			Log.Line("  6/11 monster count " + r + " -> " + string.Join(",", counts));
			reply.WriteInt(counts.Count);
			foreach (int n in counts)
			{
				reply.WriteInt(n);
			}
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>MasterSaveFileRequest (mode all; the SD screens'): int n, n MasterSaveFile (int design id, int category: 1 model, 2 texture, 3 action table), the design files the resource server holds.</summary>
		static void SaveFiles(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			List<KeyValuePair<string, string>> files;
			lock (ctx.World.FileIds)
			{
				files = new List<KeyValuePair<string, string>>(ctx.World.FileIds);
			}
			Log.Line("  2/28 save files -> " + files.Count);
			reply.WriteInt(files.Count);
			foreach (var f in files)
			{
				reply.WriteInt(int.Parse(f.Key));
				reply.WriteInt(f.Value.StartsWith(FieldPackage.MODEL + "_") ? 1 : f.Value.StartsWith(FieldPackage.TEXTURE + "_") ? 2 : 3);
			}
		}

		/// <summary>
		/// A monster hit (damage negative, as PCWeaponAttackAction adds it to HP): the sender's client already took it off,
		/// so it is what that client holds now. At 0 HP the monster is gone from the field (6/9 drops it), a field
		/// monster stands again after World.MonsterRespawn with a new id, and the killer gets what the kill gives.
		/// </summary>
		public static void Damage(GameRequest ctx, FieldPresence p, List<FieldMob> mobs, FieldMob mob, int damage)
		{
			World w = ctx.World;
			bool killed;
			lock (mob)
			{
				killed = mob.Hp > 0 && mob.Hp + damage <= 0;
				mob.Hp += damage;
			}
			lock (p.Battle)
			{
				Commit(ctx, p.Battle);
				int known;
				if (p.Battle.KnownHp.TryGetValue(mob.Id, out known))
				{
					p.Battle.KnownHp[mob.Id] = known + damage;
				}
			}
			if (!killed)
			{
				return;
			}
			lock (mobs)
			{
				mobs.Remove(mob);
			}
			if (!w.IsMade(mob))
			{
				w.RespawnLater(p.Character.FieldId, mob);
			}
			Log.Line("  " + p.Character.Name + " killed " + mob.Id + " (monster " + mob.MasterId + ")");
			Reward(w, p.Character, mob.MasterId);
		}

		/// <summary>
		/// The kill's pushes to the killer (records of int n + records, merged by PeriodicConnect): base experience 5/36
		/// (int), job experience 5/6 (int job, int exp), on a job level-up one more skill slot 5/30 (int job, int current,
		/// int preserve), drops 5/39 (Item records; a stack item adds to the one in the bag, the record carrying the
		/// stack added), money 5/55 (int). The character's level, experience, money and bag follow the same rules as
		/// the client's BaseLevel.merge and JobLevel.mergeExperience.
		/// </summary>
		static void Reward(World w, Character c, int masterId)
		{
			MonsterReward r;
			if (!w.MonsterRewards.TryGetValue(masterId, out r))
			{
				return;
			}
			List<string> got = new List<string>();
			lock (c)
			{
				object[] t = w.BaseTransmigrations[Math.Min(c.TransmigrationCount, w.BaseTransmigrations.Count - 1)];
				long need = MultiExperience(w.BaseLevels[c.Level - 1].Experience, Convert.ToInt32(t[2]));
				if (Gain(ref c.Level, ref c.Experience, r.Exp, need, Convert.ToInt32(t[4])))
				{
					got.Add("base level " + c.Level);
				}
				if (Gain(ref c.JobLevel, ref c.JobExperience, r.JobExp, w.JobLevels[c.JobLevel - 1].Experience, w.JobLevels.Count))
				{
					c.SkillSlotCurrent++;
					got.Add("job level " + c.JobLevel + ", " + c.SkillSlotCurrent + " skill slots");
					w.Push(c, 5, 30, b =>
					{
						b.WriteInt(c.JobId);
						b.WriteInt(c.SkillSlotCurrent);
						b.WriteInt(c.SkillSlotPreserve);
					});
				}
				c.Money += r.Money;
			}
			w.Push(c, 5, 36, b => b.WriteInt(r.Exp));
			w.Push(c, 5, 6, b =>
			{
				b.WriteInt(c.JobId);
				b.WriteInt(r.JobExp);
			});
			ItemHandlers.PushMoney(w, c, r.Money);
			foreach (int[] d in r.Drops)
			{
				if (w.NextRandom() * 100 >= d[2])
				{
					continue;
				}
				w.GiveItem(c, d[0], d[1]);
				got.Add(w.ItemMaster(d[0]).Name + " x" + d[1]);
			}
			Log.Line("  -> " + c.Name + ": " + r.Exp + " exp, " + r.JobExp + " job exp, " + r.Money + " money" + (got.Count > 0 ? ", " + string.Join(", ", got) : ""));
		}

		/// <summary>StatusUtil.multiExperience: exp x multi / 1000, rounded up.</summary>
		static long MultiExperience(long exp, int multi)
		{
			return (exp * multi + 999) / 1000;
		}

		/// <summary>One gain as BaseLevel.merge takes it: it can raise the level by one, the rest is dropped; at the cap the experience stays one short.</summary>
		static bool Gain(ref int level, ref long exp, long gain, long need, int maxLevel)
		{
			if (gain < need - exp)
			{
				exp += gain;
				return false;
			}
			if (level < maxLevel)
			{
				level++;
				exp = 0;
				return true;
			}
			exp = need - 1;
			return false;
		}

		/// <summary>
		/// The sender's own action (5/43, summonIndex -1; its summons' are theirs) is shown to the others as a tag-2
		/// entry; a skill it knows gains a point of proficiency (5/63: int skill, int point).
		/// </summary>
		public static void Acted(World w, FieldPresence p, int summonIndex, int skillId, byte[] action)
		{
			if (p == null || summonIndex != -1)
			{
				return;
			}
			AddEntry(p, 2, action);
			Character c = p.Character;
			int point;
			lock (c.Skills)
			{
				if (skillId != 0 && c.Skills.TryGetValue(skillId, out point))
				{
					w.LearnSkill(c, skillId, point + 1);
				}
			}
		}

		/// <summary>An emotion (5/26), shown to the others as a tag-3 entry (byte type).</summary>
		public static void Emoted(FieldPresence p, int type)
		{
			if (p != null)
			{
				AddEntry(p, 3, new[] { (byte)type });
			}
		}

		static void AddEntry(FieldPresence p, int tag, byte[] body)
		{
			byte[] entry = new byte[body.Length + 1];
			entry[0] = (byte)tag;
			Buffer.BlockCopy(body, 0, entry, 1, body.Length);
			lock (p.Battle)
			{
				p.Battle.Log.Add(new KeyValuePair<int, byte[]>(p.Battle.NextSeq++, entry));
				if (p.Battle.Log.Count > 64)
				{
					p.Battle.Log.RemoveRange(0, p.Battle.Log.Count - 64);
				}
			}
		}

		/// <summary>
		/// The entries of other's log that me has not been sent, and its HP change since (tag 4, int); the first time me
		/// sees other it is sent none of its past.
		/// </summary>
		public static List<byte[]> SeenEntries(FieldPresence me, FieldPresence other)
		{
			List<byte[]> list = new List<byte[]>();
			string id = other.Character.Id;
			int hp = other.Character.Hp;
			List<KeyValuePair<int, byte[]>> log;
			lock (other.Battle)
			{
				log = new List<KeyValuePair<int, byte[]>>(other.Battle.Log);
			}
			lock (me.Battle)
			{
				int seen, seenHp;
				if (me.Battle.SeenLog.TryGetValue(id, out seen))
				{
					list.AddRange(log.FindAll(e => e.Key > seen).ConvertAll(e => e.Value));
				}
				me.Battle.SeenLog[id] = log.Count > 0 ? log[log.Count - 1].Key : 0;
				if (me.Battle.SeenHp.TryGetValue(id, out seenHp) && seenHp != hp)
				{
					JavaWriter b = new JavaWriter();
					b.WriteByte(4);
					b.WriteInt(hp - seenHp);
					list.Add(b.ToArray());
				}
				me.Battle.SeenHp[id] = hp;
			}
			return list;
		}

		/// <summary>
		/// A monster's HP change the viewer's client has not got (others' hits: its own it took already), as a tag-4
		/// entry; a monster it is first told of comes with its HP. The 6/9 of a batch is made again by each of its
		/// protocols, so what it tells counts from the viewer's next batch on.
		/// </summary>
		public static List<byte[]> HpChange(GameRequest ctx, FieldPresence me, FieldMob mob)
		{
			List<byte[]> list = new List<byte[]>();
			int hp;
			lock (mob)
			{
				hp = mob.Hp;
			}
			lock (me.Battle)
			{
				Commit(ctx, me.Battle);
				int known;
				if (me.Battle.KnownHp.TryGetValue(mob.Id, out known) && known != hp)
				{
					JavaWriter b = new JavaWriter();
					b.WriteByte(4);
					b.WriteInt(hp - known);
					list.Add(b.ToArray());
				}
				me.Battle.TellingHp[mob.Id] = hp;
			}
			return list;
		}

		/// <summary>Takes what the viewer's last answered batch told it of the monsters as what its client holds.</summary>
		static void Commit(GameRequest ctx, BattleState s)
		{
			if (s.TellingBatch == ctx)
			{
				return;
			}
			foreach (var kv in s.TellingHp)
			{
				s.KnownHp[kv.Key] = kv.Value;
			}
			s.TellingHp.Clear();
			s.TellingBatch = ctx;
		}

		/// <summary>PlayerBuffSet's buff taken on or off; the buffs in force go back whole (5/67: int n, n x (int id, float scale, int seconds left)).</summary>
		public static void SetBuff(World w, FieldPresence p, int id, float scale, bool deleted)
		{
			if (p == null)
			{
				return;
			}
			object[] master = w.Buffs.Find(r => Convert.ToInt32(r[0]) == id);
			JavaWriter b = new JavaWriter();
			lock (p.Battle)
			{
				DateTime now = DateTime.UtcNow;
				p.Battle.Buffs.RemoveAll(x => x.Id == id || x.Until <= now);
				if (!deleted && master != null)
				{
					p.Battle.Buffs.Add(new ActiveBuff { Id = id, Scale = scale, Until = now.AddMilliseconds(Convert.ToInt32(master[3])) });
				}
				b.WriteInt(p.Battle.Buffs.Count);
				foreach (ActiveBuff x in p.Battle.Buffs)
				{
					b.WriteInt(x.Id);
					b.WriteFloat(x.Scale);
					b.WriteInt((int)Math.Ceiling((x.Until - now).TotalSeconds));
				}
			}
			w.PushWhole(p.Character, 5, 67, b.ToArray());
		}

		/// <summary>Whether the character's account refuses whispers from all but friends (ﾌﾚﾝﾄﾞ以外WHISPER: 拒否) and the sender is not one.</summary>
		public static bool RefusesWhisper(World w, Character from, Character c)
		{
			sbyte v;
			lock (c.Owner.Config)
			{
				if (!c.Owner.Config.TryGetValue(CONFIG_REJECT_WISPER, out v) || v != 1)
				{
					return false;
				}
			}
			lock (w.social)
			{
				return !w.friends.ContainsKey(c) || !w.friends[c].Contains(from);
			}
		}

		/// <summary>The TCP connection this thread serves (Program.ServeTcp: one thread each): account -> its takeovers when the connection began.</summary>
		[ThreadStatic]
		static Dictionary<Account, int> connectionLogins;

		/// <summary>
		/// Once per TCP batch of a playing character: the field's killed monsters whose time has come stand again; a
		/// connection opened before its account was logged in again (without logging out) is told it is logged out (5/37: byte 0, byte 0), and its
		/// client ends the field (PlayerLoginStatus).
		/// </summary>
		public static void FieldPushes(GameRequest ctx, FieldPresence me)
		{
			World w = ctx.World;
			MstField f = w.FieldById(me.Character.FieldId);
			w.RespawnDue(me.Character.FieldId, f != null ? f.MonsterIds : new int[0]);
			Account a = ctx.Account;
			if (connectionLogins == null)
			{
				connectionLogins = new Dictionary<Account, int>();
			}
			int takeovers;
			if (!connectionLogins.TryGetValue(a, out takeovers))
			{
				connectionLogins[a] = a.Takeovers;
			}
			else if (takeovers < a.Takeovers && !ctx.Pushes.Exists(x => x.Category == 5 && x.Command == 37))
			{
				Log.Line("  " + a.Id + " logged in again elsewhere: 5/37 to this connection");
				ctx.Pushes.Add(new Push { Category = 5, Command = 37, Body = new byte[] { 0, 0 } });
			}
		}
	}

	public partial class World
	{
		/// <summary>The ids of monsters made by 7/1 and 7/3, which do not come back once killed.</summary>
		readonly HashSet<string> madeMobs = new HashSet<string>();

		public double NextRandom()
		{
			lock (random)
			{
				return random.NextDouble();
			}
		}

		public bool IsMade(FieldMob mob)
		{
			lock (madeMobs)
			{
				return madeMobs.Contains(mob.Id);
			}
		}

		public void Made(FieldMob mob)
		{
			lock (madeMobs)
			{
				madeMobs.Add(mob.Id);
			}
		}

		/// <summary>A killed field monster stands again where it stood, after MonsterRespawn.</summary>
		public void RespawnLater(int fieldId, FieldMob mob)
		{
			lock (respawns)
			{
				respawns.Add(Tuple.Create(DateTime.UtcNow + MonsterRespawn, fieldId, mob));
			}
		}

		/// <summary>The field's killed monsters whose time has come, back with full HP and a new id.</summary>
		public void RespawnDue(int fieldId, int[] monsterIds)
		{
			List<FieldMob> back = new List<FieldMob>();
			lock (respawns)
			{
				DateTime now = DateTime.UtcNow;
				foreach (var r in respawns.FindAll(x => x.Item2 == fieldId && x.Item1 <= now))
				{
					respawns.Remove(r);
					back.Add(NewMob(fieldId, r.Item3.MasterId, r.Item3.X, r.Item3.Z, r.Item3.Degree));
				}
			}
			if (back.Count == 0)
			{
				return;
			}
			List<FieldMob> mobs = MonstersOf(fieldId, monsterIds);
			lock (mobs)
			{
				mobs.AddRange(back);
			}
			Log.Line("  field " + fieldId + ": " + string.Join(", ", back.ConvertAll(m => m.Id)) + " stand again");
		}
	}
}
