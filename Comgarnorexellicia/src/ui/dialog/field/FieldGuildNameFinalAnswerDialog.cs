/*
 * Confirms the chosen guild name. On yes it spends one creation item and sends the guild creation
 * request. The name input dialog opens this dialog and passes it the name through create.
 */
namespace com.garnorex.ellicia.ui.dialog.@field
{

	using Guild = com.garnorex.ellicia.guild.Guild;
	using Item = com.garnorex.ellicia.item.Item;
	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using ChatLog = com.garnorex.ellicia.chat.ChatLog;
	using Chat = com.garnorex.ellicia.chat.Chat;
	using GameServerProtocol = com.garnorex.ellicia.network.GameServerProtocol;
	using GuildCreateSet = com.garnorex.ellicia.network.protocol.set.GuildCreateSet;
	using GuildDataRequest = com.garnorex.ellicia.network.protocol.request.GuildDataRequest;

	public class FieldGuildNameFinalAnswerDialog : DialogYesNoCancel
	{

		private FieldScene fieldScene;


		private string guildName;

		public FieldGuildNameFinalAnswerDialog(FieldScene fs) : base()
		{
			fieldScene = fs;
		}

		/// <summary>
		/// Replaces the base create instead of calling it. It builds its own cursor, starting on
		/// the no answer, and sets three message lines with the name in brackets.
		/// </summary>
		public override void create(string name)
		{
			guildName = name;

			cursor = new MenuCursor();
			cursor.menuListNum = ANS_NUM;
			cursor.point = ANS_NO;

			messages = new string[] {"ギルド名", "「" + name + "」", "でよろしいですか？"};
		}

		public override void yes()
		{
			// Skipped when the connector already holds an entry matching 9, 1, so only one
			// creation request waits at a time.
			if (!NetworkThread.gameServerTCPConnector.isExists(9, 1))
			{
				//ギルドを結成
				Item item = FieldData.PLAYER_ITEMBAG.findMasterId(Guild.CREATE_ITEM_MASTER_ID);
				// The request goes out only when the item is found and discard2 reports success.
				// Otherwise a shortage notice is shown and nothing is sent.
				if (item != null && FieldData.PLAYER_ITEMBAG.discard2(item, 1))
				{
					GuildCreateSet gcs = new GuildCreateSet(fieldScene, guildName);
					NetworkThread.gameServerTCPConnector.add(gcs);

					// Locks the field menu once the request is queued.
					fieldScene.fieldMenu.isLock = true;
					if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
					{
						FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, guildName + "の設立準備をしています", ChatLog.TYPE_SYSTEM));
						FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, "しばらくお待ちください", ChatLog.TYPE_SYSTEM));
					}
				}
				else if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
				{
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, Guild.CREATE_ITEM_MASTER_NAME + "が不足している", ChatLog.TYPE_SYSTEM));
				}
			}
			fieldScene.periodicConnect.guildDataRequest.updateCount = GuildDataRequest.UPDATE_COUNT_MAX;
			isActive = false;
		}
	}

}
