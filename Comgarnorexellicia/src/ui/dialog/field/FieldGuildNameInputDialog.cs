/*
 * Collects a guild name through text input and passes it on to the confirmation dialog. create
 * builds the cursor, and createImage builds the pen icon, the title image and the centred
 * parchment panel, which disposeImage releases in the same order. On the first row, control opens
 * text input. On OK it either hands the name to FieldGuildNameFinalAnswerDialog and closes, or,
 * with no name yet, stacks an info dialog and stays open.
 */
namespace com.garnorex.ellicia.ui.dialog.@field
{

	using Ellicia = com.garnorex.ellicia.Ellicia;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using TextImageManager = com.garnorex.ellicia.media.TextImageManager;
	using ImageParchment = com.garnorex.ellicia.ui.image.ImageParchment;
	using Image = com.tordetra.ui.Image;
	using Display = com.tordetra.ui.Display;
	using Font = com.tordetra.ui.Font;
	using Graphics = com.tordetra.ui.Graphics;

	public class FieldGuildNameInputDialog : DialogBoxJob, IMEEventJob
	{

		private static int MENU_NAME_INPUT = 0;
		private static int MENU_OK = 1;
		private static int MENU_NUM = 2;

		/// <summary>
		/// The name box is 6 * nameMax + 3 pixels wide, 99 for 16, while IMEEvent accepts at most
		/// nameMax / 2 = 8 characters.
		/// </summary>
		private int nameMax = 16;

		private FieldScene fieldScene;

		private string guildName;

		// 描画系
		private QuillPen cursorIcon;
		private MenuCursor cursor;
		private Image imgPanel;
		private int panelX;
		private int panelY;
		private Image imgMessage;


		public FieldGuildNameInputDialog(FieldScene fs) : base()
		{
			fieldScene = fs;
			// Null means no name has been accepted yet; both draw and the OK row check for it.
			guildName = null;
		}

		public virtual void create()
		{
			// カーソル・ダイアログ
			cursor = new MenuCursor();
			cursor.menuListNum = MENU_NUM;
		}

		public override void createImage()
		{
			cursorIcon = new QuillPen();
			cursorIcon.create();

			//文字画像作成
			imgMessage = TextImageManager.createTextImage("ギルド名入力", Graphics.getColorOfRGB(0, 0, 0));
			// ダイアログの背景画像作成
			imgPanel = ImageParchment.create(7, 3);
			// Centres the panel: a 240-wide display and a 168-wide panel give panelX 36.
			panelX = (Display.getWidth() - imgPanel.getWidth()) / 2;
			panelY = (Display.getHeight() - imgPanel.getHeight()) / 2;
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


			imgMessage.dispose();
			imgMessage = null;

			Tools_common.SystemGCCollect();

			imgPanel.dispose();
			imgPanel = null;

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

				if (MENU_NAME_INPUT == cursor.point)
				{
					// Input always starts empty, not from the current name.
					Ellicia.gameThread.canvas.imeOn("", 0, 1);
					Ellicia.gameThread.canvas.job = this;
				}
				else if (MENU_OK == cursor.point)
				{
					if (guildName != null)
					{
						//確認ダイアログへ遷移
						FieldGuildNameFinalAnswerDialog fgnfad = new FieldGuildNameFinalAnswerDialog(fieldScene);
						fgnfad.create(guildName);
						fieldScene.dialog.addFront(fgnfad);
						isActive = false;
					}
					else
					{
						// The info dialog goes in front while this dialog stays active.
						DialogInfo di = new DialogInfo();
						di.create("ギルド名を入力してください");
						fieldScene.dialog.addFront(di);
					}
				}
			}
			else if (Key.isKeyPush(32))
			{
				//戻るメニュー
				isActive = false;

			}
			else if (Key.isKeyPush(17))
			{
				cursor.upLoop();
				cursorIcon.change();
			}
			else if (Key.isKeyPush(19))
			{
				cursor.downLoop();
				cursorIcon.change();
			}

			cursorIcon.nextImage();
		}

		public override void draw(Graphics g)
		{
			g.drawImage(imgPanel, panelX, panelY);

			// 枠内タイトル
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("ギルド名入力", panelX + 6, panelY + 12 + Font.getDefaultFont().getAscent());

			//枠線
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawRect(panelX + 34, panelY + 28, (6 * nameMax) + 3, 15);

			// 名前表示
			if (guildName != null)
			{
				g.drawString(guildName, panelX + 36, panelY + 30 + Font.getDefaultFont().getAscent());
			}

			//確定ボタン
			g.drawString("OK", panelX + 78, panelY + imgPanel.getHeight() - 24 + Font.getDefaultFont().getAscent());

			if (MENU_NAME_INPUT == cursor.point)
			{
				cursorIcon.drawMoveImage(g, panelX + 11, panelY + imgPanel.getHeight() - 50);


			}
			else if (MENU_OK == cursor.point)
			{
				cursorIcon.drawMoveImage(g, panelX + 54, panelY + imgPanel.getHeight() - 34);

			}
		}

		public virtual void IMEEvent(int type, string text)
		{
			if (type == 3)
			{
				text = Tools_common.deleteEmoji(text);
				// Emoji are stripped before the check, so text made only of emoji ends up empty
				// and is rejected. Length counts UTF-16 code units, and 1 to 8 are accepted.
				if (text.Length > 0 && text.Length <= nameMax / 2)
				{
					//文字列登録
					guildName = text;
				}
			}
			// Clearing isKeyFlg makes control skip key handling on its next frame.
			isKeyFlg = false;

		}

	}

}
