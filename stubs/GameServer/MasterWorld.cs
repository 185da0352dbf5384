// Stands in for the game server's master database (category 2 tables): a few rows of each table that LoadMasterDataScene, the character screens and the field read, plus the comment texts of mst_comment.bin.
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>A row with an id, so DataRequest ids and pages can pick it.</summary>
	public interface IMasterRow
	{
		int RowId { get; }
	}

	/// <summary>MasterBaseLevel (2/12) and MasterJobLevel (2/21; no status point).</summary>
	public class MstLevel : IMasterRow
	{
		public int Level;
		/// <summary>What the level needs to reach the next one (BaseLevel.merge, JobLevel.mergeExperience).</summary>
		public long Experience;
		public int StatusPoint;
		public int RowId { get { return Level; } }
	}

	/// <summary>MasterJob.read.</summary>
	public class MstJob : IMasterRow
	{
		public int Id;
		public string Name;
		public int Category;
		/// <summary>Per mille (MasterBonusStatus.MULTI_BASE 1000 = as they are).</summary>
		public int MultiHp = 1000;
		public int MultiSp = 1000;
		public int BonusStatusId = 1;
		public int[] SkillIds = new int[0];
		public int RowId { get { return Id; } }
	}

	/// <summary>MasterHairType (Sex 1 male, 2 female), MasterHairColor (Sex unused, TextureId), MasterFace.</summary>
	public class MstLook : IMasterRow
	{
		public int Id;
		public string Name;
		public int Sex;
		public bool IsCreate = true;
		public int ModelId;
		public int TextureId;
		public int RowId { get { return Id; } }
	}

	/// <summary>MasterField.create: SystemPath names the field package (FieldConfig.load, Field.create).</summary>
	public class MstField : IMasterRow
	{
		public int Id;
		public string Name;
		public string SystemPath;
		public int BgmId = 1;
		public int RegionId = 1;
		/// <summary>"" = no field script.</summary>
		public string ScriptPath = "";
		public int SyncLevel;
		public int MonsterCountSetting2 = 5;
		public int MonsterCountSetting1 = 5;
		public int[] MonsterIds = new int[0];
		public int NpcCountSetting2 = 1;
		public int NpcCountSetting1 = 1;
		public int[] NpcIds = new int[0];
		public int RowId { get { return Id; } }
	}

	/// <summary>
	/// A master item (Item.read + MasterItem.createMaster): Category 1 equipment, 2 consumption, 4 sphere,
	/// anything else the base fields only. Only the fields of its category are written.
	/// </summary>
	public class MstItem : IMasterRow
	{
		public int Id;
		public int Category;
		public int SubCategory = 1;
		public string Name;
		public int CommentId;
		public int BuyPrice;
		public int SellPrice;
		/// <summary>MasterItem.USE_* bits: 1 discard, 2 sell, 4 warehouse, 8 trade, 16 auction, 32 avatar.</summary>
		public int UseFlag = 1 | 2 | 4 | 8 | 16;
		// equipment
		public int[] EquipmentSlots = new int[0];
		public int[] HiddenParts = new int[0];
		public int WeaponId;
		public int Level = 1;
		public int Atk, Matk, Def, Mdef;
		public int UseLevelMin = 1, UseLevelMax;
		/// <summary>1 male, 2 female, 3 both.</summary>
		public int Sex = 3;
		public int[] Jobs = new int[0];
		public int AvatarRank;
		public int SphereSlotDefault = 1, SphereSlotRelease;
		public int BonusStatusId = 1, SpecialBuffId, AttributeId = 7;
		public int ComposeNeedMoney, ComposeNextGrade, ComposeOdds;
		/// <summary>The item four of this one compose into (the next grade's master; the server's own, not sent).</summary>
		public int ComposeItemId;
		public int UpgradeId = 1;
		public int[] MaleMbacIds = new int[0], MaleTexIds = new int[0], FemaleMbacIds = new int[0], FemaleTexIds = new int[0];
		// consumption
		public int RecoveryHp, RecoverySp, RecoveryMultiHp, RecoveryMultiSp, BuffId, Delay = 1000, RecipeId;
		public string ScriptFile = "";
		// sphere
		public int SphereFlag = 1, Group = 1;
		/// <summary>Seconds a rental item lasts once opened; 0 = not a rental (PlayerItem.Rental).</summary>
		public long RentalSeconds;
		public int RowId { get { return Id; } }

		/// <summary>MasterItem.createMaster: byte category, then read of the category's class; a sphere set in a slot is written without the category.</summary>
		public void WriteMaster(JavaWriter w, bool withCategory = true)
		{
			if (withCategory)
			{
				w.WriteByte(Category);
			}
			w.WriteByte(SubCategory);
			w.WriteUTF(Name);
			w.WriteInt(CommentId);
			w.WriteInt(BuyPrice);
			w.WriteInt(SellPrice);
			w.WriteInt(UseFlag);
			if (Category == 1)
			{
				Bytes(w, EquipmentSlots);
				Bytes(w, HiddenParts);
				w.WriteInt(WeaponId);
				w.WriteShort(Level);
				w.WriteInt(Atk);
				w.WriteInt(Matk);
				w.WriteInt(Def);
				w.WriteInt(Mdef);
				w.WriteShort(UseLevelMin);
				w.WriteShort(UseLevelMax);
				w.WriteByte(Sex);
				w.WriteByte(Jobs.Length);
				foreach (int j in Jobs) w.WriteInt(j);
				w.WriteByte(AvatarRank);
				w.WriteByte(SphereSlotDefault);
				w.WriteByte(SphereSlotRelease);
				w.WriteInt(BonusStatusId);
				w.WriteInt(SpecialBuffId);
				w.WriteInt(AttributeId);
				w.WriteInt(ComposeNeedMoney);
				w.WriteByte(ComposeNextGrade);
				w.WriteByte(ComposeOdds);
				w.WriteInt(UpgradeId);
				Ids(w, MaleMbacIds);
				Ids(w, MaleTexIds);
				Ids(w, FemaleMbacIds);
				Ids(w, FemaleTexIds);
			}
			else if (Category == 2)
			{
				w.WriteShort(RecoveryHp);
				w.WriteShort(RecoverySp);
				w.WriteShort(RecoveryMultiHp);
				w.WriteShort(RecoveryMultiSp);
				w.WriteInt(BuffId);
				w.WriteInt(Delay);
				w.WriteInt(RecipeId);
				w.WriteUTF(ScriptFile);
			}
			else if (Category == 4)
			{
				w.WriteInt(SphereFlag);
				w.WriteByte(Group);
				w.WriteInt(AttributeId);
				w.WriteInt(BonusStatusId);
				w.WriteInt(SpecialBuffId);
			}
		}

		static void Bytes(JavaWriter w, int[] v)
		{
			w.WriteByte(v.Length);
			foreach (int b in v) w.WriteByte(b);
		}

		static void Ids(JavaWriter w, int[] v)
		{
			w.WriteByte(v.Length);
			foreach (int i in v) w.WriteInt(i);
		}
	}

	/// <summary>MasterWeapon.read; the motion table's file ids name an action table (at) and a trace (mt), design ids of one id space.</summary>
	public class MstWeapon : IMasterRow
	{
		public int Id;
		public string Name;
		public float Range = 1.5f;
		/// <summary>An attack's delay is 1000 x Delay / aspd ms (PCWeaponAttackAction; a monster's with 拳's): 100 is a second at aspd 100.</summary>
		public int Delay = 100;
		public bool IsLongRange, IsMagicAttack;
		public int MotionFileId, TraceFileId;
		public int RowId { get { return Id; } }
	}

	/// <summary>MasterSkill: passive (base fields only) or active.</summary>
	public class MstSkill : IMasterRow
	{
		public int Id;
		public string Name;
		public bool Passive;
		public int CommentId;
		public int AttributeId = 7;
		/// <summary>MasterSkill.TYPE_*: 1 attack, 2 recovery, 3 buff, 4 resurrection, 7 summon.</summary>
		public int Type = 1;
		public int BonusStatusId = 1;
		public int SkillCategory = 1;
		public int CostSp = 5;
		public float Range = 2f;
		public int CastingId = 1;
		public int MultiHitId;
		/// <summary>MasterActiveSkill.TARGET_TYPE_*: 1 player, 2 monster, 3 NPC, 4 oneself, 5 another player, 6 a minion.</summary>
		public int[] Targets = { 2 };
		public int RowId { get { return Id; } }
	}

	public partial class World
	{
		public List<MstLevel> BaseLevels = Levels(10, 1000, 3);
		public List<MstLevel> JobLevels = Levels(10, 50, 0);

		public List<MstJob> Jobs = new List<MstJob>
		{
			// Fishing (FieldEventPlace.isFishing wants it set) is a skill of every job, so it takes a current skill slot.
			new MstJob { Id = 1, Name = "ソードマン", Category = 2, SkillIds = new[] { 1, 2, 3, FishingSkillId } },
			new MstJob { Id = 18, Name = "見習い冒険者", Category = 1, SkillIds = new[] { 1, 2, 4, FishingSkillId } },
		};

		/// <summary>Hair models (mbac ids) per sex, offered at character creation.</summary>
		public List<MstLook> Hairs = new List<MstLook>
		{
			new MstLook { Id = 1, Name = "ショート", Sex = 1, ModelId = 1001 },
			new MstLook { Id = 2, Name = "ロング", Sex = 2, ModelId = 1002 },
		};

		/// <summary>Hair colours (texture ids).</summary>
		public List<MstLook> HairColors = new List<MstLook>
		{
			new MstLook { Id = 1, Name = "黒", TextureId = 1101 },
			new MstLook { Id = 2, Name = "茶", TextureId = 1102 },
		};

		public List<MstLook> Faces = new List<MstLook>
		{
			new MstLook { Id = 1, Name = "顔A", Sex = 1, ModelId = 1201, TextureId = 1301 },
			new MstLook { Id = 2, Name = "顔B", Sex = 2, ModelId = 1202, TextureId = 1302 },
		};

		/// <summary>
		/// Field 1 is where characters play (monsters and NPC of FieldWorld's MonsterMasters/NpcMasters); 17 is CharacterSelectScene.MASTER_FIELD_ID,
		/// the character screens' backdrop. SystemPath is the field package's name.
		/// FieldScene.createField loads the first CountSetting2 (+ CountSetting1 unless simple loading) ids, so the counts add up to the ids.
		/// </summary>
		public List<MstField> Fields = new List<MstField>
		{
			new MstField { Id = 1, Name = "はじまりの草原", SystemPath = "field001", MonsterCountSetting2 = 1, MonsterCountSetting1 = 1, MonsterIds = new[] { 1, 2 }, NpcCountSetting2 = 1, NpcCountSetting1 = 0, NpcIds = new[] { 1 } },
			new MstField { Id = 17, Name = "旅立ちの丘", SystemPath = "field017", MonsterCountSetting2 = 0, MonsterCountSetting1 = 0, NpcCountSetting2 = 0, NpcCountSetting1 = 0 },
		};

		public List<MstItem> Items = new List<MstItem>
		{
			new MstItem { Id = 1, Category = 1, SubCategory = 1, Name = "ショートソード", CommentId = 1, BuyPrice = 100, SellPrice = 50,
				EquipmentSlots = new[] { 4 }, WeaponId = 2, Atk = 10, SphereSlotRelease = 1, ComposeNextGrade = 2, ComposeOdds = 70, ComposeNeedMoney = 200, ComposeItemId = 27,
				MaleMbacIds = new[] { 2001 }, MaleTexIds = new[] { 2101 }, FemaleMbacIds = new[] { 2001 }, FemaleTexIds = new[] { 2101 } },
			new MstItem { Id = 2, Category = 1, SubCategory = 2, Name = "布の服", CommentId = 2, BuyPrice = 80, SellPrice = 40,
				EquipmentSlots = new[] { 2 }, HiddenParts = new[] { 3 }, Def = 5, UseFlag = 1 | 2 | 4 | 8 | 16 | 32,
				MaleMbacIds = new[] { 2002 }, MaleTexIds = new[] { 2102 }, FemaleMbacIds = new[] { 2003 }, FemaleTexIds = new[] { 2103 } },
			new MstItem { Id = 3, Category = 2, Name = "ポーション", CommentId = 3, BuyPrice = 20, SellPrice = 10, RecoveryHp = 50 },
			new MstItem { Id = 4, Category = 4, Name = "力のスフィア", CommentId = 4, BuyPrice = 500, SellPrice = 250 },
			new MstItem { Id = 5, Category = 3, Name = "薬草", CommentId = 5, BuyPrice = 5, SellPrice = 2 },
			new MstItem { Id = 6, Category = 1, SubCategory = 2, Name = "リボン", CommentId = 6, BuyPrice = 300, SellPrice = 150,
				EquipmentSlots = new[] { 1 }, UseFlag = 1 | 2 | 4 | 8 | 16 | 32, AvatarRank = 1, SphereSlotDefault = 0, BonusStatusId = 2,
				MaleMbacIds = new[] { 2004 }, MaleTexIds = new[] { 2104 }, FemaleMbacIds = new[] { 2004 }, FemaleTexIds = new[] { 2104 } },
			// MasterWeapon.FISHING: the rod FieldEventPlace.isFishing wants in the right hand.
			new MstItem { Id = 7, Category = 1, SubCategory = 1, Name = "釣竿", CommentId = 7, BuyPrice = 200, SellPrice = 100,
				EquipmentSlots = new[] { 4 }, WeaponId = 10, Atk = 1, SphereSlotDefault = 0,
				MaleMbacIds = new[] { 2005 }, MaleTexIds = new[] { 2105 }, FemaleMbacIds = new[] { 2005 }, FemaleTexIds = new[] { 2105 } },
			// What the fishing place's field work gives (World.FishingCatches).
			new MstItem { Id = 130, Category = 3, Name = "アユ", CommentId = 130, BuyPrice = 30, SellPrice = 15 },
			new MstItem { Id = 131, Category = 3, Name = "コイ", CommentId = 131, BuyPrice = 80, SellPrice = 40 },
			// The mount item MasterMount 1 (馬) asks for in the bag.
			new MstItem { Id = 8, Category = 6, Name = "馬の手綱", CommentId = 8, BuyPrice = 1000, SellPrice = 1, UseFlag = 1 },
			new MstItem { Id = 9, Category = 1, SubCategory = 1, Name = "レンタルソード", CommentId = 9, BuyPrice = 0, SellPrice = 0,
				EquipmentSlots = new[] { 4 }, WeaponId = 2, Atk = 30, UseFlag = 1, RentalSeconds = 7 * 24 * 3600,
				MaleMbacIds = new[] { 2001 }, MaleTexIds = new[] { 2101 }, FemaleMbacIds = new[] { 2001 }, FemaleTexIds = new[] { 2101 } },
			// The crafts' consumables and materials (the side tables below name them).
			new MstItem { Id = 20, Category = 2, Name = "スフィア破壊の粉", CommentId = 20, BuyPrice = 50, SellPrice = 25 },
			new MstItem { Id = 21, Category = 2, Name = "スフィア抽出の粉", CommentId = 21, BuyPrice = 200, SellPrice = 100 },
			new MstItem { Id = 22, Category = 3, Name = "解放の石", CommentId = 22, BuyPrice = 300, SellPrice = 150 },
			new MstItem { Id = 23, Category = 2, Name = "合成の粉", CommentId = 23, BuyPrice = 300, SellPrice = 150 },
			new MstItem { Id = 24, Category = 2, Name = "移行の粉", CommentId = 24, BuyPrice = 300, SellPrice = 150 },
			new MstItem { Id = 25, Category = 3, Name = "守りの札", CommentId = 25, BuyPrice = 100, SellPrice = 50 },
			new MstItem { Id = 26, Category = 2, Name = "ポーションのレシピ", CommentId = 26, BuyPrice = 100, SellPrice = 50, RecipeId = 1 },
			// ショートソード's next grade (ComposeItemId).
			new MstItem { Id = 27, Category = 1, SubCategory = 1, Name = "ショートソード・ユニーク", CommentId = 27, BuyPrice = 800, SellPrice = 400,
				EquipmentSlots = new[] { 4 }, WeaponId = 2, Atk = 20, SphereSlotDefault = 2,
				MaleMbacIds = new[] { 2001 }, MaleTexIds = new[] { 2101 }, FemaleMbacIds = new[] { 2001 }, FemaleTexIds = new[] { 2101 } },
			new MstItem { Id = 28, Category = 1, SubCategory = 1, Name = "お試しソード", CommentId = 28, BuyPrice = 0, SellPrice = 0,
				EquipmentSlots = new[] { 4 }, WeaponId = 2, Atk = 30, UseFlag = 1, RentalSeconds = 3,
				MaleMbacIds = new[] { 2001 }, MaleTexIds = new[] { 2101 }, FemaleMbacIds = new[] { 2001 }, FemaleTexIds = new[] { 2101 } },
			// guild.CREATE_ITEM_MASTER_ID
			new MstItem { Id = 122, Category = 6, Name = "ギルド章", CommentId = 122, BuyPrice = 10000, SellPrice = 1, UseFlag = 1 | 8 },
			// The roulette's medal (CasinoMiniGame.SetPara's medal item id in the guide's script).
			new MstItem { Id = 123, Category = 6, Name = "メダル", CommentId = 123, BuyPrice = 100, SellPrice = 1, UseFlag = 1 | 8 },
		};

		public List<MstWeapon> Weapons = new List<MstWeapon>
		{
			new MstWeapon { Id = 1, Name = "素手", MotionFileId = 11, TraceFileId = 21 },
			new MstWeapon { Id = 2, Name = "剣", MotionFileId = 12, TraceFileId = 22 },
			new MstWeapon { Id = 3, Name = "弓", IsLongRange = true, MotionFileId = 12, TraceFileId = 22 },
			// MasterWeapon.KNUCKLE: the weapon of an empty right hand (PCModel.getWeaponId)
			new MstWeapon { Id = 4, Name = "拳", MotionFileId = 11, TraceFileId = 21 },
			// LoadMasterDataScene keeps the reply as it comes and reads it by id - 1, so the ids run on to the rod's without a gap.
			new MstWeapon { Id = 5, Name = "槍", MotionFileId = 12, TraceFileId = 22 },
			new MstWeapon { Id = 6, Name = "斧", MotionFileId = 12, TraceFileId = 22 },
			new MstWeapon { Id = 7, Name = "杖", IsMagicAttack = true, MotionFileId = 12, TraceFileId = 22 },
			new MstWeapon { Id = 8, Name = "短剣", MotionFileId = 12, TraceFileId = 22 },
			new MstWeapon { Id = 9, Name = "銃", IsLongRange = true, MotionFileId = 12, TraceFileId = 22 },
			new MstWeapon { Id = 10, Name = "釣竿", MotionFileId = 12, TraceFileId = 22 },
		};

		public List<MstSkill> Skills = new List<MstSkill>
		{
			new MstSkill { Id = 1, Name = "剣の心得", Passive = true, Type = 3 },
			new MstSkill { Id = 2, Name = "強打", Type = 1 },
			// ソードマン's own skill, learned on the job change (5/63).
			new MstSkill { Id = 3, Name = "連撃", Type = 1 },
			// The one that brings a dead player back (FieldDeadDialog's 復活).
			new MstSkill { Id = 4, Name = "リザレクション", Type = 4, CostSp = 10, Range = 4f, Targets = new[] { 5 } },
			// FishingConfig.SKILL_ID
			new MstSkill { Id = 225, Name = "釣り", Passive = true, Type = 3, CommentId = 225 },
		};

		/// <summary>Comment master (mst_comment.bin): id -> text; MasterItem.commentId and MasterSkill.commentId point here.</summary>
		public SortedDictionary<int, string> Comments = new SortedDictionary<int, string>
		{
			{ 1, "初心者向けの片手剣。" },
			{ 2, "丈夫な布で作られた服。" },
			{ 3, "HPを50回復する。" },
			{ 4, "装備にセットすると力が上がる。" },
			{ 5, "薬の材料になる草。" },
			{ 6, "かわいいリボン。アバターにもなる。" },
			{ 7, "魚を釣るための竿。" },
			{ 130, "川で釣れる小さな魚。" },
			{ 131, "池で釣れる大きな魚。" },
			{ 8, "馬に乗るための手綱。" },
			{ 9, "開封してから7日間使える剣。" },
			{ 20, "装備のスフィアを壊して外す。" },
			{ 21, "装備のスフィアを壊さずに外す。" },
			{ 22, "装備のスフィア枠を1つ解放する。" },
			{ 23, "アバターを合成する。" },
			{ 24, "アバターのボーナスを別のアバターへ移す。" },
			{ 25, "強化に失敗しても装備を守る。" },
			{ 26, "ポーションの作り方を覚える。" },
			{ 27, "ショートソードを4本合成した剣。" },
			{ 28, "開封してから3秒だけ使える剣。" },
			{ 122, "ギルドを作るための章。" },
			{ 123, "ルーレットで使うメダル。" },
			{ 225, "魚を釣る技術。" },
			// Item names of the quests' goals (QuestInfo).
			{ 2001, "薬草" },
		};
		/// <summary>mst_comment.ver: the client downloads mst_comment.bin again when this differs from its copy.</summary>
		public string CommentVersion = "1";

		// The smaller tables, one object[] per row in the reader's column order (see MasterHandlers).
		/// <summary>2/40: count, statusPoint, multiExperience, maxStatus, maxLevel, needLevel; row n is for n transmigrations done.</summary>
		public List<object[]> BaseTransmigrations = new List<object[]> { new object[] { 1, 10, 150, 120, 10, 10 }, new object[] { 2, 20, 200, 150, 10, 10 } };
		/// <summary>2/43: id, name, lvId, skill ids (int[]), skill levels (int[]).</summary>
		public List<object[]> Societies = new List<object[]> { new object[] { 1, "冒険者の会", 1, new[] { 225 }, new[] { 1 } }, new object[] { 2, "釣り人の会", 1, new int[0], new int[0] } };
		/// <summary>2/42: lvId, lv, neededExp.</summary>
		public List<object[]> SocietyLevels = new List<object[]> { new object[] { 1, 1, 0L }, new object[] { 2, 2, 1000L } };
		/// <summary>2/18: id, mbac id, mtra id, texture ids (int[]); effect_master.txt overwrites these rows in the client.</summary>
		public List<object[]> MbacEffects = new List<object[]> { new object[] { 1, 1, 1, new[] { 1 } } };
		/// <summary>2/26: id, name, max, min.</summary>
		public List<object[]> SkillProficiencies = new List<object[]> { new object[] { 1, "剣術", 100, 0 } };
		/// <summary>2/31: id, name, auctionExhibitCost, auctionToMoneyCost.</summary>
		public List<object[]> Regions = new List<object[]> { new object[] { 1, "エリシア地方", 10, 5 } };
		/// <summary>2/30: id, name, sub categories (object[] of {number, name, type}).</summary>
		public List<object[]> ItemCategories = new List<object[]>
		{
			new object[] { 1, "装備", new object[] { new object[] { 1, "武器", 1 }, new object[] { 2, "防具", 2 } } },
			new object[] { 2, "消耗品", new object[] { new object[] { 1, "回復", 1 } } },
			new object[] { 3, "素材", new object[] { new object[] { 1, "素材", 1 } } },
			new object[] { 4, "スフィア", new object[] { new object[] { 1, "スフィア", 1 } } },
		};
		/// <summary>2/32: id, odds ids per upgrade level (int[][]).</summary>
		public List<object[]> ItemUpgrades = new List<object[]> { new object[] { 1, new[] { new[] { 1, 2 }, new[] { 3 }, new[] { 4 }, new[] { 5 } } } };
		/// <summary>2/33: id, odds, failureType (MasterItemUpgradeFailure.TYPE_*: 1 delete, 2 reset, 3 down, 4 keep), needMoney, item ids (int[]), stacks (int[]).</summary>
		public List<object[]> ItemUpgradeOdds = new List<object[]>
		{
			new object[] { 1, 100, 0, 100, new[] { 5 }, new[] { 1 } },
			new object[] { 2, 50, 4, 50, new[] { 5 }, new[] { 1 } },
			new object[] { 3, 60, 3, 200, new[] { 5 }, new[] { 2 } },
			new object[] { 4, 40, 2, 300, new[] { 5 }, new[] { 3 } },
			new object[] { 5, 30, 1, 500, new[] { 5 }, new[] { 4 } },
		};
		/// <summary>
		/// 2/6: id, name, itemId, speedMultiply, scale, jointId, castingId, castTime, delay, constraintLevel,
		/// necessary skill id, its level, traceId, mbacId, texture ids (int[]), motionId, motion wait, motion run.
		/// </summary>
		public List<object[]> Mounts = new List<object[]> { new object[] { 1, "馬", 8, 1.5f, 1f, 0, 1, 10, 1f, 1, 0, 0, 301, 302, new[] { 303 }, 304, 0, 1 } };
		/// <summary>2/13: id, count, range, degree, magnification, isSplit.</summary>
		public List<object[]> MultiHits = new List<object[]> { new object[] { 1, 2, 3f, 360f, 1f, false } };
		/// <summary>2/44: arenaId, start positions (object[] of {fieldId, team, x, y, z, direction}).</summary>
		public List<object[]> FortBattles = new List<object[]>
		{
			// The arena is field 1's ground south of the start, clear of its event places.
			new object[] { 1, new object[] { new object[] { 1, 1, FieldPackage.START_X - 10, FieldPackage.GroundHeight, FieldPackage.START_Z - 16, 90f },
				new object[] { 1, 2, FieldPackage.START_X + 10, FieldPackage.GroundHeight, FieldPackage.START_Z - 16, 270f } } },
		};
		/// <summary>2/34: id, name, level, needSkillId, needSkillLevel, production ids (int[]), item name ids (int[]).</summary>
		public List<object[]> ItemRecipes = new List<object[]> { new object[] { 1, "ポーション作成", 1, 1, 1, new[] { 1 }, new[] { 3 } } };
		/// <summary>2/35: id, product item id, odds, oddsMax, material item ids (int[]), stacks (int[]).</summary>
		public List<object[]> ItemProductions = new List<object[]> { new object[] { 1, 3, 80, 100, new[] { 5 }, new[] { 2 } } };
		/// <summary>2/27: id, categoryId, bonusStatusId, delay, odds, type, group, resistType.</summary>
		public List<object[]> Buffs = new List<object[]> { new object[] { 1, 1, 1, 60000, 100, 1, 1, 0 } };
		/// <summary>2/20: id, name.</summary>
		public List<object[]> BuffCategories = new List<object[]> { new object[] { 1, "強化" } };
		/// <summary>2/37: id, execute, odds, target, buffId.</summary>
		public List<object[]> SpecialBuffs = new List<object[]> { new object[] { 1, 1, 10, 1, 1 } };
		/// <summary>2/9: id, bonus entries (int[] pairs: MasterBonusStatus.TYPE_*, value; STR..LUK types 5-10 are bytes, the rest shorts).</summary>
		public List<object[]> BonusStatuses = new List<object[]> { new object[] { 1, new int[0] }, new object[] { 2, new[] { 5, 1, 11, 5 } } };
		/// <summary>The tables 2/4 sends after its items: slot release (item, level), sphere remove (item, type),
		/// upgrade failure (item, type, multiOdds), compose (item, type), compose failure (item), production
		/// failure (item), production support (item, capacity, oddsMax), fishing cost (item, needSkillPoint).</summary>
		public List<int[]> ItemSlotReleases = new List<int[]> { new[] { 22, 9 } };
		public List<int[]> ItemSphereRemoves = new List<int[]> { new[] { 20, 1 }, new[] { 21, 2 } };
		public List<int[]> ItemUpgradeFailures = new List<int[]> { new[] { 25, 4, 100 } };
		public List<int[]> ItemComposes = new List<int[]> { new[] { 23, 1 }, new[] { 24, 2 } };
		public List<int[]> ItemComposeFailures = new List<int[]> { new[] { 5 } };
		public List<int[]> ItemProductionFailures = new List<int[]> { new[] { 5 } };
		public List<int[]> ItemProductionSupports = new List<int[]> { new[] { 5, 10, 10 } };
		public List<int[]> FishingCostItems = new List<int[]> { new[] { 5, 1 } };

		static List<MstLevel> Levels(int n, int expStep, int statusPoint)
		{
			List<MstLevel> list = new List<MstLevel>();
			for (int lv = 1; lv <= n; lv++)
			{
				list.Add(new MstLevel { Level = lv, Experience = (long)lv * lv * expStep, StatusPoint = statusPoint });
			}
			return list;
		}

		public MstField FieldById(int id)
		{
			return Fields.Find(f => f.Id == id);
		}
	}
}
