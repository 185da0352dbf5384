/*
 * Asks whether to leave the guild. On yes it queues a leave request, posts notices, and forces the
 * guild data to be refreshed.
 */
namespace com.garnorex.ellicia.ui.dialog.@field
{

	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using ChatLog = com.garnorex.ellicia.chat.ChatLog;
	using Chat = com.garnorex.ellicia.chat.Chat;
	using GameServerProtocol = com.garnorex.ellicia.network.GameServerProtocol;
	using GuildLeaveSet = com.garnorex.ellicia.network.protocol.set.GuildLeaveSet;
	using GuildDataRequest = com.garnorex.ellicia.network.protocol.request.GuildDataRequest;

	public class FieldGuildLeaveDialog : DialogYesNoCancel
	{
		private FieldScene fieldScene;

		public FieldGuildLeaveDialog(FieldScene fs) : base()
		{
			fieldScene = fs;
		}

		public virtual void create()
		{
			base.create("ギルドを脱退しますか？");
		}

		public override void yes()
		{
			// The leave request is queued only when the connector holds no entry matching 9, 6, so
			// a second yes while one is waiting queues nothing.
			if (!NetworkThread.gameServerTCPConnector.isExists(9, 6))
			{
				GuildLeaveSet gls = new GuildLeaveSet();
				NetworkThread.gameServerTCPConnector.add(gls);


				// The notices appear only when Chat.isFilter passes for system messages.
				if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
				{
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, "ギルドの脱退準備をしています", ChatLog.TYPE_SYSTEM));
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, "しばらくお待ちください", ChatLog.TYPE_SYSTEM));
				}
			}


			// 定期通信で発生させるとロード時間がかかる場合にギルド情報が未取得で何も情報が変わらない場合があるので即時発生
			fieldScene.periodicConnect.guildDataRequest.updateCount = GuildDataRequest.UPDATE_COUNT_MAX;
			isActive = false;
		}
	}
}
