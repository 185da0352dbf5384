/*
 * Asks the player whether to accept a guild master authority transfer and sends the answer to the
 * game server as a GuildMasterShiftAnswerSet. create builds the prompt and the answer object, and
 * it must run before control, yes or no, which all use that object. While a fort battle is active,
 * the dialog declines on its own and draws nothing.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.network.protocol.set;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;
namespace com.garnorex.ellicia.ui.dialog.field
{
	public class FieldGuildMasterShiftAnswerDialog : DialogYesNoCancel
	{
		private FieldScene fieldScene;
		private GuildMasterShiftAnswerSet guildMasterShiftAnswerSet;
		public FieldGuildMasterShiftAnswerDialog(FieldScene fs)
		{
			this.fieldScene = fs;
		}
		public void create(string playerName, string guildName)
		{
			// Uses the known master name with an honorific, or else a generic leader label.
			string text = GuildDataRequest.M_GuildMasterName;
			if (text == null)
			{
				text = "ｷﾞﾙﾄﾞﾘｰﾀﾞｰ";
			}
			else
			{
				text += "さん";
			}
			text += "からｷﾞﾙﾄﾞﾏｽﾀｰ権限の移行依頼が来ています。受けますか？";
			base.create(text);
			this.guildMasterShiftAnswerSet = new GuildMasterShiftAnswerSet();
		}
		public override void dispose()
		{
			base.dispose();
			this.guildMasterShiftAnswerSet = null;
			Tools_common.SystemGCCollect();
		}
		public override void control()
		{
			if (this.fieldScene.fieldFortBattle.isActive)
			{
				Tools.trace("now in playing crystalBattle.");
				Tools.trace("the dialog be cancelled");
				// Automatic decline; the isExists check keeps the same answer object from being
				// queued twice.
				this.guildMasterShiftAnswerSet.isAnswer = false;
				if (!NetworkThread.gameServerTCPConnector.isExists(guildMasterShiftAnswerSet))
				{
					NetworkThread.gameServerTCPConnector.add(this.guildMasterShiftAnswerSet);
				}
				this.isActive = false;
				return;
			}
			base.control();
		}
		public override void draw(Graphics g)
		{
			if (this.fieldScene.fieldFortBattle.isActive)
			{
				return;
			}
			this.draw2(g);
		}
		public override void yes()
		{
			this.guildMasterShiftAnswerSet.isAnswer = true;
			if (!NetworkThread.gameServerTCPConnector.isExists(guildMasterShiftAnswerSet))
			{
				NetworkThread.gameServerTCPConnector.add(this.guildMasterShiftAnswerSet);
			}
			// Accepting also sets the periodic guild data request counter to its maximum value.
			this.fieldScene.periodicConnect.guildDataRequest.updateCount = GuildDataRequest.UPDATE_COUNT_MAX;
			this.isActive = false;
		}
		public override void no()
		{
			this.guildMasterShiftAnswerSet.isAnswer = false;
			if (!NetworkThread.gameServerTCPConnector.isExists(guildMasterShiftAnswerSet))
			{
				NetworkThread.gameServerTCPConnector.add(this.guildMasterShiftAnswerSet);
			}
			this.isActive = false;
		}
		public void draw2(Graphics g)
		{
			int num = 7;
			// The panel is 7 tiles of 24 pixels wide, and its height grows with the lines: 3 lines
			// give (39 + 44) / 24 + 1 = 4 tiles, or 96 pixels. The panel is centred on the
			// display.
			int num2 = (this.messages.Length * 13 + 44) / 24 + 1;
			Tools.trace("wNum=" + num);
			Tools.trace("hNum=" + num2);
			int width = num * 24;
			int height = num2 * 24;
			this.panelX = (Display.getWidth() - width) / 2;
			this.panelY = (Display.getHeight() - height) / 2;
			Tools.trace("panelX=" + this.panelX);
			Tools.trace("panelY=" + this.panelY);
			ImageParchment.drawParchment(g, this.panelX, this.panelY, num, num2);
			Tools.trace("after drawparchment");
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			for (int i = 0; i < this.messages.Length; i++)
			{
				g.drawString(this.messages[i], this.panelX + 6, this.panelY + 12 + Font.getDefaultFont().getAscent() + i * 13);
			}
			// Both choices share one baseline near the panel bottom; the cursor is drawn 24 pixels
			// left of the chosen label and 20 pixels above the baseline.
			int num3 = this.panelY + height + Font.getDefaultFont().getAscent() - 24;
			g.drawString("受ける", this.panelX + 36, num3);
			g.drawString("拒否する", this.panelX + 96, num3);
			if (DialogYesNoCancel.ANS_YES == this.cursor.point)
			{
				this.cursorIcon.drawMoveImage(g, this.panelX + 12, num3 - 20);
				return;
			}
			if (DialogYesNoCancel.ANS_NO == this.cursor.point)
			{
				this.cursorIcon.drawMoveImage(g, this.panelX + 72, num3 - 20);
			}
		}
	}
}
