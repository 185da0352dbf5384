/*
 * Tracks one fort-battle team: a fixed 20-slot list of member names with its counted playerNum, a
 * start position and a destroyed-crystal count. Increases to that count can queue a banner on the
 * scene's FieldFortBattle and open a one-second flash window.
 */
using System;

namespace com.garnorex.ellicia.fieldwork
{
	public class TeamInfo
	{
		/// <summary>
		/// teamIndex 0 is shown as red and any other value as blue; a destroyedCrystalTime of -1
		/// means no flash has started.
		/// </summary>
		public TeamInfo(com.garnorex.ellicia.framework.scene.FieldScene fs, int teamIndex)
		{
			this.fieldScene = fs;
			this.teamIndex = teamIndex;
			this.memberNameList = new string[20];
			this.playerNum = 0;
			this.destroyedCrystalTime = -1L;
		}

		/// <summary>
		/// Only raises the count; an equal or smaller newNum is ignored. With effectFlag set, it
		/// stamps the time for checkFlashingCrystalNumber and queues a destroy banner with the
		/// crystal-destroy sound.
		/// </summary>
		public void setDestroyedCrystal(int newNum, bool effectFlag)
		{
			if (this.destroyedCrystal < newNum)
			{
				this.destroyedCrystal = newNum;
				if (effectFlag)
				{
					this.destroyedCrystalTime = SystemTool.currentTimeMillis();
					string text;
					if (this.teamIndex == 0)
					{
						text = "red";
					}
					else
					{
						text = "blue";
					}
					FortBattleEffectObj effectObj = new FortBattleEffectObj("destroy_" + text + ".png", com.garnorex.ellicia.config.SEConfig.CRYSTAL_DESTROY2SEC.intValue());
					this.fieldScene.fieldFortBattle.registerEffectObj(effectObj);
				}
			}
		}

		public int getDestroyedCrystal()
		{
			return this.destroyedCrystal;
		}

		/// <summary>
		/// True for 1000 ms after the last effect-flagged increase; for example, stamped at 5000 it
		/// is still true at 5999 and false at 6000.
		/// </summary>
		public bool checkFlashingCrystalNumber()
		{
			bool result = false;
			if (this.destroyedCrystalTime != -1L && SystemTool.currentTimeMillis() - this.destroyedCrystalTime < 1000L)
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Takes the first empty slot, which may be a gap left by deleteMember. A name already
		/// present is added again, and a full list only traces.
		/// </summary>
		public void addMember(string addedMemberName)
		{
			bool flag = false;
			for (int i = 0; i < this.memberNameList.Length; i++)
			{
				if (this.memberNameList[i] == null)
				{
					this.memberNameList[i] = addedMemberName;
					this.countPlayerNum();
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				Tools.trace("error. the number of team member is too big");
				Tools.trace("can't add new member , in TeamInfo:addMember()");
			}
		}

		public void deleteMember(int index)
		{
			this.memberNameList[index] = null;
			this.countPlayerNum();
		}

		public void countPlayerNum()
		{
			int num = 0;
			for (int i = 0; i < this.memberNameList.Length; i++)
			{
				if (this.memberNameList[i] != null)
				{
					num++;
				}
			}
			this.playerNum = num;
		}

		/// <summary>
		/// Returns the slot of the first exact match, or -1.
		/// </summary>
		public int searchPlayerFromName(string name)
		{
			int result = -1;
			for (int i = 0; i < this.memberNameList.Length; i++)
			{
				if (this.memberNameList[i] != null && this.memberNameList[i].Equals(name))
				{
					result = i;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Count of non-null names, recomputed on every add and delete.
		/// </summary>
		public int playerNum;

		private int destroyedCrystal;

		private long destroyedCrystalTime;

		public int score;

		private int teamIndex;

		public com.garnorex.ellicia.master.FortBattleStartPosition startPosition;

		private string[] memberNameList;

		private com.garnorex.ellicia.framework.scene.FieldScene fieldScene;
	}
}
