/*
 * Runs a full-screen dialog in which the player picks an equipment item from the bag and a release
 * material, then sends a request to add one sphere slot to that item. control handles one frame of
 * input, checking in this order: an open message box, then the info panel, then the current mode
 * (main menu, item list, material list, release in progress). draw paints the main menu every
 * frame and layers the mode's panel and the overlays on top in a matching order. create must run
 * before control or draw, because it builds the cursors, the info panel, the progress bar and the
 * item list. A release sends a PlayerSphereSlotRelease to the game server, plays a fixed 30-frame
 * animation, waits for the reply, and applies the outcome locally once, guarded by isReflect.
 */
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.item;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.util;
using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.dialog.field
{
	public class FieldItemSlotReleaseDialog : DialogBoxJob
	{
		/// <summary>
		/// Mode values stored in mode; control and draw compare against them by value to choose the
		/// handler and the overlay.
		/// </summary>
		private static int MODE_NORMAL = 0;

		private static int MODE_ITEM = 1;

		private static int MODE_RELEASE_ITEM = 2;

		private static int MODE_RELEASE = 3;

		/// <summary>
		/// Row indexes of the main menu; each one also selects the matching row of
		/// menuCursorIconPos.
		/// </summary>
		private static int MENU_ITEM = 0;

		private static int MENU_RELEASE_ITEM = 1;

		private static int MENU_ENTER = 2;

		/// <summary>
		/// Must equal the number of rows in menuCursorIconPos, because the cursor position indexes
		/// that array.
		/// </summary>
		private static int MENU_NUM = 3;

		/// <summary>
		/// Message arrays are compared by reference in controlMesInfo and drawMesInfo, so each one
		/// must stay a distinct instance; each element is drawn as one line.
		/// </summary>
		private static string[] MES_NO_ITEM = new string[] { "解放可能な装備がありませ", "ん。" };

		private static string[] MES_NO_MONEY = new string[] { "所持金が足りません。" };

		private static string[] MES_NOT_SET_ITEM = new string[] { "解放する装備が設定されて", "いません。" };

		private static string[] MES_NOT_SET_RELEASE_ITEM = new string[] { "解放用素材が設定されてい", "ません。" };

		private static string[] MES_NG_LOCK_ITEM = new string[] { "ｱｲﾃﾑがﾛｯｸされています。" };

		private static string[] MES_CHECK_RELEASE = new string[] { "本当に解放しますか？" };

		private static string[] MES_END = new string[] { "解放を終了しますか？" };

		private FieldScene fieldScene;

		private int mode;

		private QuillPen cursorIcon;

		private MenuCursor menuCursor;

		/// <summary>
		/// The chosen equipment. Choosing a new one clears releaseItem, because the material list
		/// and the cost both depend on this item's useLevelMin.
		/// </summary>
		private Item selectItem;

		private MasterItemSlotRelease releaseItem;

		/// <summary>
		/// Built only in create, so an entry chosen from it stays valid for the dialog's lifetime.
		/// </summary>
		private Item[] itemMenus;

		private int itemMenuViewNum = 10;

		private MenuCursor itemMenuCursor;

		/// <summary>
		/// Rebuilt on every entry into material mode from the current selectItem.
		/// </summary>
		private MasterItemSlotRelease[] releaseMenus;

		private int releaseMenuViewNum = 5;

		private MenuCursor releaseMenuCursor;

		/// <summary>
		/// Stays null until release runs; it is only dereferenced in MODE_RELEASE, which release
		/// sets after creating it.
		/// </summary>
		public PlayerSphereSlotRelease playerSphereSlotRelease;

		/// <summary>
		/// Frames elapsed in the release animation, counting from 0 up to releaseCountMax.
		/// </summary>
		private int releaseCount;

		private int releaseCountMax = 30;

		private ProgressBar releaseBar;

		private Info info;

		private string[] mesInfo;

		/// <summary>
		/// Choice in a yes/no prompt: true puts the cursor on the left option, false on the right.
		/// </summary>
		private bool isMesInfo;

		/// <summary>
		/// Cursor x,y for each main-menu row, indexed by menuCursor.point.
		/// </summary>
		private int[][] menuCursorIconPos = new int[][]
		{
			new int[] { 37, 57 },
			new int[] { 37, 89 },
			new int[] { 85, 222 }
		};

		public FieldItemSlotReleaseDialog(FieldScene fs)
		{
			isFullScreen = true;
			fieldScene = fs;
		}

		/// <summary>
		/// itemMenuCursor must exist before setItemMenu runs, because setItemMenu writes the list
		/// count and resets the cursor.
		/// </summary>
		public void create()
		{
			menuCursor = new MenuCursor();
			menuCursor.menuListNum = MENU_NUM;
			itemMenuCursor = new MenuCursor();
			itemMenuCursor.viewNum = itemMenuViewNum;
			releaseMenuCursor = new MenuCursor();
			releaseMenuCursor.viewNum = releaseMenuViewNum;
			info = new Info();
			info.create();
			releaseBar = new ProgressBar(120, 15, Graphics.getColorOfRGB(0, 0, 0), 60, 160, Graphics.getColorOfRGB(0, 128, 255));
			mode = MODE_NORMAL;
			setItemMenu();
			selectItem = null;
			releaseItem = null;
			mesInfo = null;
			playerSphereSlotRelease = null;
		}

		/// <summary>
		/// isCreateImage is false while images are loaded and set back to true by disposeImage.
		/// </summary>
		public override void createImage()
		{
			cursorIcon = new QuillPen();
			cursorIcon.create();
			isCreateImage = false;
		}

		/// <summary>
		/// Releases only the info panel; cursorIcon is released separately in disposeImage.
		/// </summary>
		public override void dispose()
		{
			info.dispose();
			info = null;
		}

		public override void disposeImage()
		{
			cursorIcon.dispose();
			cursorIcon = null;
			Tools_common.SystemGCCollect();
			isCreateImage = true;
		}

		/// <summary>
		/// Soft label 1 is offered only in the main menu; every sub-mode clears it.
		/// </summary>
		public override void setSoftLabel(Canvas canvas)
		{
			if (MODE_NORMAL == mode)
			{
				canvas.setSoftLabel(1, "ｷｬﾝｾﾙ");
			}
			else
			{
				canvas.setSoftLabel(1, null);
			}
			canvas.setSoftLabel(2, null);
		}

		/// <summary>
		/// Accepts an item only if it is unlocked, not rental-closed, not an avatar item and in
		/// category 1, and it still has room for another sphere. For example, with 2 default slots
		/// and 1 release slot, an item holding 3 spheres is rejected and one holding 2 is accepted.
		/// The MasterEquipment cast happens only after the category check has passed.
		/// </summary>
		private bool isCheckRelease(Item item)
		{
			if (item.isLock)
			{
				return false;
			}
			if (Item.RENTAL_CLOSE == item.rentalCondition)
			{
				return false;
			}
			if (((PCModel)fieldScene.pc.model).isAvatar(item))
			{
				return false;
			}
			MasterItem master = item.getMaster();
			if (1 != master.categoryId)
			{
				return false;
			}
			if (item.spheres.Length >= ((MasterEquipment)master).sphereSlotDefault + ((MasterEquipment)master).sphereSlotRelease)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Walks the bag's linked list twice, once to count matches and once to fill, so the array
		/// is exactly sized; this relies on the bag not changing between the two passes.
		/// </summary>
		private void setItemMenu()
		{
			int num = 0;
			for (Item item = FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
			{
				if (isCheckRelease(item))
				{
					num++;
				}
			}
			itemMenus = new Item[num];
			num = 0;
			for (Item item2 = FieldData.PLAYER_ITEMBAG.playerItem; item2 != null; item2 = item2.next)
			{
				if (isCheckRelease(item2))
				{
					itemMenus[num] = item2;
					num++;
				}
			}
			itemMenuCursor.menuListNum = num;
			itemMenuCursor.point = 0;
			itemMenuCursor.viewPoint = 0;
		}

		/// <summary>
		/// Keeps every material whose level times 10 is at least the item's useLevelMin. For
		/// example, with useLevelMin 25, a level 2 material (20) is excluded and a level 3 material
		/// (30) is included. The list can come out empty; controlReleaseItem and drawComment check
		/// for that.
		/// </summary>
		private void setReleaseItemMenu()
		{
			int num = ((MasterEquipment)selectItem.getMaster()).useLevelMin;
			int num2 = 0;
			for (int i = 0; i < MasterData.MASTER_ITEM_SLOT_RELEASES.Length; i++)
			{
				if (num <= MasterData.MASTER_ITEM_SLOT_RELEASES[i].level * 10)
				{
					num2++;
				}
			}
			releaseMenus = new MasterItemSlotRelease[num2];
			num2 = 0;
			for (int j = 0; j < MasterData.MASTER_ITEM_SLOT_RELEASES.Length; j++)
			{
				if (num <= MasterData.MASTER_ITEM_SLOT_RELEASES[j].level * 10)
				{
					releaseMenus[num2] = MasterData.MASTER_ITEM_SLOT_RELEASES[j];
					num2++;
				}
			}
			releaseMenuCursor.menuListNum = num2;
			releaseMenuCursor.point = 0;
			releaseMenuCursor.viewPoint = 0;
		}

		/// <summary>
		/// Costs nothing with a LEVEL_MAX material; otherwise the cost is useLevelMin squared times
		/// 40, so useLevelMin 25 gives 25,000. Requires both releaseItem and selectItem to be set.
		/// </summary>
		private int getNeedMoney()
		{
			if (MasterItemSlotRelease.LEVEL_MAX == releaseItem.level)
			{
				return 0;
			}
			int num = ((MasterEquipment)selectItem.getMaster()).useLevelMin;
			return num * num * 40;
		}

		private bool isNeedMoney()
		{
			return getNeedMoney() <= FieldData.PLAYER_MONEY.money;
		}

		/// <summary>
		/// Money is not deducted here; controlRelease deducts it only after a successful reply
		/// arrives.
		/// </summary>
		private void release()
		{
			playerSphereSlotRelease = new PlayerSphereSlotRelease(selectItem.id, releaseItem.mstItemId);
			NetworkThread.gameServerTCPConnector.add(playerSphereSlotRelease);
			releaseCount = 0;
			mode = MODE_RELEASE;
		}

		/// <summary>
		/// The first call only sets isKeyFlg, so no input is handled and the cursor does not
		/// animate on that frame.
		/// </summary>
		public override void control()
		{
			if (!isKeyFlg)
			{
				isKeyFlg = true;
			}
			else if (mesInfo != null)
			{
				controlMesInfo();
			}
			else if (info.isDraw)
			{
				SmartphoneUIFlag.show(1);
				// Keys 32 and 10 close the info panel; any other input is passed to the panel.
				if (Key.isKeyPush(32) || Key.isKeyPush(10))
				{
					info.isDraw = false;
				}
				else
				{
					info.control();
				}
			}
			else if (MODE_NORMAL == mode)
			{
				controlNormal();
			}
			else if (MODE_ITEM == mode)
			{
				controlItem();
			}
			else if (MODE_RELEASE_ITEM == mode)
			{
				controlReleaseItem();
			}
			else if (MODE_RELEASE == mode)
			{
				controlRelease();
			}
			if (isKeyFlg)
			{
				cursorIcon.nextImage();
			}
		}

		/// <summary>
		/// Key 20 acts on the current row. For the enter row, the item, the material and the money
		/// are checked in that order, and the first missing one decides the message shown. The
		/// release prompt opens with isMesInfo false, so the cursor starts on the right-hand
		/// option. Keys 17 and 19 wrap around the menu and also repeat while held.
		/// </summary>
		private void controlNormal()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20))
			{
				if (MENU_ITEM == menuCursor.point)
				{
					if (itemMenus.Length != 0)
					{
						itemMenuCursor.point = 0;
						mode = MODE_ITEM;
						fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
					}
					else
					{
						mesInfo = MES_NO_ITEM;
					}
				}
				else if (MENU_RELEASE_ITEM == menuCursor.point)
				{
					if (selectItem != null)
					{
						setReleaseItemMenu();
						mode = MODE_RELEASE_ITEM;
						fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
					}
					else
					{
						mesInfo = MES_NOT_SET_ITEM;
					}
				}
				else if (MENU_ENTER == menuCursor.point)
				{
					if (selectItem == null)
					{
						mesInfo = MES_NOT_SET_ITEM;
					}
					else if (releaseItem == null)
					{
						mesInfo = MES_NOT_SET_RELEASE_ITEM;
					}
					else if (!isNeedMoney())
					{
						mesInfo = MES_NO_MONEY;
					}
					else
					{
						mesInfo = MES_CHECK_RELEASE;
						isMesInfo = false;
						fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
					}
				}
			}
			else if (Key.isKeyPush(32) || Key.isKeyPush(21))
			{
				mesInfo = MES_END;
				isMesInfo = false;
			}
			else if (Key.isKeyPush(10))
			{
				if (MENU_ITEM == menuCursor.point && selectItem != null)
				{
					info.setItem(selectItem);
					info.isDraw = true;
				}
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				menuCursor.upLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				menuCursor.downLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		/// <summary>
		/// Always indexes itemMenus, which is safe because this mode is entered only when the list
		/// is non-empty and the list is never rebuilt.
		/// </summary>
		private void controlItem()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20))
			{
				// Choosing an item clears the material, so an entry picked for an earlier item
				// cannot carry over.
				selectItem = itemMenus[itemMenuCursor.point];
				releaseItem = null;
				mode = MODE_NORMAL;
				fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
			}
			else if (Key.isKeyPush(32))
			{
				mode = MODE_NORMAL;
			}
			else if (Key.isKeyPush(10))
			{
				info.setItem(itemMenus[itemMenuCursor.point]);
				info.isDraw = true;
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				itemMenuCursor.upLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				itemMenuCursor.downLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		/// <summary>
		/// The chosen material must be in the bag and unlocked. If it is absent, key 20 does
		/// nothing and the mode stays open.
		/// </summary>
		private void controlReleaseItem()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20) && releaseMenus.Length != 0)
			{
				Item item = FieldData.PLAYER_ITEMBAG.findMasterId(releaseMenus[releaseMenuCursor.point].mstItemId);
				if (item != null)
				{
					if (item.isLock)
					{
						mesInfo = MES_NG_LOCK_ITEM;
					}
					else
					{
						releaseItem = releaseMenus[releaseMenuCursor.point];
						mode = MODE_NORMAL;
						fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
					}
				}
			}
			else if (Key.isKeyPush(32))
			{
				mode = MODE_NORMAL;
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				releaseMenuCursor.upLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				releaseMenuCursor.downLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		/// <summary>
		/// Key 20 closes any message. It acts further only when a confirmation prompt is answered
		/// with the left option: the release prompt starts a release and the end prompt closes the
		/// dialog. Keys 16 and 18 move the choice left and right.
		/// </summary>
		private void controlMesInfo()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20))
			{
				if (MES_CHECK_RELEASE == mesInfo)
				{
					if (isMesInfo)
					{
						release();
					}
				}
				else if (MES_END == mesInfo && isMesInfo)
				{
					isActive = false;
				}
				mesInfo = null;
			}
			else if (Key.isKeyPush(16))
			{
				isMesInfo = true;
			}
			else if (Key.isKeyPush(18))
			{
				isMesInfo = false;
			}
		}

		/// <summary>
		/// For the first 30 frames only the animation runs, with a sound on every fifth frame (0,
		/// 5, ... 25, six plays). After that it waits for the server reply. The reply is applied
		/// exactly once, because isReflect then blocks reapplication; after that, key 20 closes the
		/// dialog.
		/// </summary>
		private void controlRelease()
		{
			if (releaseCount < releaseCountMax)
			{
				if (releaseCount % 5 == 0)
				{
					fieldScene.sePlayer.play(SEConfig.UPGRADE);
				}
				releaseCount++;
				return;
			}
			if (!playerSphereSlotRelease.isEnd)
			{
				return;
			}
			SmartphoneUIFlag.show(1);
			if (!playerSphereSlotRelease.isReflect)
			{
				if (playerSphereSlotRelease.result)
				{
					// When the item is destroyed while equipped, it is taken off its first
					// equipment slot and the new equipment set is queued for sending.
					if (PlayerSphereSlotRelease.FAILURE_TYPE_DELETE == playerSphereSlotRelease.failureType)
					{
						PCModel pCModel = (PCModel)fieldScene.pc.model;
						if (pCModel.isEquipment(selectItem))
						{
							MasterEquipment masterEquipment = (MasterEquipment)selectItem.getMaster();
							pCModel.takeOffEquipment(masterEquipment.equipmentSlot[0]);
							fieldScene.periodicConnect.playerEquipSet.set(pCModel.getEquipments());
						}
					}
					// A failure type of 0 means success. The sphere array grows by one, and the
					// new last entry stays null as an empty slot.
					if (playerSphereSlotRelease.failureType == 0)
					{
						MasterSphere[] array = new MasterSphere[selectItem.spheres.Length + 1];
						for (int i = 0; i < selectItem.spheres.Length; i++)
						{
							array[i] = selectItem.spheres[i];
						}
						selectItem.spheres = array;
						fieldScene.sePlayer.play(SEConfig.UPGRADE_S);
					}
					else
					{
						fieldScene.sePlayer.play(SEConfig.UPGRADE_F);
					}
					// The server lists the materials to remove by id and stack count; ids that are
					// no longer in the bag are skipped.
					for (int j = 0; j < playerSphereSlotRelease.discardItemIds.Length; j++)
					{
						Item item = FieldData.PLAYER_ITEMBAG.findId(playerSphereSlotRelease.discardItemIds[j]);
						if (item != null)
						{
							FieldData.PLAYER_ITEMBAG.discard2(item, playerSphereSlotRelease.discardItemStacks[j]);
						}
					}
					// getNeedMoney still returns the amount shown before release, because
					// selectItem and releaseItem are unchanged.
					FieldData.PLAYER_MONEY.money -= getNeedMoney();
					playerSphereSlotRelease.isReflect = true;
				}
			}
			else if (Key.isKeyPush(20))
			{
				isActive = false;
				fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
			}
		}

		/// <summary>
		/// The main menu is always drawn first, then the mode panel, then the comment, money, info
		/// panel and message box, so the message box covers everything else.
		/// </summary>
		public override void draw(Graphics g)
		{
			Tools_common.drawMenuBack();
			ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("ｽﾌｨｱ(ｴﾝﾁｬﾝﾄ上限解放)", 60, 6 + Font.getDefaultFont().getAscent());
			drawNormal(g);
			if (MODE_ITEM == mode)
			{
				drawItem(g);
			}
			else if (MODE_RELEASE_ITEM == mode)
			{
				drawReleaseItem(g);
			}
			else if (MODE_RELEASE == mode)
			{
				drawRelease(g);
			}
			drawComment(g);
			drawMoney(g);
			drawInfo(g);
			drawMesInfo(g);
		}

		private void drawNormal(Graphics g)
		{
			ImageParchment.drawParchment(g, 24, 40, 8, 9);
			g.setColor(Graphics.getColorOfRGB(48, 28, 7));
			g.fillRect(59, 65, 122, 14);
			g.fillRect(59, 97, 122, 14);
			g.fillRect(59, 129, 122, 14);
			g.fillRect(59, 144, 122, 14);
			g.fillRect(59, 159, 122, 14);
			g.fillRect(107, 230, 26, 14);
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("装備", 108, 52 + Font.getDefaultFont().getAscent());
			g.drawString("解放用素材", 90, 84 + Font.getDefaultFont().getAscent());
			if (selectItem != null)
			{
				g.setClip(59, 65, 122, 14);
				if (((PCModel)fieldScene.pc.model).isEquipment(selectItem))
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 128));
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				}
				g.drawString(selectItem.getName(), 60, 66 + Font.getDefaultFont().getAscent());
				g.clearClip();
			}
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("費用：", 60, 130 + Font.getDefaultFont().getAscent());
			g.drawString("成功率：", 60, 145 + Font.getDefaultFont().getAscent());
			g.drawString("装備消滅率：", 60, 160 + Font.getDefaultFont().getAscent());
			if (releaseItem != null)
			{
				g.setClip(59, 97, 122, 14);
				g.drawString(releaseItem.getMaster().getName(), 60, 98 + Font.getDefaultFont().getAscent());
				g.clearClip();
				g.drawString(StringUtil.numFormat(getNeedMoney()) + "i", 96, 130 + Font.getDefaultFont().getAscent());
				// Success rate: 100 with a LEVEL_MAX material, otherwise (level*10 -
				// useLevelMin)/2 + 10, capped at 50. For example, level 5 with useLevelMin 30
				// gives (50-30)/2+10 = 20%.
				int num;
				if (MasterItemSlotRelease.LEVEL_MAX == releaseItem.level)
				{
					num = 100;
				}
				else
				{
					num = (releaseItem.level * 10 - ((MasterEquipment)selectItem.getMaster()).useLevelMin) / 2 + 10;
					if (num > 50)
					{
						num = 50;
					}
				}
				g.drawString(num.ToString() + "%", 108, 145 + Font.getDefaultFont().getAscent());
				// The remainder is printed as tens digit, then the ones digit after a point: 80
				// prints "8%" and 75 prints "7.5%". The two warning lines appear whenever the
				// remainder is above zero.
				num = 100 - num;
				g.drawString((num / 10).ToString() + ((num % 10 == 0) ? "%" : ("." + (num % 10) + "%")), 132, 160 + Font.getDefaultFont().getAscent());
				if (0 < num)
				{
					g.setColor(Graphics.getColorOfRGB(0, 0, 0));
					g.drawString("消滅した際にはｴﾝﾁｬﾝﾄされた", 42, 182 + Font.getDefaultFont().getAscent());
					g.drawString("ｽﾌｨｱも消滅します。", 42, 196 + Font.getDefaultFont().getAscent());
				}
			}
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("決定", 108, 231 + Font.getDefaultFont().getAscent());
			// The menu cursor is hidden while a sub-mode, the info panel or a message box is
			// active.
			if (MODE_NORMAL == mode && !info.isDraw && mesInfo == null)
			{
				cursorIcon.drawMoveImage(g, menuCursorIconPos[menuCursor.point][0], menuCursorIconPos[menuCursor.point][1]);
			}
		}

		/// <summary>
		/// checkView adjusts viewPoint before drawing. Rows run from viewPoint up to viewNum
		/// entries or the end of the list, and equipped items are drawn in yellow.
		/// </summary>
		private void drawItem(Graphics g)
		{
			itemMenuCursor.checkView();
			ImageParchment.drawParchment(g, 48, 64, 6, 7);
			for (int i = 0; i < itemMenuCursor.viewNum; i++)
			{
				if (itemMenuCursor.menuListNum <= itemMenuCursor.viewPoint + i)
				{
					break;
				}
				g.setClip(59, 73 + 15 * i, 122, 14);
				g.setColor(Graphics.getColorOfRGB(48, 28, 7));
				g.fillRect(59, 73 + 15 * i, 122, 14);
				if (((PCModel)fieldScene.pc.model).isEquipment(itemMenus[itemMenuCursor.viewPoint + i]))
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 128));
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				}
				g.drawString(itemMenus[itemMenuCursor.viewPoint + i].getName(), 60, 74 + 15 * i + Font.getDefaultFont().getAscent());
				g.clearClip();
				if (itemMenuCursor.viewPoint + i == itemMenuCursor.point && !info.isDraw)
				{
					cursorIcon.drawMoveImage(g, 36, 64 + 15 * i);
				}
			}
			if (itemMenuCursor.isViewOver())
			{
				ScrollBar.draw(g, 182, 73, 149, itemMenuCursor.viewPoint, itemMenuCursor.viewNum, itemMenuCursor.menuListNum);
			}
		}

		/// <summary>
		/// Each material name is coloured by availability: grey if absent from the bag, pink if
		/// locked, white if usable. The owned count is right-aligned to x 191.
		/// </summary>
		private void drawReleaseItem(Graphics g)
		{
			releaseMenuCursor.checkView();
			ImageParchment.drawParchment(g, 36, 100, 7, 4);
			for (int i = 0; i < releaseMenuCursor.viewNum; i++)
			{
				if (releaseMenuCursor.menuListNum <= releaseMenuCursor.viewPoint + i)
				{
					break;
				}
				g.setColor(Graphics.getColorOfRGB(48, 28, 7));
				g.fillRect(49, 111 + 15 * i, 122, 14);
				g.fillRect(172, 111 + 15 * i, 20, 14);
				Item item = FieldData.PLAYER_ITEMBAG.findMasterId(releaseMenus[releaseMenuCursor.viewPoint + i].mstItemId);
				if (item == null)
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				else if (item.isLock)
				{
					g.setColor(Graphics.getColorOfRGB(255, 102, 153));
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				}
				g.drawString(releaseMenus[releaseMenuCursor.viewPoint + i].getMaster().getName(), 50, 112 + 15 * i + Font.getDefaultFont().getAscent());
				string text = null;
				if (item == null)
				{
					text = "0";
				}
				else
				{
					string text2 = item.stack.ToString();
					text = text2 ?? "";
				}
				g.drawString(text, 191 - Font.getDefaultFont().getBBoxWidth(text), 112 + 15 * i + Font.getDefaultFont().getAscent());
				if (releaseMenuCursor.viewPoint + i == releaseMenuCursor.point && !info.isDraw && mesInfo == null)
				{
					cursorIcon.drawMoveImage(g, 26, 102 + 15 * i);
				}
			}
			if (releaseMenuCursor.isViewOver())
			{
				ScrollBar.draw(g, 193, 111, 74, releaseMenuCursor.viewPoint, releaseMenuCursor.viewNum, releaseMenuCursor.menuListNum);
			}
		}

		/// <summary>
		/// Until the reply has been applied, the progress bar shows releaseCount out of
		/// releaseCountMax; afterwards, the result text is chosen by failureType, and any type
		/// other than the two failure types counts as success.
		/// </summary>
		private void drawRelease(Graphics g)
		{
			ImageParchment.drawParchment(g, 48, 124, 6, 3);
			if (playerSphereSlotRelease.isReflect)
			{
				g.setColor(Graphics.getColorOfRGB(48, 28, 7));
				g.fillRect(59, 150, 122, 14);
				g.setColor(Graphics.getColorOfRGB(0, 0, 0));
				if (PlayerSphereSlotRelease.FAILURE_TYPE_NORMAL == playerSphereSlotRelease.failureType)
				{
					g.drawString("失敗しました", 59, 136 + Font.getDefaultFont().getAscent());
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				}
				else if (PlayerSphereSlotRelease.FAILURE_TYPE_DELETE == playerSphereSlotRelease.failureType)
				{
					g.drawString("失敗、ｱｲﾃﾑ消滅", 59, 136 + Font.getDefaultFont().getAscent());
					g.setColor(Graphics.getColorOfRGB(255, 0, 0));
				}
				else
				{
					g.drawString("大成功！", 59, 136 + Font.getDefaultFont().getAscent());
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				}
				g.setClip(59, 150, 122, 14);
				g.drawString(selectItem.getName(), 60, 151 + Font.getDefaultFont().getAscent());
				g.clearClip();
				g.setColor(Graphics.getColorOfRGB(0, 0, 0));
				g.drawString("OK", 114, 175 + Font.getDefaultFont().getAscent());
				cursorIcon.drawMoveImage(g, 90, 165);
			}
			else
			{
				g.setColor(Graphics.getColorOfRGB(0, 0, 0));
				g.drawString("ｴﾝﾁｬﾝﾄ上限解放中…", 63, 139 + Font.getDefaultFont().getAscent());
				releaseBar.setBar(releaseCount, releaseCountMax);
				releaseBar.draw(g);
			}
		}

		/// <summary>
		/// Wraps the comment into at most three lines and stops early once getLineBreak makes no
		/// progress. In item mode it indexes itemMenus without a length check, relying on that list
		/// being non-empty.
		/// </summary>
		private void drawComment(Graphics g)
		{
			ImagePanel.drawPanel(g, 0, 272, 240, 48, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
			string text = null;
			if (MODE_NORMAL == mode)
			{
				if (MENU_ITEM == menuCursor.point)
				{
					if (selectItem != null)
					{
						text = selectItem.getMaster().getComment();
					}
				}
				else if (MENU_RELEASE_ITEM == menuCursor.point && releaseItem != null)
				{
					text = releaseItem.getMaster().getComment();
				}
			}
			else if (MODE_ITEM == mode)
			{
				text = itemMenus[itemMenuCursor.point].getMaster().getComment();
			}
			else if (MODE_RELEASE_ITEM == mode && releaseMenus.Length != 0)
			{
				text = releaseMenus[releaseMenuCursor.point].getMaster().getComment();
			}
			if (text == null)
			{
				return;
			}
			int num = 0;
			int num2 = 0;
			for (int i = 0; i < 3; i++)
			{
				num2 = Font.getDefaultFont().getLineBreak(text, num, text.Length - num, 240 - Font.getDefaultFont().getHeight() * 2);
				if (num == num2)
				{
					break;
				}
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				g.drawString(ExMethod.substring(text, num, num2), 12, 277 + 14 * i + Font.getDefaultFont().getAscent());
				num = num2;
			}
		}

		private void drawMoney(Graphics g)
		{
			string text = "所持金:" + StringUtil.numFormat(FieldData.PLAYER_MONEY.money) + "i";
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString(text, 239 - Font.getDefaultFont().getBBoxWidth(text), 259 + Font.getDefaultFont().getAscent());
		}

		/// <summary>
		/// Flag 32 is shown whenever key 10 would open the info panel: on the item row with an item
		/// chosen, or in a non-empty item list.
		/// </summary>
		private void drawInfo(Graphics g)
		{
			if (info.isDraw)
			{
				SmartphoneUIFlag.show(32);
				info.draw(g);
				return;
			}
			if (MODE_NORMAL == mode)
			{
				if (MENU_ITEM == menuCursor.point && selectItem != null)
				{
					SmartphoneUIFlag.show(32);
				}
			}
			else if (MODE_ITEM == mode && itemMenus.Length != 0)
			{
				SmartphoneUIFlag.show(32);
			}
		}

		/// <summary>
		/// The release and end prompts get two options with the cursor set by isMesInfo; every
		/// other message gets a single OK.
		/// </summary>
		private void drawMesInfo(Graphics g)
		{
			if (mesInfo == null)
			{
				return;
			}
			ImageParchment.drawParchment(g, 36, 124, 7, 3);
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			for (int i = 0; i < mesInfo.Length; i++)
			{
				g.drawString(mesInfo[i], 48, 136 + 14 * i + Font.getDefaultFont().getAscent());
			}
			if (MES_END == mesInfo || MES_CHECK_RELEASE == mesInfo)
			{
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
	}
}
