/*
 * Sends a stored code to the server and publishes the outcome through static fields of
 * ChangeTypesOfMachine. setParameter writes the request header, Setting.garnorexID, a fixed byte
 * 1, a fixed store string and the code, in that order. getOriginalParameter then records that a
 * reply came, copies result, and on failure turns the error number into a display message.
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
		
		public class ChangeTypesOfMachinePacket : DataSetProtocol
		{
			private System.String m_code;
			
			public ChangeTypesOfMachinePacket(System.String code)
			{
				category = 4;
				command = 12;
				m_code = code;
			}
			
			public override bool setParameter(DataOutputStream dos)
			{
				try
				{
					setRequestHeader(dos);
					dos.writeUTF(Setting.garnorexID);
					dos.writeByte(1);
					dos.writeUTF("googleplay");
					dos.writeUTF(m_code);

				}
				catch
				{
					// Any exception while writing makes the send report false, and nothing is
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
				// sm_MigrationPacket is raised on every reply, success or not, so it marks that a
				// reply arrived rather than that it succeeded.
				ChangeTypesOfMachine.sm_MigrationPacket = true;
				ChangeTypesOfMachine.sm_PacketResult = result;


				if (false == result)
				{
					// Error numbers 1 to 6 each get their own fixed Japanese message, and any
					// other number leaves sm_ErrorCode null. On success sm_ErrorCode is not
					// touched, so it keeps whatever it held before.
					switch (this.error)
					{
					case 1:
						ChangeTypesOfMachine.sm_ErrorCode = "処理済のコードです";
						break;
					case 2:
						ChangeTypesOfMachine.sm_ErrorCode = "無効なコードです";
						break;
					case 3:
						ChangeTypesOfMachine.sm_ErrorCode = "期限切れのコードです";
						break;
					case 4:
						ChangeTypesOfMachine.sm_ErrorCode = "月額コース未退会です";
						break;
					case 5:
						ChangeTypesOfMachine.sm_ErrorCode = "移行ができません";
						break;
					case 6:
						ChangeTypesOfMachine.sm_ErrorCode = "移行処理が実施中です";
						break;
					default:
						ChangeTypesOfMachine.sm_ErrorCode = null;
						break;
					}
				}
			}
		}
		
	}
}
