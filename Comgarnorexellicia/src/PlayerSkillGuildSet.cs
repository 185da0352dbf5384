/*
 * Periodically sends the ids of the player's guild skills through two slots. set keeps the newest
 * array as pending, and setSendData moves it into sendSkills and empties the pending slot.
 * setParameter serializes sendSkills, and dispose clears it. isSet stays true while either slot is
 * filled, so a newer array set during a send does not disturb the batch being written.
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
		
		public class PlayerSkillGuildSet : PeriodicDataSetProtocol
		{
			
			private Skill[] skills;
			private Skill[] sendSkills;
			
			public PlayerSkillGuildSet()
			{
				skills = null;
				sendSkills = null;
				category = 5;
				command = 88;
			}
			
			public void  set(Skill[] GuildSkills)
			{
				skills = GuildSkills;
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
					// Null entries are filtered out in two passes, a count and then a copy.
					// Example: [null, A, B, null] gives a length of 2 and sendSkills [A, B].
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

					
					// This relies on setSendData having filled sendSkills; if it is still null,
					// the access throws and the method returns false. The length is written as one
					// byte, followed by each skill id as an int.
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
