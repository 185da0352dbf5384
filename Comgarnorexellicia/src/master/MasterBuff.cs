/*
 * Holds one buff definition, read from a stream as four ints and then four signed bytes, and
 * resolves its category and bonus status from the MasterData tables. The TYPE_, GROUP_ and RESIST_
 * constants give the codes stored in type, group and resistType.
 */
namespace com.garnorex.ellicia.master
{
	using DataInputStream = java.io.DataInputStream;

	public class MasterBuff
	{
		public int id;
		public int categoryId;
		public int bonusStatusId;
		public int delay;
		public sbyte odds;
		public sbyte type;
		public sbyte group;
		public sbyte resistType;

		public void read(DataInputStream dis)
		{
			id = dis.readInt();
			categoryId = dis.readInt();
			bonusStatusId = dis.readInt();
			this.delay = dis.readInt();
			// odds is read as a signed byte here, unlike the unsigned odds in MasterSpecialBuff.
			odds = dis.readByte();
			type = dis.readByte();
			group = dis.readByte();
			resistType = dis.readByte();
		}

		public MasterBuffCategory getMstCategory()
		{
			// Ids are 1-based, so categoryId 3 reads MASTER_BUFF_CATEGORIES[2]; an id of 0, or a
			// table that has not been loaded, throws.
			return MasterData.MASTER_BUFF_CATEGORIES[categoryId - 1];
		}

		public MasterBonusStatus getMstBonusStatus()
		{
			// The same 1-based rule applies to MASTER_BONUS_STATUSES.
			return MasterData.MASTER_BONUS_STATUSES[bonusStatusId - 1];
		}

		public static sbyte TYPE_STATUS_UP = 1;
		public static sbyte TYPE_REGENERATION = 2;
		public static sbyte TYPE_LEVEL_PENALTY = 3;
		public static sbyte TYPE_ACTIVE_THROUGH = 4;
		public static sbyte TYPE_POISON = 5;
		public static sbyte TYPE_BURN = 6;
		public static sbyte TYPE_MIND_ATTACK = 7;
		public static sbyte TYPE_CURSE = 8;
		public static sbyte TYPE_SILENCE = 9;
		public static sbyte TYPE_SLOW = 10;
		public static sbyte TYPE_STUN = 11;
		public static sbyte TYPE_SLEEP = 12;
		public static sbyte TYPE_HOLD = 13;
		public static sbyte TYPE_PARALYSIS = 14;
		public static sbyte TYPE_RELEASE_GROUP = 15;

		public static sbyte GROUP_NON = 0;
		public static sbyte GROUP_ICON_RED = 1;
		public static sbyte GROUP_ICON_BLUE = 2;
		public static sbyte GROUP_ICON_GRAY = 3;
		public static sbyte GROUP_ICON_WHITE = 4;
		public static sbyte GROUP_ICON_YELLOW = 5;
		public static sbyte GROUP_FOG_YELLOW = 6;
		public static sbyte GROUP_FOG_GRAY = 7;
		public static sbyte GROUP_FOG_GREEN = 8;
		public static sbyte GROUP_FOG_AQUA = 9;

		/// <summary>
		/// GROUP_NUM equals the highest group code, so it counts groups 1 to 9 and leaves out
		/// GROUP_NON.
		/// </summary>
		public static sbyte GROUP_NUM = 9;

		public static sbyte RESIST_NON = 0;
		public static sbyte RESIST_STR = 1;
		public static sbyte RESIST_VIT = 2;
		public static sbyte RESIST_INT = 3;
		public static sbyte RESIST_AGI = 4;
		public static sbyte RESIST_DEX = 5;
		public static sbyte RESIST_LUK = 6;
	}
}
