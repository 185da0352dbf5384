/*
 * Sends a request pairing a sphere with an equipment item and ignores the reply body. It writes
 * equipId and then sphereId as strings after the header. Unlike the removal request, the sphere id
 * here travels as a string rather than an int.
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
		
		public class PlayerSphereSet : DataSetProtocol
		{
			private string equipId;
			private string sphereId;
			
			public PlayerSphereSet(string equipId, string sphereId)
			{
				category = 5;
				command = 20;
				this.equipId = equipId;
				this.sphereId = sphereId;
			}
			
			public override bool setParameter(DataOutputStream dos)
			{
				try
				{
					setRequestHeader(dos);
					dos.writeUTF(equipId);
					dos.writeUTF(sphereId);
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
