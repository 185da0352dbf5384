/*
 * Sends a header-only request and ignores the reply body. isEnd starts false and becomes true only
 * when dispose runs, so a holder of the instance can tell when the exchange has been torn down.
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
		
		public class PlayerBaseTransmigrationSet : DataSetProtocol
		{
			public bool isEnd;
			
			public PlayerBaseTransmigrationSet()
			{
				category = 5;
				command = 83;
				isEnd = false;
			}
			
			public override bool setParameter(DataOutputStream dos)
			{
				try
				{
					setRequestHeader(dos);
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
				isEnd = true;
			}
		}

	}
}
