/*
 * Sends a request to remove a sphere from an equipment item and ignores the reply body. After the
 * header, the body is equipId as a string, the sphere's master id as an int and removeItemId as a
 * string. The constructor only stores these three values.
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
		
		public class PlayerSphereRemoveSet : DataSetProtocol
		{
			private string equipId;
			private int mstSphereId;
			private string removeItemId;
			
			public PlayerSphereRemoveSet(string equipId, int sphereId, string removeItemId)
			{
				category = 5;
				command = 21;
				this.equipId = equipId;
				mstSphereId = sphereId;
				this.removeItemId = removeItemId;
			}
			
			public override bool setParameter(DataOutputStream dos)
			{
				try
				{
					// The write order must match what the server reads. Swapping the two string
					// fields would still serialize without error but would send the wrong values.
					setRequestHeader(dos);
					dos.writeUTF(equipId);
					dos.writeInt(mstSphereId);
					dos.writeUTF(removeItemId);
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
