/*
 * Answers a guild invitation by sending one GuildAnswerSet on the game server connection; the
 * object is made in create and shared by control, yes and no, so create must run before the dialog
 * is controlled. Both control and draw check the crystal battle flag on the field scene, and while
 * it is set the invitation is refused and closed without ever being drawn. Accepting also makes
 * the guild data request fire soon.
 */
namespace com.garnorex.ellicia.ui.dialog.@field
{

	using Guild = com.garnorex.ellicia.guild.Guild;
	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using Tools = com.garnorex.ellicia.Tools;
	using GuildAnswerSet = com.garnorex.ellicia.network.protocol.set.GuildAnswerSet;
	using GuildDataRequest = com.garnorex.ellicia.network.protocol.request.GuildDataRequest;
	using Graphics = com.tordetra.ui.Graphics;

	/// <summary>
	/// Yes/No dialog answering a guild invitation; during a crystal battle it answers no by itself
	/// and is never drawn.
	/// </summary>
	public class FieldGuildAnswerDialog : DialogYesNoCancel
	{
		private FieldScene fieldScene;

		/// <summary>
		/// Null until create and null again after dispose; isAnswer is set just before the object
		/// is queued.
		/// </summary>
		public GuildAnswerSet guildAnswerSet;

		public FieldGuildAnswerDialog(FieldScene fs) : base()
		{
			fieldScene = fs;
		}

		public virtual void create(string playerName, string guildName)
		{
			base.create("ギルド「" + guildName + "」の " + playerName + "さんからのギルド勧誘を承諾しますか？");
			guildAnswerSet = new GuildAnswerSet();
		}

		public override void dispose()
		{
			base.dispose();
			guildAnswerSet = null;
			Tools_common.SystemGCCollect();
		}

		public override void control()
		{
			//クリスタルバトル中はギルドへの勧誘は取り消す
			if (fieldScene.fieldFortBattle.isActive)
			{
				Tools.trace("now in playing crystalBattle.");
				Tools.trace("the dialog be cancelled");

				guildAnswerSet.isAnswer = false;
				// The same object is not added again while the connector still holds it, so a
				// repeated refusal or answer queues only one copy.
				if (!NetworkThread.gameServerTCPConnector.isExists(guildAnswerSet))
				{
					NetworkThread.gameServerTCPConnector.add(guildAnswerSet);
				}
				isActive = false;
			}
			else
			{
				base.control();
			}
		}

		/// <summary>
		/// Hidden for the same condition that makes control refuse the invitation.
		/// </summary>
		public override void draw(Graphics g)
		{
			//クリスタルバトル中はギルドへの勧誘は表示しない
			if (!fieldScene.fieldFortBattle.isActive)
			{
				base.draw(g);
			}
		}

		public override void yes()
		{
			guildAnswerSet.isAnswer = true;
			if (!NetworkThread.gameServerTCPConnector.isExists(guildAnswerSet))
			{
				NetworkThread.gameServerTCPConnector.add(guildAnswerSet);
			}


			// 定期通信で発生させるとロード時間がかかる場合にギルド情報が未取得で何も情報が変わらない場合があるので即時発生
			fieldScene.periodicConnect.guildDataRequest.updateCount = GuildDataRequest.UPDATE_COUNT_MAX;
			isActive = false;
		}

		public override void no()
		{
			guildAnswerSet.isAnswer = false;
			if (!NetworkThread.gameServerTCPConnector.isExists(guildAnswerSet))
			{
				NetworkThread.gameServerTCPConnector.add(guildAnswerSet);
			}
			isActive = false;
		}
	}

}
