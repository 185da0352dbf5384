/*
 * Shows the macro slots of fs.fieldMacroBox one page at a time and lets the player open a slot for
 * editing, copy one slot over another, or clear a slot. Each frame, control routes key input by
 * state. A pending question in mesInfo is handled first, then the two-item submenu in MODE_MENU,
 * and otherwise list navigation in MODE_NORMAL or MODE_COPY. Copy takes two steps: the submenu
 * records the destination slot in selectPage/selectNum, then in MODE_COPY the player picks the
 * source slot under the cursors. After a copy or delete, setMacro sends the destination slot's
 * name and every command to fs.periodicConnect.
 */
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.macro;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;
using Graphics = com.tordetra.ui.Graphics;

namespace com.garnorex.ellicia.ui.menu.field
{
	public class FieldMenuMacro : MenuJob
	{
		private FieldScene fieldScene;
		/// <summary>
		/// Holds MODE_NORMAL, MODE_MENU or MODE_COPY; open resets it to MODE_NORMAL, and draw and
		/// setSoftLabel both branch on it.
		/// </summary>
		private int mode;

		private static int MODE_NORMAL = 1;

		private static int MODE_MENU = 2;

		private static int MODE_COPY = 3;

		private MenuCursor cursor;

		private MenuCursor pageCursor;

		private MenuCursor menuCursor;

		/// <summary>
		/// The slot captured when key 22 opens the submenu from the list; it is the copy
		/// destination and the slot that isMacro and setMacro read.
		/// </summary>
		private int selectPage;

		private int selectNum;

		private MessageInfo mesInfo;

		private static string[] MACRO_PAGES = new string[]
		{
			"ｼｮｰﾄｶｯﾄ1",
			"ｼｮｰﾄｶｯﾄ2",
			"ｼｮｰﾄｶｯﾄ3"
		};

		/// <summary>
		/// Positions of menuCursor, in the same order as MENU_NAMES.
		/// </summary>
		private static int MENU_COPY = 0;

		private static int MENU_DELETE = 1;

		private static int MENU_NUM = 2;

		private static string[] MENU_NAMES = new string[]
		{
			"ｺﾋﾟｰ",
			"消去"
		};

		private QuillPen cursorIcon;

		private ImagePageCursor pageIcon;

		/// <summary>
		/// controlMesInfo identifies the pending question by comparing mesInfo.message with these
		/// constants, so a message must be set to one of them unchanged for its answer to take
		/// effect.
		/// </summary>
		private static string MES_COPY_OK = "入力情報があります。\n上書きされてしまいますがよろしいですか？";
		private static string MES_COPY_ENTER = "このﾏｸﾛをｺﾋﾟｰしますか？";
		private static string MES_DELETE_ENTER = "このﾏｸﾛを消去しますか？";

		public FieldMenuMacro(FieldScene fs)
		{
			this.fieldScene = fs;
			this.isFullScreen = true;
		}

		public override void create()
		{
			this.cursor = new MenuCursor();
			// The list cursor spans one page of slots, and the page cursor spans the pages;
			// together they index boxes[page][slot].
			this.cursor.menuListNum = FieldMacroBox.MACRO_LIST_NUM;
			this.pageCursor = new MenuCursor();
			this.pageCursor.menuListNum = FieldMacroBox.MACRO_PAGE_NUM;
			this.menuCursor = new MenuCursor();
			this.menuCursor.menuListNum = FieldMenuMacro.MENU_NUM;
			this.mesInfo = new MessageInfo();
			this.mesInfo.isSelect = true;
			this.cursorIcon = new QuillPen();
			this.cursorIcon.create();
			this.pageIcon = new ImagePageCursor();
			this.pageIcon.create(Graphics.getColorOfRGB(197, 71, 23));
		}

		public override void dispose()
		{
			this.cursorIcon.dispose();
			this.cursorIcon = null;
			this.pageIcon.dispose();
			this.pageIcon = null;
			Tools_common.SystemGCCollect();
		}

		public override void open(MenuJob prev)
		{
			base.open(prev);
			this.mode = MODE_NORMAL;
			// Drops any unanswered question left from an earlier visit, so the menu opens on the
			// plain list.
			this.mesInfo.message = null;
		}

		public override void setSoftLabel(Canvas canvas)
		{
			canvas.setSoftLabel(1, "閉じる");
			// The second soft label is offered only while the plain list is active with no
			// question showing.
			if (MODE_NORMAL == this.mode && this.mesInfo.message == null)
			{
				canvas.setSoftLabel(2, "ｻﾌﾞﾒﾆｭｰ");
				SmartphoneUIFlag.show(48);
			}
			else
			{
				canvas.setSoftLabel(2, null);
			}
		}

		/// <summary>
		/// Returns true when the selected slot has a name or at least one non-null command, so a
		/// copy only asks before overwriting a slot that holds something.
		/// </summary>
		private bool isMacro(FieldScene fs)
		{
			FieldMacro fieldMacro = fs.fieldMacroBox.boxes[this.selectPage][this.selectNum];
			if (fieldMacro.name != null)
			{
				return true;
			}
			for (int i = 0; i < fieldMacro.comList.Length; i++)
			{
				if (fieldMacro.comList[i].command != null)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Sends the selected slot to periodicConnect: the name first, then one MacroCommand per
		/// comList entry with its index. Null values are sent as "", so cleared fields are sent as
		/// well.
		/// </summary>
		private void setMacro(FieldScene fs)
		{
			FieldMacro fieldMacro = fs.fieldMacroBox.boxes[this.selectPage][this.selectNum];
			MacroName macroName = new MacroName();
			macroName.pageNum = this.selectPage;
			macroName.macroNum = this.selectNum;
			if (fieldMacro.name != null)
			{
				macroName.name = fieldMacro.name;
			}
			else
			{
				macroName.name = "";
			}
			fs.periodicConnect.playerMacroNameSet.set(macroName);
			for (int i = 0; i < fieldMacro.comList.Length; i++)
			{
				MacroCommand macroCommand = new MacroCommand();
				macroCommand.pageNum = this.selectPage;
				macroCommand.macroNum = this.selectNum;
				macroCommand.commandNum = i;
				if (fieldMacro.comList[i].command != null)
				{
					macroCommand.command = fieldMacro.comList[i].command;
				}
				else
				{
					macroCommand.command = "";
				}
				fs.periodicConnect.playerMacroSet.set(macroCommand);
			}
		}

		private void copyMacro(FieldScene fs)
		{
			// The destination is the slot saved in selectPage/selectNum, and the source is the
			// slot under the cursors when the copy is confirmed. Name and commands are copied
			// over, and null values in the source clear the destination.
			FieldMacro fieldMacro = fs.fieldMacroBox.boxes[this.selectPage][this.selectNum];
			FieldMacro fieldMacro2 = fs.fieldMacroBox.boxes[this.pageCursor.point][this.cursor.point];
			fieldMacro.name = fieldMacro2.name;
			for (int i = 0; i < fieldMacro2.comList.Length; i++)
			{
				fieldMacro.comList[i].command = fieldMacro2.comList[i].command;
			}
			this.setMacro(fs);
		}

		private void deleteMacro(FieldScene fs)
		{
			// The cursors do not move while the submenu or a question is open, so this is the same
			// slot as selectPage/selectNum, which setMacro then sends.
			FieldMacro fieldMacro = fs.fieldMacroBox.boxes[this.pageCursor.point][this.cursor.point];
			fieldMacro.name = null;
			for (int i = 0; i < fieldMacro.comList.Length; i++)
			{
				fieldMacro.comList[i].command = null;
			}
			this.setMacro(fs);
		}

		public override void control(FieldScene fs)
		{
			// An open question captures all input, so the list and the submenu ignore keys until
			// it is answered or dismissed.
			if (this.mesInfo.message != null)
			{
				this.controlMesInfo(fs);
			}
			else if (MODE_MENU == this.mode)
			{
				this.controlMenu(fs);
			}
			else
			{
				this.controlNormal(fs);
			}
		}

		private void controlMesInfo(FieldScene fs)
		{
			if (Key.isKeyPush(20))
			{
				// A "yes" to the overwrite warning enters MODE_COPY. A "yes" to the copy question
				// copies and returns to the list. A "yes" to the delete question clears the slot.
				// Declining the copy question leaves the mode at MODE_COPY, so another source can
				// be picked.
				if (FieldMenuMacro.MES_COPY_OK == this.mesInfo.message)
				{
					if (this.mesInfo.isYes)
					{
						this.mode = MODE_COPY;
					}
				}
				else if (FieldMenuMacro.MES_COPY_ENTER == this.mesInfo.message)
				{
					if (this.mesInfo.isYes)
					{
						this.copyMacro(fs);
						this.mode = MODE_NORMAL;
					}
				}
				else if (FieldMenuMacro.MES_DELETE_ENTER == this.mesInfo.message && this.mesInfo.isYes)
				{
					this.deleteMacro(fs);
				}
				// Key 20 always closes the question, whatever the answer was.
				this.mesInfo.message = null;
			}
			else if (Key.isKeyPush(32))
			{
				this.mesInfo.message = null;
			}
			else if (Key.isKeyPush(16))
			{
				this.mesInfo.isYes = true;
			}
			else if (Key.isKeyPush(18))
			{
				this.mesInfo.isYes = false;
			}
		}

		private void controlMenu(FieldScene fs)
		{
			if (Key.isKeyPush(20))
			{
				if (FieldMenuMacro.MENU_COPY == this.menuCursor.point)
				{
					// The mode is MODE_NORMAL while the warning shows, so draw keeps the list
					// cursor hidden behind the dialog. Only a "yes" moves on to MODE_COPY.
					if (this.isMacro(fs))
					{
						this.mesInfo.setMessage(FieldMenuMacro.MES_COPY_OK);
						this.mode = MODE_NORMAL;
					}
					else
					{
						this.mode = MODE_COPY;
					}
				}
				else if (FieldMenuMacro.MENU_DELETE == this.menuCursor.point)
				{
					// Delete always asks for confirmation, even for an empty slot.
					this.mesInfo.setMessage(FieldMenuMacro.MES_DELETE_ENTER);
					this.mode = MODE_NORMAL;
				}
				fs.sePlayer.play(SEConfig.MENU_SELECT);
			}
			else if (Key.isKeyPush(32))
			{
				this.mode = MODE_NORMAL;
			}
			else if (Key.isKeyPush(22))
			{
				this.mode = MODE_NORMAL;
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				this.menuCursor.upLoop();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				this.menuCursor.downLoop();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		private void controlNormal(FieldScene fs)
		{
			if (Key.isKeyPush(20))
			{
				if (MODE_NORMAL == this.mode)
				{
					// Hands the slot under the cursors to the command editor and reserves it as
					// the next menu, passing this menu as its previous job.
					fs.fieldMenu.fieldMenuMacroCommand.open(this, fs.fieldMacroBox.boxes[this.pageCursor.point][this.cursor.point], this.pageCursor.point, this.cursor.point);
					fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuMacroCommand);
				}
				else if (MODE_COPY == this.mode)
				{
					this.mesInfo.setMessage(FieldMenuMacro.MES_COPY_ENTER);
				}
				fs.sePlayer.play(SEConfig.MENU_SELECT);
			}
			else if (Key.isKeyPush(32))
			{
				if (MODE_NORMAL == this.mode)
				{
					this.close(fs);
				}
				else if (MODE_COPY == this.mode)
				{
					this.mode = MODE_NORMAL;
				}
			}
			else if (Key.isKeyPush(22))
			{
				if (MODE_NORMAL == this.mode)
				{
					// Records the highlighted slot before the submenu opens, because later copy
					// and delete steps read these fields rather than the cursors.
					this.selectPage = this.pageCursor.point;
					this.selectNum = this.cursor.point;
					this.mode = MODE_MENU;
				}
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				this.cursor.upLoop();
				this.cursorIcon.change();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				this.cursor.downLoop();
				this.cursorIcon.change();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyPush(16))
			{
				// Keys 16 and 18 page through the pages and keep the slot index, so the cursor
				// stays on the same row of the new page.
				this.pageCursor.upLoop();
				this.cursorIcon.change();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyPush(18))
			{
				this.pageCursor.downLoop();
				this.cursorIcon.change();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		public override void update(FieldScene fs)
		{
			this.cursorIcon.nextImage();
			this.pageIcon.next();
		}

		public override void draw(Graphics g)
		{
			g.setPictoColorEnabled(true);
			Tools_common.drawMenuBack();
			ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("ﾏｸﾛ設定", 99, 6 + Font.getDefaultFont().getAscent());
            g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("※対応する数字ﾎﾞﾀﾝで起動。", 50, 31 + Font.getDefaultFont().getAscent());
			ImageParchment.drawParchment(g, 24, 50, 8, 10);
            g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString(FieldMenuMacro.MACRO_PAGES[this.pageCursor.point], 90, 69 + Font.getDefaultFont().getAscent());
			this.pageIcon.draw(g, 120, 71, 40);
			for (int i = 0; i < FieldMacroBox.MACRO_LIST_NUM; i++)
			{
				// Each row is a 130×14 box stepped 19 pixels down from y = 93. The clip keeps long
				// names inside their box.
				g.setClip(55, 93 + i * 19, 130, 14);
				g.setColor(Graphics.getColorOfRGB(48, 28, 7));
				g.fillRect(55, 93 + i * 19, 130, 14);
                g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				string text = null;
				if (this.fieldScene.fieldMacroBox.boxes[this.pageCursor.point][i].name != null)
				{
					// Slots are labeled 1 to 9, and the tenth one (i = 9) is shown as "0", so each
					// label matches one number key. Example: i = 2 with name "A" gives "3.A".
					text = (i + 1 < 10 ? (i + 1) : 0).ToString() + "." + this.fieldScene.fieldMacroBox.boxes[this.pageCursor.point][i].name;
				}
				else
				{
                    text = (i + 1 < 10 ? (i + 1) : 0).ToString() + ".";
				}
                g.drawString(text, 57, 94 + i * 19 + Font.getDefaultFont().getAscent());
			}
			g.clearClip();
			if (MODE_NORMAL == this.mode)
			{
				if (this.mesInfo.message == null)
				{
					// The quill sits 9 pixels above its row's top. Example: cursor.point 2 gives y
					// = 84 + 38 = 122, against a row top of 131.
					this.cursorIcon.drawMoveImage(g, 33, 84 + this.cursor.point * 19);
				}
			}
			else if (MODE_MENU == this.mode)
			{
				this.drawMenu(g);
			}
			else if (MODE_COPY == this.mode)
			{
				if (this.mesInfo.message == null)
				{
					this.cursorIcon.drawMoveImage(g, 33, 84 + this.cursor.point * 19);
				}
				this.drawCopy(g);
			}
			this.mesInfo.draw(g);
			g.setPictoColorEnabled(false);
		}

		private void drawMenu(Graphics g)
		{
			int num = 55;
			// The submenu opens just below the highlighted row, whose 14-pixel box ends at 93 + 14
			// + 19·point. Example: point 3 gives y = 164. The grey bar steps 14 pixels for each
			// menuCursor position.
			int num2 = 107 + 19 * this.cursor.point;
			ImagePanel.drawPanel(g, num, num2, 34, 36, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
            g.setColor(Graphics.getColorOfRGB(120, 120, 120));
			g.fillRect(num + 4, num2 + 4 + 14 * this.menuCursor.point, 26, 14);
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			for (int i = 0; i < FieldMenuMacro.MENU_NAMES.Length; i++)
			{
				g.drawString(FieldMenuMacro.MENU_NAMES[i], num + 5, num2 + 5 + 14 * i + Font.getDefaultFont().getAscent());
			}
			this.cursorIcon.drawMoveImage(g, num - 18, num2 + 14 * this.menuCursor.point - 6);
		}

		private void drawCopy(Graphics g)
		{
			ImagePanel.drawPanel(g, 14, 296, 212, 20, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
			// Names the destination as page-slot, using the same 0-for-ten labeling as the list.
			// Example: selectPage 1, selectNum 9 gives "2-0".
			string text = (this.selectPage + 1).ToString() + "-" + (this.selectNum + 1 < 10 ? (this.selectNum + 1) : 0).ToString() + "にｺﾋﾟｰするﾏｸﾛを選択してください";
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString(text, 18, 300 + Font.getDefaultFont().getAscent());
		}
	}
}
