/*
 * Browses the chat log full screen, with page 0 showing all types and each other page showing one
 * chat type. From here the player can pick a speaker, write a message or switch pages. open builds
 * chatModeList for the current mode (fort battle or not), so page p above 0 shows type
 * chatModeList[p - 1]. A null messageLogs is the shared signal that the list must be fetched
 * again: open and the page keys set it, and update refills it through setList. Typed text comes
 * back through IMEEvent, which this class receives by making itself the canvas job.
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
	public class FieldMenuChatLog : MenuJob, IMEEventJob
	{
		private FieldScene fieldScene;

		/// <summary>
		/// Holds the chat type of page p at index p - 1; page 0 (ALL) has no entry.
		/// </summary>
		private int[] chatModeList;

		private int drawWidth = 228;

		/// <summary>
		/// Rows shown at once; at 14 pixels each they take 294 pixels of the frame's height.
		/// </summary>
		private int logNum = 21;

		/// <summary>
		/// Page indexes for the layout outside fort battle, matching chatModeList there: MENU_SAY 1
		/// is chatModeList[0] and MENU_TRADE 6 is chatModeList[5].
		/// </summary>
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
			this.fortBattleFlag = this.fieldScene.fieldFortBattle.isActive;
			this.page.point = 0;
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
				// Only a line whose speaker is not the account's own player opens the dialog for
				// that name.
				if (this.messageLogs.Length != 0 && this.messageLogs[this.cursor.point].name != null && !this.messageLogs[this.cursor.point].name.Equals(FieldData.ACCOUNT_PLAYER.name))
				{
					FieldOtherPCDialog fieldOtherPCDialog = new FieldOtherPCDialog(this.fieldScene);
					fieldOtherPCDialog.create(this.messageLogs[this.cursor.point].name);
					fs.dialog.add(fieldOtherPCDialog);
				}
			}
			else if (Key.isKeyPush(22))
			{
				// On page 0 the mode chosen in ChatWindow decides; on other pages the page's own
				// type decides. Whisper goes to the whisper menu, and every other type goes to
				// text input.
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
						// Makes IMEEvent receive the typed text; if either call throws, the menu
						// stays as it was.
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
				// A double click, checked before the push of the same key, jumps to the top row of
				// the window, or from there a whole window up. With viewPoint 30, point 35 goes to
				// 30, then to 9.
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
				// The same, downward: to the window's last row clamped to the list, or from there
				// a window further. With viewPoint 30, point 40 goes to 50, then to 71 unless the
				// list is shorter.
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
				// Clearing the list makes update fetch the new page and put the cursor on its last
				// line.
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
					this.messageLogs = FieldData.CHAT.getMessages(this.chatModeList[this.page.point - 1], this.drawWidth);
				}
				catch (System.Exception)
				{
					// On failure, messageLogs and menuListNum stay as they were. After a page
					// change that leaves messageLogs null, so update tries again on the next
					// frame.
					return;
				}
			}
			this.cursor.menuListNum = this.messageLogs.Length;
		}

		public override void update(FieldScene fs)
		{
			if (this.messageLogs == null)
			{
				this.setList();
				// A fresh list starts with the cursor on its last line: 50 lines give point 49.
				this.cursor.point = this.cursor.menuListNum - 1;
			}
			else if (FieldData.CHAT.isUpdate)
			{
				// Keeps the cursor and the window at the same distance from the end across a
				// reload. With 50 lines, point 45 and viewPoint 29, a reload to 53 lines gives 48
				// and 32.
				int num = this.cursor.menuListNum - this.cursor.point;
				int num2 = this.cursor.menuListNum - this.cursor.viewPoint;
				this.setList();
				this.cursor.point = this.cursor.menuListNum - num;
				this.cursor.viewPoint = this.cursor.menuListNum - num2;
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
					// The bar sits in a 286-pixel track with integer scaling. For example, 100
					// lines with viewPoint 50 and 21 rows give y 26 + 143 = 169 and height 60 + 1
					// = 61.
					g.fillRect(236, 26 + 286 * this.cursor.viewPoint / this.cursor.menuListNum, 1, 286 * this.cursor.viewNum / this.cursor.menuListNum + 1);
				}
			}
		}

		public void IMEEvent(int type, string text)
		{
			// Only event type 3 is acted on. Emoji are removed first, and text left empty is
			// dropped.
			if (type == 3)
			{
				text = Tools_common.deleteEmoji(text);
				if (text.Length > 0)
				{
					if (ExMethod.startsWith(text, FieldCommandExecute.COMMAND_PREFIX))
					{
						// Command text is never posted as chat. A failed command adds a system
						// line if Chat.isFilter passes for the system type.
						if (!FieldCommandExecute.execute(this.fieldScene, text) && Chat.isFilter(ChatLog.TYPE_SYSTEM))
						{
							FieldData.CHAT.addLog(this.fieldScene, ChatLog.createMessageLog(null, "ｺﾏﾝﾄﾞが間違っています。", ChatLog.TYPE_SYSTEM));
						}
						return;
					}
					// 0 means no type was found. Outside fort battle, page 3 matches no branch and
					// stays 0.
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
					// A whisper type chosen on page 0 or on a fort battle page is dropped here
					// too; whispers go through the whisper menu that control opens. Any other line
					// is added to the local log and handed to playerChatLogSet.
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
