/*
 * Periodically sends a preserved set of skill ids using a pending slot and a send slot. set stores
 * the newest array as pending, and setSendData moves it into sendSkills and clears the pending
 * slot. setParameter writes sendSkills, and dispose clears it. isSet is true while either slot
 * holds an array, so an array set during a send waits as pending.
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
		
		public class PlayerSkillPreserveSet : PeriodicDataSetProtocol
		{
			
			private Skill[] skills;
			private Skill[] sendSkills;
			
			public PlayerSkillPreserveSet()
			{
				skills = null;
				sendSkills = null;
				category = 5;
				command = 65;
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
					// The array is compacted in two passes, one to count and one to copy non-null
					// skills. Example: [A, B, null] gives a count of 2 and sendSkills [A, B].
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

					
					// sendSkills must have been filled by setSendData; a null value throws here
					// and the catch returns false. The count is sent as one byte, followed by one
					// int id for each skill.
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
