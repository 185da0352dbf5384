/*
 * Holds every loaded master table in public static fields, so any class can read them without an
 * instance. Other master classes index these arrays by id minus one, while monsters and NPCs sit
 * in Hashtables keyed by boxed Integer ids. clearAllMasterData drops every table but leaves the
 * session fields (GUID, ACCOUNT_ID, CHARACTER_MAX, GM_LEVEL and USER_COURSE) as they are. A table
 * that has not been assigned is null, and indexing into it throws.
 */
namespace com.garnorex.ellicia.master
{
    using MasterMotionSynchro = com.garnorex.ellicia.effect.animation.MasterMotionSynchro;
    using MasterParticle = com.garnorex.ellicia.effect.animation.MasterParticle;
    using MasterMove = com.garnorex.ellicia.effect.animation.MasterMove;
    using MasterD4DEffect = com.garnorex.ellicia.effect.MasterD4DEffect;
    using MasterMbacEffect = com.garnorex.ellicia.effect.MasterMbacEffect;
    using FishingMotionTable = com.garnorex.ellicia.character.motion.FishingMotionTable;
    using MagicMotionTable = com.garnorex.ellicia.character.motion.MagicMotionTable;
    using MountMotionTable = com.garnorex.ellicia.character.motion.MountMotionTable;
    using PCEmotionTable = com.garnorex.ellicia.character.motion.PCEmotionTable;
    using PCMotionTable = com.garnorex.ellicia.character.motion.PCMotionTable;
    using MasterJob = com.garnorex.ellicia.job.MasterJob;
    using MasterBaseLevel = com.garnorex.ellicia.network.model.MasterBaseLevel;
    using MasterField = com.garnorex.ellicia.network.model.MasterField;
    using MasterFace = com.garnorex.ellicia.network.model.MasterFace;
    using MasterHairColor = com.garnorex.ellicia.network.model.MasterHairColor;
    using MasterHairType = com.garnorex.ellicia.network.model.MasterHairType;
    using MasterJobLevel = com.garnorex.ellicia.network.model.MasterJobLevel;
    using MasterMonster = com.garnorex.ellicia.network.model.MasterMonster;
    using MasterMount = com.garnorex.ellicia.mount.MasterMount;
    using MasterItem = com.garnorex.ellicia.master.item.MasterItem;
    using MasterItemCategory = com.garnorex.ellicia.master.item.MasterItemCategory;
    using MasterItemCompose = com.garnorex.ellicia.master.item.MasterItemCompose;
    using MasterItemComposeFailure = com.garnorex.ellicia.master.item.MasterItemComposeFailure;
    using MasterItemProductionFailure = com.garnorex.ellicia.master.item.MasterItemProductionFailure;
    using MasterItemProductionSupport = com.garnorex.ellicia.master.item.MasterItemProductionSupport;
    using MasterFishingCostItem = com.garnorex.ellicia.master.item.MasterFishingCostItem;
    using MasterItemRecipe = com.garnorex.ellicia.master.item.MasterItemRecipe;
    using MasterItemSlotRelease = com.garnorex.ellicia.master.item.MasterItemSlotRelease;
    using MasterItemSphereRemove = com.garnorex.ellicia.master.item.MasterItemSphereRemove;
    using MasterItemUpgrade = com.garnorex.ellicia.master.item.MasterItemUpgrade;
    using MasterItemUpgradeFailure = com.garnorex.ellicia.master.item.MasterItemUpgradeFailure;
    using MasterItemUpgradeOdds = com.garnorex.ellicia.master.item.MasterItemUpgradeOdds;
    using MasterMultiHit = com.garnorex.ellicia.master.skill.MasterMultiHit;
    using MasterSkill = com.garnorex.ellicia.master.skill.MasterSkill;
    using MasterSkillPoint = com.garnorex.ellicia.master.skill.MasterSkillPoint;
    using Hashtable = java.util.Hashtable;

	/// <summary>
	/// マスターデータ保持
	/// </summary>
	public class MasterData
	{
		/// <summary>
		/// GUID and ACCOUNT_ID both start null and keep their values through clearAllMasterData.
		/// </summary>
		public static string GUID;
		public static string ACCOUNT_ID = null;

		public static sbyte CHARACTER_MAX;

		public static sbyte GM_LEVEL = 0;

		/// <summary>
		/// USER_COURSE holds course codes; a null or empty array makes checkMonthlyCourseOneOrMore
		/// return false.
		/// </summary>
		public static sbyte[] USER_COURSE = null;
		public static MasterBaseLevel[] MASTER_BASELEVELS;
		// base transmigration
		public static MasterBaseTransmigration[] MASTER_BASE_TRANSMIGRATIONS;
		public static MasterSociety[] MASTER_SOCIETIES;
		public static MasterSocietyLv[] MASTER_SOCIETIES_LV;
		public static MasterJobLevel[] MASTER_JOBLEVELS;
		public static MasterJob[] MASTER_JOBS;
		public static MasterField[] MASTER_FIELDS;
		public static MasterRegion[] MASTER_REGIONS;
		/// <summary>
		/// The NPC and monster tables start as empty Hashtables rather than null, so a lookup made
		/// before any load returns null instead of throwing.
		/// </summary>
		public static Hashtable MASTER_NPCS = new Hashtable();
		public static Hashtable MASTER_MONSTERS = new Hashtable();
		/// <summary>
		/// MasterBuff reads this array at index bonusStatusId - 1, so the entry with id n must sit
		/// at index n-1.
		/// </summary>
		public static MasterBonusStatus[] MASTER_BONUS_STATUSES;
		public static MasterItem[] MASTER_ITEMS;
		public static MasterItemCategory[] MASTER_ITEM_CATEGORIES;
		public static MasterItemUpgrade[] MASTER_ITEM_UPGRADES;
		public static MasterItemUpgradeOdds[] MASTER_ITEM_UPGRADE_ODDS;
		public static MasterItemUpgradeFailure[] MASTER_ITEM_UPGRADE_FAILURES;
		public static MasterItemSlotRelease[] MASTER_ITEM_SLOT_RELEASES;
		public static MasterItemSphereRemove[] MASTER_ITEM_SPHERE_REMOVES;
		public static MasterItemCompose[] MASTER_ITEM_COMPOSES;
		public static MasterItemComposeFailure[] MASTER_ITEM_COMPOSE_FAILURES;
		public static MasterItemRecipe[] MASTER_ITEM_RECIPES;
		public static MasterItemProductionFailure[] MASTER_ITEM_PRODUCTION_FAILURES;
		public static MasterItemProductionSupport[] MASTER_ITEM_PRODUCTION_SUPPORTS;
		public static MasterFishingCostItem[] MASTER_FISHING_COST_ITEMS;
		public static MasterHairType[] MASTER_HAIRS;
		public static MasterHairColor[] MASTER_HAIR_COLORS;
		public static MasterFace[] MASTER_FACES;
		public static MasterWeapon[] MASTER_WEAPONS;
		public static MasterRace[] MASTER_RACES;
		public static MasterAttribute[] MASTER_ATTRIBUTES;
		public static MasterMbacEffect[] MASTER_MBAC_EFFECTS;
		public static MasterD4DEffect[] MASTER_D4D_EFFECTS;
		public static MasterMove[] MASTER_MOVES;
		public static MasterMotionSynchro[] MASTER_MOTION_SYNCHROS;
		public static MasterParticle[] MASTER_PARTICLES;
		public static MasterSkillPoint[] MASTER_SKILL_PROFICIENCIES;
		public static MasterSkill[] MASTER_SKILLS;
		public static MasterMultiHit[] MASTER_MULTI_HITS;
		/// <summary>
		/// MasterSpecialBuff.getMstBuff reads index buffId - 1, so buff ids must match their
		/// positions plus one.
		/// </summary>
		public static MasterBuff[] MASTER_BUFFS;
		public static MasterBuffCategory[] MASTER_BUFF_CATEGORIES;
		public static MasterSpecialBuff[] MASTER_SPECIAL_BUFFS;
		public static MasterCasting[] MASTER_CASTINGS;
		public static PCMotionTable PC_MOTION_TABLE;
		public static PCEmotionTable PC_EMOTION_TABLE;
		public static MagicMotionTable MAGIC_MOTION_TABLE;
		public static MountMotionTable MOUNT_MOTION_TABLE;
		public static MasterMount[] MASTER_MOUNTS;
		public static FishingMotionTable FISHING_MOTION_TABLE;
		public static MasterComment[] MASTER_COMMENTS;
		public static string[][][] MASTER_HELPS;
		public static string[][] MASTER_STATUS_HELPS;
		public static string[][] MASTER_JOB_HELPS;
		public static MasterFortBattle[] MASTER_FORTBATTLE;

		public static void clearAllMasterData()
		{
			Tools.trace("MasterData:clearAllMasterData()");
			MASTER_BASELEVELS = null;
			MASTER_BASE_TRANSMIGRATIONS = null;
			MASTER_SOCIETIES = null;
			MASTER_SOCIETIES_LV = null;
			MASTER_JOBLEVELS = null;
			MASTER_JOBS = null;
			MASTER_FIELDS = null;
			MASTER_REGIONS = null;
			// These two are replaced with fresh empty tables rather than set to null, so
			// masterMonster and masterNPC keep working after a clear and return null.
			MASTER_NPCS = new Hashtable();
			MASTER_MONSTERS = new Hashtable();
			MASTER_BONUS_STATUSES = null;
			MASTER_ITEMS = null;
			MASTER_ITEM_CATEGORIES = null;
			MASTER_ITEM_UPGRADES = null;
			MASTER_ITEM_UPGRADE_ODDS = null;
			MASTER_ITEM_UPGRADE_FAILURES = null;
			MASTER_ITEM_SLOT_RELEASES = null;
			MASTER_ITEM_SPHERE_REMOVES = null;
			MASTER_ITEM_COMPOSES = null;
			MASTER_ITEM_COMPOSE_FAILURES = null;
			MASTER_ITEM_RECIPES = null;
			MASTER_ITEM_PRODUCTION_FAILURES = null;
			MASTER_ITEM_PRODUCTION_SUPPORTS = null;
			MASTER_FISHING_COST_ITEMS = null;
			MASTER_HAIRS = null;
			MASTER_HAIR_COLORS = null;
			MASTER_FACES = null;
			MASTER_WEAPONS = null;
			MASTER_RACES = null;
			MASTER_ATTRIBUTES = null;
			MASTER_MBAC_EFFECTS = null;
			MASTER_D4D_EFFECTS = null;
			MASTER_MOVES = null;
			MASTER_MOTION_SYNCHROS = null;
			MASTER_PARTICLES = null;
			MASTER_SKILL_PROFICIENCIES = null;
			MASTER_SKILLS = null;
			MASTER_MULTI_HITS = null;
			MASTER_BUFFS = null;
			MASTER_BUFF_CATEGORIES = null;
			MASTER_SPECIAL_BUFFS = null;
			MASTER_CASTINGS = null;
			PC_MOTION_TABLE = null;
			PC_EMOTION_TABLE = null;
			MAGIC_MOTION_TABLE = null;
			MOUNT_MOTION_TABLE = null;
			MASTER_MOUNTS = null;
			FISHING_MOTION_TABLE = null;
			MASTER_COMMENTS = null;
			MASTER_HELPS = null;
			MASTER_STATUS_HELPS = null;
			MASTER_JOB_HELPS = null;
			MASTER_FORTBATTLE = null;
			Tools.trace("all masterData is cleared!!");
		}

		// =====================  MasterNPC  ======================

		public static MasterMonster masterMonster(int id)
		{
			// Hashtable matches keys by equals, so a new Integer with the same value finds the
			// stored entry; an unknown id gives null.
			return (MasterMonster)MASTER_MONSTERS.get(new Integer(id));
		}

		public static MasterMonster masterNPC(int id)
		{
			// NPCs use the MasterMonster type but live in their own table, so the same id can
			// appear in both tables without conflict.
			return (MasterMonster)MASTER_NPCS.get(new Integer(id));
		}

		// IDから社会事業マスターを探す
		public static MasterSociety searchSocietyById(int id)
		{
			// A linear scan over the whole array, with -1 marking no match; a null
			// MASTER_SOCIETIES throws here.
			int searchIndex = -1;
			for (int i = 0; i < MASTER_SOCIETIES.Length; i++)
			{
				// When ids repeat, the first match wins.
				if (MASTER_SOCIETIES[i].id == id)
				{
					searchIndex = i;
					break;
				}
			}
			if (searchIndex == -1)
			{
				return null; // 見つからない
			}
			else
			{
				return MASTER_SOCIETIES[searchIndex];
			}
		}

		public static bool checkMonthlyCourseOneOrMore()
		{
			if (USER_COURSE == null)
			{
				return false;
			}
			if (USER_COURSE.Length == 0)
			{
				return false;
			}

			// Every entry is traced before the check, so {5, 2} logs two lines.
			for (int i = 0; i < USER_COURSE.Length; i++)
			{
				Tools.trace("user_course[" + i.ToString() + "]=" + USER_COURSE[i].ToString());
			}

			for (int i = 0; i < USER_COURSE.Length; i++)
			{
				// Any code other than 5 is enough: {5, 5} returns false, and {5, 2} returns true
				// at the second element.
				if (USER_COURSE[i] != 5)
				{
					return true;
				}
			}

			return false;
		}
	}
}
