/*
 * Sends one skill point assignment and reads nothing from the reply. After the header, the body is
 * a fixed byte 1 followed by the skill id and the point value as ints.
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
		
		public class PlayerSkillPointSet : DataSetProtocol
		{
			private int id;
			private int point;
			
			public PlayerSkillPointSet(int id, int point)
			{
				category = 5;
				command = 66;
				this.id = id;
				this.point = point;
			}
			
			public override bool setParameter(DataOutputStream dos)
			{
				try
				{
					setRequestHeader(dos);
					
					
					// The leading 1 is followed by exactly one id and point pair. The constructor
					// stores both ints as given, with no range checks.
					dos.writeByte(1);

                    dos.writeInt(id);
					dos.writeInt(point);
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
			}
		}

	}
}
