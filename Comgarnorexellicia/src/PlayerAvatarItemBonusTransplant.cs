/*
 * Asks the server to move an item bonus, naming the items by three strings written in the order
 * destination, source, unique id. No reply body is read. The reply only sets
 * FieldAvatarBonusMigration.sm_ProcessingState, to ERROR on failure or to EXECUTE on success.
 */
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
		
		public class PlayerAvatarItemBonusTransplant : DataSetProtocol
		{
			private string DestinationItemId;
			private string SourceItemId;
			private string UniqueItemId;
			
			
			public PlayerAvatarItemBonusTransplant(string desId, string srcId, string uniqueId)
			{
				category = 5;
				command = 91;
				
				DestinationItemId = desId;
				SourceItemId = srcId;
				UniqueItemId = uniqueId;
			}
			
			public override bool setParameter(DataOutputStream dos)
			{
				try
				{
					setRequestHeader(dos);
					dos.writeUTF(DestinationItemId);
					dos.writeUTF(SourceItemId);
					dos.writeUTF(UniqueItemId);
                }
                catch
                {
                    // Any exception while writing makes the send return false, and nothing is
                    // logged.
                    return false;
                }
                return true;
			}
			
			public override void  dispose()
			{
			}
			
			protected override void  getOriginalParameter(DataInputStream dis)
			{
				Tools.trace("result = " + result + "  this.error = " + this.error);

				
				// The error number is only traced here and is never mapped to a message or a
				// separate state.
				if (false == result)
				{
					FieldAvatarBonusMigration.sm_ProcessingState = FieldAvatarBonusMigration.PROCESSING_STATE.ERROR;
					
				}
				else
				{
					FieldAvatarBonusMigration.sm_ProcessingState = FieldAvatarBonusMigration.PROCESSING_STATE.EXECUTE;
				}
			}
		}
		
	}
}
