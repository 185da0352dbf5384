/*
 * Periodically sends the player's hp and sp. set stores the newest Status as pending, and
 * setSendData moves it to sendStatus and clears the pending slot. setParameter writes
 * sendStatus.hp and then sendStatus.sp as ints, and dispose clears sendStatus. isSet stays true
 * while either slot holds a value.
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
		
		public class PlayerStatusSet : PeriodicDataSetProtocol
		{
			
			private Status status;
			private Status sendStatus;
			
			public PlayerStatusSet()
			{
				status = null;
				sendStatus = null;
				category = 5;
				command = 23;
			}
			
			public void  set(Status status)
			{
				this.status = status;
			}
			
			public override bool isSet()
			{
				if (sendStatus != null)
				{
					return true;
				}
				else if (status != null)
				{
					return true;
				}
				return false;
			}
			
			/// <summary>
			/// If nothing new is pending, sendStatus keeps its value, so a status that has not been
			/// disposed would be sent again.
			/// </summary>
			public override void  setSendData()
			{
				if (status != null)
				{
					sendStatus = status;
					status = null;
				}
			}
			
			public override bool setParameter(DataOutputStream dos)
			{
				try
				{
					setRequestHeader(dos);
					dos.writeInt(sendStatus.hp);
					dos.writeInt(sendStatus.sp);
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
				sendStatus = null;
			}
		}

	}
}
