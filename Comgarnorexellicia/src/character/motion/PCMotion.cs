/*
 * Chooses the action table and motion trace a player character animates with. A static load step
 * fetches shared references once per process: one normal pair per sex, a pair per master weapon,
 * and single pairs for magic, mount and fishing. Each instance then picks from these by its
 * owner's sex or current weapon, either for itself through set(type), which also rewinds the
 * frame, or for a given Action through set(action, type).
 */
namespace com.garnorex.ellicia.character.motion {

	using com.garnorex.ellicia.character.model;
	using RefAT = com.garnorex.ellicia.media.reference.RefAT;
    using RefBase = com.garnorex.ellicia.media.reference.RefBase;
    using RefBaseContainer = com.garnorex.ellicia.media.reference.RefBaseContainer;
    using RefMT = com.garnorex.ellicia.media.reference.RefMT;
	using MasterData = com.garnorex.ellicia.master.MasterData;
	using MotionConfig = com.garnorex.ellicia.config.MotionConfig;
	using Action = com.garnorex.ellicia.character.action.Action;
	
	public class PCMotion : Motion {
		
		/// <summary>
		/// Makes load request the shared references from the containers only on its first call;
		/// every instance then shares the same static references.
		/// </summary>
		private static bool isLoad = false;
		
		private CharacterBase owner;
		private int type;
		
		public static int TYPE_DEFAULT = 0;
		public static int TYPE_NORMAL = 1;
		public static int TYPE_WEAPON = 2;
		public static int TYPE_MAGIC = 3;
		public static int TYPE_MOUNT = 4;
		public static int TYPE_FISHING = 5;

		private static RefAT[] normalAT;
		private static RefMT[] normalMT;
		private static RefAT[][] weaponAT;
		private static RefMT[][] weaponMT;
		private static RefAT magicAT;
		private static RefMT magicMT;
		private static RefAT mountAT;
		private static RefMT mountMT;
		private static RefAT fishingAT;
		private static RefMT fishingMT;
		
		public MasterWeaponMotion weaponMotionTable;
		

		/// <summary>
		/// Starts on the normal tables for the owner's sex, used as a 1-based index: sex 1 picks
		/// slot 0 (male files) and sex 2 picks slot 1.
		/// </summary>
		public PCMotion(CharacterBase ch) {
			owner = ch;
			type = TYPE_DEFAULT;
			load();
			activeActionTable = normalAT[owner.sex - 1];
			activeMotionTrace = normalMT[owner.sex - 1];
		}
		

		/// <summary>
		/// Does nothing, since the references this class uses were already requested at model
		/// priority in load.
		/// </summary>
		public override void create(sbyte priority) {
		}
		

		public static void load() {
			
			if (isLoad) {
				return;
			}
			isLoad = true;
			
			if (normalAT == null) {
				normalAT = new RefAT[2];
				normalAT[0] = RefBaseContainer.at.@get(MotionConfig.MALE_MOTION, RefBase.PRIORITY_MODEL);
				normalAT[1] = RefBaseContainer.at.@get(MotionConfig.FEMALE_MOTION, RefBase.PRIORITY_MODEL);
			}
			if (normalMT == null) {
				normalMT = new RefMT[2];
				normalMT[0] = RefBaseContainer.mt.@get(MotionConfig.MALE_TRACE, RefBase.PRIORITY_MODEL);
				normalMT[1] = RefBaseContainer.mt.@get(MotionConfig.FEMALE_TRACE, RefBase.PRIORITY_MODEL);
			}
			if (weaponAT == null) {
				Tools.trace("length=" + MasterData.MASTER_WEAPONS.Length.ToString());
				// Both arrays are sized to the master weapon list and indexed by weapon position;
				// null master entries leave null slots.
				weaponAT = new RefAT[2][];
				weaponAT[0] = new RefAT[MasterData.MASTER_WEAPONS.Length];
				weaponAT[1] = new RefAT[MasterData.MASTER_WEAPONS.Length];
				for (int i = 0; i < MasterData.MASTER_WEAPONS.Length; i++) {
					if (MasterData.MASTER_WEAPONS[i] != null) {
						weaponAT[0][i] = RefBaseContainer.at.@get(MasterData.MASTER_WEAPONS[i].motionTable.motionFileId, RefBase.PRIORITY_MODEL);
						weaponAT[1][i] = RefBaseContainer.at.@get(MasterData.MASTER_WEAPONS[0].motionTable.motionFileId, RefBase.PRIORITY_MODEL);
					}
				}
			}
			if (weaponMT == null) {
				weaponMT = new RefMT[2][];
				weaponMT[0] = new RefMT[MasterData.MASTER_WEAPONS.Length];
				weaponMT[1] = new RefMT[MasterData.MASTER_WEAPONS.Length];
				for (int i = 0; i < MasterData.MASTER_WEAPONS.Length; i++) {
					if (MasterData.MASTER_WEAPONS[i] != null) {
						weaponMT[0][i] = RefBaseContainer.mt.@get(MasterData.MASTER_WEAPONS[i].motionTable.traceFileId, RefBase.PRIORITY_MODEL);
						weaponMT[1][i] = RefBaseContainer.mt.@get(MasterData.MASTER_WEAPONS[0].motionTable.traceFileId, RefBase.PRIORITY_MODEL);
					}
				}
			}
			if (magicAT == null) {
				magicAT = RefBaseContainer.at.@get(MotionConfig.MAGIC_MOTION, RefBase.PRIORITY_MODEL);
			}
			if (magicMT == null) {
				magicMT = RefBaseContainer.mt.@get(MotionConfig.MAGIC_TRACE, RefBase.PRIORITY_MODEL);
			}
			if (mountAT == null) {
				mountAT = RefBaseContainer.at.@get(MotionConfig.MOUNT_MOTION, RefBase.PRIORITY_MODEL);
			}
			if (mountMT == null) {
				mountMT = RefBaseContainer.mt.@get(MotionConfig.MOUNT_TRACE, RefBase.PRIORITY_MODEL);
			}
			if (fishingAT == null) {
				fishingAT = RefBaseContainer.at.@get(MotionConfig.FISHING_MOTION, RefBase.PRIORITY_MODEL);
			}
			if (fishingMT == null) {
				fishingMT = RefBaseContainer.mt.@get(MotionConfig.FISHING_TRACE, RefBase.PRIORITY_MODEL);
			}
		}
		

		/// <summary>
		/// Acts only when the type changes, so repeating the current type keeps the running frame.
		/// Weapon tables are indexed by weapon id minus one, e.g. id 3 reads slot 2, and that
		/// weapon's master motion table is kept in weaponMotionTable. A changed type outside the
		/// listed ones, such as TYPE_DEFAULT, keeps the current tables but still records the type
		/// and rewinds the frame.
		/// </summary>
		public void set(int type) {
			
			if (this.type != type) {
				if (type == TYPE_NORMAL) {
					activeActionTable = normalAT[owner.sex - 1];
					activeMotionTrace = normalMT[owner.sex - 1];
				} else if (type == TYPE_WEAPON) {
					activeActionTable = weaponAT[0][((PCModel)owner.model).getWeaponId() - 1];
					activeMotionTrace = weaponMT[0][((PCModel)owner.model).getWeaponId() - 1];
					weaponMotionTable = MasterData.MASTER_WEAPONS[((PCModel)owner.model).getWeaponId() - 1].motionTable;
				} else if (type == TYPE_MAGIC) {
					activeActionTable = magicAT;
					activeMotionTrace = magicMT;
				} else if (type == TYPE_MOUNT) {
					activeActionTable = mountAT;
					activeMotionTrace = mountMT;
				} else if (type == TYPE_FISHING) {
					activeActionTable = fishingAT;
					activeMotionTrace = fishingMT;
				}
				this.type = type;
				frame = 0f;
			}
		}
		

		/// <summary>
		/// Writes the chosen pair onto the given action rather than onto this motion, and runs on
		/// every call whatever the current type. It never changes type or frame, though the weapon
		/// branch still updates weaponMotionTable here. TYPE_DEFAULT is handed to set(action).
		/// </summary>
		public void set(Action action, int type) {
			
			if (type == TYPE_DEFAULT) {
				set(action);
				return;
			}
			
			if (type == TYPE_NORMAL) {
				action.activeActionTable = normalAT[owner.sex - 1];
				action.activeMotionTrace = normalMT[owner.sex - 1];
			} else if (type == TYPE_WEAPON) {
				action.activeActionTable = weaponAT[0][((PCModel)owner.model).getWeaponId() - 1];
				action.activeMotionTrace = weaponMT[0][((PCModel)owner.model).getWeaponId() - 1];
				weaponMotionTable = MasterData.MASTER_WEAPONS[((PCModel)owner.model).getWeaponId() - 1].motionTable;
			} else if (type == TYPE_MAGIC) {
				action.activeActionTable = magicAT;
				action.activeMotionTrace = magicMT;
			} else if (type == TYPE_MOUNT) {
				action.activeActionTable = mountAT;
				action.activeMotionTrace = mountMT;
			} else if (type == TYPE_FISHING) {
				action.activeActionTable = fishingAT;
				action.activeMotionTrace = fishingMT;
			}
		}
		

		/// <summary>
		/// Drops only per-instance links; the static shared references stay in place for other
		/// instances.
		/// </summary>
		public override void dispose() {
			
			owner = null;
			weaponMotionTable = null;
		}
		
	}

}
