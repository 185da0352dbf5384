// Stands in for the game server's character services: equipment and avatar, skills, job and hair change, transmigration, quests, mounts and summons.
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>The row of a job a character held before (JobLevelRequest lists it with the current one).</summary>
	public class JobRow
	{
		public int Level = 1;
		public long Experience;
		/// <summary>A new job's skill slots are a new character's.</summary>
		public int SkillSlotCurrent = 3;
		public int SkillSlotPreserve;
	}

	/// <summary>A monster a character has called (PlayerSummonSet), where it last stood (PlayerSummonPositionSet).</summary>
	public class Minion
	{
		public int Index;
		public int MonsterId;
		public int Condition = 1;
		public Step Position;
	}

	/// <summary>One quest of the quest master: its title (QuestTitle), detail (QuestInfo), flag count and item goals.</summary>
	public class MstQuest
	{
		public int Id;
		public int MainId;
		public string Name;
		public string Comment;
		public string Detail;
		/// <summary>Flags 1..Flags that QuestRequest lists for every character.</summary>
		public int Flags;
		/// <summary>Item goals: comment id of the item's name, item master id, stack the clear takes.</summary>
		public int[][] Goals = new int[0][];
		/// <summary>The item a clear gives, as many as the clear's count says (the roulette's medals won); 0 = none.</summary>
		public int RewardItemId;
	}

	public partial class World
	{
		/// <summary>The level a new character starts at (setting GAMESERVER_START_LEVEL), e.g. the transmigration's need level.</summary>
		public int StartLevel = int.Parse(Environment.GetEnvironmentVariable("GAMESERVER_START_LEVEL") ?? "1");

		/// <summary>The quests: 1 案内人's errand (its クエスト rows), 2 the roulette (script command 172).</summary>
		public List<MstQuest> Quests = new List<MstQuest>
		{
			new MstQuest { Id = 1, MainId = 1, Name = "はじめてのおつかい", Comment = "案内人に薬草を届けよう。", Detail = "案内人に頼まれた薬草を3つ集めて届けよう。",
				Flags = 2, Goals = new[] { new[] { 2001, 5, 3 } } },
			new MstQuest { Id = 2, MainId = 2, Name = "ルーレットに挑戦", Comment = "メダルを賭けてルーレットを回そう。", Detail = "案内人のところでメダルを賭けてルーレットを回そう。",
				Flags = 1, RewardItemId = 123 },
		};

		/// <summary>The looks of the bag's equipment items the ids name, with the models of the wearer's sex.</summary>
		public List<EquipLook> Looks(Character c, string[] ids, string what)
		{
			List<EquipLook> looks = new List<EquipLook>();
			lock (c.Items)
			{
				foreach (string id in ids)
				{
					PlayerItem it = c.Items.Find(i => i.Id == id);
					MstItem m = it != null ? ItemMaster(it.MasterId) : null;
					if (m == null || m.Category != 1)
					{
						continue;
					}
					bool male = c.Sex == 1;
					looks.Add(new EquipLook
					{
						ItemUuid = it.Id, MasterItemId = m.Id, WeaponId = m.WeaponId,
						EquipmentSlot = Array.ConvertAll(m.EquipmentSlots, s => (sbyte)s), Slot = Array.ConvertAll(m.HiddenParts, s => (sbyte)s),
						MbacIds = male ? m.MaleMbacIds : m.FemaleMbacIds, TexIds = male ? m.MaleTexIds : m.FemaleTexIds,
					});
				}
			}
			Log.Line("  " + c.Name + " " + what + ": " + (looks.Count > 0 ? string.Join(", ", looks.ConvertAll(l => ItemMaster(l.MasterItemId).Name)) : "nothing"));
			return looks;
		}

		/// <summary>The new job becomes current, the old one's row is kept, and the skills of the new job not learned yet are learned (5/63).</summary>
		public void ChangeJob(Character c, int job)
		{
			lock (c)
			{
				if (job == c.JobId)
				{
					return;
				}
				c.PastJobs[c.JobId] = new JobRow { Level = c.JobLevel, Experience = c.JobExperience, SkillSlotCurrent = c.SkillSlotCurrent, SkillSlotPreserve = c.SkillSlotPreserve };
				JobRow row;
				if (c.PastJobs.TryGetValue(job, out row))
				{
					c.PastJobs.Remove(job);
				}
				else
				{
					row = new JobRow();
				}
				c.JobId = job;
				c.JobLevel = row.Level;
				c.JobExperience = row.Experience;
				c.SkillSlotCurrent = row.SkillSlotCurrent;
				c.SkillSlotPreserve = row.SkillSlotPreserve;
			}
			foreach (int s in Jobs.Find(j => j.Id == job).SkillIds)
			{
				if (!c.Skills.ContainsKey(s))
				{
					LearnSkill(c, s, 1);
				}
			}
		}

		/// <summary>Sets a skill's point (0 forgets it) and tells the character's client (FieldPickupSkillProficiencyProtocol).</summary>
		public void LearnSkill(Character c, int skill, int point)
		{
			lock (c.Skills)
			{
				if (point == 0)
				{
					c.Skills.Remove(skill);
				}
				else
				{
					c.Skills[skill] = point;
				}
			}
			Push(c, 5, 63, b =>
			{
				b.WriteInt(skill);
				b.WriteInt(point);
			});
		}

		/// <summary>
		/// A base transmigration (the client's checkBaseTransmigration: a next row after the count, the level at the
		/// count's row's need level): level 1, no experience, every status 1, one more transmigration.
		/// </summary>
		public bool Transmigrate(Character c)
		{
			lock (c)
			{
				int count = c.TransmigrationCount;
				if (count + 1 >= BaseTransmigrations.Count || c.Level < Convert.ToInt32(BaseTransmigrations[count][5]))
				{
					return false;
				}
				c.Level = 1;
				c.Experience = 0;
				c.BaseStatus = new short[] { 1, 1, 1, 1, 1, 1 };
				c.TransmigrationCount++;
				return true;
			}
		}

		/// <summary>
		/// A quest clear: the quest must be ordered more often than cleared and its goal items be in the bag; they are
		/// taken (item id, stack taken), the clear's flags kept and the clear counted.
		/// </summary>
		public bool ClearQuest(FieldPresence p, int quest, List<int[]> flags, List<object[]> taken)
		{
			MstQuest q = Quests.Find(x => x.Id == quest);
			Character c = p.Character;
			lock (p)
			{
				if (q == null || p.OrderedQuests.FindAll(x => x == quest).Count <= p.ClearedQuests.FindAll(x => x == quest).Count)
				{
					return false;
				}
				lock (c.Items)
				{
					foreach (int[] g in q.Goals)
					{
						int have = 0;
						c.Items.FindAll(i => i.MasterId == g[1]).ForEach(i => have += i.Stack);
						if (have < g[2])
						{
							return false;
						}
					}
					foreach (int[] g in q.Goals)
					{
						int left = g[2];
						foreach (PlayerItem it in c.Items.FindAll(i => i.MasterId == g[1]))
						{
							int take = Math.Min(left, it.Stack);
							if (take == 0)
							{
								break;
							}
							it.Stack -= take;
							left -= take;
							taken.Add(new object[] { it.Id, take });
							if (it.Stack == 0)
							{
								c.Items.Remove(it);
							}
						}
					}
				}
				foreach (int[] f in flags)
				{
					SetQuestFlag(p, quest, f[0], f[1]);
				}
				p.ClearedQuests.Add(quest);
				return true;
			}
		}

		/// <summary>Keeps one quest flag (PlayerQuestFlag, a clear's flags) for QuestRequest.</summary>
		public void SetQuestFlag(FieldPresence p, int quest, int number, int value)
		{
			lock (p.QuestFlags)
			{
				SortedDictionary<int, int> flags;
				if (!p.QuestFlags.TryGetValue(quest, out flags))
				{
					p.QuestFlags[quest] = flags = new SortedDictionary<int, int>();
				}
				flags[number] = value;
			}
		}

		/// <summary>QuestRequest's reply: int n, n x (int id, byte ordered, byte cleared, byte n flags (number, value)), every quest of the master with flags 1..its count.</summary>
		public void WriteQuests(JavaWriter reply, FieldPresence p)
		{
			reply.WriteInt(Quests.Count);
			foreach (MstQuest q in Quests)
			{
				SortedDictionary<int, int> flags = new SortedDictionary<int, int>();
				for (int f = 1; f <= q.Flags; f++)
				{
					flags[f] = 0;
				}
				lock (p)
				{
					reply.WriteInt(q.Id);
					reply.WriteByte(p.OrderedQuests.FindAll(x => x == q.Id).Count);
					reply.WriteByte(p.ClearedQuests.FindAll(x => x == q.Id).Count);
				}
				lock (p.QuestFlags)
				{
					SortedDictionary<int, int> kept;
					if (p.QuestFlags.TryGetValue(q.Id, out kept))
					{
						foreach (var kv in kept)
						{
							flags[kv.Key] = kv.Value;
						}
					}
				}
				reply.WriteByte(flags.Count);
				foreach (var kv in flags)
				{
					reply.WriteByte(kv.Key);
					reply.WriteByte(kv.Value);
				}
			}
		}

		/// <summary>A character logging in (5/3) comes with no minion called.</summary>
		public void ClearMinions(Character c)
		{
			FieldPresence p = PresenceOf(c);
			lock (p.Minions)
			{
				p.Minions.Clear();
			}
		}

		/// <summary>Where a minion stands now (PlayerSummonPositionSet).</summary>
		public void MoveMinion(FieldPresence p, int index, int condition, Step position)
		{
			lock (p.Minions)
			{
				Minion m = p.Minions.Find(x => x.Index == index);
				if (m != null)
				{
					m.Condition = condition;
					m.Position = position;
				}
			}
		}
	}

	public static class CharacterHandlers
	{
		public static void Register()
		{
			GameProtocol.Register(5, 22, "PlayerJobChange", JobChange);
			GameProtocol.Register(5, 31, "PlayerHairSet", HairSet);
			GameProtocol.Register(5, 57, "PlayerQuestOrder", QuestOrder);
			GameProtocol.Register(5, 66, "PlayerSkillPointSet", SkillPointSet);
			GameProtocol.Register(5, 73, "QuestInfoRequest", QuestInfo);
			GameProtocol.Register(5, 83, "PlayerBaseTransmigrationSet", BaseTransmigration);
			GameProtocol.Register(5, 90, "QuestTitleRequest", QuestTitles);
			GameProtocol.Register(19, 1, "PlayerSummonSet", Summon);
		}

		/// <summary>PlayerJobChange: int job. Reply: result, error, then (always) int current and preserve skill slots of the job.</summary>
		static void JobChange(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int job = req.ReadInt();
			FieldPresence p = ctx.World.PresenceOf(ctx.Account);
			MstJob j = ctx.World.Jobs.Find(x => x.Id == job);
			bool ok = p != null && j != null;
			if (ok)
			{
				ctx.World.ChangeJob(p.Character, job);
			}
			Log.Line("  5/22 " + (p != null ? p.Character.Name : "nobody") + " -> " + (ok ? "job " + job + " " + j.Name : "refused (job " + job + ")"));
			GameProtocol.WriteResult(reply, ok, ok ? 0 : 1);
			reply.WriteInt(p != null ? p.Character.SkillSlotCurrent : 0);
			reply.WriteInt(p != null ? p.Character.SkillSlotPreserve : 0);
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>PlayerHairSet: int hair, int hair colour (masters 2/22, 2/23). Reply: result, error.</summary>
		static void HairSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int hair = req.ReadInt();
			int colour = req.ReadInt();
			FieldPresence p = ctx.World.PresenceOf(ctx.Account);
			bool ok = p != null && ctx.World.Hairs.Exists(h => h.Id == hair) && ctx.World.HairColors.Exists(h => h.Id == colour);
			if (ok)
			{
				p.Character.HairId = hair;
				p.Character.HairColorId = colour;
			}
			Log.Line("  5/31 " + (p != null ? p.Character.Name : "nobody") + " hair " + hair + "/" + colour + (ok ? " saved" : " refused"));
			GameProtocol.WriteResult(reply, ok, ok ? 0 : 1);
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>PlayerQuestOrder: int quest. Reply: result, error.</summary>
		static void QuestOrder(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int quest = req.ReadInt();
			FieldPresence p = ctx.World.PresenceOf(ctx.Account);
			bool ok = p != null && ctx.World.Quests.Exists(q => q.Id == quest);
			if (ok)
			{
				lock (p)
				{
					p.OrderedQuests.Add(quest);
				}
			}
			Log.Line("  5/57 " + (p != null ? p.Character.Name : "nobody") + " orders quest " + quest + (ok ? "" : ": refused"));
			GameProtocol.WriteResult(reply, ok, ok ? 0 : 1);
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>PlayerSkillPointSet (GM /skillset): u8 n, n x (int skill, int point). Reply: result, error; the skills come back as 5/63.</summary>
		static void SkillPointSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			FieldPresence p = ctx.World.PresenceOf(ctx.Account);
			bool ok = p != null && ctx.Account.GmLevel > 0;
			for (int i = 0; i < n; i++)
			{
				int skill = req.ReadInt();
				int point = req.ReadInt();
				bool known = ctx.World.Skills.Exists(s => s.Id == skill);
				if (ok && known)
				{
					ctx.World.LearnSkill(p.Character, skill, point);
				}
				Log.Line("  5/66 " + (p != null ? p.Character.Name : "nobody") + " skill " + skill + " point " + point + (ok && known ? "" : ": refused"));
			}
			GameProtocol.WriteResult(reply, ok, ok ? 0 : 1);
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>
		/// QuestInfoRequest: DataRequest mode, int quest. Reply: int n, n x QuestInfo (UTF detail, byte n items (int name comment id,
		/// int target, int held), byte n monsters (UTF name, byte target, byte now)); the goals are items in the bag.
		/// </summary>
		static void QuestInfo(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			int quest = req.ReadInt();
			FieldPresence p = ctx.World.PresenceOf(ctx.Account);
			MstQuest q = ctx.World.Quests.Find(x => x.Id == quest);
			reply.WriteInt(p != null && q != null ? 1 : 0);
			if (p != null && q != null)
			{
				reply.WriteUTF(q.Detail);
				reply.WriteByte(q.Goals.Length);
				foreach (int[] g in q.Goals)
				{
					int have = 0;
					lock (p.Character.Items)
					{
						p.Character.Items.FindAll(i => i.MasterId == g[1]).ForEach(i => have += i.Stack);
					}
					reply.WriteInt(g[0]);
					reply.WriteInt(g[2]);
					reply.WriteInt(have);
				}
				reply.WriteByte(0);
			}
			Log.Line("  5/73 quest " + quest + (q != null ? " " + q.Name : ": no such quest"));
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>PlayerBaseTransmigrationSet: header only. Reply: result, error.</summary>
		static void BaseTransmigration(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			FieldPresence p = ctx.World.PresenceOf(ctx.Account);
			bool ok = p != null && ctx.World.Transmigrate(p.Character);
			Log.Line("  5/83 " + (p != null ? p.Character.Name : "nobody") + (ok ? " transmigrated" : " refused") + (p != null ? ": level " + p.Character.Level + ", transmigrations " + p.Character.TransmigrationCount : ""));
			GameProtocol.WriteResult(reply, ok, ok ? 0 : 1);
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>QuestTitleRequest: DataRequest mode. Reply: int n, n x QuestTitle (int id, int main id, UTF name, UTF comment, byte 1 = cleared): the quests ordered.</summary>
		static void QuestTitles(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			FieldPresence p = ctx.World.PresenceOf(ctx.Account);
			List<MstQuest> list = new List<MstQuest>();
			List<int> cleared = new List<int>();
			if (p != null)
			{
				lock (p)
				{
					list = ctx.World.Quests.FindAll(q => p.OrderedQuests.Contains(q.Id));
					cleared.AddRange(p.ClearedQuests);
				}
			}
			reply.WriteInt(list.Count);
			foreach (MstQuest q in list)
			{
				reply.WriteInt(q.Id);
				reply.WriteInt(q.MainId);
				reply.WriteUTF(q.Name);
				reply.WriteUTF(q.Comment);
				reply.WriteBoolean(cleared.Contains(q.Id));
			}
			Log.Line("  5/90 " + list.Count + " quests" + (list.Count > 0 ? " (" + string.Join(", ", list.ConvertAll(q => q.Name + (cleared.Contains(q.Id) ? " cleared" : ""))) + ")" : ""));
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>PlayerSummonSet: u8 slot, int monster (0 = dismiss). Reply: result, error; the minion goes to the others in 6/12.</summary>
		static void Summon(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int slot = req.ReadUnsignedByte();
			int monster = req.ReadInt();
			FieldPresence p = ctx.World.PresenceOf(ctx.Account);
			MonsterMaster m = null;
			bool ok = p != null && (monster == 0 || ctx.World.MonsterMasters.TryGetValue(monster, out m));
			if (ok)
			{
				Character c = p.Character;
				lock (p.Minions)
				{
					p.Minions.RemoveAll(x => x.Index == slot);
					if (m != null)
					{
						p.Minions.Add(new Minion { Index = slot, MonsterId = monster, Position = new Step { X = c.X, Y = c.Y, Z = c.Z, Degree = c.Degree } });
					}
				}
			}
			Log.Line("  19/1 " + (p != null ? p.Character.Name : "nobody") + " slot " + slot + (monster == 0 ? " dismissed" : " calls " + (m != null ? m.Name : "monster " + monster)) + (ok ? "" : ": refused"));
			GameProtocol.WriteResult(reply, ok, ok ? 0 : 1);
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>The minion records of a character in 6/12: byte n, n x (byte index, int monster, byte condition, action log with where it stands).</summary>
		internal static void WriteMinions(JavaWriter b, FieldPresence o)
		{
			lock (o.Minions)
			{
				b.WriteByte(o.Minions.Count);
				foreach (Minion m in o.Minions)
				{
					b.WriteByte(m.Index);
					b.WriteInt(m.MonsterId);
					b.WriteByte(m.Condition);
					FieldHandlers.WriteSteps(b, new List<Step> { m.Position });
				}
			}
		}
	}
}
