/*
 * Asks whether to accept another player's friend request and sends the answer to the game server.
 * create builds one FriendAnswerSet, which yes and no both reuse, setting only isAnswer before
 * queueing it.
 */
namespace com.garnorex.ellicia.ui.dialog.@field
{

	using FriendAnswerSet = com.garnorex.ellicia.network.protocol.set.FriendAnswerSet;

	public class FieldFriendAnswerDialog : DialogYesNoCancel
	{

		private FriendAnswerSet friendAnswerSet;


		public FieldFriendAnswerDialog() : base()
		{
		}

		public override void create(string playerName)
		{
			base.create(playerName + "さんからのフレンド登録を承諾しますか？");
			friendAnswerSet = new FriendAnswerSet();
		}

		public override void dispose()
		{
			base.dispose();
			friendAnswerSet = null;
			Tools_common.SystemGCCollect();
		}

		public override void yes()
		{
			friendAnswerSet.isAnswer = true;
			// The set is queued only when the connector does not already hold it, so answering
			// again does not add it twice.
			if (!NetworkThread.gameServerTCPConnector.isExists(friendAnswerSet))
			{
				NetworkThread.gameServerTCPConnector.add(friendAnswerSet);
			}
			isActive = false;
		}

		public override void no()
		{
			friendAnswerSet.isAnswer = false;
			if (!NetworkThread.gameServerTCPConnector.isExists(friendAnswerSet))
			{
				NetworkThread.gameServerTCPConnector.add(friendAnswerSet);
			}
			isActive = false;
		}

	}

}
