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
			// A MenuNormal parent is kept so it can be drawn behind this panel. Any other parent
			// is not redrawn.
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
				// An empty list would have no entry at point, so the select popup is only opened
				// when there is at least one blocked player.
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
				// Paging moves point and viewPoint together by one page. Out-of-range values are
				// clamped by update on the next frame.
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
					FieldBlackListDeleteDialog fieldBlackListDeleteDialog = new FieldBlackListDeleteDialog(fs);
					fieldBlackListDeleteDialog.create(this.selectPlayer.id);
					fs.dialog.add(fieldBlackListDeleteDialog);
					// Back to normal mode at once, so the list refresh in update resumes while the
					// delete dialog is shown.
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
				// The blacklist request keeps refreshing only while no entry is selected, so the
				// selected player cannot change under the popup. Received data is merged once and
				// then cleared so it is not merged again.
				fs.periodicConnect.blackListRequest.isUpdate = true;
				if (fs.periodicConnect.blackListRequest.datas != null)
				{
					FieldData.BLACKLIST.merge((BlackPlayer[])fs.periodicConnect.blackListRequest.datas);
					fs.periodicConnect.blackListRequest.datas = null;
				}
			}
			this.cursor.menuListNum = FieldData.BLACKLIST.blackPlayers.Length;
			// The list can shrink after a merge or a deletion. Clamping to the last entry, and
			// then to 0 when the list is empty, keeps point valid before checkView.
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
				// The scroll bar is scaled to a 14 * viewNum pixel track. With 8 rows, 16 players
				// and viewPoint 8, it starts 56 pixels down and is 56 pixels tall.
				g.fillRect(x + 81, y + 6 + 14 * this.cursor.viewNum * this.cursor.viewPoint / this.cursor.menuListNum, 1, 14 * this.cursor.viewNum * this.cursor.viewNum / this.cursor.menuListNum);
			}
			g.setColor(this.colorName);
			g.drawLine(x + 4, y + 119, x + 81, y + 119);
			string text = FieldData.BLACKLIST.blackPlayers.Length.ToString() + "/" + BlackList.MAX_BLACK_PLAYER.ToString();
			g.drawString(text, x + 78 - Font.getDefaultFont().getBBoxWidth(text), y + 121 + Font.getDefaultFont().getAscent());
		}

		private void drawSelect(Graphics g, int x, int y)
		{
			x += 6;
			// The popup is placed 20 pixels below the top of the selected row's visible slot, so
			// it follows the cursor.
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
			int num = 77;
			int num2 = 91;
			this.drawNormal(g, num, num2);
			if (this.mode == FieldMenuBlackList.MODE_SELECT)
			{
				this.drawSelect(g, num, num2);
			}
		}
	}
	/// <summary>
	/// Full-screen list of the player's active buffs, scrolled by a top-row index rather than a
	/// selection cursor.
	/// </summary>
	public class FieldMenuBuff : MenuJob
	{
		private FieldScene fieldScene;

		private MenuCursor cursor;

		private string title = "\u72b6\u614b\u5909\u5316";

		private int viewNum = 13;

		public FieldMenuBuff(FieldScene fs)
		{
			this.fieldScene = fs;
			this.isFullScreen = true;
		}

		public override void create()
		{
			this.cursor = new MenuCursor();
		}

		public override void dispose()
		{
		}

		public override void control(FieldScene fs)
		{
			if (Key.isKeyPush(32))
			{
				this.close(fs);
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				this.cursor.point--;
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				this.cursor.point++;
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		public override void update(FieldScene fs)
		{
			// With no buff array the cursor is left unclamped. Draw skips a null array, so nothing
			// is indexed.
			if (fs.pc.buffs != null)
			{
				// Clamps the top row so the last page is always full. With 20 buffs and viewNum 13
				// the highest top row is 7. With fewer than 13 buffs the limit goes negative, and
				// the next check brings it back to 0.
				if (this.cursor.point > fs.pc.buffs.Length - this.viewNum)
				{
					this.cursor.point = fs.pc.buffs.Length - this.viewNum;
				}
				if (this.cursor.point < 0)
				{
					this.cursor.point = 0;
				}
			}
		}

		public override void draw(Graphics g)
		{
			Tools_common.drawMenuBack();
			ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString(this.title, 120 - Font.getDefaultFont().getBBoxWidth(this.title) / 2, 6 + Font.getDefaultFont().getAscent());
			ImageParchment.drawParchment(g, 24, 40, 8, 11);
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("\u52b9\u679c", 88, 56 + Font.getDefaultFont().getAscent());
			g.drawString("\u6b8b\u6642\u9593", 162, 56 + Font.getDefaultFont().getAscent());
			Buff[] buffs = this.fieldScene.pc.buffs;
			if (buffs != null && buffs.Length != 0)
			{
				for (int i = this.cursor.point; i < buffs.Length; i++)
				{
					if (i >= this.cursor.point + this.viewNum)
					{
						break;
					}
					g.setColor(Graphics.getColorOfRGB(48, 28, 7));
					g.fillRect(41, 72 + 17 * (i - this.cursor.point), 118, 14);
					g.fillRect(161, 72 + 17 * (i - this.cursor.point), 38, 14);
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					// The clip keeps a long category name inside its 118-pixel cell. It must be
					// cleared before the remaining time is drawn in the next column.
					g.setClip(41, 72 + 17 * (i - this.cursor.point), 118, 14);
					// Buff ids and category ids are both 1-based, so each is reduced by one to
					// index its master table.
					g.drawString(MasterData.MASTER_BUFF_CATEGORIES[MasterData.MASTER_BUFFS[buffs[i].id - 1].categoryId - 1].name, 42, 73 + 17 * (i - this.cursor.point) + Font.getDefaultFont().getAscent());
					g.clearClip();
					string remainingTimeString = buffs[i].getRemainingTimeString();
					g.drawString(remainingTimeString, 198 - Font.getDefaultFont().getBBoxWidth(remainingTimeString), 73 + 17 * (i - this.cursor.point) + Font.getDefaultFont().getAscent());
				}
				if (buffs.Length > this.viewNum)
				{
					ScrollBar.draw(g, 201, 72, 218, this.cursor.point, this.viewNum, buffs.Length);
				}
			}
		}
	}
	public class FieldMenuCharacter : MenuNormal
	{
		private static int MENU_STATUS = 0;

		private static int MENU_EQUIP = 1;

		private static int MENU_SKILL = 2;

		private static int MENU_MACRO = 3;

		private static int MENU_BUFF = 4;

		private static int MENU_QUEST = 5;

		private static int MENU_AUTONAVI = 6;

		private static int MENU_RECIPE = 7;

		private static int MENU_FISHING = 8;

		private static string[] MENU_NAMES = new string[]
		{
			"\uff7d\uff83\uff70\uff80\uff7d",
			"\u88c5\u5099",
			"\uff7d\uff77\uff99",
			"\uff8f\uff78\uff9b",
			"\u72b6\u614b\u5909\u5316",
			"\uff78\uff74\uff7d\uff84",
			"\uff75\uff70\uff84\uff85\uff8b\uff9e",
			"\uff9a\uff7c\uff8b\uff9f\uff98\uff7d\uff84",
			"\u91e3\u308a\u8a2d\u5b9a"
		};

		public FieldMenuCharacter() : base(FieldMenuCharacter.MENU_NAMES)
		{
		}

		public override void update(FieldScene fs)
		{
			// Every entry is re-enabled each frame before the current conditions disable some, so
			// an entry comes back as soon as its condition clears.
			for (int i = 0; i < this.isMenus.Length; i++)
			{
				this.isMenus[i] = true;
			}
			// Resuming navigation needs a target, no navigation already running, and the
			// navigation-run setting switched on.
			if (GuideArrow.GetAimPosition() == null || MainPlayerCharacter.navi.isExecuting() || Configuration.OFF == Configuration.getValue(Configuration.ID_NAVIGATION_RUN))
			{
				this.isMenus[FieldMenuCharacter.MENU_AUTONAVI] = false;
			}
			if (fs.fieldFortBattle.isActive)
			{
				this.isMenus[FieldMenuCharacter.MENU_FISHING] = false;
				this.isMenus[FieldMenuCharacter.MENU_QUEST] = false;
			}
		}

		public override void select(FieldScene fs)
		{
			if (FieldMenuCharacter.MENU_STATUS == this.cursor.point)
			{
				// Each submenu is opened with this menu as its parent and then reserved as the
				// next menu to run.
				fs.fieldMenu.fieldMenuStatus.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuStatus);
			}
			else if (FieldMenuCharacter.MENU_EQUIP == this.cursor.point)
			{
				fs.fieldMenu.fieldMenuEquip.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuEquip);
			}
			else if (FieldMenuCharacter.MENU_SKILL == this.cursor.point)
			{
				fs.fieldMenu.fieldMenuSkill.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuSkill);
			}
			else if (FieldMenuCharacter.MENU_MACRO == this.cursor.point)
			{
				fs.fieldMenu.fieldMenuMacro.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuMacro);
			}
			else if (FieldMenuCharacter.MENU_BUFF == this.cursor.point)
			{
				fs.fieldMenu.fieldMenuBuff.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuBuff);
			}
			else if (FieldMenuCharacter.MENU_QUEST == this.cursor.point)
			{
				fs.fieldMenu.fieldMenuQuest.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuQuest);
			}
			else if (FieldMenuCharacter.MENU_AUTONAVI == this.cursor.point)
			{
				// The setting is checked again at selection time. If it is off, nothing opens but
				// the select sound still plays.
				if (Configuration.ON == Configuration.getValue(Configuration.ID_NAVIGATION_RUN))
				{
					NavigationStanbyDialog navigationStanbyDialog = new NavigationStanbyDialog(this, fs);
					navigationStanbyDialog.create("\uff75\uff70\uff84\uff85\uff8b\uff9e\uff79\uff9e\uff70\uff7c\uff6e\uff9d\u3092\n\u518d\u958b\u3057\u307e\u3059\u304b\uff1f");
					fs.dialog.add(navigationStanbyDialog);
				}
			}
			else if (FieldMenuCharacter.MENU_RECIPE == this.cursor.point)
			{
				fs.fieldMenu.fieldMenuRecipe.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuRecipe);
			}
			else if (FieldMenuCharacter.MENU_FISHING == this.cursor.point)
			{
				fs.fieldMenu.fieldMenuFishing.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuFishing);
			}
			fs.sePlayer.play(SEConfig.MENU_SELECT);
		}
	}
	public class FieldMenuChatLog : MenuJob, IMEEventJob
	{
		private FieldScene fieldScene;

		private int[] chatModeList;

		private int drawWidth = 228;

		private int logNum = 21;

		private static int MENU_ALL = 0;

		private static int MENU_SAY = 1;

		private static int MENU_SHOUT = 2;

		private static int MENU_WISPER = 3;

		private static int MENU_PARTY = 4;

		private static int MENU_GUILD = 5;

		private static int MENU_TRADE = 6;

		private static int MENU_TEAM = 7;

		private MenuCursor page;

		private MenuCursor cursor;

		private MessageLog[] messageLogs;

		private int colorBG = Graphics.getColorOfRGB(0, 0, 0);

		private int titleColor = Graphics.getColorOfRGB(255, 255, 255);

		private int scrollBarColor = Graphics.getColorOfRGB(230, 230, 230);

		private int cursorColor = Graphics.getColorOfRGB(120, 120, 120);

		private bool fortBattleFlag;

		public FieldMenuChatLog(FieldScene fs)
		{
			this.fieldScene = fs;
			this.isFullScreen = true;
			this.messageLogs = null;
		}

		public override void create()
		{
			this.page = new MenuCursor();
			this.page.menuListNum = 1;
			this.cursor = new MenuCursor();
			this.cursor.viewNum = this.logNum;
		}

		public override void dispose()
		{
		}

		public override void open(MenuJob prev)
		{
			base.open(prev);
			this.messageLogs = null;
			// The fort-battle state is captured once on open, so the channel set does not change
			// while the menu stays open.
			this.fortBattleFlag = this.fieldScene.fieldFortBattle.isActive;
			this.page.point = 0;
			// The page count is always one "all" page plus one page per channel in chatModeList: 4
			// = 1 + 3 during a fort battle, and 7 = 1 + 6 otherwise.
			if (this.fortBattleFlag)
			{
				this.page.menuListNum = 4;
				this.chatModeList = new int[3];
				this.chatModeList[0] = ChatLog.TYPE_FORTBATTLE_TEAM;
				this.chatModeList[1] = ChatLog.TYPE_WISPER;
				this.chatModeList[2] = ChatLog.TYPE_GUILD;
			}
			else
			{
				this.page.menuListNum = 7;
				this.chatModeList = new int[6];
				this.chatModeList[0] = ChatLog.TYPE_SAY;
				this.chatModeList[1] = ChatLog.TYPE_SHOUT;
				this.chatModeList[2] = ChatLog.TYPE_WISPER;
				this.chatModeList[3] = ChatLog.TYPE_PARTY;
				this.chatModeList[4] = ChatLog.TYPE_GUILD;
				this.chatModeList[5] = ChatLog.TYPE_TRADE;
			}
		}

		public override void setSoftLabel(Canvas canvas)
		{
			canvas.setSoftLabel(1, "閉じる");
			canvas.setSoftLabel(2, "ﾁｬｯﾄ");
		}

		public override void control(FieldScene fs)
		{
			if (Key.isKeyPush(20))
			{
				// A name is needed to open the other-player dialog. System lines without a name
				// and the player's own lines do nothing.
				if (this.messageLogs.Length != 0 && this.messageLogs[this.cursor.point].name != null && !this.messageLogs[this.cursor.point].name.Equals(FieldData.ACCOUNT_PLAYER.name))
				{
					FieldOtherPCDialog fieldOtherPCDialog = new FieldOtherPCDialog(this.fieldScene);
					fieldOtherPCDialog.create(this.messageLogs[this.cursor.point].name);
					fs.dialog.add(fieldOtherPCDialog);
				}
			}
			else if (Key.isKeyPush(22))
			{
				// Whisper input goes to a separate whisper menu, never to the plain text input.
				// That happens either on the whisper page, or on the "all" page when the chat
				// window's current mode is whisper.
				if (FieldMenuChatLog.MENU_ALL == this.page.point && ChatLog.TYPE_WISPER == ChatWindow.chatModeList[ChatWindow.chatMode] || FieldMenuChatLog.MENU_ALL != this.page.point && ChatLog.TYPE_WISPER == this.chatModeList[this.page.point - 1])
				{
					fs.fieldMenu.fieldMenuChatWisper.open(this, this);
					fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuChatWisper);
				}
				else
				{
					try
					{
						Ellicia.gameThread.canvas.imeOn("", 0, 1);
						// The job is set so the text input delivers its result back to IMEEvent on
						// this menu. Any exception from starting input is swallowed and nothing
						// opens.
						Ellicia.gameThread.canvas.job = this;
					}
					catch (System.Exception)
					{
					}
				}
			}
			else if (Key.isKeyPush(32))
			{
				this.close(fs);
			}
			else if (Key.isKeyDoubleClick(17))
			{
				// The first double-press jumps to the top visible line, and a second one moves up
				// a whole page, stopping at 0.
				if (this.cursor.point > this.cursor.viewPoint)
				{
					this.cursor.point = this.cursor.viewPoint;
				}
				else
				{
					this.cursor.point -= this.cursor.viewNum;
					if (this.cursor.point < 0)
					{
						this.cursor.point = 0;
					}
				}
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				this.cursor.up();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyDoubleClick(19))
			{
				// Mirrors the up case. The first double-press jumps to the bottom visible line,
				// and later ones move down a whole page. Both are clamped to the last entry.
				if (this.cursor.point < this.cursor.viewPoint + this.cursor.viewNum - 1)
				{
					this.cursor.point = this.cursor.viewPoint + this.cursor.viewNum - 1;
					if (this.cursor.point >= this.cursor.menuListNum)
					{
						this.cursor.point = this.cursor.menuListNum - 1;
					}
				}
				else
				{
					this.cursor.point += this.cursor.viewNum;
					if (this.cursor.point > this.cursor.menuListNum - 1)
					{
						this.cursor.point = this.cursor.menuListNum - 1;
					}
				}
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				this.cursor.down();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyPush(16))
			{
				this.page.upLoop();
				this.cursor.point = 0;
				// Clearing the list makes update rebuild it for the new page on the next frame.
				this.messageLogs = null;
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyPush(18))
			{
				this.page.downLoop();
				this.cursor.point = 0;
				this.messageLogs = null;
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		private void setList()
		{
			if (this.page.point == 0)
			{
				this.messageLogs = FieldData.CHAT.getMessages(this.drawWidth);
			}
			else
			{
				try
				{
					// Page 0 shows every channel, so page N reads channel chatModeList[N - 1].
					this.messageLogs = FieldData.CHAT.getMessages(this.chatModeList[this.page.point - 1], this.drawWidth);
				}
				catch (System.Exception)
				{
					// If the lookup throws, messageLogs and menuListNum keep their previous
					// values. A null list stays null and is retried on the next update.
					return;
				}
			}
			this.cursor.menuListNum = this.messageLogs.Length;
		}

		public override void update(FieldScene fs)
		{
			// A null list means the page changed or the menu was just opened. The list is rebuilt
			// and the cursor starts on its last entry.
			if (this.messageLogs == null)
			{
				this.setList();
				this.cursor.point = this.cursor.menuListNum - 1;
			}
			else if (FieldData.CHAT.isUpdate)
			{
				// The refresh keeps the selection and the view at the same distance from the end
				// of the list, so newly arriving lines do not move what the player is reading.
				// With 50 lines, point 45 and viewPoint 30, a refresh to 53 lines gives point 48
				// and viewPoint 33.
				int num = this.cursor.menuListNum - this.cursor.point;
				int num2 = this.cursor.menuListNum - this.cursor.viewPoint;
				this.setList();
				this.cursor.point = this.cursor.menuListNum - num;
				this.cursor.viewPoint = this.cursor.menuListNum - num2;
				// If the list shrank below the saved distance, point would go negative, so it is
				// pinned to the first line.
				if (this.cursor.point < 0)
				{
					this.cursor.point = 0;
				}
			}
			this.cursor.checkView();
		}

		public override void draw(Graphics g)
		{
			Tools_common.drawMenuBack();
			g.setColor(this.colorBG);
			g.fillRect(0, 0, Display.getWidth(), Display.getHeight());
			g.setColor(this.titleColor);
			string text = "";
			if (this.page.point == 0)
			{
				text = "ALL";
			}
			else
			{
				try
				{
					text = ChatLog.LOG_NAME[this.chatModeList[this.page.point - 1]];
				}
				catch (System.Exception)
				{
				}
			}
			string text2 = "<< " + text + " >>";
			g.drawString(text2, 120 - Font.getDefaultFont().getBBoxWidth(text2) / 2, 3 + Font.getDefaultFont().getAscent());
			ImagePanel.drawFrame(g, 0, 18, 240, 302, ImageUI.panelCornerM);
			if (this.messageLogs != null && this.messageLogs.Length != 0)
			{
				g.setColor(this.cursorColor);
				g.fillRect(5, 22 + 14 * (this.cursor.point - this.cursor.viewPoint), 230, 14);
				g.setPictoColorEnabled(true);
				for (int i = 0; i < this.cursor.viewNum; i++)
				{
					if (this.cursor.menuListNum <= this.cursor.viewPoint + i)
					{
						break;
					}
					g.setColor(this.messageLogs[this.cursor.viewPoint + i].color);
					g.drawString(this.messageLogs[this.cursor.viewPoint + i].message, 6, 23 + 14 * i + Font.getDefaultFont().getAscent());
				}
				g.setPictoColorEnabled(false);
				if (this.cursor.isViewOver())
				{
					g.setColor(this.scrollBarColor);
					// The scroll bar is the view's share of the 286-pixel track. With 84 lines,
					// viewNum 21 and viewPoint 42, it starts at 26 + 143 and is 72 pixels tall.
					g.fillRect(236, 26 + 286 * this.cursor.viewPoint / this.cursor.menuListNum, 1, 286 * this.cursor.viewNum / this.cursor.menuListNum + 1);
				}
			}
		}

		public void IMEEvent(int type, string text)
		{
			// Only input events of type 3 are handled. All other event types are ignored.
			if (type == 3)
			{
				text = Tools_common.deleteEmoji(text);
				if (text.Length > 0)
				{
					// Text starting with the command prefix is run as a command and is never sent
					// as chat. A failed command only logs a system line when system messages pass
					// the chat filter.
					if (ExMethod.startsWith(text, FieldCommandExecute.COMMAND_PREFIX))
					{
						if (!FieldCommandExecute.execute(this.fieldScene, text) && Chat.isFilter(ChatLog.TYPE_SYSTEM))
						{
							FieldData.CHAT.addLog(this.fieldScene, ChatLog.createMessageLog(null, "ｺﾏﾝﾄﾞが間違っています。", ChatLog.TYPE_SYSTEM));
						}
						return;
					}
					int type2 = 0;
					if (FieldMenuChatLog.MENU_ALL == this.page.point)
					{
						type2 = ChatWindow.chatModeList[ChatWindow.chatMode];
					}
					else if (this.fortBattleFlag)
					{
						type2 = this.chatModeList[this.page.point - 1];
					}
					else if (FieldMenuChatLog.MENU_SAY == this.page.point)
					{
						type2 = ChatLog.TYPE_SAY;
					}
					else if (FieldMenuChatLog.MENU_SHOUT == this.page.point)
					{
						type2 = ChatLog.TYPE_SHOUT;
					}
					else if (FieldMenuChatLog.MENU_PARTY == this.page.point)
					{
						type2 = ChatLog.TYPE_PARTY;
					}
					else if (FieldMenuChatLog.MENU_GUILD == this.page.point)
					{
						type2 = ChatLog.TYPE_GUILD;
					}
					else if (FieldMenuChatLog.MENU_TRADE == this.page.point)
					{
						type2 = ChatLog.TYPE_TRADE;
					}
					// A zero type, which includes the whisper page, sends nothing. Whisper is also
					// excluded when the "all" page picks it up from the chat window mode. The log
					// is added locally first, then queued for sending by the periodic connection.
					if (type2 != 0 && ChatLog.TYPE_WISPER != type2)
					{
						ChatLog newLog = new ChatLog(type2, text, "");
						FieldData.CHAT.addLog(this.fieldScene, newLog.toMessageLog());
						this.fieldScene.periodicConnect.playerChatLogSet.set(newLog);
					}
				}
			}
		}
	}
}
