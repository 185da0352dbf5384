/*
 * Edits one macro slot. Row 0 is the macro's name, and rows 1 to 5 map to comList[0..4] of the
 * FieldMacro given to the four-argument open. Key 20 on the name row, or the submenu's edit item
 * on any row, starts canvas IME input, and IMEEvent writes the text back. Key 20 on a command row
 * instead passes that entry to fieldMenuMacroCommandSelect. Delete asks through mesInfo first.
 * After each change, setMacro sends only the row under the cursor to fieldScene.periodicConnect,
 * so cursor.point must still be on the edited row when IMEEvent or deleteMacro runs.
 */
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.macro;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;

using Graphics = com.tordetra.ui.Graphics;

namespace com.garnorex.ellicia.ui.menu.field
{
	public class FieldMenuMacroCommand : MenuJob, IMEEventJob
	{
		private FieldScene fieldScene;
		/// <summary>
		/// The slot being edited, set by the four-argument open. draw reads it on every frame, so
		/// it must be set before the menu is shown.
		/// </summary>
		private FieldMacro macro;
		private int page;
		private int macroNum;
		private int mode;

		private static int MODE_NORMAL = 1;

		private static int MODE_MENU = 2;

		/// <summary>
		/// Row index of the name. Any other cursor row r edits comList[r - 1].
		/// </summary>
		private static int COMMAND_NAME = 0;

		private static string[] COMMAND_MENUS = new string[]
		{
			"名前",
			"ｺﾏﾝﾄﾞ1",
			"ｺﾏﾝﾄﾞ2",
			"ｺﾏﾝﾄﾞ3",
			"ｺﾏﾝﾄﾞ4",
			"ｺﾏﾝﾄﾞ5"
		};

		private static int MENU_EDIT = 0;

		private static int MENU_DELETE = 1;

		private static int MENU_NUM = 2;

		private static string[] MENU_NAMES = new string[]
		{
			"直接入力",
			"消去"
		};

		private MenuCursor cursor;

		private MenuCursor menuCursor;

		private MessageInfo mesInfo;

		private static string MES_DELETE_ENTER = "を消去しますか？";

		private QuillPen cursorIcon;

		public FieldMenuMacroCommand(FieldScene fs)
		{
			this.fieldScene = fs;
			this.isFullScreen = true;
		}

		public override void create()
		{
			this.cursor = new MenuCursor();
			this.cursor.menuListNum = FieldMenuMacroCommand.COMMAND_MENUS.Length;
			this.menuCursor = new MenuCursor();
			this.menuCursor.menuListNum = FieldMenuMacroCommand.MENU_NUM;
			this.mesInfo = new MessageInfo();
			this.mesInfo.isSelect = true;
			this.cursorIcon = new QuillPen();
			this.cursorIcon.create();
		}

		public override void dispose()
		{
			this.cursorIcon.dispose();
			this.cursorIcon = null;
		}

		public override void open(MenuJob prev)
		{
		}

		/// <summary>
		/// Stores the slot and its page and slot indices, which setMacro sends as its address. It
		/// also returns to the plain row list and clears any open question.
		/// </summary>
		public void open(MenuJob prev, FieldMacro fm, int page, int macroNum)
		{
			base.open(prev);
			this.mode = MODE_NORMAL;
			this.macro = fm;
			this.page = page;
			this.macroNum = macroNum;
			this.mesInfo.message = null;
		}

		public override void setSoftLabel(Canvas canvas)
		{
			canvas.setSoftLabel(1, "閉じる");
			if (MODE_NORMAL == this.mode)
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
		/// Builds one update for the current row only. The name row sends a MacroName, and a
		/// command row sends a MacroCommand with commandNum = cursor.point - 1. Null values are
		/// sent as "".
		/// </summary>
		private void setMacro(FieldScene fs)
		{
			if (FieldMenuMacroCommand.COMMAND_NAME == this.cursor.point)
			{
				MacroName macroName = new MacroName();
				macroName.pageNum = this.page;
				macroName.macroNum = this.macroNum;
				if (this.macro.name != null)
				{
					macroName.name = this.macro.name;
				}
				else
				{
					macroName.name = "";
				}
				this.fieldScene.periodicConnect.playerMacroNameSet.set(macroName);
			}
			else
			{
				MacroCommand macroCommand = new MacroCommand();
				macroCommand.pageNum = this.page;
				macroCommand.macroNum = this.macroNum;
				macroCommand.commandNum = this.cursor.point - 1;
				if (this.macro.comList[this.cursor.point - 1].command != null)
				{
					macroCommand.command = this.macro.comList[this.cursor.point - 1].command;
				}
				else
				{
					macroCommand.command = "";
				}
				this.fieldScene.periodicConnect.playerMacroSet.set(macroCommand);
			}
		}

		/// <summary>
		/// Clears just the row under the cursor, then sends that row so the cleared value ("" on
		/// the wire) is sent out.
		/// </summary>
		private void deleteMacro(FieldScene fs)
		{
			if (FieldMenuMacroCommand.COMMAND_NAME == this.cursor.point)
			{
				this.macro.name = null;
			}
			else
			{
				this.macro.comList[this.cursor.point - 1].command = null;
			}
			this.setMacro(this.fieldScene);
		}

		public override void control(FieldScene fs)
		{
			if (this.mesInfo.message != null)
			{
				this.controlMesInfo(fs);
			}
			else if (FieldMenuMacroCommand.MODE_MENU == this.mode)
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
				// Key 20 always closes the question, and the row is cleared only on a "yes".
				if (FieldMenuMacroCommand.MES_DELETE_ENTER == this.mesInfo.message && this.mesInfo.isYes)
				{
					this.deleteMacro(fs);
				}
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
				if (FieldMenuMacroCommand.MENU_EDIT == this.menuCursor.point)
				{
					if (FieldMenuMacroCommand.COMMAND_NAME == this.cursor.point)
					{
						// Opens the IME with the current text and sets this object, an
						// IMEEventJob, as the canvas job. The edited text comes back through
						// IMEEvent.
						Ellicia.gameThread.canvas.imeOn(this.macro.name, 0, 1);
                        Ellicia.gameThread.canvas.job = this;
					}
					else
					{
						Ellicia.gameThread.canvas.imeOn(this.macro.comList[this.cursor.point - 1].command, 0, 1);
                        Ellicia.gameThread.canvas.job = this;
					}
				}
				else if (FieldMenuMacroCommand.MENU_DELETE == this.menuCursor.point)
				{
					// The message is replaced by the bare constant after setMessage, because
					// controlMesInfo compares strings with ==, which compares values in C#. The
					// row name joined in front would otherwise stop the delete from matching.
					this.mesInfo.setMessage(FieldMenuMacroCommand.COMMAND_MENUS[this.cursor.point] + FieldMenuMacroCommand.MES_DELETE_ENTER);
					this.mesInfo.message = FieldMenuMacroCommand.MES_DELETE_ENTER;
				}
				// Every choice in the submenu returns to the row list; only an open question or
				// the IME keeps input away from it.
				this.mode = MODE_NORMAL;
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
				if (FieldMenuMacroCommand.COMMAND_NAME == this.cursor.point)
				{
					Ellicia.gameThread.canvas.imeOn(this.macro.name, 0, 1);
                    Ellicia.gameThread.canvas.job = this;
				}
				else
				{
					// Passes the slot's command entry taken from fs.fieldMacroBox, together with
					// its page, slot and command indices, and reserves the select menu with this
					// editor as its previous job.
					fs.fieldMenu.fieldMenuMacroCommandSelect.open(this, fs.fieldMacroBox.boxes[this.page][this.macroNum].comList[this.cursor.point - 1], this.page, this.macroNum, this.cursor.point - 1);
					fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuMacroCommandSelect);
				}
				fs.sePlayer.play(SEConfig.MENU_SELECT);
			}
			else if (Key.isKeyPush(22))
			{
				this.mode = MODE_MENU;
			}
			else if (Key.isKeyPush(32))
			{
				this.close(fs);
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
		}

		public override void update(FieldScene fs)
		{
			this.cursorIcon.nextImage();
		}

		public override void draw(Graphics g)
		{
			g.setPictoColorEnabled(true);
			Tools_common.drawMenuBack();
            ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            g.drawString("ｺﾏﾝﾄﾞ設定", 93, 6 + Font.getDefaultFont().getAscent());
			ImageParchment.drawParchment(g, 24, 50, 8, 10);
			for (int i = 0; i < FieldMenuMacroCommand.COMMAND_MENUS.Length; i++)
			{
                g.setColor(Graphics.getColorOfRGB(0, 0, 0));
                // Titles are centred on x = 120, and each row block is 36 pixels tall. Example:
                // row 2 puts the title at y = 137 and its 160×14 field at y = 151.
                g.drawString(FieldMenuMacroCommand.COMMAND_MENUS[i], 120 - Font.getDefaultFont().getBBoxWidth(FieldMenuMacroCommand.COMMAND_MENUS[i]) / 2, 65 + i * 36 + Font.getDefaultFont().getAscent());
                g.setColor(Graphics.getColorOfRGB(48, 28, 7));
				g.fillRect(40, 79 + i * 36, 160, 14);
				g.setClip(40, 79 + i * 36, 160, 14);
                g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				if (FieldMenuMacroCommand.COMMAND_NAME == i)
				{
					if (this.macro.name != null)
					{
						g.drawStringMaxWidth(this.macro.name, 41, 80 + i * 36 + Font.getDefaultFont().getAscent(), 160);
					}
				}
				else if (this.macro.comList[i - 1].command != null)
				{
					g.drawStringMaxWidth(this.macro.comList[i - 1].command, 41, 80 + i * 36 + Font.getDefaultFont().getAscent(), 160);
				}
				g.clearClip();
			}
			if (FieldMenuMacroCommand.MODE_NORMAL == this.mode)
			{
				if (this.mesInfo.message == null)
				{
					this.cursorIcon.drawMoveImage(g, 18, 70 + this.cursor.point * 36);
				}
			}
			else if (FieldMenuMacroCommand.MODE_MENU == this.mode)
			{
				this.drawMenu(g);
			}
			this.mesInfo.draw(g);
			g.setPictoColorEnabled(false);
		}

		private void drawMenu(Graphics g)
		{
			int num = 40;
			// The submenu is drawn right under the current row's field, which ends at 79 + 14 +
			// 36·point. Example: point 1 gives y = 129.
			int num2 = 93 + 36 * this.cursor.point;
			ImagePanel.drawPanel(g, num, num2, 58, 36, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
            g.setColor(Graphics.getColorOfRGB(120, 120, 120));
			g.fillRect(num + 4, num2 + 4 + 14 * this.menuCursor.point, 50, 14);
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			for (int i = 0; i < FieldMenuMacroCommand.MENU_NAMES.Length; i++)
			{
				g.drawString(FieldMenuMacroCommand.MENU_NAMES[i], num + 5, num2 + 5 + 14 * i + Font.getDefaultFont().getAscent());
			}
			this.cursorIcon.drawMoveImage(g, num - 18, num2 + 14 * this.menuCursor.point - 6);
		}

		public void IMEEvent(int type, string text)
		{
			// Only events of type 3 change the macro; other types are ignored.
			if (type == 3)
			{
				text = Tools_common.deleteEmoji(text);
				if (FieldMenuMacroCommand.COMMAND_NAME == this.cursor.point)
				{
					// Emoji are removed, then the text is cut where getLineBreak breaks it at
					// width 96 for a name or 360 for a command. A result that ends up empty is
					// stored as null, so the row reads as blank.
					text = ExMethod.substring(text, 0, Font.getDefaultFont().getLineBreak(text, 0, text.Length, 96));
					if (text.Length > 0)
					{
						this.macro.name = text;
					}
					else
					{
						this.macro.name = null;
					}
				}
				else
				{
					text = ExMethod.substring(text, 0, Font.getDefaultFont().getLineBreak(text, 0, text.Length, 360));
					if (text.Length > 0)
					{
						this.macro.comList[this.cursor.point - 1].command = text;
					}
					else
					{
						this.macro.comList[this.cursor.point - 1].command = null;
					}
				}
                // Sends the row that cursor.point selects, which is the row the IME was started on
                // as long as the cursor has not moved since.
                this.setMacro(fieldScene);
			}
		}
	}
}
