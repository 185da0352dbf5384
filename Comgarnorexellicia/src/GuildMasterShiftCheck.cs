/*
 * Asks the server about a guild master handover and reports the outcome in the chat log of the
 * given field scene. Only the header is sent. The reply's result and error choose a system message
 * and, in most cases, reset FieldMenuGuildInfo.MasterShiftCheckInterval to 0. The accepting
 * member's name comes from a static field set beforehand through M_TargetName.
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
		public class GuildMasterShiftCheck : DataSetProtocol
		{
			/// <summary>
			/// The field is static and can only be set from outside, so one name stored before the
			/// request serves whichever instance handles the success reply. It is cleared after
			/// that use.
			/// </summary>
			private static System.String TargetName;
			private FieldScene Field_Scene;

			public static System.String M_TargetName
			{
				set
				{
					TargetName = value;
				}
				
			}
			
			public GuildMasterShiftCheck(FieldScene fs)
			{
				category = 9;
				command = 14;
				Field_Scene = fs;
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
				MessageLog mlog = null;
				if (result)
				{
					// Without a stored name, a generic acceptance message is logged instead of a
					// named one.
					if (TargetName == null)
					{
						mlog = ChatLog.createMessageLog(null, "相手が承諾したため、権限を移行しました。", ChatLog.TYPE_SYSTEM);
					}
					else
					{
						mlog = ChatLog.createMessageLog(null, TargetName + "さんが承諾したため、権限を移行しました。", ChatLog.TYPE_SYSTEM);
						TargetName = null;
					}
					FieldMenuGuildInfo.MasterShiftCheckInterval = 0;
				}
				else
				{
					// Error 2 resets the interval without logging a message, while error 3 does
					// neither, so the interval keeps its value. Errors 4, 5 and 6 and any other
					// number each log their own message and reset the interval.
					switch (error)
					{
						case 2:
							mlog = null;
							FieldMenuGuildInfo.MasterShiftCheckInterval = 0;
							break;
						
						case 3:
							mlog = null;
							break;
						
						//権限移行先の人が拒否
						case 4:
				        mlog = ChatLog.createMessageLog(null, "移行先の相手が、権限の移行を拒否しました。", ChatLog.TYPE_SYSTEM);
						FieldMenuGuildInfo.MasterShiftCheckInterval = 0;
						break;
						
						//権限移行先の人がログアウト
						case 5:
							mlog = ChatLog.createMessageLog(null, "移行先の相手はｻｰﾊﾞｰからﾛｸﾞｱｳﾄしました。", ChatLog.TYPE_SYSTEM);
							FieldMenuGuildInfo.MasterShiftCheckInterval = 0;
							break;
						
						//権限移行のタイムアウト
						case 6:
							mlog = ChatLog.createMessageLog(null, "依頼から5分が経過しても応答がなかったため、権限移行はｷｬﾝｾﾙされました。", ChatLog.TYPE_SYSTEM);
							FieldMenuGuildInfo.MasterShiftCheckInterval = 0;
							break;
						
						default:
							mlog = ChatLog.createMessageLog(null, "移行中にｴﾗｰが発生しました。少し時間をおいてから再度移行を行ってください。", ChatLog.TYPE_SYSTEM);
							FieldMenuGuildInfo.MasterShiftCheckInterval = 0;
							break;
						
					}
				}

				if (mlog != null)
				{
					FieldData.CHAT.addLog(Field_Scene, mlog);
				}
			}
			
			public override void  dispose()
			{
			}
		}

	}
}
