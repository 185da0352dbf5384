/*
 * A full-screen dialog that lets the player raise the upgrade level of an eligible item from the
 * bag, optionally spending an insurance item. The int field mode picks which control and draw
 * handler runs each frame. The main menu has four rows: item, odds option, insurance item and
 * confirm. Picking an item loads its odds options from master data. Confirming runs checks for
 * money, materials and locks, asks for a yes/no, and then queues a PlayerItemUpgrade request on
 * the game server connection. Upgrade mode plays a fixed-length progress animation, waits for the
 * request's isEnd, and applies the server's result to the bag and money once, guarded by
 * isReflect. A non-null mesInfo message and the open info panel both take input before any mode
 * handler, and are drawn on top of everything.
 */
namespace com.garnorex.ellicia.ui.dialog.@field
{
	/// <summary>
	/// Lifecycle: create() builds the cursors, info panel and progress bar, then resets state
	/// through init(). createImage() and disposeImage() own the two cursor icons, separately from
	/// dispose(), which releases only the info panel.
	/// </summary>
	public class FieldItemUpgradeDialog : DialogBoxJob
	{
		/// <summary>
		/// Mode values 0 to 4 stored in mode; control() and draw() compare against them to pick a
		/// handler.
		/// </summary>
		private static int MODE_NORMAL = 0;

		private static int MODE_ITEM = 1;

		private static int MODE_UPGRADE_INFO = 2;

		private static int MODE_FAILURE_ITEM = 3;

		private static int MODE_UPGRADE = 4;

		/// <summary>
		/// Row indexes of menuCursor on the main panel; they also index menuCursorIconPos, and
		/// MENU_NUM is the row count.
		/// </summary>
		private static int MENU_ITEM = 0;

		private static int MENU_UPGRADE_INFO = 1;

		private static int MENU_FAILURE_ITEM = 2;

		private static int MENU_ENTER = 3;

		private static int MENU_NUM = 4;

		private com.garnorex.ellicia.framework.scene.FieldScene fieldScene;

		private int mode;

		private QuillPen cursorIcon;

		private ImagePageCursor arrowIcon;

		private MenuCursor menuCursor;

		/// <summary>
		/// Pixel position of the quill cursor for each main-menu row, indexed by menuCursor.point,
		/// so it needs MENU_NUM entries.
		/// </summary>
		private int[][] menuCursorIconPos = new int[][] { new int[] { 37, 57 }, new int[] { 23, 88 }, new int[] { 37, 181 }, new int[] { 85, 222 } };

		private com.garnorex.ellicia.item.Item selectItem;

		/// <summary>
		/// Set when an item is picked and its upgrade level was 0 then; drawNormal and drawUpgrade
		/// use it to choose the failure wording.
		/// </summary>
		private bool isZero;

		/// <summary>
		/// Chosen insurance entry, or null for none; set only in controlFailureItem and cleared by
		/// init().
		/// </summary>
		private com.garnorex.ellicia.master.item.MasterItemUpgradeFailure failureItem;

		/// <summary>
		/// Snapshot of eligible bag items built by setItemMenu; MODE_ITEM indexes it with
		/// itemMenuCursor.point.
		/// </summary>
		private com.garnorex.ellicia.item.Item[] itemMenus;

		private MenuCursor itemMenuCursor;

		private int itemMenuViewNum = 10;

		/// <summary>
		/// One-based ids into MASTER_ITEM_UPGRADE_ODDS for the selected item's current level, null
		/// until an item is picked. Every read of oddsIdMenus[oddsMenuCursor.point] - 1 therefore
		/// needs selectItem to be set first.
		/// </summary>
		private int[] oddsIdMenus;

		private MenuCursor oddsMenuCursor;

		private MenuCursor failureMenuCursor;

		private int failureMenuViewNum = 5;

		private ProgressBar upgradeBar;

		/// <summary>
		/// Frames elapsed in the upgrade animation, counting from 0 up to upgradeCountMax.
		/// </summary>
		private int upgradeCount;

		private int upgradeCountMax = 30;

		private Info info;

		/// <summary>
		/// Lines of the message box currently open. While non-null it takes all input. Its
		/// identity, compared by reference against the static arrays, decides whether it is a
		/// yes/no prompt.
		/// </summary>
		private string[] mesInfo;

		/// <summary>
		/// Yes/no cursor of the message box, true meaning yes; each confirm prompt opens with it
		/// false.
		/// </summary>
		private bool isMesInfo;

		private static string[] MES_NO_UPGRADE_ITEM = new string[] { "強化可能なｱｲﾃﾑがありませ", "ん。" };

		private static string[] MES_NO_MONEY = new string[] { "所持金が足りません。" };

		private static string[] MES_NO_NEED_ITEM = new string[] { "必要ｱｲﾃﾑが足りません。" };

		private static string[] MES_NOT_SET_UPGRADE_ITEM = new string[] { "強化するｱｲﾃﾑが設定されて", "いません。" };

		private static string[] MES_NG_LOCK_ITEM = new string[] { "ｱｲﾃﾑがﾛｯｸされています。" };

		private static string[] MES_CHECK_UPGRADE = new string[] { "本当に強化しますか？" };

		private static string[] MES_END = new string[] { "ｱｲﾃﾑ強化を終了しますか？" };

		private static string[] MES_HELP = new string[] { "失敗時に消費し、ﾃﾞﾒﾘｯﾄを", "軽減できます。" };

		/// <summary>
		/// The request being sent or just answered; its isEnd, result and isReflect flags drive
		/// controlUpgrade and drawUpgrade.
		/// </summary>
		public com.garnorex.ellicia.network.protocol.@set.player.PlayerItemUpgrade playerItemUpgrade;

		/// <summary>
		/// Only stores references; create() must still be called before control() or draw().
		/// </summary>
		public FieldItemUpgradeDialog(com.garnorex.ellicia.framework.scene.FieldScene fs) : base()
		{
			isFullScreen = true;
			fieldScene = fs;
		}

		/// <summary>
		/// Resets the dialog to a fresh state. setItemMenu writes itemMenuCursor, so create() has
		/// to have built the cursors first. Menu and insurance cursor positions are not reset here.
		/// </summary>
		private void init()
		{
			mode = MODE_NORMAL;
			setItemMenu();
			selectItem = null;
			oddsIdMenus = null;
			failureItem = null;
			mesInfo = null;
			playerItemUpgrade = null;
		}

		public void create()
		{
			menuCursor = new MenuCursor();
			menuCursor.menuListNum = MENU_NUM;
			itemMenuCursor = new MenuCursor();
			itemMenuCursor.viewNum = itemMenuViewNum;
			oddsMenuCursor = new MenuCursor();
			failureMenuCursor = new MenuCursor();
			// One extra row for the leading "none" entry at index 0, so row r maps to
			// MASTER_ITEM_UPGRADE_FAILURES[r - 1].
			failureMenuCursor.menuListNum = com.garnorex.ellicia.master.MasterData.MASTER_ITEM_UPGRADE_FAILURES.Length + 1;
			failureMenuCursor.viewNum = failureMenuViewNum;
			info = new Info();
			info.create();
			upgradeBar = new ProgressBar(120, 15, com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0), 60, 160, com.tordetra.ui.Graphics.getColorOfRGB(0, 128, 255));
			// Runs last because setItemMenu needs itemMenuCursor, which is created above.
			init();
		}

		public override void createImage()
		{
			cursorIcon = new QuillPen();
			cursorIcon.create();
			arrowIcon = new ImagePageCursor();
			arrowIcon.create(com.tordetra.ui.Graphics.getColorOfRGB(197, 71, 23));
			// Cleared after creating the icons; disposeImage sets it back to true once they are
			// released.
			isCreateImage = false;
		}

		public override void dispose()
		{
			info.dispose();
			info = null;
		}

		public override void disposeImage()
		{
			cursorIcon.dispose();
			cursorIcon = null;
			arrowIcon.dispose();
			arrowIcon = null;
			Tools_common.SystemGCCollect();
			isCreateImage = true;
		}

		/// <summary>
		/// Labels appear only in normal mode. Label 2 is shown only on the insurance row, which
		/// matches the key 10 help message in controlNormal.
		/// </summary>
		public override void setSoftLabel(com.tordetra.ui.Canvas canvas)
		{
			if (MODE_NORMAL == mode)
			{
				canvas.setSoftLabel(1, "ｷｬﾝｾﾙ");
				if (MENU_FAILURE_ITEM == menuCursor.point)
				{
					canvas.setSoftLabel(2, "ﾍﾙﾌﾟ");
				}
				else
				{
					canvas.setSoftLabel(2, null);
				}
			}
			else
			{
				canvas.setSoftLabel(1, null);
				canvas.setSoftLabel(2, null);
			}
		}

		/// <summary>
		/// Decides whether an item may be listed. Locked, rental-closed and avatar items are
		/// rejected. Only category 1 items with a nonzero mstUpgradeId are considered. The upgrade
		/// table must also have a non-null odds entry at the item's current level, so items at the
		/// table's end are excluded.
		/// </summary>
		private bool isCheckUpgrade(com.garnorex.ellicia.item.Item item)
		{
			if (item.isLock)
			{
				return false;
			}
			if (com.garnorex.ellicia.item.Item.RENTAL_CLOSE == item.rentalCondition)
			{
				return false;
			}
			if (((com.garnorex.ellicia.character.model.PCModel)fieldScene.pc.model).isAvatar(item))
			{
				return false;
			}
			com.garnorex.ellicia.master.item.MasterItem mi = item.getMaster();
			// This check must come before the MasterEquipment casts below, since only category 1
			// masters are cast.
			if (1 != mi.categoryId)
			{
				return false;
			}
			if (((com.garnorex.ellicia.master.item.MasterEquipment)mi).mstUpgradeId == 0)
			{
				return false;
			}
			// mstUpgradeId is one-based: an id of 3 reads MASTER_ITEM_UPGRADES[2].
			com.garnorex.ellicia.master.item.MasterItemUpgrade masterItemUpgrade = com.garnorex.ellicia.master.MasterData.MASTER_ITEM_UPGRADES[((com.garnorex.ellicia.master.item.MasterEquipment)mi).mstUpgradeId - 1];
			// With a five-entry upgradeOddsIds, an item at upgrade 5 or higher is rejected here,
			// before the index below could go out of range.
			if (masterItemUpgrade.upgradeOddsIds.Length <= item.upgrade)
			{
				return false;
			}
			if (masterItemUpgrade.upgradeOddsIds[item.upgrade] == null)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Walks the bag's linked list twice: first to count eligible items, then to fill an array
		/// of exactly that size. An empty result gives a zero-length array, which controlNormal
		/// checks. The cursor is reset to the top.
		/// </summary>
		private void setItemMenu()
		{
			int num = 0;
			for (com.garnorex.ellicia.item.Item l = com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.playerItem; l != null; l = l.next)
			{
				if (isCheckUpgrade(l))
				{
					num++;
				}
			}
			itemMenus = new com.garnorex.ellicia.item.Item[num];
			num = 0;
			for (com.garnorex.ellicia.item.Item j = com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.playerItem; j != null; j = j.next)
			{
				if (isCheckUpgrade(j))
				{
					itemMenus[num] = j;
					num++;
				}
			}
			itemMenuCursor.menuListNum = num;
			itemMenuCursor.point = 0;
			itemMenuCursor.viewPoint = 0;
		}

		/// <summary>
		/// True when any required material found in the bag by master id is locked; materials that
		/// are not owned are skipped.
		/// </summary>
		private bool isLockItem()
		{
			com.garnorex.ellicia.master.item.MasterItemUpgradeOdds odds = com.garnorex.ellicia.master.MasterData.MASTER_ITEM_UPGRADE_ODDS[oddsIdMenus[oddsMenuCursor.point] - 1];
			for (int i = 0; i < odds.mstItemIds.Length; i++)
			{
				com.garnorex.ellicia.item.Item itemBag = com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.findMasterId(odds.mstItemIds[i]);
				if (itemBag != null && itemBag.isLock)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Equal amounts pass: needMoney 500 with money 500 returns true, while money 499 returns
		/// false.
		/// </summary>
		private bool isNeedMoney()
		{
			com.garnorex.ellicia.master.item.MasterItemUpgradeOdds odds = com.garnorex.ellicia.master.MasterData.MASTER_ITEM_UPGRADE_ODDS[oddsIdMenus[oddsMenuCursor.point] - 1];
			if (odds.needMoney > com.garnorex.ellicia.data.field.FieldData.PLAYER_MONEY.money)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// mstItemIds and stacks are parallel arrays. It fails as soon as one material is missing
		/// or has fewer than stacks[i]. An empty material list returns true.
		/// </summary>
		private bool isNeedItem()
		{
			com.garnorex.ellicia.master.item.MasterItemUpgradeOdds odds = com.garnorex.ellicia.master.MasterData.MASTER_ITEM_UPGRADE_ODDS[oddsIdMenus[oddsMenuCursor.point] - 1];
			for (int i = 0; i < odds.mstItemIds.Length; i++)
			{
				com.garnorex.ellicia.item.Item itemBag = com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.findMasterId(odds.mstItemIds[i]);
				if (itemBag == null || odds.stacks[i] > itemBag.stack)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Sends the chosen item, odds id and insurance master id, using 0 when there is no
		/// insurance. The request is queued, not awaited; controlUpgrade later polls its isEnd.
		/// </summary>
		private void upgrade()
		{
			if (failureItem != null)
			{
				playerItemUpgrade = new com.garnorex.ellicia.network.protocol.@set.player.PlayerItemUpgrade(selectItem.id, oddsIdMenus[oddsMenuCursor.point], failureItem.mstItemId);
			}
			else
			{
				playerItemUpgrade = new com.garnorex.ellicia.network.protocol.@set.player.PlayerItemUpgrade(selectItem.id, oddsIdMenus[oddsMenuCursor.point], 0);
			}
			NetworkThread.gameServerTCPConnector.add(playerItemUpgrade);
			upgradeCount = 0;
			mode = MODE_UPGRADE;
		}

		/// <summary>
		/// The first call after activation only sets isKeyFlg and returns, so no key is handled on
		/// that frame.
		/// </summary>
		public override void control()
		{
			if (!isKeyFlg)
			{
				isKeyFlg = true;
				return;
			}
			// Priority order: an open message, then the info panel, then the mode handler. Only
			// one of them handles input per frame.
			if (mesInfo != null)
			{
				controlMesInfo();
			}
			else if (info.isDraw)
			{
				SmartphoneUIFlag.show(1);
				// Key 32 or 10 closes the info panel; any other input is passed to the panel
				// itself.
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
			else if (MODE_UPGRADE_INFO == mode)
			{
				controlUpgradeInfo();
			}
			else if (MODE_FAILURE_ITEM == mode)
			{
				controlFailureItem();
			}
			else if (MODE_UPGRADE == mode)
			{
				controlUpgrade();
			}
			// The cursor animation advances on every handled frame, whatever branch ran.
			cursorIcon.nextImage();
		}

		private void controlNormal()
		{
			SmartphoneUIFlag.show(1);
			if (MENU_FAILURE_ITEM == menuCursor.point)
			{
				SmartphoneUIFlag.show(32);
			}
			if (Key.isKeyPush(20))
			{
				if (MENU_ITEM == menuCursor.point)
				{
					// An empty list shows a message instead of entering MODE_ITEM, where
					// itemMenus[point] would have no element to read.
					if (itemMenus.Length != 0)
					{
						itemMenuCursor.point = 0;
						mode = MODE_ITEM;
						fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_SELECT);
					}
					else
					{
						mesInfo = MES_NO_UPGRADE_ITEM;
					}
				}
				else if (MENU_UPGRADE_INFO == menuCursor.point)
				{
					// The odds view needs oddsIdMenus, which exists only after an item is picked.
					if (selectItem != null)
					{
						mode = MODE_UPGRADE_INFO;
						fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_SELECT);
					}
					else
					{
						mesInfo = MES_NOT_SET_UPGRADE_ITEM;
					}
				}
				else if (MENU_FAILURE_ITEM == menuCursor.point)
				{
					failureMenuCursor.point = 0;
					mode = MODE_FAILURE_ITEM;
					fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_SELECT);
				}
				else if (MENU_ENTER == menuCursor.point)
				{
					// Checks run in a fixed order and the first failure sets its message. Money is
					// checked before materials, and both before locks. Only when all pass does the
					// confirm prompt open, with "no" preselected.
					if (selectItem == null)
					{
						mesInfo = MES_NOT_SET_UPGRADE_ITEM;
					}
					else if (!isNeedMoney())
					{
						mesInfo = MES_NO_MONEY;
					}
					else if (!isNeedItem())
					{
						mesInfo = MES_NO_NEED_ITEM;
					}
					else if (isLockItem())
					{
						mesInfo = MES_NG_LOCK_ITEM;
					}
					else
					{
						mesInfo = MES_CHECK_UPGRADE;
						isMesInfo = false;
						fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_SELECT);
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
				else if (MENU_FAILURE_ITEM == menuCursor.point)
				{
					mesInfo = MES_HELP;
				}
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				menuCursor.upLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				menuCursor.downLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_MOVE);
			}
		}

		/// <summary>
		/// Picking an item loads its odds list. For example, mstUpgradeId 2 at upgrade 3 reads
		/// MASTER_ITEM_UPGRADES[1].upgradeOddsIds[3]. isCheckUpgrade already guaranteed that this
		/// entry exists and is non-null. The odds cursor restarts at the first option, while any
		/// chosen insurance is kept.
		/// </summary>
		private void controlItem()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20))
			{
				selectItem = itemMenus[itemMenuCursor.point];
				isZero = selectItem.upgrade == 0;
				oddsIdMenus = com.garnorex.ellicia.master.MasterData.MASTER_ITEM_UPGRADES[((com.garnorex.ellicia.master.item.MasterEquipment)selectItem.getMaster()).mstUpgradeId - 1].upgradeOddsIds[selectItem.upgrade];
				oddsMenuCursor.point = 0;
				oddsMenuCursor.menuListNum = oddsIdMenus.Length;
				mode = MODE_NORMAL;
				fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_SELECT);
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
				fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				itemMenuCursor.downLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_MOVE);
			}
		}

		/// <summary>
		/// Keys 16 and 18 cycle the odds option. The panel drawn beneath reads
		/// oddsMenuCursor.point, so the shown rate and cost change immediately, and upgrade() later
		/// sends that same option.
		/// </summary>
		private void controlUpgradeInfo()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20) || Key.isKeyPush(32))
			{
				mode = MODE_NORMAL;
			}
			else if (Key.isKeyPush(16))
			{
				oddsMenuCursor.upLoop();
			}
			else if (Key.isKeyPush(18))
			{
				oddsMenuCursor.downLoop();
			}
		}

		/// <summary>
		/// Row 0 clears the insurance. Other rows are accepted only when the bag holds that item
		/// unlocked. An unowned row ignores the key and stays in this mode.
		/// </summary>
		private void controlFailureItem()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20))
			{
				if (failureMenuCursor.point == 0)
				{
					failureItem = null;
					mode = MODE_NORMAL;
					fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_SELECT);
					return;
				}
				com.garnorex.ellicia.item.Item itemBag = com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.findMasterId(com.garnorex.ellicia.master.MasterData.MASTER_ITEM_UPGRADE_FAILURES[failureMenuCursor.point - 1].mstItemId);
				if (itemBag != null)
				{
					if (itemBag.isLock)
					{
						mesInfo = MES_NG_LOCK_ITEM;
						return;
					}
					failureItem = com.garnorex.ellicia.master.MasterData.MASTER_ITEM_UPGRADE_FAILURES[failureMenuCursor.point - 1];
					mode = MODE_NORMAL;
					fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_SELECT);
				}
			}
			else if (Key.isKeyPush(32))
			{
				mode = MODE_NORMAL;
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				failureMenuCursor.upLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				failureMenuCursor.downLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_MOVE);
			}
		}

		/// <summary>
		/// Key 20 closes any message. For the two confirm prompts it acts only when yes is
		/// selected: starting the upgrade, or ending the dialog through isActive.
		/// </summary>
		private void controlMesInfo()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20))
			{
				if (MES_CHECK_UPGRADE == mesInfo)
				{
					if (isMesInfo)
					{
						upgrade();
					}
				}
				else if (MES_END == mesInfo && isMesInfo)
				{
					isActive = false;
				}
				// Cleared after upgrade() so that the MODE_UPGRADE it set takes input from the
				// next frame.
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
		/// For the first 30 frames it only counts. The sound plays at counts 0, 5, 10, 15, 20 and
		/// 25, which is six times. After that it waits for the server's isEnd, applies the result
		/// once, and then key 20 closes the dialog. A false result returns to normal mode with
		/// nothing applied.
		/// </summary>
		private void controlUpgrade()
		{
			if (upgradeCount < upgradeCountMax)
			{
				if (upgradeCount % 5 == 0)
				{
					fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.UPGRADE);
				}
				upgradeCount++;
				return;
			}
			if (!playerItemUpgrade.isEnd)
			{
				return;
			}
			SmartphoneUIFlag.show(1);
			if (!playerItemUpgrade.isReflect)
			{
				// If result is false, nothing is applied and the dialog returns to the main menu.
				if (playerItemUpgrade.result)
				{
					// On the delete type, the level is not updated. If the item is equipped, its
					// first slot is taken off and the new equipment set is queued.
					if (com.garnorex.ellicia.master.item.MasterItemUpgradeFailure.TYPE_DELETE == playerItemUpgrade.failureType)
					{
						com.garnorex.ellicia.character.model.PCModel model = (com.garnorex.ellicia.character.model.PCModel)fieldScene.pc.model;
						if (model.isEquipment(selectItem))
						{
							com.garnorex.ellicia.master.item.MasterEquipment masterEquipment = (com.garnorex.ellicia.master.item.MasterEquipment)selectItem.getMaster();
							model.takeOffEquipment(masterEquipment.equipmentSlot[0]);
							fieldScene.periodicConnect.playerEquipSet.set(model.getEquipments());
						}
					}
					else
					{
						// Any other outcome takes the server's level as-is, whether it went up,
						// down, was reset or was kept.
						selectItem.upgrade = playerItemUpgrade.upgradeNum;
					}
					// failureType 0 marks success and picks the success sound.
					if (playerItemUpgrade.failureType == 0)
					{
						fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.UPGRADE_S);
					}
					else
					{
						fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.UPGRADE_F);
					}
					// discardItemIds and discardItemStacks are parallel; ids no longer in the bag
					// are skipped.
					for (int i = 0; i < playerItemUpgrade.discardItemIds.Length; i++)
					{
						com.garnorex.ellicia.item.Item itemBag = com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.findId(playerItemUpgrade.discardItemIds[i]);
						if (itemBag != null)
						{
							com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.discard2(itemBag, playerItemUpgrade.discardItemStacks[i]);
						}
					}
					// The cost is deducted locally using the currently selected odds option, on
					// both success and failure.
					com.garnorex.ellicia.data.field.FieldData.PLAYER_MONEY.money -= com.garnorex.ellicia.master.MasterData.MASTER_ITEM_UPGRADE_ODDS[oddsIdMenus[oddsMenuCursor.point] - 1].needMoney;
					// Setting this stops the result from being applied again on the next frame,
					// and switches drawUpgrade to the result view.
					playerItemUpgrade.isReflect = true;
				}
				else
				{
					mode = MODE_NORMAL;
				}
			}
			else if (Key.isKeyPush(20))
			{
				isActive = false;
				fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_SELECT);
			}
		}

		/// <summary>
		/// Layers from bottom to top: the main panel always, then the mode overlay, the comment,
		/// money and info, and finally the message box.
		/// </summary>
		public override void draw(com.tordetra.ui.Graphics g)
		{
			Tools_common.drawMenuBack();
			com.garnorex.ellicia.ui.image.ImagePanel.drawPanel(g, 0, 0, 240, 24, com.garnorex.ellicia.ui.image.ImageUI.panelCornerL, com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("ｱｲﾃﾑ強化", 96, 6 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			drawNormal(g);
			if (MODE_ITEM == mode)
			{
				drawItem(g);
			}
			else if (MODE_UPGRADE_INFO == mode)
			{
				drawUpgradeInfo(g);
			}
			else if (MODE_FAILURE_ITEM == mode)
			{
				drawFailureItem(g);
			}
			else if (MODE_UPGRADE == mode)
			{
				drawUpgrade(g);
			}
			drawComment(g);
			drawMoney(g);
			drawInfo(g);
			drawMesInfo(g);
		}

		/// <summary>
		/// Draws the main panel, and works out the shown success rate and failure effect from the
		/// selected odds entry and the insurance.
		/// </summary>
		private void drawNormal(com.tordetra.ui.Graphics g)
		{
			com.garnorex.ellicia.ui.image.ImageParchment.drawParchment(g, 24, 40, 8, 9);
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
			g.fillRect(59, 65, 122, 14);
			g.fillRect(46, 97, 149, 74);
			g.fillRect(59, 189, 122, 14);
			g.fillRect(107, 230, 26, 14);
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(218, 192, 164));
			for (int i = 0; i < 4; i++)
			{
				g.drawLine(46, 111 + 15 * i, 194, 111 + 15 * i);
			}
			g.drawLine(135, 126, 135, 170);
			g.drawLine(162, 126, 162, 170);
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("強化ｱｲﾃﾑ", 96, 52 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("強化ﾒﾆｭｰ", 96, 83 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("強化保険", 96, 176 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			if (selectItem != null)
			{
				g.setClip(59, 65, 122, 14);
				if (((com.garnorex.ellicia.character.model.PCModel)fieldScene.pc.model).isEquipment(selectItem))
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 128));
				}
				else
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				}
				g.drawString(selectItem.getName(), 60, 66 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				g.clearClip();
			}
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("成功率：", 47, 98 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("費用：", 47, 113 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("必要ｱｲﾃﾑ", 66, 128 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("数", 142, 128 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("所持", 168, 128 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			// Insurance counts only when owned and the base rate is under 100. A multiOdds over
			// 100 always applies and raises the failure type if the insurance's type is higher.
			// Otherwise it applies only when its type is higher. For example, base 40 with
			// multiOdds 150 gives 60, and base 40 with multiOdds 80 and a higher type gives 32.
			// Integer division truncates, so 33 with 150 shows 49.
			int odds = 0;
			int failureType = 0;
			bool colorFLG = false;
			if (selectItem != null)
			{
				com.garnorex.ellicia.master.item.MasterItemUpgradeOdds upgradeOdds = com.garnorex.ellicia.master.MasterData.MASTER_ITEM_UPGRADE_ODDS[oddsIdMenus[oddsMenuCursor.point] - 1];
				odds = upgradeOdds.odds;
				failureType = upgradeOdds.failureType;
				if (failureItem != null)
				{
					com.garnorex.ellicia.item.Item itemBag = com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.findMasterId(failureItem.mstItemId);
					if (itemBag != null && 100 > odds)
					{
						if (100 < failureItem.multiOdds)
						{
							colorFLG = true;
							odds = odds * failureItem.multiOdds / 100;
							if (failureType < failureItem.type)
							{
								failureType = failureItem.type;
							}
						}
						else if (failureType < failureItem.type)
						{
							colorFLG = true;
							odds = odds * failureItem.multiOdds / 100;
							failureType = failureItem.type;
						}
					}
				}
				// Clamps the shown rate to the range 1 to 100.
				if (100 < odds)
				{
					odds = 100;
				}
				else if (1 > odds)
				{
					odds = 1;
				}
				// Blue marks a boosted rate and red a reduced one. An applied insurance with
				// multiOdds exactly 100 stays white.
				if (colorFLG && 100 < failureItem.multiOdds)
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 192, 255));
				}
				else if (colorFLG && 100 > failureItem.multiOdds)
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 124, 128));
				}
				else
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				}
				g.drawString(odds + "%", 95, 98 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				g.drawString(com.garnorex.ellicia.util.StringUtil.numFormat(upgradeOdds.needMoney) + "i", 83, 113 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				for (int i = 0; i < upgradeOdds.mstItemIds.Length; i++)
				{
					com.garnorex.ellicia.item.Item itemBag2 = com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.findMasterId(upgradeOdds.mstItemIds[i]);
					if (itemBag2 != null && itemBag2.isLock)
					{
						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 102, 153));
					}
					// Names of locked materials are tinted; the colour is reset to white before
					// the counts and the next row.
					g.drawString(upgradeOdds.getMasterItemName(i), 47, 143 + 15 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
					// Counts are right-aligned by subtracting their width: required count at x 161
					// and owned count at x 194.
					g.drawStringNumber(upgradeOdds.stacks[i] + "個", 161 - g.getWidthDrawStringNumber(upgradeOdds.stacks[i] + "個"), 143 + 15 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
					if (itemBag2 == null)
					{
						g.drawStringNumber("0個", 194 - g.getWidthDrawStringNumber("0個"), 143 + 15 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
					}
					else
					{
						g.drawStringNumber(itemBag2.stack + "個", 194 - g.getWidthDrawStringNumber(itemBag2.stack + "個"), 143 + 15 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
					}
				}
			}
			// The insurance name is grey when it did not change the result, for example because it
			// is not owned or the base rate is already 100.
			if (failureItem != null)
			{
				if (colorFLG)
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				}
				else
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(180, 180, 180));
				}
				g.drawString(failureItem.getMaster().getName(), 60, 190 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			}
			// The 100% check comes first, so a guaranteed success hides any penalty text. For a
			// level-0 item, only the delete type still warns.
			if (failureType != 0)
			{
				if (100 == odds)
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
					g.drawString("絶対に成功する", 78, 212 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				}
				else if (isZero)
				{
					if (com.garnorex.ellicia.master.item.MasterItemUpgradeFailure.TYPE_DELETE == failureType)
					{
						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(200, 0, 0));
						g.drawString("失敗時、ｱｲﾃﾑ消滅", 72, 212 + com.tordetra.ui.Font.getDefaultFont().getAscent());
					}
					else
					{
						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
						g.drawString("失敗しても影響無し", 66, 212 + com.tordetra.ui.Font.getDefaultFont().getAscent());
					}
				}
				else if (com.garnorex.ellicia.master.item.MasterItemUpgradeFailure.TYPE_DELETE == failureType)
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(200, 0, 0));
					g.drawString("失敗時、ｱｲﾃﾑ消滅", 72, 212 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				}
				else if (com.garnorex.ellicia.master.item.MasterItemUpgradeFailure.TYPE_RESET == failureType)
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(40, 0, 0));
					g.drawString("失敗時、強化値ﾘｾｯﾄ", 66, 212 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				}
				else if (com.garnorex.ellicia.master.item.MasterItemUpgradeFailure.TYPE_DOWN == failureType)
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
					g.drawString("失敗時、強化値ﾀﾞｳﾝ", 66, 212 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				}
				else if (com.garnorex.ellicia.master.item.MasterItemUpgradeFailure.TYPE_KEEP == failureType)
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
					g.drawString("失敗しても影響無し", 66, 212 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				}
			}
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("決定", 108, 231 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			// The quill cursor is drawn only when no overlay, info panel or message is open.
			if (MODE_NORMAL == mode && !info.isDraw && mesInfo == null)
			{
				cursorIcon.drawMoveImage(g, menuCursorIconPos[menuCursor.point][0], menuCursorIconPos[menuCursor.point][1]);
			}
		}

		/// <summary>
		/// checkView runs first so viewPoint keeps the cursor visible. Up to viewNum rows are drawn
		/// 15 px apart, with equipped items in yellow. The scroll bar appears only when the list is
		/// longer than the view.
		/// </summary>
		private void drawItem(com.tordetra.ui.Graphics g)
		{
			itemMenuCursor.checkView();
			com.garnorex.ellicia.ui.image.ImageParchment.drawParchment(g, 48, 64, 6, 7);
			for (int i = 0; i < itemMenuCursor.viewNum; i++)
			{
				if (itemMenuCursor.menuListNum <= itemMenuCursor.viewPoint + i)
				{
					break;
				}
				g.setClip(59, 73 + 15 * i, 122, 14);
				g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
				g.fillRect(59, 73 + 15 * i, 122, 14);
				if (((com.garnorex.ellicia.character.model.PCModel)fieldScene.pc.model).isEquipment(itemMenus[itemMenuCursor.viewPoint + i]))
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 128));
				}
				else
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				}
				g.drawString(itemMenus[itemMenuCursor.viewPoint + i].getName(), 60, 74 + 15 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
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
		/// Only the arrow is drawn here; the changing odds show in the main panel drawn beneath.
		/// </summary>
		private void drawUpgradeInfo(com.tordetra.ui.Graphics g)
		{
			arrowIcon.next();
			arrowIcon.draw(g, 120, 130, 77);
		}

		/// <summary>
		/// Row index 0 is the fixed "none" entry. viewPoint + i can only be 0 when i is 0, so its
		/// fixed y of 111 matches the row spacing. Other rows show the insurance name, grey when
		/// not owned, and the owned count.
		/// </summary>
		private void drawFailureItem(com.tordetra.ui.Graphics g)
		{
			failureMenuCursor.checkView();
			com.garnorex.ellicia.ui.image.ImageParchment.drawParchment(g, 36, 100, 7, 4);
			for (int i = 0; i < failureMenuCursor.viewNum; i++)
			{
				if (failureMenuCursor.menuListNum <= failureMenuCursor.viewPoint + i)
				{
					break;
				}
				if (failureMenuCursor.viewPoint + i == 0)
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
					g.fillRect(49, 111, 143, 14);
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
					g.drawString("使用しない", 50, 112 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				}
				else
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
					g.fillRect(49, 111 + 15 * i, 122, 14);
					g.fillRect(172, 111 + 15 * i, 20, 14);
					com.garnorex.ellicia.item.Item itemBag = com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.findMasterId(com.garnorex.ellicia.master.MasterData.MASTER_ITEM_UPGRADE_FAILURES[failureMenuCursor.viewPoint + i - 1].mstItemId);
					if (itemBag == null)
					{
						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(180, 180, 180));
					}
					else
					{
						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
					}
					g.drawString(com.garnorex.ellicia.master.MasterData.MASTER_ITEM_UPGRADE_FAILURES[failureMenuCursor.viewPoint + i - 1].getMaster().getName(), 50, 112 + 15 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
					string stackStr = null;
					stackStr = ((itemBag == null) ? "0" : itemBag.stack.ToString());
					// The owned count is right-aligned to x 191 by subtracting its width.
					g.drawString(stackStr, 191 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(stackStr), 112 + 15 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
				}
				if (failureMenuCursor.viewPoint + i == failureMenuCursor.point && !info.isDraw && mesInfo == null)
				{
					cursorIcon.drawMoveImage(g, 26, 102 + 15 * i);
				}
			}
			if (failureMenuCursor.isViewOver())
			{
				ScrollBar.draw(g, 193, 111, 74, failureMenuCursor.viewPoint, failureMenuCursor.viewNum, failureMenuCursor.menuListNum);
			}
		}

		/// <summary>
		/// Before isReflect, the bar shows upgradeCount out of 30 and stays full while waiting for
		/// the server. Afterwards a headline is chosen by failureType, with plain failure text for
		/// down or reset on a level-0 item. The item name is drawn white, or red on delete.
		/// </summary>
		private void drawUpgrade(com.tordetra.ui.Graphics g)
		{
			com.garnorex.ellicia.ui.image.ImageParchment.drawParchment(g, 48, 124, 6, 3);
			if (playerItemUpgrade.isReflect)
			{
				g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
				g.fillRect(59, 150, 122, 14);
				g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
				if (com.garnorex.ellicia.master.item.MasterItemUpgradeFailure.TYPE_KEEP == playerItemUpgrade.failureType)
				{
					g.drawString("失敗しました", 59, 136 + com.tordetra.ui.Font.getDefaultFont().getAscent());
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				}
				else if (com.garnorex.ellicia.master.item.MasterItemUpgradeFailure.TYPE_DOWN == playerItemUpgrade.failureType)
				{
					if (isZero)
					{
						g.drawString("失敗しました", 59, 136 + com.tordetra.ui.Font.getDefaultFont().getAscent());
					}
					else
					{
						g.drawString("失敗、強化値ﾀﾞｳﾝ", 59, 136 + com.tordetra.ui.Font.getDefaultFont().getAscent());
					}
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				}
				else if (com.garnorex.ellicia.master.item.MasterItemUpgradeFailure.TYPE_RESET == playerItemUpgrade.failureType)
				{
					if (isZero)
					{
						g.drawString("失敗しました", 59, 136 + com.tordetra.ui.Font.getDefaultFont().getAscent());
					}
					else
					{
						g.drawString("失敗、強化値ﾘｾｯﾄ", 59, 136 + com.tordetra.ui.Font.getDefaultFont().getAscent());
					}
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				}
				else if (com.garnorex.ellicia.master.item.MasterItemUpgradeFailure.TYPE_DELETE == playerItemUpgrade.failureType)
				{
					g.drawString("失敗、ｱｲﾃﾑ消滅", 59, 136 + com.tordetra.ui.Font.getDefaultFont().getAscent());
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 0, 0));
				}
				else
				{
					g.drawString("大成功！", 59, 136 + com.tordetra.ui.Font.getDefaultFont().getAscent());
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				}
				g.setClip(59, 150, 122, 14);
				g.drawString(selectItem.getName(), 60, 151 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				g.clearClip();
				g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
				g.drawString("OK", 114, 175 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				cursorIcon.drawMoveImage(g, 90, 165);
			}
			else
			{
				g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
				g.drawString("ｱｲﾃﾑ強化中…", 63, 139 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				upgradeBar.setBar(upgradeCount, upgradeCountMax);
				upgradeBar.draw(g);
			}
		}

		/// <summary>
		/// Picks the comment for the row or list entry under the cursor. It wraps the text with
		/// getLineBreak into at most three lines, 14 px apart, and stops early when a break makes
		/// no progress.
		/// </summary>
		private void drawComment(com.tordetra.ui.Graphics g)
		{
			com.garnorex.ellicia.ui.image.ImagePanel.drawPanel(g, 0, 272, 240, 48, com.garnorex.ellicia.ui.image.ImageUI.panelCornerL, com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			string comm = null;
			if (MODE_NORMAL == mode)
			{
				if (MENU_ITEM == menuCursor.point)
				{
					if (selectItem != null)
					{
						comm = selectItem.getMaster().getComment();
					}
				}
				else if (MENU_FAILURE_ITEM == menuCursor.point && failureItem != null)
				{
					comm = failureItem.getMaster().getComment();
				}
			}
			else if (MODE_ITEM == mode)
			{
				// MODE_ITEM is entered only with a non-empty itemMenus, so this index is valid.
				comm = itemMenus[itemMenuCursor.point].getMaster().getComment();
			}
			else if (MODE_FAILURE_ITEM == mode && failureMenuCursor.point != 0)
			{
				comm = com.garnorex.ellicia.master.MasterData.MASTER_ITEM_UPGRADE_FAILURES[failureMenuCursor.point - 1].getMaster().getComment();
			}
			if (comm == null)
			{
				return;
			}
			int lead = 0;
			int tail = 0;
			for (int i = 0; i < 3; i++)
			{
				tail = com.tordetra.ui.Font.getDefaultFont().getLineBreak(comm, lead, comm.Length - lead, 240 - com.tordetra.ui.Font.getDefaultFont().getHeight() * 2);
				if (lead == tail)
				{
					break;
				}
				g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				g.drawString(comm.Substring(lead, tail - lead), 12, 277 + 14 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
				lead = tail;
			}
		}

		/// <summary>
		/// The money text is right-aligned to x 239 by subtracting its width.
		/// </summary>
		private void drawMoney(com.tordetra.ui.Graphics g)
		{
			string str = "所持金:" + com.garnorex.ellicia.util.StringUtil.numFormat(com.garnorex.ellicia.data.field.FieldData.PLAYER_MONEY.money) + "i";
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.drawString(str, 239 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(str), 259 + com.tordetra.ui.Font.getDefaultFont().getAscent());
		}

		/// <summary>
		/// Shows flag 32 whenever key 10 would open or is showing item info, matching the cases
		/// controlNormal and controlItem handle.
		/// </summary>
		private void drawInfo(com.tordetra.ui.Graphics g)
		{
			if (info.isDraw)
			{
				SmartphoneUIFlag.show(32);
				info.draw(g);
			}
			else if (MODE_NORMAL == mode)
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
		/// The yes/no prompts draw two choices, with the cursor on the left when isMesInfo is true;
		/// every other message shows a single OK.
		/// </summary>
		private void drawMesInfo(com.tordetra.ui.Graphics g)
		{
			if (mesInfo == null)
			{
				return;
			}
			com.garnorex.ellicia.ui.image.ImageParchment.drawParchment(g, 36, 124, 7, 3);
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			for (int i = 0; i < mesInfo.Length; i++)
			{
				g.drawString(mesInfo[i], 48, 136 + 14 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
			}
			if (MES_END == mesInfo || MES_CHECK_UPGRADE == mesInfo)
			{
				g.drawString("はい", 72, 175 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				g.drawString("いいえ", 132, 175 + com.tordetra.ui.Font.getDefaultFont().getAscent());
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
				g.drawString("OK", 114, 175 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				cursorIcon.drawMoveImage(g, 90, 165);
			}
		}
	}
}
