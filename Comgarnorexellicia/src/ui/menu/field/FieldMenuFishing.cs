/*
 * Two field menus are defined here, both driven by the MenuJob cycle, where control reads keys,
 * update advances state and draw paints from the shared FieldData state. The fishing menu shows
 * the fishing skill, rod and bait, and switches between a two-row settings view and a bait list;
 * whether the list is open is held only in whether items is null. Its bait choice and auto flag
 * are written into FieldData.FIELD_WORK.fishing and queued to the server on close. The friend menu
 * shows the friend list refreshed through periodicConnect, with a per-friend submenu for
 * whispering via the IME or expelling after a yes/no dialog.
 */
using System;
using OpenTK.Graphics.ES11;
using com.garnorex.ellicia;
using com.garnorex.ellicia.camera;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.effect;
using com.garnorex.ellicia.fieldwork;
using com.garnorex.ellicia.friend;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.skill;
using com.tordetra.ui;
using   com.garnorex.ellicia.character.model;
using   com.garnorex.ellicia.network.protocol.set.player;
using   com.garnorex.ellicia.master;
using   com.garnorex.ellicia.master.item;


namespace com.garnorex.ellicia.ui.menu.@field
{


	public class FieldMenuFishing : MenuJob
	{
		/// <summary>
		/// Row indexes for menuCursor: the bait row and the auto/manual row, with MENU_NUM as the
		/// row count.
		/// </summary>
		private static int MENU_FISHING_BAIT         = 0;
		private static int MENU_AUTO_FLAG            = 1;
		private static int MENU_NUM                  = 2;


		private FieldScene    fieldScene;

		/// <summary>
		/// Number of bait rows visible at once in the bait list; its scrollbar only appears when
		/// there are more entries than this.
		/// </summary>
		private int            itemViewNum           = 5;

		private MenuCursor     menuCursor;
		private MenuCursor     itemCursor;

		/// <summary>
		/// Null while the settings view is shown; non-null while the bait list is open, with entry
		/// 0 always null as the clear-bait choice.
		/// </summary>
		private Item[]        items;

		//select menu cursor
		private QuillPen       cursorIcon;

		//auto cursor
		private ImagePageCursor pageIcon;

		public FieldMenuFishing(FieldScene fs)
		{
			fieldScene = fs;
		}

		//--------------------------------
		// Framework
		//--------------------------------
		override public void create()
		{
			menuCursor      = new MenuCursor();
			menuCursor.menuListNum = MENU_NUM;

			itemCursor      = new MenuCursor();
			itemCursor.viewNum = itemViewNum;

			//select menu cursor
			cursorIcon = new QuillPen();
			cursorIcon.create();

			//auto cursor
			pageIcon = new ImagePageCursor();
			pageIcon.create(Graphics.getColorOfRGB(197, 71, 23));
		}

		override public void dispose()
		{
			cursorIcon.dispose();
			cursorIcon = null;
			pageIcon.dispose();
			pageIcon = null;

			Tools_common.SystemGCCollect();
		}

		override public void open(MenuJob prev)
		{
			base.open(prev);

			// Clearing items makes every open start in the settings view, never in a bait list
			// left open earlier.
			items = null;
		}

		override public void close(FieldScene fs)
		{
			base.close(fs);

			// The fishing settings changed in this menu are only sent once the menu closes, and
			// the set is added only when isExists reports none for it.
			PlayerFieldWorkConfigSet configSet = new PlayerFieldWorkConfigSet(FieldData.FIELD_WORK);
			if (!NetworkThread.gameServerTCPConnector.isExists(configSet))
			{
				NetworkThread.gameServerTCPConnector.add(configSet);
			}
		}

		/// <summary>
		/// Builds the bait list from the master cost items the player both holds and has enough
		/// fishing skill points for, then resets the list cursor to the top entry.
		/// </summary>
		public void setItems()
		{
			// The skills array is read at SKILL_ID - 1; a null slot means the skill is not
			// learned, so no bait qualifies.
			Skill skill = FieldData.PLAYER_SKILL_INVENTORY.skills[FishingConfig.SKILL_ID - 1];

			Item[] costItems = new Item[MasterData.MASTER_FISHING_COST_ITEMS.Length];
			int i;
			if (skill != null)
			{
				for (i = 0; i < costItems.Length; i++)
				{
					costItems[i] = FieldData.PLAYER_ITEMBAG.findMasterId(MasterData.MASTER_FISHING_COST_ITEMS[i].mstItemId);
					// A held bait is dropped when its needSkillPoint is above the current skill
					// point.
					if (costItems[i] != null && skill.point < MasterData.MASTER_FISHING_COST_ITEMS[i].needSkillPoint)
					{
						costItems[i] = null;
						continue;
					}
				}
			}
			// Counting starts at 1 to reserve slot 0 for the null clear-bait entry. Example: three
			// master cost items with two qualifying gives count 3 and items {null, a, b}; with
			// none qualifying items is just {null}.
			int count = 1;
			for (i = 0; i < costItems.Length; i++)
			{
				if (costItems[i] != null)
				{
					++count;
				}
			}
			items = new Item[count];
			count = 1;
			for (i = 0; i < costItems.Length; i++)
			{
				if (costItems[i] != null)
				{
					items[count] = costItems[i];
					++count;
				}
			}
			// Because the list length includes the null entry, the cursor can always land on the
			// clear choice.
			itemCursor.point = 0;
			itemCursor.menuListNum = items.Length;
		}

		override public void control(FieldScene fs)
		{
			// Settings view: Enter on the bait row opens the list, Cancel closes the menu, left or
			// right on the auto row toggles the auto flag, and up or down move between the two
			// rows.
			if (items == null)
			{
				if (Key.isKeyPush(Key.KEY_ENTER))
				{
					if (MENU_FISHING_BAIT == menuCursor.point)
					{
						setItems();
					}
				}
				else if (Key.isKeyPush(Key.KEY_CANCEL))
				{
					close(fs);
				}
				else if (Key.isKeyPush(Key.KEY_LEFT) || Key.isKeyPush(Key.KEY_RIGHT))
				{
					if (MENU_AUTO_FLAG == menuCursor.point)
					{
						// The toggle writes straight into the shared fishing work data; the server
						// only learns of it in close.
						FieldData.FIELD_WORK.fishing.isAuto = !FieldData.FIELD_WORK.fishing.isAuto;
					}
				}
				else if (Key.isKeyLongDown(Key.KEY_UP, 5) || Key.isKeyPush(Key.KEY_UP))
				{
					menuCursor.upLoop();
					cursorIcon.change();
					fs.sePlayer.play(SEConfig.MENU_MOVE);
				}
				else if (Key.isKeyLongDown(Key.KEY_DOWN, 5) || Key.isKeyPush(Key.KEY_DOWN))
				{
					menuCursor.downLoop();
					cursorIcon.change();
					fs.sePlayer.play(SEConfig.MENU_MOVE);
				}
			}
			else
			{
				// Bait list view: Enter stores the picked bait's master id, or 0 for the null
				// entry, and returns to the settings view; Cancel returns without changing
				// anything.
				if (Key.isKeyPush(Key.KEY_ENTER))
				{
					Item item =items[itemCursor.point];
					if (item == null)
					{
						FieldData.FIELD_WORK.fishing.itemId = 0;
					}
					else
					{
						FieldData.FIELD_WORK.fishing.itemId = item.masterId;
					}
					items = null;
				}
				else if (Key.isKeyPush(Key.KEY_CANCEL))
				{
					items = null;
				}
				else if (Key.isKeyLongDown(Key.KEY_UP, 5) || Key.isKeyPush(Key.KEY_UP))
				{
					itemCursor.upLoop();
					cursorIcon.change();
					fs.sePlayer.play(SEConfig.MENU_MOVE);
				}
				else if (Key.isKeyLongDown(Key.KEY_DOWN, 5) || Key.isKeyPush(Key.KEY_DOWN))
				{
					itemCursor.downLoop();
					cursorIcon.change();
					fs.sePlayer.play(SEConfig.MENU_MOVE);
				}
			}
		}

		override public void update(FieldScene fs)
		{
			// The list cursor's view window is kept in step only while the list exists.
			if (items != null)
			{
				itemCursor.checkView();
			}

			//select menu cursor
			cursorIcon.nextImage();

			//auto cursor
			pageIcon.next();
		}

		override public void draw(Graphics g)
		{
			// Draws the settings panel: skill row, rod row, bait row and action row, each a label
			// above dark value boxes with white text.
			ImageParchment.drawParchment(g, 36, 76, 7, 7);

			//--------------------
			// 釣りに対する情報
			//--------------------
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("釣り設定", 96, 88 + Font.getDefaultFont().getAscent());

			//--------------------
			// 釣りに対する情報
			//--------------------
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("ｽｷﾙ", 97, 108 + Font.getDefaultFont().getAscent());
			g.drawString("熟練度", 153, 108 + Font.getDefaultFont().getAscent());

			g.setColor(Graphics.getColorOfRGB(48, 28, 7));
			g.fillRect(57, 121, 98, 14);
			g.fillRect(158, 121, 26, 14);

			g.setColor(Graphics.getColorOfRGB(255, 255, 255));

			Skill skill = FieldData.PLAYER_SKILL_INVENTORY.skills[FishingConfig.SKILL_ID - 1];
			// A null skill slot and a skill in STATE_NO_USE each get their own label, and the
			// point value is only shown for a usable skill.
			if (skill == null)
			{
				g.drawString("未習得", 58, 122 + Font.getDefaultFont().getAscent());
			}
			else if (Skill.STATE_NO_USE == skill.state)
			{
				g.drawString("未登録", 58, 122 + Font.getDefaultFont().getAscent());
			}
			else
			{
				g.drawString(skill.getMaster().name, 58, 122 + Font.getDefaultFont().getAscent());

				string s = skill.point + "";
				// Numbers are right-aligned so their right edge sits at x 183; for a string 12
				// pixels wide the text starts at 171.
				g.drawString(s, 183 - Font.getDefaultFont().getBBoxWidth(s), 122 + Font.getDefaultFont().getAscent());
			}

			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("釣竿", 94, 139 + Font.getDefaultFont().getAscent());
			g.drawString("性能", 159, 139 + Font.getDefaultFont().getAscent());

			g.setColor(Graphics.getColorOfRGB(48, 28, 7));
			g.fillRect(57, 152, 98, 14);
			g.fillRect(158, 152, 26, 14);

			g.setColor(Graphics.getColorOfRGB(255, 255, 255));

			MasterEquipment equipment = ((PCModel) fieldScene.pc.model).getEquipmentMaster(PCModel.EQUIPMENT_SLOT_RIGHT_HAND);
			// The rod row only counts a right-hand item whose weaponId is the fishing weapon;
			// anything else shows as not equipped.
			if (equipment == null || MasterWeapon.FISHING != equipment.weaponId)
			{
				g.drawString("未装備", 58, 153 + Font.getDefaultFont().getAscent());
			}
			else
			{
				g.drawString(equipment.getName(), 58, 153 + Font.getDefaultFont().getAscent());

				string s = equipment.getMstBonusStatus().addBattleStatus.fishing + "";
				g.drawString(s, 183 - Font.getDefaultFont().getBBoxWidth(s), 153 + Font.getDefaultFont().getAscent());
			}

			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("餌", 100, 170 + Font.getDefaultFont().getAscent());
			g.drawString("個数", 159, 170 + Font.getDefaultFont().getAscent());

			g.setColor(Graphics.getColorOfRGB(48, 28, 7));
			g.fillRect(57, 183, 98, 14);
			g.fillRect(158, 183, 26, 14);

			g.setColor(Graphics.getColorOfRGB(255, 255, 255));

			// An itemId of 0 means no bait is set, matching the value the null list entry writes.
			if (FieldData.FIELD_WORK.fishing.itemId == 0)
			{
				g.drawString("未設定", 58, 184 + Font.getDefaultFont().getAscent());
			}
			else
			{
				// The name comes from the fishing master item, while the count comes from the bag,
				// so a set bait the player no longer holds still shows its name with a count of 0.
				Item bait = FieldData.PLAYER_ITEMBAG.findMasterId(FieldData.FIELD_WORK.fishing.itemId);

				g.drawString(FieldData.FIELD_WORK.fishing.getMasterItem().getName(), 58, 184 + Font.getDefaultFont().getAscent());

				string s;
				if (bait == null)
				{
					s = "0";
				}
				else
				{
					s = bait.stack + "";
				}
				g.drawString(s, 183 - Font.getDefaultFont().getBBoxWidth(s), 184 + Font.getDefaultFont().getAscent());
			}

			//select menu cursor
			if (items == null && MENU_FISHING_BAIT == menuCursor.point)
			{
				cursorIcon.drawMoveImage(g, 36, 172);
			}


			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("動作", 108, 201 + Font.getDefaultFont().getAscent());

			g.setColor(Graphics.getColorOfRGB(48, 28, 7));
			g.fillRect(86, 214, 68, 14);

			g.setColor(Graphics.getColorOfRGB(255, 255, 255));

			g.drawString(FieldData.FIELD_WORK.fishing.isAuto ? "自動" : "手動", 108, 215 + Font.getDefaultFont().getAscent());


			//select menu cursor
			if (items == null && MENU_AUTO_FLAG == menuCursor.point)
			{
				// On the auto row the page cursor is drawn as well, next to the auto/manual text
				// that left and right toggle.
				cursorIcon.drawMoveImage(g, 65, 203);

				//auto cursor
				pageIcon.draw(g, 120, 217, 20);
			}


			//-------------------------
			// 釣り餌選択
			//-------------------------
			if (items != null)
			{
				// The bait list is drawn over the rod and bait rows.
				ImagePanel.drawPanel(g, 49, 119, 141, 82, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));

				for (int i = 0; i < itemCursor.viewNum; i++)
				{
					// Stops early when the window runs past the end of the list, so a short list
					// leaves empty space below.
					if (itemCursor.menuListNum <= itemCursor.viewPoint + i)
					{
						break;
					}

					Item item = items[itemCursor.viewPoint + i];

					bool isSelected = itemCursor.viewPoint + i == itemCursor.point;

					if (isSelected)
					{
						g.setColor(Graphics.getColorOfRGB(60, 60, 60));
					}
					else
					{
						g.setColor(Graphics.getColorOfRGB(30, 30, 30));
					}
					// The null entry spans the full row width with the clear label; real bait gets
					// a name box and a count box.
					if (item == null)
					{
						g.fillRect(53, 123 + 15 * i, 131, 14);

						g.setColor(Graphics.getColorOfRGB(255, 255, 255));
						g.drawString("解除", 54, 124 + 15 * i + Font.getDefaultFont().getAscent());
					}
					else
					{
						g.fillRect(53, 123 + 15 * i, 98, 14);
						g.fillRect(152, 123 + 15 * i, 32, 14);

						g.setColor(Graphics.getColorOfRGB(255, 255, 255));
						g.drawString(item.getMaster().getName(), 54, 124 + 15 * i + Font.getDefaultFont().getAscent());

						string s = item.stack + "個";
						g.drawString(s, 183 - Font.getDefaultFont().getBBoxWidth(s), 124 + 15 * i + Font.getDefaultFont().getAscent());
					}
					if (isSelected)
					{
						cursorIcon.drawMoveImage(g, 32, 112 + 15 * i);
					}
				}
				if (itemCursor.isViewOver())
				{
					// Scrollbar on a 74-pixel track, sized by the visible share and moved in
					// proportion to viewPoint. Example: viewNum 5 and 8 entries give height 46; at
					// viewPoint 3 the offset is (74-46)*3/3 = 28, so the bar reaches the bottom.
					int barHeight = 74 * itemCursor.viewNum / itemCursor.menuListNum;
					int barOffset = (74 - barHeight) * itemCursor.viewPoint / (itemCursor.menuListNum - itemCursor.viewNum);

					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
					g.fillRect(185, 123 + barOffset, 1, barHeight);
				}
			}

		}
	}


//=============================================================================
//=============================================================================
// フレンド
//=============================================================================
//=============================================================================
	public class FieldMenuFriend : MenuJob, IMEEventJob
	{
		/// <summary>
		/// Modes for the friend screen: list browsing, or the submenu for the selected friend.
		/// </summary>
		private static int MODE_NORMAL          = 0;
		private static int MODE_MENU            = 1;

		private static int MENU_WHISPER         = 0;
		private static int MENU_DELETE          = 1;
		private static int MENU_NUM             = 2;

		/// <summary>
		/// The delete confirmation text; control and drawing recognise the delete dialog by
		/// reference to this exact array, not by comparing its contents.
		/// </summary>
		private static string[] MES_DELETE =
		{
			"本当に除名しますか？"
		};

		private FieldScene      fieldScene;

		private int              mode;
		private int              characterViewNum   = 10;

		private MenuCursor       characterCursor;

		/// <summary>
		/// The friend captured when the submenu opens; the submenu, the expel request and the
		/// whisper all use it.
		/// </summary>
		private Friend           selectFriend;

		private MenuCursor       menuCursor;

		/// <summary>
		/// When non-null, the confirmation dialog is shown and takes all input; isMesInfo holds the
		/// choice, true for the left (yes) button.
		/// </summary>
		private string[]         mesInfo;
		private bool             isMesInfo;

		private QuillPen         cursorIcon;

		/// <summary>
		/// Set only when the menu was opened from MenuNormal, so that menu can be drawn behind this
		/// one.
		/// </summary>
		private MenuNormal       menuNormal;

		public FieldMenuFriend(FieldScene fs)
		{
			fieldScene = fs;
		}

		override public void create()
		{
			characterCursor = new MenuCursor();
			characterCursor.viewNum = characterViewNum;

			menuCursor      = new MenuCursor();
			menuCursor.menuListNum = MENU_NUM;

			cursorIcon      = new QuillPen();
			cursorIcon.create();
		}

		override public void dispose()
		{
			cursorIcon.dispose();
			cursorIcon = null;

			Tools_common.SystemGCCollect();
		}

		override public void open(MenuJob prev)
		{
			base.open(prev);

			// Every open restarts at the top of the list in browsing mode with no dialog.
			mode     = MODE_NORMAL;
			mesInfo  = null;

			characterCursor.point = 0;

			if (prev is MenuNormal)
			{
				menuNormal = (MenuNormal) prev;
				return;
			}

			menuNormal = null;
		}

		override public void control(FieldScene fs)
		{
			// Input goes to the dialog first, then to whichever mode is active, so only one of the
			// three handlers runs per frame.
			if (mesInfo != null)
			{
				controlMesInfo(fs);
			}
			else if (MODE_NORMAL == mode)
			{
				controlNormal(fs);
			}
			else if (MODE_MENU == mode)
			{
				controlMenu(fs);
			}
		}

		private void controlMesInfo(FieldScene fs)
		{
			if (Key.isKeyPush(Key.KEY_ENTER))
			{
				//-------------------------
				// 各表示
				//-------------------------
				if (MES_DELETE == mesInfo)
				{
					// はい
					if (isMesInfo)
					{
						NetworkThread.gameServerTCPConnector.add(new com.garnorex.ellicia.network.protocol.set.FriendExpelSet(selectFriend.id));

						// ギルド情報を更新
						fs.periodicConnect.guildDataRequest.updateCount = com.garnorex.ellicia.network.protocol.request.GuildDataRequest.UPDATE_COUNT_MAX;
					}
				}

				// After Enter the screen goes back to browsing; Cancel below only hides the dialog
				// and leaves the submenu open.
				mode    = MODE_NORMAL;
				mesInfo = null;
			}
			else if (Key.isKeyPush(Key.KEY_CANCEL))
			{
				mesInfo = null;
			}
			else if (Key.isKeyPush(Key.KEY_LEFT))
			{
				isMesInfo = true;
			}
			else if (Key.isKeyPush(Key.KEY_RIGHT))
			{
				isMesInfo = false;
			}
		}

		private void controlNormal(FieldScene fs)
		{
			if (Key.isKeyPush(Key.KEY_ENTER))
			{
				// With an empty friend list Enter does nothing, so selectFriend is never read from
				// an empty array.
				if (0 != FieldData.FRIEND.friends.Length)
				{
					mode                  = MODE_MENU;
					selectFriend          = FieldData.FRIEND.friends[characterCursor.point];
					menuCursor.point      = 0;

					fs.sePlayer.play(SEConfig.MENU_SELECT);
				}
			}
			else if (Key.isKeyPush(Key.KEY_CANCEL))
			{
				close(fs);
			}
			else if (Key.isKeyLongDown(Key.KEY_UP, 5) || Key.isKeyPush(Key.KEY_UP))
			{
				characterCursor.upLoop();

				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(Key.KEY_DOWN, 5) || Key.isKeyPush(Key.KEY_DOWN))
			{
				characterCursor.downLoop();

				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyPush(Key.KEY_LEFT))
			{
				// Left and right page by characterViewNum; only point is clamped here, and update
				// clamps it again against the list length before checkView runs. Example: 25
				// friends, point 22, right gives 32, clamped to 24.
				characterCursor.point     -= characterViewNum;
				characterCursor.viewPoint -= characterViewNum;
				if (0 > characterCursor.point)
				{
					characterCursor.point = 0;
				}

				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyPush(Key.KEY_RIGHT))
			{
				characterCursor.point     += characterViewNum;
				characterCursor.viewPoint += characterViewNum;
				if (characterCursor.point >= characterCursor.menuListNum)
				{
					characterCursor.point = characterCursor.menuListNum - 1;
				}

				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		private void controlMenu(FieldScene fs)
		{
			if (Key.isKeyPush(Key.KEY_ENTER))
			{
				if (MENU_WHISPER == menuCursor.point)
				{
					// Whisper opens the IME and makes this menu the canvas job, so the typed text
					// comes back through IMEEvent; any exception is caught and the menu stays as
					// it was.
					try
					{
						com.garnorex.ellicia.Ellicia.gameThread.canvas.imeOn("", 0, 1);
						com.garnorex.ellicia.Ellicia.gameThread.canvas.job = this;
					}
					catch (Exception)
					{
					}
				}
				else if (MENU_DELETE == menuCursor.point)
				{
					// Opens the delete dialog with the cursor on the no button.
					mesInfo   = MES_DELETE;
					isMesInfo = false;
				}
			}
			else if (Key.isKeyPush(Key.KEY_CANCEL))
			{
				mode = MODE_NORMAL;
			}
			else if (Key.isKeyLongDown(Key.KEY_UP, 5) || Key.isKeyPush(Key.KEY_UP))
			{
				menuCursor.upLoop();

				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(Key.KEY_DOWN, 5) || Key.isKeyPush(Key.KEY_DOWN))
			{
				menuCursor.downLoop();

				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		override public void update(FieldScene fs)
		{
			//-------------------------
			// 各更新
			//-------------------------
			if (MODE_NORMAL == mode)
			{
				// While browsing, the friend list request is asked to update every frame, and each
				// batch of received data is merged once and then cleared.
				fs.periodicConnect.friendListRequest.isUpdate = true;
				if (fs.periodicConnect.friendListRequest.datas != null)
				{
					FieldData.FRIEND.merge((Friend[])fs.periodicConnect.friendListRequest.datas);
					fs.periodicConnect.friendListRequest.datas = null;
				}
			}

			//-------------------------
			// カーソル更新
			//-------------------------
			characterCursor.menuListNum = FieldData.FRIEND.friends.Length;
			if (characterCursor.point >= characterCursor.menuListNum)
			{
				characterCursor.point = characterCursor.menuListNum - 1;
			}
			if (0 > characterCursor.point)
			{
				characterCursor.point = 0;
			}

			characterCursor.checkView();

			cursorIcon.nextImage();
		}

		override public void draw(Graphics g)
		{
			if (menuNormal != null)
			{
				// The parent menu is painted first so this list overlays it.
				menuNormal.draw(g, false);
			}

			// The friend list is drawn shifted 16 pixels left; drawing errors are caught, and the
			// origin is reset afterwards so the submenu and dialog use normal coordinates.
			g.setOrigin(-16, 0);
			try
			{
				drawNormal(g);
			}
			catch (Exception)
			{
			}
			g.setOrigin(0, 0);


			//-------------------------
			// メニュー画面表示
			//-------------------------
			if (MODE_MENU == mode)
			{
				drawMenu(g);
			}

			//-------------------------
			// 確認画面
			//-------------------------
			if (mesInfo != null)
			{
				drawMesInfo(g);
			}
		}

		private void drawNormal(Graphics g)
		{
			ImagePanel.drawPanel(g, 21, 65, 235, 190, ImageUI.panelCornerM, Graphics.getColorOfRGB(0, 0, 0));

			// フレンド件数
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("ﾌﾚﾝﾄﾞﾘｽﾄ", 27, 71 + Font.getDefaultFont().getAscent());
			g.drawLine(27, 85, 249, 85);

			for (int i = 0; i < characterViewNum; i++)
			{
				// The loop stops at the end of the friend list, so a list shorter than the view
				// leaves blank rows.
				if (characterCursor.viewPoint + i >= FieldData.FRIEND.friends.Length)
				{
					break;
				}

				Friend friend = FieldData.FRIEND.friends[characterCursor.viewPoint + i];

				//--------------------
				// 下地
				//--------------------
				if (characterCursor.viewPoint + i == characterCursor.point && MODE_NORMAL == mode && mesInfo == null)
				{
					g.setColor(Graphics.getColorOfRGB(60, 60, 60));
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(30, 30, 30));
				}
				g.fillRect(27, 87 + (i * 15), 20, 14);
				g.fillRect(48, 87 + (i * 15), 74, 14);
				g.fillRect(123, 87 + (i * 15), 38, 14);
				g.fillRect(162, 87 + (i * 15), 86, 14);

				//--------------------
				// ログイン
				//--------------------
				if (friend.isLogin)
				{
					g.setColor(Graphics.getColorOfRGB(0, 128, 255));
					g.drawString("ON", 28, (88 + (i * 15)) + Font.getDefaultFont().getAscent());
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(255, 128, 0));
					g.drawString("OFF", 28, (88 + (i * 15)) + Font.getDefaultFont().getAscent());
				}

				//--------------------
				// 名前
				//--------------------
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				g.drawString(friend.name, 49, (88 + (i * 15)) + Font.getDefaultFont().getAscent());

				//--------------------
				// LV
				//--------------------
				string s = friend.level + "/" + (friend.jobLevel < 10 ? " " : "") + friend.jobLevel;
				g.drawString(s, 160 - Font.getDefaultFont().getBBoxWidth(s), (88 + (i * 15)) + Font.getDefaultFont().getAscent());

				//--------------------
				// ジョブ
				//--------------------
				g.setClip(162, 87 + (i * 15), 50, 14);
				g.drawString(friend.getMstJob().name, 163, (88 + (i * 15)) + Font.getDefaultFont().getAscent());
				g.clearClip();
			}
			if (characterCursor.isViewOver())
			{
				// Same proportional scrollbar as the bait list but on a 149-pixel track; with 10
				// visible of 20 friends it is 74 high and moves by 75 across the full scroll.
				int barHeight = ((149 * characterCursor.viewNum) / characterCursor.menuListNum);
				int barOffset = ((149 - barHeight) * characterCursor.viewPoint) / (characterCursor.menuListNum - characterCursor.viewNum);

				g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				g.fillRect(249, 87 + barOffset, 1, barHeight);
			}

			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawLine(27, 237, 249, 237);

			// Friend count against FriendList.MAX_FRIEND, right-aligned at x 248.
			String s0 = FieldData.FRIEND.friends.Length + "/" + FriendList.MAX_FRIEND;
			g.drawString(s0, 212 - Font.getDefaultFont().getBBoxWidth(s0) + 36, 239 + Font.getDefaultFont().getAscent());
		}

		private void drawMenu(Graphics g)
		{
			// The popup grows with MENU_NUM and is centred on (120, 160): 86 by 51, so its corner
			// is at (77, 135).
			int width = 86;
			int height = 23 + ((14 * MENU_NUM));
			int x = 120 - width / 2;
			int y = 160 - height / 2;

			//-------------------------
			// 下地
			//-------------------------
			ImagePanel.drawPanel(g, x, y, width, height, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			// The friend's name is centred in the space between the 4-pixel side margins.
			g.drawString(selectFriend.name, x + 4 + (width - 8 - Font.getDefaultFont().getBBoxWidth(selectFriend.name)) / 2, y + 4 + Font.getDefaultFont().getAscent());
			g.drawLine(x + 4, y + 17, x + width - 5, y + 17);

			//-------------------------
			// メニュー
			//-------------------------
			g.setColor(Graphics.getColorOfRGB(70, 70, 70));
			// The highlight bar is moved 14 pixels per menuCursor step, lining up with the rows
			// below.
			g.fillRect(x + 4, y + 19 + (14 * menuCursor.point), width - 8, 14);

			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("whisperを送る", x + 5, y + 20 + (14 * MENU_WHISPER) + Font.getDefaultFont().getAscent());
			g.drawString("除名", x + 5, y + 20 + (14 * MENU_DELETE) + Font.getDefaultFont().getAscent());
		}

		private void drawMesInfo(Graphics g)
		{
			if (mesInfo == null)
			{
				return;
			}

			//-------------------------
			// 下地
			//-------------------------
			ImageParchment.drawParchment(g, 36, 124, 7, 3);

			g.setColor(Graphics.getColorOfRGB(0, 0, 0));

			//-------------------------
			// メッセージ
			//-------------------------
			for (int i = 0; i < mesInfo.Length; i++)
			{
				g.drawString(mesInfo[i], 48, 136 + (14 * i) + Font.getDefaultFont().getAscent());
			}

			//-------------------------
			// ボタン
			//-------------------------
			if (MES_DELETE == mesInfo)
			{
				// はい
				g.drawString("はい", 72, 175 + Font.getDefaultFont().getAscent());
				g.drawString("いいえ", 132, 175 + Font.getDefaultFont().getAscent());
				if (isMesInfo)
				{
					cursorIcon.drawMoveImage(g, 48, 165);
				}
				else
				{
					cursorIcon.drawMoveImage(g, 108, 165);
				}
			}
			else
			{
				g.drawString("OK", 114, 175 + Font.getDefaultFont().getAscent());

				cursorIcon.drawMoveImage(g, 90, 165);
			}
		}

		public void IMEEvent(int type, string text)
		{
			// Only event type 3 is handled; text with emoji removed that ends up empty is ignored
			// and the submenu stays open.
			if (3 == (type))
			{
				text = Tools_common.deleteEmoji(text);

				if (0 < text.Length)
				{
					//-----------------------
					// チャットログに登録
					//-----------------------
					ChatLog chatLog = new ChatLog(ChatLog.TYPE_WISPER, text, selectFriend.name);
					FieldData.CHAT.addLog(fieldScene, chatLog.toMessageLog());

					//-----------------------
					// 登録
					//-----------------------
					fieldScene.periodicConnect.playerChatLogSet.set(chatLog);

					//-----------------------
					// 戻る
					//-----------------------
					mode = MODE_NORMAL;
				}
			}
		}
	}
}
