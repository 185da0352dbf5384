using java.io;

namespace com.garnorex.ellicia.master.item
{
	/// <summary>
	/// Equipment (category 1). Read order after the MasterItem fields: equipmentSlot (byte count,
	/// then one byte each), slot (byte count, then one byte each), weaponId (int), level (short),
	/// atk, matk, def, mdef (int each), useLevelMin, useLevelMax (short each), sex (byte),
	/// userJobs (byte count, then one int each), avatarRank (byte), sphereSlotDefault,
	/// sphereSlotRelease (byte each), bonusStatusId, specialBuffId, attributeId (int each),
	/// composeNeedMoney (int), composeNextGrade (byte), composeOdds (byte), mstUpgradeId (int),
	/// then maleMbacIds, maleTexIds, femaleMbacIds, femaleTexIds (each a byte count, then one int
	/// each).
	/// </summary>
	public class MasterEquipment : MasterItem
	{
		public MasterEquipment(int mstId) : base(mstId, 1)
		{
		}

		public override void read(DataInputStream dis)
		{
			base.read(dis);
			equipmentSlot = readBytes(dis);
			slot = readBytes(dis);
			weaponId = dis.readInt();
			level = dis.readShort();
			atk = dis.readInt();
			matk = dis.readInt();
			def = dis.readInt();
			mdef = dis.readInt();
			useLevelMin = dis.readShort();
			useLevelMax = dis.readShort();
			sex = dis.readByte();
			userJobs = new int[dis.readByte()];
			for (int i = 0; i < userJobs.Length; i++)
			{
				userJobs[i] = dis.readInt();
			}
			avatarRank = dis.readByte();
			sphereSlotDefault = dis.readByte();
			sphereSlotRelease = dis.readByte();
			bonusStatusId = dis.readInt();
			specialBuffId = dis.readInt();
			attributeId = dis.readInt();
			composeNeedMoney = dis.readInt();
			composeNextGrade = dis.readByte();
			composeOdds = dis.readByte();
			mstUpgradeId = dis.readInt();
			maleMbacIds = readIds(dis);
			maleTexIds = readIds(dis);
			femaleMbacIds = readIds(dis);
			femaleTexIds = readIds(dis);
		}

		/// <summary>
		/// The look of an item another character wears: only what the model needs, with the model
		/// ids of that character's sex. Read order: id (int), equipmentSlot, slot (each a byte
		/// count, then one byte each), weaponId (int), then mbacIds and texIds (each a byte count,
		/// then one int each). The ids of the other sex stay empty.
		/// </summary>
		public static MasterEquipment createInstanceModel(sbyte sex, DataInputStream dis)
		{
			MasterEquipment mst = new MasterEquipment(dis.readInt());
			mst.equipmentSlot = readBytes(dis);
			mst.slot = readBytes(dis);
			mst.weaponId = dis.readInt();
			mst.sex = sex;
			mst.userJobs = new int[0];
			Integer[] mbacIds = readIds(dis);
			Integer[] texIds = readIds(dis);
			if (com.garnorex.ellicia.character.CharacterBase.SEX_MALE == sex)
			{
				mst.maleMbacIds = mbacIds;
				mst.maleTexIds = texIds;
				mst.femaleMbacIds = new Integer[0];
				mst.femaleTexIds = new Integer[0];
			}
			else
			{
				mst.maleMbacIds = new Integer[0];
				mst.maleTexIds = new Integer[0];
				mst.femaleMbacIds = mbacIds;
				mst.femaleTexIds = texIds;
			}
			return mst;
		}

		private static sbyte[] readBytes(DataInputStream dis)
		{
			sbyte[] values = new sbyte[dis.readByte()];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = dis.readByte();
			}
			return values;
		}

		private static Integer[] readIds(DataInputStream dis)
		{
			Integer[] ids = new Integer[dis.readByte()];
			for (int i = 0; i < ids.Length; i++)
			{
				ids[i] = new Integer(dis.readInt());
			}
			return ids;
		}

		public MasterBonusStatus getMstBonusStatus()
		{
			// Ids are 1-based: bonus status id 5 is slot 4.
			return MasterData.MASTER_BONUS_STATUSES[bonusStatusId - 1];
		}

		public MasterSpecialBuff getMstSpecialBuff()
		{
			// Called only when specialBuffId is not 0.
			return MasterData.MASTER_SPECIAL_BUFFS[specialBuffId - 1];
		}

		/// <summary>
		/// Equipment always has an attribute; one without element holds MasterAttribute.ID_NON.
		/// </summary>
		public MasterAttribute getMstAttribute()
		{
			return MasterData.MASTER_ATTRIBUTES[attributeId - 1];
		}

		/// <summary>
		/// Equipment slots (PCModel.EQUIPMENT_SLOT_*, 1-based) the item takes.
		/// </summary>
		public sbyte[] equipmentSlot;

		/// <summary>
		/// Body model parts (1-based) the item hides while worn.
		/// </summary>
		public sbyte[] slot;

		/// <summary>
		/// MasterWeapon id, 0 when the item is not a weapon.
		/// </summary>
		public int weaponId;

		public int level;

		public int atk;

		public int matk;

		public int def;

		public int mdef;

		/// <summary>
		/// 0 means no lower or upper limit.
		/// </summary>
		public int useLevelMin;

		public int useLevelMax;

		/// <summary>
		/// 1 male only, 2 female only, 3 both.
		/// </summary>
		public sbyte sex;

		/// <summary>
		/// MasterJob ids that may wear the item; empty means every job.
		/// </summary>
		public int[] userJobs;

		public int avatarRank;

		public int sphereSlotDefault;

		public int sphereSlotRelease;

		public int bonusStatusId;

		public int specialBuffId;

		public int attributeId;

		public int composeNeedMoney;

		/// <summary>
		/// Grade after composing, 0 when the item cannot be composed.
		/// </summary>
		public sbyte composeNextGrade;

		public int composeOdds;

		/// <summary>
		/// MasterItemUpgrade id, 0 when the item cannot be upgraded.
		/// </summary>
		public int mstUpgradeId;

		public Integer[] maleMbacIds;

		public Integer[] maleTexIds;

		public Integer[] femaleMbacIds;

		public Integer[] femaleTexIds;
	}
}
