/*
 * Base skill record: read fills the common fields from a binary stream. The helpers resolve level,
 * comment text, bonus status and weapon checks through the MasterData tables using 1-based ids, so
 * id n reads index n-1. Subclasses call base.read first, so their own fields follow these in the
 * stream.
 */
using java.io;

namespace com.garnorex.ellicia.master.skill
{
	public abstract class MasterSkill
	{
		public virtual void read(DataInputStream dis)
		{
			id = dis.readInt();
			name = dis.readUTF();
			commentId = dis.readInt();
			attributeId = dis.readInt();
			type = dis.readByte();
			bonusStatusId = dis.readInt();
			skillCategory = dis.readByte();
			// The level count is one byte, and each level is an int proficiency id followed by two
			// floats.
			levels = new SkillLevel[dis.readByte()];
			for (int i = 0; i < levels.Length; i++)
			{
				levels[i] = new SkillLevel();
				levels[i].skillPointId = dis.readInt();
				levels[i].scale = dis.readFloat();
				levels[i].buffScale = dis.readFloat();
			}
			activeMasterWeaponIds = new int[dis.readInt()];
			for (int j = 0; j < activeMasterWeaponIds.Length; j++)
			{
				activeMasterWeaponIds[j] = dis.readInt();
			}
		}

		/// <summary>
		/// Returns the 1-based position of the first level whose proficiency range contains point,
		/// with both ends inclusive. For example, a point inside the second level's range returns
		/// 2, and a point in no range returns 0.
		/// </summary>
		public int getLevel(int point)
		{
			for (int i = 0; i < levels.Length; i++)
			{
				if (point <= MasterData.MASTER_SKILL_PROFICIENCIES[levels[i].skillPointId - 1].max && point >= MasterData.MASTER_SKILL_PROFICIENCIES[levels[i].skillPointId - 1].min)
				{
					return i + 1;
				}
			}
			return 0;
		}

		public string getComment()
		{
			// commentId 0 means the skill has no comment, so an empty string is returned without
			// touching the table.
			if (commentId == 0)
			{
				return "";
			}
			ErrorCode.setReson(2, null);
			string comment = MasterData.MASTER_COMMENTS[commentId - 1].comment;
			ErrorCode.resetReson();
			return comment;
		}

		public MasterBonusStatus getMstBonusStatus()
		{
			// The index is bonusStatusId minus one, so id 1 reads the first entry.
			return MasterData.MASTER_BONUS_STATUSES[bonusStatusId - 1];
		}

		public bool isWeapon(int weaponId)
		{
			for (int i = 0; i < activeMasterWeaponIds.Length; i++)
			{
				if (weaponId == activeMasterWeaponIds[i])
				{
					return true;
				}
			}
			return false;
		}

		public static sbyte TYPE_ATTACK = 1;
		public static sbyte TYPE_RECOVERY = 2;
		public static sbyte TYPE_BUFF = 3;
		public static sbyte TYPE_RESURRECTION = 4;
		public static sbyte TYPE_SUMMON = 7;

		/// <summary>
		/// A special buff that targets the player character itself.
		/// </summary>
		public static sbyte TARGET_PC = MasterSpecialBuff.TARGET_PLAYER;

		public int id;

		public string name;

		private int commentId;

		public int attributeId;

		public sbyte type;

		public int bonusStatusId;

		public SkillLevel[] levels;

		public int[] activeMasterWeaponIds;

		public bool isPassive;

		public int skillCategory;

		/// <summary>
		/// Possible values of skillCategory.
		/// </summary>
		public const int CATEGORY_CURRENT_ONLY = 0;

		public const int CATEGORY_CURRENT_PRESERVE = 1;

		public const int CATEGORY_GUILD_ONLY = 2;
	}
}
