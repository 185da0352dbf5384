/*
 * Tracks experience and level for each job, stored in jobs at index id minus one, and merges
 * incoming experience and skill-slot updates into it. mergeExperience applies each delta against
 * the requirement for the job's current level in MasterData. It raises the level at most one step
 * per entry, holds experience just below the requirement at the last level and never lets it go
 * below zero. When a field scene is given, it reports results through sound, the chat log and an
 * experience popup. The constructor leaves jobs unassigned, so it must be set before any other
 * call.
 */
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;

namespace com.garnorex.ellicia.character.status
{
	public class JobLevel
	{
		/// <summary>
		/// One-based, since getCurrent reads jobs[id - 1].
		/// </summary>
		private int id;

		public JobLevelData[] jobs;

		public JobLevel(int id)
		{
			this.id = id;
		}

		public void setCurrentId(int id)
		{
			this.id = id;
		}

		public JobLevelData getCurrent()
		{
			return this.jobs[this.id - 1];
		}

		public void mergeExperience(FieldScene fs, JobLevelData[] datas)
		{
			long num = 0L;
			for (int i = 0; i < datas.Length; i++)
			{
				num += datas[i].experience;
				bool flag = false;
				JobLevelData jobLevelData = this.jobs[datas[i].id - 1];
				if (jobLevelData == null)
				{
					jobLevelData = new JobLevelData(datas[i].id);
					this.jobs[jobLevelData.id - 1] = jobLevelData;
				}
				// Compares the delta with what remains: with a requirement of 100 and 70 held, a
				// delta of 30 or more raises the level, and any excess is dropped because
				// experience restarts at 0.
				if (datas[i].experience >= MasterData.MASTER_JOBLEVELS[jobLevelData.level - 1].experience - jobLevelData.experience)
				{
					if (jobLevelData.level < MasterData.MASTER_JOBLEVELS.Length)
					{
						jobLevelData.level++;
						jobLevelData.experience = 0L;
						flag = true;
					}
					else
					{
						jobLevelData.experience = MasterData.MASTER_JOBLEVELS[jobLevelData.level - 1].experience - 1L;
					}
				}
				else if (jobLevelData.experience + datas[i].experience >= 0L)
				{
					jobLevelData.experience += datas[i].experience;
				}
				else
				{
					// A loss larger than the held experience is rewritten in the caller's array to
					// the amount actually lost, so the chat message below reports that.
					datas[i].experience = -jobLevelData.experience;
					jobLevelData.experience = 0L;
				}
				if (fs != null)
				{
					if (flag && jobLevelData.id == datas[i].id)
					{
						fs.sePlayer.play(SEConfig.LEVEL_UP);
					}
					if (jobLevelData.id == datas[i].id && Chat.isFilter(ChatLog.TYPE_SYSTEM))
					{
						if (0L < datas[i].experience)
						{
							FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, datas[i].experience.ToString() + "のJobExpを得た", ChatLog.TYPE_SYSTEM));
						}
						else if (0L > datas[i].experience)
						{
							FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, (-datas[i].experience).ToString() + "のJobExpを失った", ChatLog.TYPE_SYSTEM));
						}
						if (flag && Chat.isFilter(ChatLog.TYPE_SYSTEM))
						{
							FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, "JobLvが" + jobLevelData.level.ToString() + "になった！", ChatLog.TYPE_SYSTEM));
						}
					}
				}
			}
			// num adds the deltas as they arrived, before any loss is capped, so the popup appears
			// only when the total is positive.
			if (0L < num && fs != null)
			{
				DamageView.addExpList(fs.pc.position, 4294967295u, 4282646783u, fs.fieldCamera.viewTransform, num, false);
			}
		}

		public void mergeSkillSlot(JobLevelData[] datas)
		{
			for (int i = 0; i < datas.Length; i++)
			{
				// Unlike mergeExperience, jobs that have no entry yet are skipped instead of
				// created.
				JobLevelData jobLevelData = this.jobs[datas[i].id - 1];
				if (jobLevelData != null)
				{
					jobLevelData.skillSlotCurrent = datas[i].skillSlotCurrent;
					jobLevelData.skillSlotPreserve = datas[i].skillSlotPreserve;
					jobLevelData.skillSlotGuild = datas[i].skillSlotGuild;
				}
			}
		}
	}
}
