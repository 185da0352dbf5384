/*
 * Lets the player write a reply to a GM message and send it as a chat log entry. create stores the
 * message being answered and starts with an empty reply. createImage builds the pen icon that
 * control and draw use, so it must run first. control opens text input on the first row and sends
 * on the second, and it also takes over any newer GM message waiting in FieldData.GM_MESSAGE. draw
 * wraps both the GM message and the reply to at most three lines.
 */
namespace com.garnorex.ellicia.ui.dialog.@field
{

	using Ellicia = com.garnorex.ellicia.Ellicia;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using ChatLog = com.garnorex.ellicia.chat.ChatLog;
	using Chat = com.garnorex.ellicia.chat.Chat;
	using MessageLog = com.garnorex.ellicia.chat.MessageLog;
	using ImageParchment = com.garnorex.ellicia.ui.image.ImageParchment;
	using Font = com.tordetra.ui.Font;
	using Graphics = com.tordetra.ui.Graphics;

	public class FieldGMMessageAnswerDialog : DialogBoxJob, IMEEventJob
	{

		/// <summary>
		/// Limit on the reply, compared in IMEEvent with the length of ExMethod.getBytes and also
		/// passed to imeOn.
		/// </summary>
		private static int MESSAGE_LENGTH = 60;
		private static int MENU_MESSAGE = 0;
		private static int MENU_SEND = 1;
		private static int MENU_NUM = 2;

		private FieldScene fieldScene;

		private MessageLog gmMessage;
		private string message;

		private MenuCursor cursor;
		private QuillPen cursorIcon;

		public FieldGMMessageAnswerDialog(FieldScene fs) : base()
		{
			fieldScene = fs;
		}

		public virtual void create(MessageLog mes)
		{
			gmMessage = mes;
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
			SmartphoneUIFlag.show(49);
			if (!isKeyFlg)
			{
				isKeyFlg = true;
				return;
			}

			// A waiting GM message replaces the one shown, and the shared slot is emptied so the
			// message is taken only once. A waiting message with empty text closes the dialog
			// instead.
			if (FieldData.GM_MESSAGE != null)
			{
				if ("".Equals(FieldData.GM_MESSAGE.message))
				{
					isActive = false;
					FieldData.isViewGMMessage = false;
					return;
				}
				gmMessage = FieldData.GM_MESSAGE;
				FieldData.GM_MESSAGE = null;
			}

			if (Key.isKeyPush(20))
			{

				if (MENU_MESSAGE == cursor.point)
				{
					// imeOn is tried first with the length limit. If that throws, it is called
					// again without the limit, and IMEEvent still enforces MESSAGE_LENGTH.
					try
					{
						Ellicia.gameThread.canvas.imeOn(message, 0, 1, MESSAGE_LENGTH);
					}
					catch (System.Exception)
					{
						Ellicia.gameThread.canvas.imeOn(message, 0, 1);
					}
					// Sets this dialog as the canvas job; the entered text is handled in IMEEvent
					// below.
					Ellicia.gameThread.canvas.job = this;
				}
				else if (MENU_SEND == cursor.point && !"".Equals(message))
				{
					// Reached only when the reply is not empty. The entry is addressed with the
					// name taken from the GM message being answered.
					ChatLog log = new ChatLog(ChatLog.TYPE_GM_MESSAGE, message, gmMessage.name);
					fieldScene.periodicConnect.playerChatLogSet.set(log);

					isActive = false;
					FieldData.isViewGMMessage = false;
				}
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

			ImageParchment.drawParchment(g, 48, 76, 6, 6);

			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("GMﾒｯｾｰｼﾞ", 96, 89 + Font.getDefaultFont().getAscent());

			if (!"".Equals(gmMessage.message))
			{
				int offset = 0;
				int lineEnd = 0;
				// Draws up to three lines, each 126 pixels wide and 12 pixels apart. getLineBreak
				// gives the end of each line, and the loop stops early once the returned break
				// equals the current offset.
				for (int i = 0; i < 3; ++i)
				{
					lineEnd = Font.getDefaultFont().getLineBreak(gmMessage.message, offset, gmMessage.message.Length - offset, 126);
					if (offset == lineEnd)
					{
						break;
					}
					g.drawString(ExMethod.substring(gmMessage.message, offset, lineEnd), 57, 109 + 12 * i + Font.getDefaultFont().getAscent());
					offset = lineEnd;
				}
			}

			g.drawRect(55, 153, 129, 39);

			if ("".Equals(message))
			{
				g.setColor(Graphics.getColorOfRGB(120, 120, 120));
				g.drawString("本文を入力し、", 66, 161 + Font.getDefaultFont().getAscent());
				g.drawString("送信してください。", 66, 173 + Font.getDefaultFont().getAscent());

				g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			}
			else
			{
				int offset = 0;
				int lineEnd = 0;
				for (int i = 0; i < 3; ++i)
				{
					lineEnd = Font.getDefaultFont().getLineBreak(message, offset, message.Length - offset, 126);
					if (offset == lineEnd)
					{
						break;
					}
					g.drawString(ExMethod.substring(message, offset, lineEnd), 57, 155 + 12 * i + Font.getDefaultFont().getAscent());
					offset = lineEnd;
				}
			}

			if ("".Equals(message))
			{
				g.setColor(Graphics.getColorOfRGB(120, 120, 120));
			}
			g.drawString("送信", 108, 199 + Font.getDefaultFont().getAscent());

			if (MENU_MESSAGE == cursor.point)
			{
				cursorIcon.drawMoveImage(g, 33, 143);
			}
			else if (MENU_SEND == cursor.point)
			{
				cursorIcon.drawMoveImage(g, 84, 189);
			}


		}

		public virtual void IMEEvent(int type, string text)
		{
			// Only event type 3 updates the reply. Emoji are removed first, then text longer than
			// MESSAGE_LENGTH bytes is dropped and the old reply is kept.
			if (type == 3)
			{
				text = Tools_common.deleteEmoji(text);
				if (MENU_MESSAGE == cursor.point && ExMethod.getBytes(text).Length <= MESSAGE_LENGTH)
				{
					message = text;
				}
			}
			// Clearing isKeyFlg makes control skip key handling on its next frame, whatever the
			// event type.
			isKeyFlg = false;
		}
	}

}
