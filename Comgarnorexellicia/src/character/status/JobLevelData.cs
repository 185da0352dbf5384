/*
 * Holds one job's level, experience and skill-slot counts, and looks up the job's master data by
 * id and by level.
 */
using com.garnorex.ellicia.job;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.skill;

namespace com.garnorex.ellicia.character.status
{
	public class JobLevelData
	{
		public int id;
		public int level;
		public long experience;
		public int skillSlotCurrent;
		public int skillSlotPreserve;
		public int skillSlotGuild;

		/// <summary>
		/// Any skill type other than current or preserve returns the guild slot count.
		/// </summary>
		public int getSkillSlot(int skillType)
		{
			int n;
			if (skillType == Skill.STATE_CURRENT)
			{
				n = skillSlotCurrent;
			}
			else if (skillType == Skill.STATE_PRESERVE)
			{
				n = skillSlotPreserve;
			}
			else
			{
				n = skillSlotGuild;
			}
			return n;
		}

		/// <summary>
		/// A new job starts at level 1 with no experience, 1 current slot, 1 preserve slot and 3
		/// guild slots.
		/// </summary>
		public JobLevelData(int id)
		{
			this.id = id;
			level = 1;
			experience = 0L;
			skillSlotCurrent = 1;
			skillSlotPreserve = 1;
			skillSlotGuild = 3;
		}

		/// <summary>
		/// The id is 1-based, so id 1 reads index 0 of the master table.
		/// </summary>
		public MasterJob getMasterJob()
		{
			return MasterData.MASTER_JOBS[id - 1];
		}

		public MasterJobLevel getMasterJobLevel()
		{
			// The level is likewise 1-based into the master job-level table.
			return MasterData.MASTER_JOBLEVELS[level - 1];
		}
	}
}
