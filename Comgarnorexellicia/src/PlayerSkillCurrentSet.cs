/*
 * Periodically sends the ids of the player's current skills through two slots. set stores the
 * newest array as pending, and setSendData moves it into sendSkills and clears the pending slot.
 * setParameter writes sendSkills, and dispose clears it. isSet reports work while either slot is
 * non-null, so an array set during a send waits as pending instead of replacing the one being
 * written.
 */
using System;
using java.io;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.framework.job.field;
using com.garnorex.ellicia.network.protocol;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.guild;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.change_types_of_machine;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.ui.menu.field;
namespace com.garnorex.ellicia
{
	namespace network.protocol.set.player
	{
		
		public class PlayerSkillCurrentSet : PeriodicDataSetProtocol
		{
			
			private Skill[] skills;
			private Skill[] sendSkills;
			
			public PlayerSkillCurrentSet()
			{
				skills = null;
				sendSkills = null;
				category = 5;
				command = 64;
			}
			
			public void  set(Skill[] currentSkills)
			{
				skills = currentSkills;
			}
			
			public override bool isSet()
			{
				if (sendSkills != null)
				{
					return true;
				}
				else if (skills != null)
				{
					return true;
				}
				return false;
			}
			
			public override void  setSendData()
			{
				if (skills != null)
				{
					Skill[] tmpSkills = skills;
					skills = null;
					int arraySize = 0;
					// Null entries are dropped in two passes, first counting and then copying.
					// Example: [A, null, B] gives a count of 2 and sendSkills [A, B].
					for (int i = 0; i < tmpSkills.Length; i++)
					{
						if (tmpSkills[i] != null)
						{
							arraySize++;
						}
					}
					sendSkills = new Skill[arraySize];
					arraySize = 0;
					for (int i = 0; i < tmpSkills.Length; i++)
					{
						if (tmpSkills[i] != null)
						{
							sendSkills[arraySize] = tmpSkills[i];
							arraySize++;
						}
					}
				}
			}
			
			public override bool setParameter(DataOutputStream dos)
			{
				try
				{
					setRequestHeader(dos);

					
					// This needs setSendData to have run first; a null sendSkills throws and the
					// catch returns false. The count goes out as a single byte, followed by one
					// int id per skill.
					dos.writeByte(sendSkills.Length);
					for (int i = 0; i < sendSkills.Length; i++)
					{
						dos.writeInt(sendSkills[i].id);
					}
				}
				catch (System.Exception e)
				{
					ExMethod.printStackTrace(e);
					return false;
				}
				return true;
			}
			
			protected override void  getOriginalParameter(DataInputStream dis)
			{
			}
			
			public override void  dispose()
			{
				sendSkills = null;
			}
		}

	}
}
