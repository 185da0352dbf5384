// Stands in for the game server's master category (2): the tables LoadMasterDataScene loads, each written as the client's Master*Request.getParameter reads it, from the rows World holds.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public static class MasterHandlers
	{
		public static void Register()
		{
			GameProtocol.Register(2, 12, "MasterLevel", Level);
			GameProtocol.Register(2, 40, "MasterBaseTransmigration", BaseTransmigration);
			GameProtocol.Register(2, 21, "MasterJobLevel", JobLevel);
			GameProtocol.Register(2, 43, "MasterSociety", Society);
			GameProtocol.Register(2, 42, "MasterSocietyLv", SocietyLv);
			GameProtocol.Register(2, 18, "MasterMbacEffect", MbacEffect);
			GameProtocol.Register(2, 26, "MasterSkillProficiency", SkillProficiency);
			GameProtocol.Register(2, 10, "MasterJob", Job);
			GameProtocol.Register(2, 31, "MasterRegion", Region);
			GameProtocol.Register(2, 30, "MasterItemCategory", ItemCategory);
			GameProtocol.Register(2, 32, "MasterItemUpgrade", ItemUpgrade);
			GameProtocol.Register(2, 33, "MasterItemUpgradeOdds", ItemUpgradeOdds);
			GameProtocol.Register(2, 6, "MasterMount", Mount);
			GameProtocol.Register(2, 13, "MasterMultiHit", MultiHit);
			GameProtocol.Register(2, 44, "MasterFortBattle", FortBattle);
			GameProtocol.Register(2, 34, "MasterItemRecipe", ItemRecipe);
			GameProtocol.Register(2, 22, "MasterHair", Hair);
			GameProtocol.Register(2, 23, "MasterHairColor", HairColor);
			GameProtocol.Register(2, 24, "MasterFace", Face);
			GameProtocol.Register(2, 7, "MasterWeapon", Weapon);
			GameProtocol.Register(2, 27, "MasterBuff", Buff);
			GameProtocol.Register(2, 20, "MasterBuffCategory", BuffCategory);
			GameProtocol.Register(2, 37, "MasterSpecialBuff", SpecialBuff);
			GameProtocol.Register(2, 5, "MasterField", Field);
			GameProtocol.Register(2, 9, "MasterBonusStatus", BonusStatus);
			GameProtocol.Register(2, 14, "MasterSkill", Skill);
			GameProtocol.Register(2, 4, "MasterItem", Item);
		}

		/// <summary>
		/// The rows a DataRequestProtocol asks for: all (mode 1, or 0 when the client never set a mode),
		/// a page (1-based page of length rows, in id order) or the rows of the given ids.
		/// </summary>
		static List<T> Pick<T>(DataRequest r, List<T> rows, Func<T, int> id)
		{
			if (r.Mode == DataRequest.REQUEST_PAGE)
			{
				List<T> page = new List<T>();
				int from = (r.Page - 1) * r.Length;
				for (int i = from; i < rows.Count && i < from + r.Length; i++)
				{
					page.Add(rows[i]);
				}
				return page;
			}
			if (r.Mode == DataRequest.REQUEST_BY_ID && r.Ids != null)
			{
				return rows.FindAll(row => Array.IndexOf(r.Ids, id(row)) >= 0);
			}
			return rows;
		}

		static List<T> Read<T>(JavaReader req, List<T> rows, Func<T, int> id, string name)
		{
			DataRequest r = DataRequest.Read(req);
			List<T> picked = Pick(r, rows, id);
			Log.Line("  2/" + name + " " + r + " -> " + picked.Count + " rows");
			return picked;
		}

		static List<object[]> Read(JavaReader req, List<object[]> rows, string name)
		{
			return Read(req, rows, row => Convert.ToInt32(row[0]), name);
		}

		static int I(object o) { return Convert.ToInt32(o); }

		/// <summary>MasterLevelRequest: int n, n x (short level, long experience, int statusPoint); the last level is the level cap.</summary>
		static void Level(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<MstLevel> rows = Read(req, ctx.World.BaseLevels, l => l.Level, "12 level");
			reply.WriteInt(rows.Count);
			foreach (MstLevel l in rows)
			{
				reply.WriteShort(l.Level);
				reply.WriteLong(l.Experience);
				reply.WriteInt(l.StatusPoint);
			}
		}

		/// <summary>MasterBaseTransmigrationRequest: int n, MasterBaseTransmigration.read (u8, u16, int, u16, int, int).</summary>
		static void BaseTransmigration(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<object[]> rows = Read(req, ctx.World.BaseTransmigrations, "40 base transmigration");
			reply.WriteInt(rows.Count);
			foreach (object[] r in rows)
			{
				reply.WriteByte(I(r[0]));
				reply.WriteShort(I(r[1]));
				reply.WriteInt(I(r[2]));
				reply.WriteShort(I(r[3]));
				reply.WriteInt(I(r[4]));
				reply.WriteInt(I(r[5]));
			}
		}

		/// <summary>MasterJobLevelRequest: int n, n x (short level, long experience).</summary>
		static void JobLevel(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<MstLevel> rows = Read(req, ctx.World.JobLevels, l => l.Level, "21 job level");
			reply.WriteInt(rows.Count);
			foreach (MstLevel l in rows)
			{
				reply.WriteShort(l.Level);
				reply.WriteLong(l.Experience);
			}
		}

		/// <summary>MasterSocietyRequest: int n, MasterSociety.read (int id, UTF name, int lvId, int k, k x (int skill, byte level)).</summary>
		static void Society(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<object[]> rows = Read(req, ctx.World.Societies, "43 society");
			reply.WriteInt(rows.Count);
			foreach (object[] r in rows)
			{
				int[] skills = (int[])r[3];
				int[] levels = (int[])r[4];
				reply.WriteInt(I(r[0]));
				reply.WriteUTF((string)r[1]);
				reply.WriteInt(I(r[2]));
				reply.WriteInt(skills.Length);
				for (int i = 0; i < skills.Length; i++)
				{
					reply.WriteInt(skills[i]);
					reply.WriteByte(levels[i]);
				}
			}
		}

		/// <summary>MasterSocietyLvRequest: int n, MasterSocietyLv.read (int lvId, byte lv, long neededExp).</summary>
		static void SocietyLv(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<object[]> rows = Read(req, ctx.World.SocietyLevels, "42 society level");
			reply.WriteInt(rows.Count);
			foreach (object[] r in rows)
			{
				reply.WriteInt(I(r[0]));
				reply.WriteByte(I(r[1]));
				reply.WriteLong(Convert.ToInt64(r[2]));
			}
		}

		/// <summary>MasterMbacEffectRequest: int n, MasterMbacEffect.read (int id, int mbac, int mtra, int k, k x int texture).</summary>
		static void MbacEffect(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<object[]> rows = Read(req, ctx.World.MbacEffects, "18 mbac effect");
			reply.WriteInt(rows.Count);
			foreach (object[] r in rows)
			{
				reply.WriteInt(I(r[0]));
				reply.WriteInt(I(r[1]));
				reply.WriteInt(I(r[2]));
				int[] tex = (int[])r[3];
				reply.WriteInt(tex.Length);
				foreach (int t in tex) reply.WriteInt(t);
			}
		}

		/// <summary>MasterSkillProficiencyRequest: int n, n x (int id, UTF name, int max, int min).</summary>
		static void SkillProficiency(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<object[]> rows = Read(req, ctx.World.SkillProficiencies, "26 skill proficiency");
			reply.WriteInt(rows.Count);
			foreach (object[] r in rows)
			{
				reply.WriteInt(I(r[0]));
				reply.WriteUTF((string)r[1]);
				reply.WriteInt(I(r[2]));
				reply.WriteInt(I(r[3]));
			}
		}

		/// <summary>MasterJobRequest: int n, MasterJob.read (int id, UTF name, byte category, short multiHp, short multiSp, int bonus, int k, k x int skill).</summary>
		static void Job(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<MstJob> rows = Read(req, ctx.World.Jobs, j => j.Id, "10 job");
			reply.WriteInt(rows.Count);
			foreach (MstJob j in rows)
			{
				reply.WriteInt(j.Id);
				reply.WriteUTF(j.Name);
				reply.WriteByte(j.Category);
				reply.WriteShort(j.MultiHp);
				reply.WriteShort(j.MultiSp);
				reply.WriteInt(j.BonusStatusId);
				reply.WriteInt(j.SkillIds.Length);
				foreach (int s in j.SkillIds) reply.WriteInt(s);
			}
		}

		/// <summary>MasterRegionRequest: int n, MasterRegion.read (int id, UTF name, int, int); ids must be 1 or more.</summary>
		static void Region(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<object[]> rows = Read(req, ctx.World.Regions, "31 region");
			reply.WriteInt(rows.Count);
			foreach (object[] r in rows)
			{
				reply.WriteInt(I(r[0]));
				reply.WriteUTF((string)r[1]);
				reply.WriteInt(I(r[2]));
				reply.WriteInt(I(r[3]));
			}
		}

		/// <summary>MasterItemCategoryRequest: int n, MasterItemCategory.read (int id, UTF name, byte k, k x (byte number, UTF name, byte type)).</summary>
		static void ItemCategory(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<object[]> rows = Read(req, ctx.World.ItemCategories, "30 item category");
			reply.WriteInt(rows.Count);
			foreach (object[] r in rows)
			{
				reply.WriteInt(I(r[0]));
				reply.WriteUTF((string)r[1]);
				object[] subs = (object[])r[2];
				reply.WriteByte(subs.Length);
				foreach (object[] s in subs)
				{
					reply.WriteByte(I(s[0]));
					reply.WriteUTF((string)s[1]);
					reply.WriteByte(I(s[2]));
				}
			}
		}

		/// <summary>MasterItemUpgradeRequest (sent with mode 0): int n, MasterItemUpgrade.read (int id, byte levels, per level byte k + k ints).</summary>
		static void ItemUpgrade(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<object[]> rows = Read(req, ctx.World.ItemUpgrades, "32 item upgrade");
			reply.WriteInt(rows.Count);
			foreach (object[] r in rows)
			{
				reply.WriteInt(I(r[0]));
				int[][] levels = (int[][])r[1];
				reply.WriteByte(levels.Length);
				foreach (int[] odds in levels)
				{
					reply.WriteByte(odds.Length);
					foreach (int o in odds) reply.WriteInt(o);
				}
			}
		}

		/// <summary>MasterItemUpgradeOddsRequest (mode 0): int n, MasterItemUpgradeOdds.read (int id, int odds, byte failure, int money, byte k, k x (int item, int stack)).</summary>
		static void ItemUpgradeOdds(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<object[]> rows = Read(req, ctx.World.ItemUpgradeOdds, "33 item upgrade odds");
			reply.WriteInt(rows.Count);
			foreach (object[] r in rows)
			{
				reply.WriteInt(I(r[0]));
				reply.WriteInt(I(r[1]));
				reply.WriteByte(I(r[2]));
				reply.WriteInt(I(r[3]));
				int[] items = (int[])r[4];
				int[] stacks = (int[])r[5];
				reply.WriteByte(items.Length);
				for (int i = 0; i < items.Length; i++)
				{
					reply.WriteInt(items[i]);
					reply.WriteInt(stacks[i]);
				}
			}
		}

		/// <summary>MasterMountRequest (mode 0): int n, MasterMount.read.</summary>
		static void Mount(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<object[]> rows = Read(req, ctx.World.Mounts, "6 mount");
			reply.WriteInt(rows.Count);
			foreach (object[] r in rows)
			{
				reply.WriteInt(I(r[0]));
				reply.WriteUTF((string)r[1]);
				reply.WriteInt(I(r[2]));
				reply.WriteFloat((float)r[3]);
				reply.WriteFloat((float)r[4]);
				reply.WriteByte(I(r[5]));
				reply.WriteInt(I(r[6]));
				reply.WriteInt(I(r[7]));
				reply.WriteFloat((float)r[8]);
				reply.WriteByte(I(r[9]));
				reply.WriteInt(I(r[10]));
				reply.WriteByte(I(r[11]));
				reply.WriteInt(I(r[12]));
				reply.WriteInt(I(r[13]));
				int[] tex = (int[])r[14];
				reply.WriteByte(tex.Length);
				foreach (int t in tex) reply.WriteInt(t);
				reply.WriteInt(I(r[15]));
				reply.WriteByte(I(r[16]));
				reply.WriteByte(I(r[17]));
			}
		}

		/// <summary>MasterMultiHitRequest (mode 0): int n, MasterMultiHit.read (int id, byte count, float range, degree, magnification, byte split).</summary>
		static void MultiHit(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<object[]> rows = Read(req, ctx.World.MultiHits, "13 multi hit");
			reply.WriteInt(rows.Count);
			foreach (object[] r in rows)
			{
				reply.WriteInt(I(r[0]));
				reply.WriteByte(I(r[1]));
				reply.WriteFloat((float)r[2]);
				reply.WriteFloat((float)r[3]);
				reply.WriteFloat((float)r[4]);
				reply.WriteBoolean((bool)r[5]);
			}
		}

		/// <summary>MasterFortBattleRequest: int n, MasterFortBattle.read (int arena, int teams, per team int field, byte team, float x, y, z, direction).</summary>
		static void FortBattle(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<object[]> rows = Read(req, ctx.World.FortBattles, "44 fort battle");
			reply.WriteInt(rows.Count);
			foreach (object[] r in rows)
			{
				reply.WriteInt(I(r[0]));
				object[] teams = (object[])r[1];
				reply.WriteInt(teams.Length);
				foreach (object[] t in teams)
				{
					reply.WriteInt(I(t[0]));
					reply.WriteByte(I(t[1]));
					reply.WriteFloat((float)t[2]);
					reply.WriteFloat((float)t[3]);
					reply.WriteFloat((float)t[4]);
					reply.WriteFloat((float)t[5]);
				}
			}
		}

		/// <summary>MasterItemRecipeRequest (pages of 100): int n, MasterItemRecipe.read.</summary>
		static void ItemRecipe(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<object[]> rows = Read(req, ctx.World.ItemRecipes, "34 item recipe");
			reply.WriteInt(rows.Count);
			foreach (object[] r in rows)
			{
				reply.WriteInt(I(r[0]));
				reply.WriteUTF((string)r[1]);
				reply.WriteShort(I(r[2]));
				reply.WriteInt(I(r[3]));
				reply.WriteByte(I(r[4]));
				int[] productions = (int[])r[5];
				reply.WriteInt(productions.Length);
				foreach (int p in productions) reply.WriteInt(p);
				int[] names = (int[])r[6];
				reply.WriteInt(names.Length);
				foreach (int n in names) reply.WriteInt(n);
			}
		}

		/// <summary>MasterHairRequest: int n, MasterHairType.read (int id, UTF name, byte sex, byte isCreate, int model).</summary>
		static void Hair(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<MstLook> rows = Read(req, ctx.World.Hairs, h => h.Id, "22 hair");
			reply.WriteInt(rows.Count);
			foreach (MstLook h in rows)
			{
				reply.WriteInt(h.Id);
				reply.WriteUTF(h.Name);
				reply.WriteByte(h.Sex);
				reply.WriteBoolean(h.IsCreate);
				reply.WriteInt(h.ModelId);
			}
		}

		/// <summary>MasterHairColorRequest: int n, MasterHairColor.read (int id, UTF name, byte isCreate, int texture).</summary>
		static void HairColor(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<MstLook> rows = Read(req, ctx.World.HairColors, h => h.Id, "23 hair colour");
			reply.WriteInt(rows.Count);
			foreach (MstLook h in rows)
			{
				reply.WriteInt(h.Id);
				reply.WriteUTF(h.Name);
				reply.WriteBoolean(h.IsCreate);
				reply.WriteInt(h.TextureId);
			}
		}

		/// <summary>MasterFaceRequest: int n, MasterFace.read (int id, UTF name, byte sex, byte isCreate, int model, int texture).</summary>
		static void Face(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<MstLook> rows = Read(req, ctx.World.Faces, f => f.Id, "24 face");
			reply.WriteInt(rows.Count);
			foreach (MstLook f in rows)
			{
				reply.WriteInt(f.Id);
				reply.WriteUTF(f.Name);
				reply.WriteByte(f.Sex);
				reply.WriteBoolean(f.IsCreate);
				reply.WriteInt(f.ModelId);
				reply.WriteInt(f.TextureId);
			}
		}

		/// <summary>
		/// MasterWeaponRequest: int n, MasterWeapon.read (int id, UTF name, float range, int delay, byte deadMotionWait,
		/// byte longRange, byte magic, MasterWeaponMotion (int motion file, int trace file, 11 motion bytes), byte k hit effects
		/// (byte type, int id, int start, int play, int se)).
		/// </summary>
		static void Weapon(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<MstWeapon> rows = Read(req, ctx.World.Weapons, w => w.Id, "7 weapon");
			reply.WriteInt(rows.Count);
			foreach (MstWeapon w in rows)
			{
				reply.WriteInt(w.Id);
				reply.WriteUTF(w.Name);
				reply.WriteFloat(w.Range);
				reply.WriteInt(w.Delay);
				reply.WriteByte(0);
				reply.WriteBoolean(w.IsLongRange);
				reply.WriteBoolean(w.IsMagicAttack);
				reply.WriteInt(w.MotionFileId);
				reply.WriteInt(w.TraceFileId);
				// wait, run, getAClout, attack1-5, skill1-3: motion numbers in the weapon's motion file
				for (int i = 0; i < 11; i++) reply.WriteByte(i);
				reply.WriteByte(1);
				reply.WriteByte(1);  // MasterEffect.MBAC
				reply.WriteInt(1);   // effect_master.txt EFFECT1
				reply.WriteInt(0);
				reply.WriteInt(10);
				reply.WriteInt(1);   // se id
			}
		}

		/// <summary>MasterBuffRequest: int n, MasterBuff.read (int id, int category, int bonus, int delay, byte odds, type, group, resist).</summary>
		static void Buff(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<object[]> rows = Read(req, ctx.World.Buffs, "27 buff");
			reply.WriteInt(rows.Count);
			foreach (object[] r in rows)
			{
				for (int i = 0; i < 4; i++) reply.WriteInt(I(r[i]));
				for (int i = 4; i < 8; i++) reply.WriteByte(I(r[i]));
			}
		}

		/// <summary>MasterBuffCategoryRequest: int n, n x (int id, UTF name).</summary>
		static void BuffCategory(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<object[]> rows = Read(req, ctx.World.BuffCategories, "20 buff category");
			reply.WriteInt(rows.Count);
			foreach (object[] r in rows)
			{
				reply.WriteInt(I(r[0]));
				reply.WriteUTF((string)r[1]);
			}
		}

		/// <summary>MasterSpecialBuffRequest: int n, MasterSpecialBuff.read (int id, byte execute, u8 odds, byte target, int buff).</summary>
		static void SpecialBuff(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<object[]> rows = Read(req, ctx.World.SpecialBuffs, "37 special buff");
			reply.WriteInt(rows.Count);
			foreach (object[] r in rows)
			{
				reply.WriteInt(I(r[0]));
				reply.WriteByte(I(r[1]));
				reply.WriteByte(I(r[2]));
				reply.WriteByte(I(r[3]));
				reply.WriteInt(I(r[4]));
			}
		}

		/// <summary>MasterFieldRequest (8 pages of 200): int n, MasterField.create.</summary>
		static void Field(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<MstField> rows = Read(req, ctx.World.Fields, f => f.Id, "5 field");
			reply.WriteInt(rows.Count);
			foreach (MstField f in rows)
			{
				reply.WriteInt(f.Id);
				reply.WriteUTF(f.Name);
				reply.WriteUTF(f.SystemPath);
				reply.WriteInt(f.BgmId);
				reply.WriteInt(f.RegionId);
				reply.WriteUTF(f.ScriptPath);
				reply.WriteShort(f.SyncLevel);
				reply.WriteInt(f.MonsterCountSetting2);
				reply.WriteInt(f.MonsterCountSetting1);
				reply.WriteInt(f.MonsterIds.Length);
				foreach (int m in f.MonsterIds) reply.WriteInt(m);
				reply.WriteInt(f.NpcCountSetting2);
				reply.WriteInt(f.NpcCountSetting1);
				reply.WriteInt(f.NpcIds.Length);
				foreach (int n in f.NpcIds) reply.WriteInt(n);
			}
		}

		/// <summary>MasterBonusStatusRequest: int n, MasterBonusStatus.read (int id, byte k, k x readInfo: u8 type + byte (STR..LUK) or short).</summary>
		static void BonusStatus(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<object[]> rows = Read(req, ctx.World.BonusStatuses, "9 bonus status");
			reply.WriteInt(rows.Count);
			foreach (object[] r in rows)
			{
				reply.WriteInt(I(r[0]));
				WriteBonus(reply, (int[])r[1]);
			}
		}

		/// <summary>byte k, then per entry u8 type and its value (TYPE_ADD_STR..TYPE_ADD_LUK = 5..10 a byte, others a short).</summary>
		public static void WriteBonus(JavaWriter reply, int[] pairs)
		{
			reply.WriteByte(pairs.Length / 2);
			for (int i = 0; i + 1 < pairs.Length; i += 2)
			{
				reply.WriteByte(pairs[i]);
				if (pairs[i] >= 5 && pairs[i] <= 10)
				{
					reply.WriteByte(pairs[i + 1]);
				}
				else
				{
					reply.WriteShort(pairs[i + 1]);
				}
			}
		}

		/// <summary>
		/// MasterSkillRequest (6 pages of 200): int n, per skill byte passive (1) then MasterSkill.read (int id, UTF name,
		/// int comment, int attribute, byte type, int bonus, byte category, byte levels x (int point, float scale, float buffScale),
		/// int k weapons: every weapon of the master) and, for an active skill, MasterActiveSkill's own fields.
		/// </summary>
		static void Skill(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			List<MstSkill> rows = Read(req, ctx.World.Skills, s => s.Id, "14 skill");
			reply.WriteInt(rows.Count);
			foreach (MstSkill s in rows)
			{
				reply.WriteBoolean(s.Passive);
				reply.WriteInt(s.Id);
				reply.WriteUTF(s.Name);
				reply.WriteInt(s.CommentId);
				reply.WriteInt(s.AttributeId);
				reply.WriteByte(s.Type);
				reply.WriteInt(s.BonusStatusId);
				reply.WriteByte(s.SkillCategory);
				reply.WriteByte(1);
				reply.WriteInt(1);      // skill point (proficiency) id
				reply.WriteFloat(1f);
				reply.WriteFloat(1f);
				// The weapons it is used with (MasterSkill.isWeapon): every weapon of the master.
				reply.WriteInt(ctx.World.Weapons.Count);
				foreach (MstWeapon wp in ctx.World.Weapons) reply.WriteInt(wp.Id);
				if (s.Passive)
				{
					continue;
				}
				reply.WriteInt(0);      // buff
				reply.WriteByte(0);     // buff odds
				reply.WriteBoolean(false);
				reply.WriteInt(s.CostSp);
				reply.WriteFloat(s.Range);
				reply.WriteInt(1000);   // delay
				reply.WriteInt(s.CastingId);
				reply.WriteInt(0);      // casting time
				reply.WriteByte(0);     // motion type
				reply.WriteInt(0);      // motion index
				reply.WriteInt(1000);   // motion time
				reply.WriteByte(0);     // dead motion wait
				reply.WriteInt(s.MultiHitId);
				if (s.Type == 7)
				{
					reply.WriteShort(0);
					reply.WriteShort(0);
				}
				reply.WriteByte(0);     // effects
				reply.WriteInt(s.Targets.Length);
				foreach (int t in s.Targets) reply.WriteByte(t);
				reply.WriteInt(0);      // cost items
			}
		}

		/// <summary>
		/// MasterItemRequest (8 pages of 200): int n, n x Item.read (UTF uid, int master id, byte upgrade, u8 quality, u8 lock,
		/// u16 stack, UTF maker, u8 rental 0, u8 bonus 0, u8 spheres 0, MasterItem.createMaster), then the side tables
		/// (each a byte count): slot release, sphere remove, upgrade failure, compose, compose failure, production
		/// failure, production support, fishing cost. The client keeps the side tables of page 1 only.
		/// </summary>
		static void Item(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			World w = ctx.World;
			List<MstItem> rows = Read(req, w.Items, i => i.Id, "4 item");
			reply.WriteInt(rows.Count);
			foreach (MstItem m in rows)
			{
				reply.WriteUTF("");
				reply.WriteInt(m.Id);
				reply.WriteByte(0);
				reply.WriteByte(0);
				reply.WriteByte(0);
				reply.WriteShort(1);
				reply.WriteUTF("");
				reply.WriteByte(0);
				reply.WriteByte(0);
				reply.WriteByte(0);
				m.WriteMaster(reply);
			}
			Side(reply, w.ItemSlotReleases, "ib");
			Side(reply, w.ItemSphereRemoves, "ib");
			Side(reply, w.ItemUpgradeFailures, "ibi");
			Side(reply, w.ItemComposes, "ib");
			Side(reply, w.ItemComposeFailures, "i");
			Side(reply, w.ItemProductionFailures, "i");
			Side(reply, w.ItemProductionSupports, "iii");
			Side(reply, w.FishingCostItems, "ii");
		}

		static void Side(JavaWriter reply, List<int[]> rows, string format)
		{
			reply.WriteByte(rows.Count);
			foreach (int[] r in rows)
			{
				for (int i = 0; i < format.Length; i++)
				{
					if (format[i] == 'b') reply.WriteByte(r[i]); else reply.WriteInt(r[i]);
				}
			}
		}
	}
}
