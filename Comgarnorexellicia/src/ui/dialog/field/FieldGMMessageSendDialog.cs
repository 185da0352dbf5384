/*
 * Lets a sender write a GM message with a name and a body, then posts it both to the local chat
 * log and to the server through the periodic connection. create takes the starting name and clears
 * the body. createImage builds the pen icon that control and draw use, so it must run first.
 * control maps three cursor rows to editing the name, editing the body and sending. IMEEvent
 * stores entered text into whichever text row the cursor is on.
 */
namespace com.garnorex.ellicia.ui.dialog.@field
{

	using Ellicia = com.garnorex.ellicia.Ellicia;
	using ChatLog = com.garnorex.ellicia.chat.ChatLog;
	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using GameServerProtocol = com.garnorex.ellicia.network.GameServerProtocol;
	using ImageParchment = com.garnorex.ellicia.ui.image.ImageParchment;
	using Image = com.tordetra.ui.Image;
	using Font = com.tordetra.ui.Font;
	using Graphics = com.tordetra.ui.Graphics;

	public class FieldGMMessageSendDialog : DialogBoxJob, IMEEventJob
	{

		/// <summary>
		/// Byte limits for the name and the body, compared in IMEEvent with the length of
		/// ExMethod.getBytes.
		/// </summary>
		private static int NAME_LENGTH = 12;
		private static int MESSAGE_LENGTH = 60;

		private static int MENU_NAME = 0;
		private static int MENU_MESSAGE = 1;
		private static int MENU_SEND = 2;
		private static int MENU_NUM = 3;

		private FieldScene fieldScene;

		private string name;
		private string message;

		private MenuCursor cursor;
		private QuillPen cursorIcon;

		public FieldGMMessageSendDialog(FieldScene fs) : base()
		{
			fieldScene = fs;
		}

		public virtual void create(string name)
		{
			this.name = name;
			message = "";

			cursor = new MenuCursor();
			cursor.menuListNum = MENU_NUM;
		}

		public override void createImage()
		{
			cursorIcon = new QuillPen();
			cursorIcon.create();

			isCreateImage = false;
		}

		public override void dispose()
		{
		}

		public override void disposeImage()
		{
			cursorIcon.dispose();
			cursorIcon = null;

			Tools_common.SystemGCCollect();

			isCreateImage = true;
		}

		public override void control()
		{
			SmartphoneUIFlag.show(1);
			if (!isKeyFlg)
			{
				isKeyFlg = true;
				return;
			}

			if (Key.isKeyPush(20))
			{

				if (MENU_NAME == cursor.point)
				{
					// If imeOn with a length limit throws, it is retried without one; IMEEvent
					// still applies NAME_LENGTH.
					try
					{
						Ellicia.gameThread.canvas.imeOn(name, 0, 1, NAME_LENGTH);
					}
					catch (System.Exception)
					{
						Ellicia.gameThread.canvas.imeOn(name, 0, 1);
					}
					Ellicia.gameThread.canvas.job = this;
				}
				else if (MENU_MESSAGE == cursor.point)
				{
					try
					{
						Ellicia.gameThread.canvas.imeOn(message, 0, 1, MESSAGE_LENGTH);
					}
					catch (System.Exception)
					{
						Ellicia.gameThread.canvas.imeOn(message, 0, 1);
					}
					Ellicia.gameThread.canvas.job = this;
				}
				else if (MENU_SEND == cursor.point && !"".Equals(name))
				{
					// Sending needs only a non-empty name, so an empty body is still sent. The
					// entry goes into the local chat log as well as out through the periodic
					// connection.
					ChatLog log = new ChatLog(ChatLog.TYPE_GM_MESSAGE, message, name);
					FieldData.CHAT.addLog(fieldScene, log.toMessageLog());
					fieldScene.periodicConnect.playerChatLogSet.set(log);

					isActive = false;
				}
			}
			else if (Key.isKeyPush(32))
			{
				// Closes the dialog without sending anything.
				isActive = false;
			}
			else if (Key.isKeyPush(17))
			{
				cursor.up();
				cursorIcon.change();
			}
			else if (Key.isKeyPush(19))
			{
				cursor.down();
				cursorIcon.change();
			}

			cursorIcon.nextImage();
		}

		public override void draw(Graphics g)
		{

			ImageParchment.drawParchment(g, 48, 88, 6, 5);

			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("GMﾒｯｾｰｼﾞ", 96, 101 + Font.getDefaultFont().getAscent());
			g.drawString("名前", 70, 121 + Font.getDefaultFont().getAscent());

			g.drawRect(96, 119, 75, 15);
			g.drawString(name, 98, 121 + Font.getDefaultFont().getAscent());

			g.drawRect(55, 141, 129, 39);

			// With no body, the box shows a grey placeholder, and black is restored afterwards for
			// the rest of the drawing.
			if ("".Equals(message))
			{
				g.setColor(Graphics.getColorOfRGB(120, 120, 120));
				g.drawString("取り消し", 57, 143 + Font.getDefaultFont().getAscent());

				g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			}
			else
			{
				int offset = 0;
				int lineEnd = 0;
				// Wraps the body to at most three lines, each 126 pixels wide and 12 pixels apart,
				// and stops when getLineBreak returns the current offset.
				for (int i = 0; i < 3; ++i)
				{
					lineEnd = Font.getDefaultFont().getLineBreak(message, offset, message.Length - offset, 126);
					if (offset == lineEnd)
					{
						break;
					}
					g.drawString(ExMethod.substring(message, offset, lineEnd), 57, 143 + 12 * i + Font.getDefaultFont().getAscent());
					offset = lineEnd;
				}
			}

			// OK is greyed while the name is empty, the same condition that blocks sending in
			// control.
			if ("".Equals(name))
			{
				g.setColor(Graphics.getColorOfRGB(120, 120, 120));
			}
			g.drawString("OK", 114, 187 + Font.getDefaultFont().getAscent());

			if (MENU_NAME == cursor.point)
			{
				cursorIcon.drawMoveImage(g, 46, 111);
			}
			else if (MENU_MESSAGE == cursor.point)
			{
				cursorIcon.drawMoveImage(g, 33, 131);
			}
			else if (MENU_SEND == cursor.point)
			{
				cursorIcon.drawMoveImage(g, 90, 177);
			}


		}

		public virtual void IMEEvent(int type, string text)
		{
			if (type == 3)
			{
				text = Tools_common.deleteEmoji(text);
				// Text over its row's byte limit is discarded and the previous value kept. With
				// the cursor on OK, entered text is ignored.
				if (MENU_NAME == cursor.point)
				{
					if (ExMethod.getBytes(text).Length <= NAME_LENGTH)
					{
						name = text;
					}
				}
				else if (MENU_MESSAGE == cursor.point && ExMethod.getBytes(text).Length <= MESSAGE_LENGTH)
				{
					message = text;
				}
			}
			isKeyFlg = false;
		}
	}
}
