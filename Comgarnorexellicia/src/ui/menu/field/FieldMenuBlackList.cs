/*
 * Shows the blacklist as a scrolling list of player names, with a one-entry popup for the chosen
 * player, drawn over the menu it was opened from. Each frame, control reads keys for the current
 * mode. In normal mode, update also asks the periodic connection for blacklist data and merges
 * whatever arrived into FieldData.BLACKLIST. update then clamps the cursor to the list length,
 * which also pulls back the page jumps that control makes. Choosing the popup entry hands the
 * player's id to a FieldBlackListDeleteDialog and returns to normal mode.
 */
using System;
using com.garnorex.ellicia;
using com.garnorex.ellicia.blacklist;
using com.garnorex.ellicia.buff;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.data;
using com.garnorex.ellicia.data.@field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.macro;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.ui.dialog.@field;
using com.garnorex.ellicia.ui.@field;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;
using Java.Lang;

namespace com.garnorex.ellicia.ui.menu.@field
{
	public class FieldMenuBlackList : MenuJob
	{
		private static int MODE_NORMAL = 0;

		private static int MODE_SELECT = 1;

		private static int VIEW_NUM = 8;

		private static int SELECT_DELETE = 0;

		private static int SELECT_NUM = 1;

		private int mode;

		private MenuCursor cursor;

		private MenuCursor cursorSelect;

		private BlackPlayer selectPlayer;

		private int colorSelectBox = Graphics.getColorOfRGB(120, 120, 120);

		private int colorName = Graphics.getColorOfRGB(255, 255, 255);

		private int colorScrollBar = Graphics.getColorOfRGB(230, 230, 230);

		private string[] selectMenus = new string[]
		{
			"\u9664\u540d"
		};

		private MenuNormal menuNormal;

		public FieldMenuBlackList()
		{
		}

		/// <summary>
		/// Sizes the list cursor from the blacklist as it is now; update resizes it every frame, so
		/// later merges are picked up.
		/// </summary>
		public override void create()
		{
			this.cursor = new MenuCursor();
			this.cursor.menuListNum = FieldData.BLACKLIST.blackPlayers.Length;
			this.cursor.viewNum = FieldMenuBlackList.VIEW_NUM;
			this.cursorSelect = new MenuCursor();
			this.cursorSelect.menuListNum = FieldMenuBlackList.SELECT_NUM;
		}

		public override void dispose()
		{
		}

		public override void open(MenuJob prev)
		{
			base.open(prev);
			this.cursor.point = 0;
			this.mode = FieldMenuBlackList.MODE_NORMAL;
			// A MenuNormal predecessor is kept so draw can paint it underneath; with any other
			// predecessor nothing is drawn behind the list.
			if (prev is MenuNormal)
			{
				this.menuNormal = (MenuNormal)prev;
			}
			else
			{
				this.menuNormal = null;
			}
		}

		private void controlNormal(FieldScene fs)
		{
			if (Key.isKeyPush(20))
			{
				// With an empty list there is no player to pick, so the popup does not open.
				if (FieldData.BLACKLIST.blackPlayers.Length != 0)
				{
					this.mode = FieldMenuBlackList.MODE_SELECT;
					this.selectPlayer = FieldData.BLACKLIST.blackPlayers[this.cursor.point];
					this.cursorSelect.point = 0;
					fs.sePlayer.play(SEConfig.MENU_SELECT);
				}
			}
			else if (Key.isKeyPush(32))
			{
				this.close(fs);
			}
			else if (Key.isKeyLongDown(17, 5))
			{
				this.cursor.up();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyPush(17))
			{
				this.cursor.upLoop();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyPush(16))
			{
				// Page moves shift both point and viewPoint by a full page with no bounds check;
				// update clamps point back into range on the next frame.
				this.cursor.point -= this.cursor.viewNum;
				this.cursor.viewPoint -= this.cursor.viewNum;
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(19, 5))
			{
				this.cursor.down();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyPush(19))
			{
				this.cursor.downLoop();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyPush(18))
			{
				this.cursor.point += this.cursor.viewNum;
				this.cursor.viewPoint += this.cursor.viewNum;
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		private void controlSelect(FieldScene fs)
		{
			if (Key.isKeyPush(20))
			{
				if (FieldMenuBlackList.SELECT_DELETE == this.cursorSelect.point)
				{
					// The dialog gets only the player's id, and mode returns to normal at once;
					// removing the entry from the list is left to the dialog and to later merges.
					FieldBlackListDeleteDialog fieldBlackListDeleteDialog = new FieldBlackListDeleteDialog(fs);
					fieldBlackListDeleteDialog.create(this.selectPlayer.id);
					fs.dialog.add(fieldBlackListDeleteDialog);
					this.mode = FieldMenuBlackList.MODE_NORMAL;
				}
			}
			else if (Key.isKeyPush(32))
			{
				this.mode = FieldMenuBlackList.MODE_NORMAL;
			}
			else if (Key.isKeyPush(17))
			{
				this.cursorSelect.up();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyPush(19))
			{
				this.cursorSelect.down();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		public override void control(FieldScene fs)
		{
			if (this.mode == FieldMenuBlackList.MODE_SELECT)
			{
				this.controlSelect(fs);
			}
			else
			{
				this.controlNormal(fs);
			}
		}

		public override void update(FieldScene fs)
		{
			if (FieldMenuBlackList.MODE_NORMAL == this.mode)
			{
				// The request is flagged on every frame in normal mode. Data that has arrived is
				// merged once and then cleared, so the same batch is not merged twice. In select
				// mode nothing is merged.
				fs.periodicConnect.blackListRequest.isUpdate = true;
				if (fs.periodicConnect.blackListRequest.datas != null)
				{
					FieldData.BLACKLIST.merge((BlackPlayer[])fs.periodicConnect.blackListRequest.datas);
					fs.periodicConnect.blackListRequest.datas = null;
				}
			}
			// The order of the clamps matters: with an empty list, point first becomes -1 and the
			// second check lifts it to 0.
			this.cursor.menuListNum = FieldData.BLACKLIST.blackPlayers.Length;
			if (this.cursor.point >= this.cursor.menuListNum)
			{
				this.cursor.point = this.cursor.menuListNum - 1;
			}
			if (this.cursor.point < 0)
			{
				this.cursor.point = 0;
			}
			this.cursor.checkView();
		}

		private void drawNormal(Graphics g, int x, int y)
		{
			ImagePanel.drawPanel(g, x, y, 86, 137, ImageUI.panelCornerM, Graphics.getColorOfRGB(0, 0, 0));
			for (int i = 0; i < this.cursor.viewNum; i++)
			{
				if (this.cursor.viewPoint + i >= this.cursor.menuListNum)
				{
					break;
				}
				if (this.cursor.viewPoint + i == this.cursor.point)
				{
					g.setColor(this.colorSelectBox);
					g.fillRect(x + 6, y + 6 + i * 14, 74, 14);
				}
				g.setColor(this.colorName);
				g.drawString(FieldData.BLACKLIST.blackPlayers[this.cursor.viewPoint + i].name, x + 7, y + 7 + Font.getDefaultFont().getAscent() + i * 14);
			}
			if (this.cursor.isViewOver())
			{
				g.setColor(this.colorScrollBar);
				// The scroll bar scales the 8-row page to the list. With 20 players and viewPoint
				// 10, the bar starts 14*8*10/20 = 56 pixels down and is 14*8*8/20 = 44 pixels long
				// after integer division.
				g.fillRect(x + 81, y + 6 + 14 * this.cursor.viewNum * this.cursor.viewPoint / this.cursor.menuListNum, 1, 14 * this.cursor.viewNum * this.cursor.viewNum / this.cursor.menuListNum);
			}
			g.setColor(this.colorName);
			g.drawLine(x + 4, y + 119, x + 81, y + 119);
			// Shows the current count against BlackList.MAX_BLACK_PLAYER, right-aligned so the
			// text ends at x + 78.
			string text = FieldData.BLACKLIST.blackPlayers.Length.ToString() + "/" + BlackList.MAX_BLACK_PLAYER.ToString();
			g.drawString(text, x + 78 - Font.getDefaultFont().getBBoxWidth(text), y + 121 + Font.getDefaultFont().getAscent());
		}

		private void drawSelect(Graphics g, int x, int y)
		{
			x += 6;
			// Places the popup under the selected row: with the row 3 below viewPoint and y at 91,
			// it starts at 91 + 20 + 42 = 153.
			y = y + 20 + 14 * (this.cursor.point - this.cursor.viewPoint);
			ImagePanel.drawPanel(g, x, y, 34, 22, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
			for (int i = 0; i < this.selectMenus.Length; i++)
			{
				if (i == this.cursorSelect.point)
				{
					g.setColor(this.colorSelectBox);
					g.fillRect(x + 4, y + 4 + 14 * i, 26, 14);
				}
				g.setColor(this.colorName);
				g.drawString(this.selectMenus[i], x + 5, y + 5 + Font.getDefaultFont().getAscent() + 14 * i);
			}
		}

		public override void draw(Graphics g)
		{
			if (this.menuNormal != null)
			{
				this.menuNormal.draw(g, false);
			}
			// Fixed screen origin shared by the list and the popup.
			int num = 77;
			int num2 = 91;
			this.drawNormal(g, num, num2);
			if (this.mode == FieldMenuBlackList.MODE_SELECT)
			{
				this.drawSelect(g, num, num2);
			}
		}
	}
}
