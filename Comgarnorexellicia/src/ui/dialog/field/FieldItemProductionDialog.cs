/*
 * Runs a full-screen item production screen for one recipe. The user picks a product and a
 * quantity, plus an optional support item and an optional failure item, confirms, and the screen
 * sends a production request to the game server and then shows the outcome. control() is called
 * each frame and dispatches on the mode field. draw() paints the base panel and then the overlay
 * for the current mode, so both read the same selection fields. create() first requests the
 * recipe's production list, and input waits until that reply arrives. Once a result has changed
 * the bag, leaving through MODE_RESET_ALL_ITEM_AND_MONEY re-fetches every item and the money
 * before the screen returns to MODE_NORMAL or deactivates.
 */
using System;
using System.Text;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.item;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.network.protocol.request.master;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.dialog.field
{

	/// <summary>
	/// create() and createImage() must both run before control() or draw(). The cursors, info,
	/// productionBar, cursorIcon and imgCountCursor are all null until those two calls.
	/// </summary>
	public class FieldItemProductionDialog : DialogBoxJob
	{
		/// <summary>
		/// Mode values are only compared with ==. MODE_RESET_ALL_ITEM_AND_MONEY is checked before
		/// anything else in control(), so entering it overrides every overlay.
		/// </summary>
		private static int MODE_NORMAL = 0;
		private static int MODE_ITEM = 1;
		private static int MODE_COUNT = 2;
		private static int MODE_SUPPORT = 3;
		private static int MODE_FAILURE = 4;
		private static int MODE_PRODUCTION = 5;
		private static int MODE_RESET_ALL_ITEM_AND_MONEY = 6;


		// MENU
		private static int MENU_ITEM = 0;
		/// <summary>
		/// These indices select rows of the main menu and also index menuCursorIconPosX/Y. The
		/// order here must match the order of those two arrays. MENU_NUM sets the length of
		/// menuCursor.
		/// </summary>
		private static int MENU_SUPPORT = 1;
		private static int MENU_FAILURE = 2;
		private static int MENU_ENTER = 3;
		private static int MENU_NUM = 4;

		/// <summary>
		/// Each element of a message array is drawn on its own line, 14 pixels apart, in
		/// drawMesInfo.
		/// </summary>
		private static string[] MES_ERROR_STACK = new string[] {"999個を超える可能性があ", "るため実行できませんでし", "た。"};
		private static string[] MES_ERROR_BAG = new string[] {"ﾊﾞｯｸﾞが一杯のため実行で", "きませんでした。"};
		private static string[] MES_NG_SUPPORT_NPC = new string[] {"NPCは補助ｱｲﾃﾑを使用でき", "ません。"};
		private static string[] MES_NG_STACK = new string[] {"999個を超える可能性があ", "るため実行できません。"};
		private static string[] MES_NG_NEED_ITEM = new string[] {"必要ｱｲﾃﾑが足りません。"};
		private static string[] MES_NG_PRODUCT_ITEM = new string[] {"生産するｱｲﾃﾑが設定されて", "いません。"};
		private static string[] MES_NG_LOCK_ITEM = new string[] {"ｱｲﾃﾑがﾛｯｸされています。"};

		/// <summary>
		/// controlMesInfo and drawMesInfo recognise these two arrays by reference equality.
		/// Assigning a copy to mesInfo would turn it into a plain OK message with no yes/no choice.
		/// </summary>
		private static string[] MES_CHECK_PRODUCTION = new string[] {"本当に生産しますか？"};
		private static string[] MES_END = new string[] {"ｱｲﾃﾑ生産を終了しますか？"};

		private FieldScene fieldScene;


		// FAST DATA
		private int[] menuCursorIconPosX = new int[] {33, 49, 26, 85};
		/// <summary>
		/// Pairs with menuCursorIconPosX. Entry k is where the quill cursor is drawn when
		/// menuCursor.point is k, in MENU_* order.
		/// </summary>
		private int[] menuCursorIconPosY = new int[] {57, 88, 203, 222};


		/// <summary>
		/// Looked up by recipe id minus one, so recipe ids are treated as 1-based positions in
		/// MASTER_ITEM_RECIPES.
		/// </summary>
		private MasterItemRecipe mstRecipe;
		/// <summary>
		/// When true, getAddOdds returns 0, the support menu is refused, info uses setItem instead
		/// of setItemProduction, and the result screen offers only the end choice.
		/// </summary>
		private bool isNPC;
		private int mode;
		private QuillPen cursorIcon;

		// COUNT
		private com.tordetra.ui.Image imgCountCursor;

		/// <summary>
		/// Cursor for the four main rows: product, support, failure and enter.
		/// </summary>
		private MenuCursor menuCursor;
		/// <summary>
		/// Set only when a product is confirmed in controlItem or controlCount. While it is null,
		/// MENU_ENTER shows MES_NG_PRODUCT_ITEM.
		/// </summary>
		private MasterItemProduction selectProductItem;
		/// <summary>
		/// Number of production runs requested. Every need-item requirement is multiplied by it.
		/// </summary>
		private int selectStack;
		/// <summary>
		/// A null value means none is selected. In the support and failure menus, row 0 stands for
		/// none, so row k maps to master entry k-1.
		/// </summary>
		private MasterItemProductionSupport selectSupportItem;
		private MasterItemProductionFailure selectFailureItem;

		// ITEMS
		private MasterItemProduction[] itemMenus;
		/// <summary>
		/// menuListNum stays unset until the master reply arrives in control().
		/// </summary>
		private MenuCursor itemMenuCursor;
		private int itemMenuViewNum = 5;

		// COUNTS
		private int productMax;
		/// <summary>
		/// Working quantity while in MODE_COUNT. It is copied into selectStack on confirm and
		/// dropped on cancel.
		/// </summary>
		private int productStack;
		/// <summary>
		/// Three digit positions: point 0 changes the value by 100, point 1 by 10 and point 2 by 1.
		/// controlItem starts it on point 2.
		/// </summary>
		private MenuCursor countMenuCursor;

		// SUPPOTS
		private MenuCursor supportMenuCursor;
		/// <summary>
		/// Number of support rows visible at once before the list scrolls.
		/// </summary>
		private int supprotMenuViewNum = 5;

		// FAILURES
		private MenuCursor failureMenuCursor;
		/// <summary>
		/// Number of failure rows visible at once before the list scrolls.
		/// </summary>
		private int failureMenuViewNum = 5;

		// PRODUCTION
		public PlayerItemProduction playerItemProduction;
		/// <summary>
		/// Frames elapsed in the progress animation. It is reset to 0 by production().
		/// </summary>
		private int productionCount;
		/// <summary>
		/// The server result is not looked at until control() has run this many frames in
		/// MODE_PRODUCTION, even if the reply came sooner. The SE at every fifth frame therefore
		/// plays at counts 0, 5, 10, 15, 20 and 25, six times in all.
		/// </summary>
		private int productionCountMax = 30;
		private ProgressBar productionBar;
		/// <summary>
		/// These are filled after a successful result. They hold the need items whose expected
		/// consumption was not fully discarded by the server, with the leftover counts.
		/// </summary>
		private string[] recycleItemNames;
		private int[] recycleItemStacks;
		/// <summary>
		/// True while the recycle list overlay replaces the result view.
		/// </summary>
		private bool isRecycle;
		/// <summary>
		/// Result-screen choice: true continues producing, false ends. LEFT sets it and RIGHT
		/// clears it, matching the left and right labels in drawProduction.
		/// </summary>
		private bool isNext;

		// INFO
		private Info info;

		// MES
		private string[] mesInfo;
		/// <summary>
		/// Yes/no choice for the two confirmation messages, where true is yes. It is set to false
		/// whenever one of them opens, so the cursor starts on no.
		/// </summary>
		private bool isMesInfo;

		// ITEM MASTER
		private MasterItemProductionRequest mstItemProductionReq;

		// RESET PC'S ALL ITEMS
		private bool itemBagChangedFlag;
		/// <summary>
		/// Set while the full item and money refresh is outstanding. drawConnect shows the
		/// connecting image as long as it is true.
		/// </summary>
		private bool requestingAllItemsAndMoneyFlag;
		/// <summary>
		/// afterResetItemMode is only used when afterResetItemModeFlag is true. Otherwise the
		/// refresh ends by setting isActive to false.
		/// </summary>
		private int afterResetItemMode;
		private bool afterResetItemModeFlag;

		/// <summary>
		/// Only stores its arguments. create() must still be called to build the cursors and to
		/// start the master request.
		/// </summary>
		public FieldItemProductionDialog(FieldScene fs, int mstRecipeId, bool isNPC)
		{
			isFullScreen = true;

			fieldScene = fs;
			// A recipe id of 0 would index -1 and throw.
			mstRecipe = MasterData.MASTER_ITEM_RECIPES[mstRecipeId - 1];
			this.isNPC = isNPC;
		}

		/// <summary>
		/// Resets every selection and mode, sizes the cursors, and sends the request for the
		/// recipe's production entries. control() later polls that request.
		/// </summary>
		public void create()
		{
			menuCursor = new MenuCursor();
			menuCursor.menuListNum = MENU_NUM;

			itemMenuCursor = new MenuCursor();
			itemMenuCursor.viewNum = itemMenuViewNum;

			countMenuCursor = new MenuCursor();
			countMenuCursor.menuListNum = 3;

			supportMenuCursor = new MenuCursor();
			// The +1 reserves row 0 for none, so a master list of n entries gives n+1 rows.
			supportMenuCursor.menuListNum = MasterData.MASTER_ITEM_PRODUCTION_SUPPORTS.Length + 1;
			supportMenuCursor.viewNum = supprotMenuViewNum;

			failureMenuCursor = new MenuCursor();
			failureMenuCursor.menuListNum = MasterData.MASTER_ITEM_PRODUCTION_FAILURES.Length + 1;
			failureMenuCursor.viewNum = failureMenuViewNum;

			info = new Info();
			info.create();

			productionBar = new ProgressBar(120, 15, com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0), 60, 160, com.tordetra.ui.Graphics.getColorOfRGB(0, 128, 255));

			mode = MODE_NORMAL;

			selectProductItem = null;
			selectFailureItem = null;
			selectSupportItem = null;

			mesInfo = null;

			itemMenus = null;

			// MASTER ITEM RECEIVE
			mstItemProductionReq = new MasterItemProductionRequest();
			// The reply is picked up in control() by checking datas. Until then, control() returns
			// before any input is handled.
			mstItemProductionReq.requestByIds(mstRecipe.mstProductionIds);
			NetworkThread.gameServerTCPConnector.add(mstItemProductionReq);

			requestingAllItemsAndMoneyFlag = false;
			itemBagChangedFlag = false;

			afterResetItemModeFlag = false;
		}

		/// <summary>
		/// isCreateImage is set to false once the images exist, and disposeImage sets it back to
		/// true.
		/// </summary>
		public override void createImage()
		{
			cursorIcon = new QuillPen();
			cursorIcon.create();

			imgCountCursor = ImageManager.createCountCursor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));

			isCreateImage = false;

		}

		/// <summary>
		/// Releases only info. The cursor and count images are released separately in disposeImage.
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

			imgCountCursor.dispose();
			imgCountCursor = null;

			Tools_common.SystemGCCollect();
			isCreateImage = true;

		}

		/// <summary>
		/// Soft key 1 carries the cancel label only in MODE_NORMAL. Soft key 2 is always cleared.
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
		/// Computes how many runs the highlighted item list entry allows, using
		/// itemMenuCursor.point rather than selectProductItem. The count is the minimum over need
		/// items of bag stack divided by required stack, and it becomes 0 if any need item is
		/// missing. It is then capped so the product's existing stack cannot pass Item.STACK_MAX.
		/// Example: need A 2 with 7 held gives 3, need B 5 with 12 held gives 2, so productMax is
		/// 2.
		/// </summary>
		private void checkProductMax()
		{
			MasterItemProduction item = itemMenus[itemMenuCursor.point];
			Item playerBagItem = null;
			productMax = 0;
			for (int i = 0; i < item.needMstItemIds.Length; i++)
			{
				playerBagItem = FieldData.PLAYER_ITEMBAG.findMasterId(item.needMstItemIds[i]);
				if (playerBagItem == null)
				{
					productMax = 0;
					break;
				}

				// Integer division drops the remainder: 7 / 2 is 3.
				int useMax = playerBagItem.stack / item.needStacks[i];

				// The first need item seeds the minimum, and each later one can only lower it.
				if (i == 0)
				{
					productMax = useMax;
				}
				else
				{
					if (productMax > useMax)
					{
						productMax = useMax;
					}
				}
			}

			// 生成物取得
			playerBagItem = FieldData.PLAYER_ITEMBAG.findMasterId(item.mstItem.id, false);
			// If the bag already holds s of the product, at most STACK_MAX - s more runs are
			// allowed.
			if ((playerBagItem != null) && (productMax > (Item.STACK_MAX - playerBagItem.stack)))
			{
				productMax = Item.STACK_MAX - playerBagItem.stack;
			}
			// The same cap is checked again with the other lookup flag, and whichever cap is
			// tighter stays.
			playerBagItem = FieldData.PLAYER_ITEMBAG.findMasterId(item.mstItem.id, true);
			if ((playerBagItem != null) && (productMax > (Item.STACK_MAX - playerBagItem.stack)))
			{
				productMax = Item.STACK_MAX - playerBagItem.stack;
			}
		}

		/// <summary>
		/// Returns true if any held need item is locked. Need items that are missing are skipped
		/// here because isNeedItem reports them.
		/// </summary>
		private bool isLockItem()
		{
			for (int i = 0; i < selectProductItem.needMstItemIds.Length; i++)
			{
				Item playerBagItem = FieldData.PLAYER_ITEMBAG.findMasterId(selectProductItem.needMstItemIds[i]);
				if (playerBagItem == null)
				{
					continue;
				}

				if (playerBagItem.isLock)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Every need item must be held with at least needStacks[i] * selectStack. For example,
		/// need 3 with selectStack 4 requires 12 in the bag.
		/// </summary>
		private bool isNeedItem()
		{
			for (int i = 0; i < selectProductItem.needMstItemIds.Length; i++)
			{
				Item playerBagItem = FieldData.PLAYER_ITEMBAG.findMasterId(selectProductItem.needMstItemIds[i]);
				if ((playerBagItem == null) || (selectProductItem.needStacks[i] * selectStack > playerBagItem.stack))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Bonus success percentage added to the product's base odds. The base status matching the
		/// product's subcategory type, half of luk, and the recipe skill level give a capacity. A
		/// support item adds to it, and the capacity is scaled against recipe level * 100. The
		/// result is clamped, and it never takes base odds plus bonus above 100.
		/// </summary>
		public int getAddOdds()
		{
			if (isNPC)
			{
				return 0;
			}

			// ステータス系
			MasterItem mstItem = selectProductItem.mstItem;
			// Category and subcategory numbers are 1-based. A type matching none of the six
			// branches leaves v at 0.
			int type = MasterData.MASTER_ITEM_CATEGORIES[mstItem.categoryId - 1].subCategories[mstItem.subCategoryNumber - 1].type;
			int v = 0;
			if (MasterItemCategorySub.TYPE_STR == type)
			{
				v = fieldScene.pc.actionStatus.baseStatus.str;
			}
			else if (MasterItemCategorySub.TYPE_DEX == type)
			{
				v = fieldScene.pc.actionStatus.baseStatus.dex;
			}
			else if (MasterItemCategorySub.TYPE_INT == type)
			{
				v = fieldScene.pc.actionStatus.baseStatus.inte;
			}
			else if (MasterItemCategorySub.TYPE_VIT == type)
			{
				v = fieldScene.pc.actionStatus.baseStatus.vit;
			}
			else if (MasterItemCategorySub.TYPE_AGI == type)
			{
				v = fieldScene.pc.actionStatus.baseStatus.agi;
			}
			else if (MasterItemCategorySub.TYPE_LUK == type)
			{
				v = fieldScene.pc.actionStatus.baseStatus.luk;
			}

			int level = 0;
			// Skill slots are indexed by needSkillId - 1. An empty slot means level 0, which makes
			// addPC 0 before any support bonus.
			Skill useSkill = FieldData.PLAYER_SKILL_INVENTORY.skills[mstRecipe.needSkillId - 1];
			if (useSkill != null)
			{
				level = useSkill.level;
			}
			// Example: level 3, v 20, luk 10 gives 3*20*(100+20+5)/100 = 75, truncated to int.
			int addPC = (int)(level * 20f * (100f + v + (fieldScene.pc.actionStatus.baseStatus.luk * 0.5f)) / 100f);
			if (selectSupportItem != null)
			{
				addPC += selectSupportItem.addProductiveCapacity;
			}

			int addOddsMax = selectProductItem.oddsMax - selectProductItem.odds;
			// Example: oddsMax 80 and odds 50 give addOddsMax 30. With addPC 100 and recipe level
			// 2 this is 30*100/200 = 15.
			int addOdds = (int)((float)addOddsMax * addPC / (mstRecipe.level * 100f));
			if (selectSupportItem != null)
			{
				// The support's addOddsMax only widens the clamp on the next check and does not
				// change the addOdds already computed.
				addOddsMax += selectSupportItem.addOddsMax;
			}

			if (addOdds > addOddsMax)
			{
				addOdds = addOddsMax;
			}

			// Keeps the total at most 100. With odds 95 and addOdds 10, addOdds becomes 5.
			if (100 < selectProductItem.odds + addOdds)
			{
				addOdds = 100 - selectProductItem.odds;
			}

			return addOdds;
		}

		/// <summary>
		/// Sends the production request, using 0 as the id for an absent support or failure item.
		/// Then it restarts the progress counter and enters MODE_PRODUCTION, where
		/// controlProduction reads the request's result fields once isEnd is set.
		/// </summary>
		private void production()
		{
			int mstSupportId = 0;
			if (selectSupportItem != null)
			{
				mstSupportId = selectSupportItem.mstItemId;
			}

			int mstFailureId = 0;
			if (selectFailureItem != null)
			{
				mstFailureId = selectFailureItem.mstItemId;
			}

			playerItemProduction = new PlayerItemProduction(mstRecipe.id, selectProductItem.id, selectStack, mstFailureId, mstSupportId, isNPC);
			NetworkThread.gameServerTCPConnector.add(playerItemProduction);
			productionCount = 0;
			mode = MODE_PRODUCTION;
		}

		/// <summary>
		/// Work is done in priority order: the reset mode first, then one setup frame for isKeyFlg,
		/// then waiting for the master reply, then any message, then the info panel, and finally
		/// the handler for the current mode. Early returns also skip the cursor animation step at
		/// the end.
		/// </summary>
		public override void control()
		{
			// If the bag never changed, the screen closes at once. Otherwise the full refresh is
			// requested once, polled on later frames until it finishes, and then the screen either
			// returns to afterResetItemMode or closes.
			if (mode == MODE_RESET_ALL_ITEM_AND_MONEY)
			{
				if (itemBagChangedFlag)
				{
					if (!requestingAllItemsAndMoneyFlag)
					{
						requestingAllItemsAndMoneyFlag = true;
						FieldData.requestAllItemDataAndMoney();
					}
					else
					{
						if (!FieldData.checkRequestingAllItemDataAndMoney())
						{
							requestingAllItemsAndMoneyFlag = false;

							if (afterResetItemModeFlag)
							{
								afterResetItemModeFlag = false;
								itemBagChangedFlag = false;
								mode = afterResetItemMode;
							}
							else
							{
								isActive = false;
							}
						}
					}
				}
				else
				{
					isActive = false;
				}

				return;
			}
			else if (!isKeyFlg)
			{
				// The first call after isKeyFlg is cleared only sets it, so key handling starts on
				// the next frame.
				isKeyFlg = true;
				return;
			}

			if (mstItemProductionReq != null)
			{
				if (mstItemProductionReq.datas != null)
				{
					// The reply becomes the product list and sizes its cursor. The request is then
					// disposed and nulled so this branch stops running.
					itemMenus = (MasterItemProduction[])mstItemProductionReq.datas;
					itemMenuCursor.menuListNum = itemMenus.Length;

					mstItemProductionReq.dispose();
					mstItemProductionReq = null;

					Tools_common.SystemGCCollect();
				}
				return;
			}
			else if (mesInfo != null)
			{
				// An open message is modal: no mode handler runs while mesInfo is set.
				controlMesInfo();
			}
			else if (info.isDraw)
			{
				// ソフトキー「情報」周り
				SmartphoneUIFlag.show(Canvas.SOFT1);
				SmartphoneUIFlag.show(Canvas.SELECT);

				// SELECT or BUTTON2 closes the info panel. Any other input goes to the panel
				// itself.
				if (Key.isKeyPush(Key.CODE_SELECT) || Key.isKeyPush(Key.CODE_BUTTON2))
				{
					info.isDraw = false;
				}
				else
				{
					info.control();
				}
			}
			else if (MODE_NORMAL == mode) // 生産ｱｲﾃﾑ
			{
				controlNormal();
			}
			else if (MODE_ITEM == mode)
			{
				controlItem();
			}
			else if (MODE_COUNT == mode)
			{
				controlCount();
			}
			else if (MODE_SUPPORT == mode) // 生産補助
			{
				controlSupport();
			}
			else if (MODE_FAILURE == mode) // 生産保険
			{
				controlFailure();
			}
			else if (MODE_PRODUCTION == mode) // 生産
			{
				controlProduction();
			}

			cursorIcon.nextImage();
		}

		/// <summary>
		/// Handles the four-row main menu and decides whether the SELECT soft key appears, which
		/// happens only when the highlighted row has a selection.
		/// </summary>
		private void controlNormal()
		{
			// ソフトキー「情報」周り
			SmartphoneUIFlag.show(Canvas.SOFT1);

			try
			{
				if (MENU_ITEM == menuCursor.point)
				{
					if (selectProductItem != null)
					{
						SmartphoneUIFlag.show(Canvas.SELECT);
					}
				}
				else if (MENU_SUPPORT == menuCursor.point)
				{
					if (selectSupportItem != null)
					{
						SmartphoneUIFlag.show(Canvas.SELECT);
					}
				}
				else if (MENU_FAILURE == menuCursor.point)
				{
					if (selectFailureItem != null)
					{
						SmartphoneUIFlag.show(Canvas.SELECT);
					}
				}
			}
			catch (Exception)
			{
				// ソフトキー非アクティブ
			}
			// ソフトキー終了

			if (Key.isKeyPush(Key.CODE_BUTTON1))
			{
				// BUTTON1 opens the sub-list for the highlighted row, or runs the enter checks.
				if (MENU_ITEM == menuCursor.point)
				{
					mode = MODE_ITEM;
					// Reopening the list puts its cursor on the chosen product by matching master
					// item id. If no entry matches, the cursor keeps its previous point.
					if (selectProductItem == null)
					{
						itemMenuCursor.point = 0;
					}
					else
					{
						for (int i = 0; i < itemMenus.Length; i++)
						{
							if (selectProductItem.mstItem.id == itemMenus[i].mstItem.id)
							{
								itemMenuCursor.point = i;
								break;
							}
						}
					}
					fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
				}
				else if (MENU_SUPPORT == menuCursor.point)
				{
					// NPC production refuses support items with a message and stays in
					// MODE_NORMAL.
					if (isNPC)
					{
						mesInfo = MES_NG_SUPPORT_NPC;
					}
					else
					{
						mode = MODE_SUPPORT;
						supportMenuCursor.point = 0;
						fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
					}
				}
				else if (MENU_FAILURE == menuCursor.point)
				{
					mode = MODE_FAILURE;
					failureMenuCursor.point = 0;
					fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
				}
				else if (MENU_ENTER == menuCursor.point)
				{
					// 生産の実行
					if (selectProductItem == null)
					{
						// Checks run in order: no product, not enough need items, a locked need
						// item, then productMax 0. productMax is the value left by the last
						// checkProductMax call. Only when all of these pass is the yes/no
						// confirmation shown.
						mesInfo = MES_NG_PRODUCT_ITEM;
					}
					else if (!isNeedItem())
					{
						mesInfo = MES_NG_NEED_ITEM;
					}
					else if (isLockItem())
					{
						mesInfo = MES_NG_LOCK_ITEM;
					}
					else if (productMax == 0)
					{
						mesInfo = MES_NG_STACK;
					}
					else // 実行
					{
						mesInfo = MES_CHECK_PRODUCTION;
						isMesInfo = false;
						fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
					}
				}
			}
			else if (Key.isKeyPush(Key.CODE_BUTTON2) || Key.isKeyPush(Key.CODE_CANCEL))
			{
				// Cancel does not leave immediately. It asks for confirmation through MES_END.
				mesInfo = MES_END;
				isMesInfo = false;
			}
			else if (Key.isKeyPush(Key.CODE_SELECT))
			{
				// SELECT opens info for the highlighted row's current selection and does nothing
				// if that row is empty.
				if (MENU_ITEM == menuCursor.point)
				{
					if (selectProductItem != null)
					{
						if (isNPC)
						{
							info.setItem(selectProductItem.mstItem);
						}
						else
						{
							info.setItemProduction(selectProductItem.mstItem);
						}
						info.isDraw = true;
					}
				}
				else if (MENU_SUPPORT == menuCursor.point)
				{
					if (selectSupportItem != null)
					{
						info.setItem(selectSupportItem.getMaster());
						info.isDraw = true;
					}
				}
				else if (MENU_FAILURE == menuCursor.point)
				{
					if (selectFailureItem != null)
					{
						info.setItem(selectFailureItem.getMaster());
						info.isDraw = true;
					}
				}
			}
			else if (Key.isKeyLongDown(Key.CODE_UP, 5) || Key.isKeyPush(Key.CODE_UP))
			{
				// The cursor wraps at both ends of the four rows.
				menuCursor.upLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(Key.CODE_DOWN, 5) || Key.isKeyPush(Key.CODE_DOWN))
			{
				menuCursor.downLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		/// <summary>
		/// Handles the product list. BUTTON1 either fixes a quantity of 1 and returns to
		/// MODE_NORMAL, or opens MODE_COUNT when more than one run is possible.
		/// </summary>
		private void controlItem()
		{
			// ソフトキー「決定」「情報」周り
			SmartphoneUIFlag.show(Canvas.SOFT1);
			SmartphoneUIFlag.show(Canvas.SELECT);

			// ソフトキー終了

			if (Key.isKeyPush(Key.CODE_BUTTON1))
			{
				MasterItem item = itemMenus[itemMenuCursor.point].mstItem;

				// productMax must be computed for the highlighted entry before choosing between
				// the two paths.
				checkProductMax();

				if (1 == item.categoryId)  // 武器防具
				{
					// Category 1 products are always selected with a quantity of 1, regardless of
					// productMax.
					selectProductItem = itemMenus[itemMenuCursor.point];
					selectStack = 1;
					mode = MODE_NORMAL;
				}
				else if (1 >= productMax)
				{
					// With productMax 0 or 1 the count screen is skipped. A 0 still selects the
					// product, and MENU_ENTER later rejects it with MES_NG_STACK.
					selectProductItem = itemMenus[itemMenuCursor.point];
					selectStack = 1;
					mode = MODE_NORMAL;
				}
				else
				{
					// Reselecting the same product keeps the earlier quantity, and a different
					// product starts at 1.
					mode = MODE_COUNT;
					if ((selectProductItem == null) || (selectProductItem.mstItem.id != itemMenus[itemMenuCursor.point].mstItem.id))
					{
						productStack = 1;
					}
					else
					{
						productStack = selectStack;
					}
					countMenuCursor.point = 2;
				}
				fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
			}
			else if (Key.isKeyPush(Key.CODE_BUTTON2))
			{
				// Leaves the list without changing the current selection.
				mode = MODE_NORMAL;
			}
			else if (Key.isKeyPush(Key.CODE_SELECT))
			{
				if (isNPC)
				{
					info.setItem(itemMenus[itemMenuCursor.point].mstItem);
				}
				else
				{
					info.setItemProduction(itemMenus[itemMenuCursor.point].mstItem);
				}
				info.isDraw = true;
			}
			else if (Key.isKeyLongDown(Key.CODE_UP, 5) || Key.isKeyPush(Key.CODE_UP))
			{
				itemMenuCursor.upLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(Key.CODE_DOWN, 5) || Key.isKeyPush(Key.CODE_DOWN))
			{
				itemMenuCursor.downLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		/// <summary>
		/// LEFT and RIGHT move between digit positions. UP and DOWN add or subtract 100, 10 or 1,
		/// clamped to the range 1 to productMax. Example: productMax 37 with value 25 on the tens
		/// digit goes UP to 35 and then to 37 instead of 45. DOWN on the hundreds digit from 37
		/// clamps to 1.
		/// </summary>
		private void controlCount()
		{
			// ソフトキー「決定」周り
			SmartphoneUIFlag.show(Canvas.SOFT1);

			// ソフトキー終了

			if (Key.isKeyPush(Key.CODE_BUTTON1))
			{
				// Confirming takes the product from the highlighted list entry, the same entry
				// productMax was computed for.
				selectProductItem = itemMenus[itemMenuCursor.point];
				selectStack = productStack;
				mode = MODE_NORMAL;
				fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
			}
			else if (Key.isKeyPush(Key.CODE_BUTTON2))
			{
				// Cancelling returns to the list and discards productStack.
				mode = MODE_ITEM;
			}
			else if (Key.isKeyPush(Key.CODE_LEFT))
			{
				// Point 0 is the hundreds digit, so upLoop moves the highlight left.
				countMenuCursor.upLoop();
			}
			else if (Key.isKeyPush(Key.CODE_RIGHT))
			{
				countMenuCursor.downLoop();
			}
			else if ((Key.isKeyLongDown(Key.CODE_UP, 5) || (Key.isKeyPush(Key.CODE_UP))))
			{
				if (countMenuCursor.point == 0)
				{
					productStack += 100;
				}
				else if (1 == countMenuCursor.point)
				{
					productStack += 10;
				}
				else if (2 == countMenuCursor.point)
				{
					productStack += 1;
				}

				if (productStack > productMax)
				{
					productStack = productMax;
				}
			}
			else if (Key.isKeyLongDown(Key.CODE_DOWN, 5) || Key.isKeyPush(Key.CODE_DOWN))
			{
				if (countMenuCursor.point == 0)
				{
					productStack -= 100;
				}
				else if (1 == countMenuCursor.point)
				{
					productStack -= 10;
				}
				else if (2 == countMenuCursor.point)
				{
					productStack -= 1;
				}

				if (productStack < 1)
				{
					productStack = 1;
				}
			}
		}

		/// <summary>
		/// Row 0 clears the support selection. Another row is accepted only if the item is in the
		/// bag and not locked; if it is not held, BUTTON1 does nothing.
		/// </summary>
		private void controlSupport()
		{
			// ソフトキー「情報」周り
			SmartphoneUIFlag.show(Canvas.SOFT1);
			try
			{
				if (supportMenuCursor.point != 0)
				{
					SmartphoneUIFlag.show(Canvas.SELECT);
				}
			}
			catch (Exception)
			{
				// ソフトキー非アクティブ
			}

			if (Key.isKeyPush(Key.CODE_BUTTON1))
			{
				if (supportMenuCursor.point == 0)
				{
					selectSupportItem = null;
					mode = MODE_NORMAL;
					fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
				}
				else
				{
					// Row k maps to MASTER_ITEM_PRODUCTION_SUPPORTS[k-1], because row 0 is none.
					Item playerBagItem = FieldData.PLAYER_ITEMBAG.findMasterId(MasterData.MASTER_ITEM_PRODUCTION_SUPPORTS[supportMenuCursor.point - 1].mstItemId);
					if (playerBagItem != null)
					{
						if (playerBagItem.isLock)
						{
							mesInfo = MES_NG_LOCK_ITEM;
						}
						else
						{
							selectSupportItem = MasterData.MASTER_ITEM_PRODUCTION_SUPPORTS[supportMenuCursor.point - 1];
							mode = MODE_NORMAL;
							fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
						}
					}
				}
			}
			else if (Key.isKeyPush(Key.CODE_BUTTON2))
			{
				mode = MODE_NORMAL;
			}
			else if (Key.isKeyPush(Key.CODE_SELECT))
			{
				if (supportMenuCursor.point != 0)
				{
					info.setItem(MasterData.MASTER_ITEM_PRODUCTION_SUPPORTS[supportMenuCursor.point - 1].getMaster());
					info.isDraw = true;
				}
			}
			else if (Key.isKeyLongDown(Key.CODE_UP, 5) || Key.isKeyPush(Key.CODE_UP))
			{
				supportMenuCursor.upLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(Key.CODE_DOWN, 5) || Key.isKeyPush(Key.CODE_DOWN))
			{
				supportMenuCursor.downLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		/// <summary>
		/// Same rules as controlFailure's support counterpart, applied to
		/// MASTER_ITEM_PRODUCTION_FAILURES: row 0 clears the selection, and a held, unlocked item
		/// is required otherwise.
		/// </summary>
		private void controlFailure()
		{
			// ソフトキー「情報」周り
			SmartphoneUIFlag.show(Canvas.SOFT1);
			try
			{
				if (failureMenuCursor.point != 0)
				{
					SmartphoneUIFlag.show(Canvas.SELECT);
				}
			}
			catch (Exception)
			{
				// ソフトキー非アクティブ
			}

			if (Key.isKeyPush(Key.CODE_BUTTON1))
			{
				if (failureMenuCursor.point == 0)
				{
					selectFailureItem = null;
					mode = MODE_NORMAL;
					fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
				}
				else
				{
					// Row k maps to failure entry k-1.
					Item playerBagItem = FieldData.PLAYER_ITEMBAG.findMasterId(MasterData.MASTER_ITEM_PRODUCTION_FAILURES[failureMenuCursor.point - 1].mstItemId);
					if (playerBagItem != null)
					{
						if (playerBagItem.isLock)
						{
							mesInfo = MES_NG_LOCK_ITEM;
						}
						else
						{
							selectFailureItem = MasterData.MASTER_ITEM_PRODUCTION_FAILURES[failureMenuCursor.point - 1];
							mode = MODE_NORMAL;
							fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
						}
					}
				}
			}
			else if (Key.isKeyPush(Key.CODE_BUTTON2))
			{
				mode = MODE_NORMAL;
			}
			else if (Key.isKeyPush(Key.CODE_SELECT))
			{
				if (failureMenuCursor.point != 0)
				{
					info.setItem(MasterData.MASTER_ITEM_PRODUCTION_FAILURES[failureMenuCursor.point - 1].getMaster());
					info.isDraw = true;
				}
			}
			else if (Key.isKeyLongDown(Key.CODE_UP, 5) || Key.isKeyPush(Key.CODE_UP))
			{
				failureMenuCursor.upLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(Key.CODE_DOWN, 5) || Key.isKeyPush(Key.CODE_DOWN))
			{
				failureMenuCursor.downLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		/// <summary>
		/// The production flow has three phases: a fixed-length animation, waiting for the
		/// request's isEnd, and applying the result exactly once (guarded by isReflect). After
		/// that, input on the result screen chooses between recycle view, continue and end.
		/// </summary>
		private void controlProduction()
		{
			if (productionCount < productionCountMax)
			{
				// Plays the production SE on every fifth frame of the animation.
				if (productionCount % 5 == 0)
				{
					fieldScene.sePlayer.play(SEConfig.UPGRADE);
				}
				productionCount++;
			}
			else if (playerItemProduction.isEnd)
			{
				// ソフトキー「情報」周り
				SmartphoneUIFlag.show(Canvas.SOFT1);
				// ソフトキー終了

				if (!playerItemProduction.isReflect)
				{
					// On success the local bag is updated from the discard list, and the SE
					// depends on whether any high-quality or normal success came out.
					if (playerItemProduction.result)
					{
						// Marks the bag as changed so that leaving triggers the full item and
						// money refresh.
						itemBagChangedFlag = true;
						if (0 < (playerItemProduction.highQualityCount + playerItemProduction.successCount))
						{
							fieldScene.sePlayer.play(SEConfig.UPGRADE_S);
						}
						else
						{
							fieldScene.sePlayer.play(SEConfig.UPGRADE_F);
						}

						// Expected consumption per need item is needStacks[i] * selectStack. For
						// example, 3 per run with 4 runs gives 12.
						int[] expendableStack = new int[selectProductItem.needStacks.Length];
						for (int i = 0; i < selectProductItem.needStacks.Length; i++)
						{
							expendableStack[i] = selectProductItem.needStacks[i] * selectStack;
						}

						// アイテムを減算する
						for (int i = 0; i < playerItemProduction.discardItemIds.Length; i++)
						{
							// Discard ids are bag item ids, looked up with findId rather than by
							// master id. Each discarded count is subtracted from the first need
							// slot with the same master id.
							Item discardItem = FieldData.PLAYER_ITEMBAG.findId(playerItemProduction.discardItemIds[i]);
							if (discardItem != null)
							{
								FieldData.PLAYER_ITEMBAG.discard2(discardItem, playerItemProduction.discardItemStacks[i]);

								for (int j = 0; j < selectProductItem.needMstItemIds.Length; j++)
								{
									if (discardItem.masterId == selectProductItem.needMstItemIds[j])
									{
										expendableStack[j] -= playerItemProduction.discardItemStacks[i];
										break;
									}
								}
							}
						}

						// Whatever expected consumption remains positive is listed as recycle
						// material. For example, 12 expected and 9 discarded leaves 3.
						int recyleCount = 0;

						// Two passes are made: the first counts the positive entries so the arrays
						// are sized exactly, and the second fills them in need-item order.
						for (int i = 0; i < expendableStack.Length; i++)
						{
							if (0 < expendableStack[i])
							{
								recyleCount++;
							}
						}

						recycleItemNames = new string[recyleCount];
						recycleItemStacks = new int[recyleCount];

						recyleCount = 0;
						for (int i = 0; i < expendableStack.Length; i++)
						{
							if (0 < expendableStack[i])
							{
								recycleItemNames[recyleCount] = selectProductItem.getNeedMstItemName(i);
								recycleItemStacks[recyleCount] = expendableStack[i];
								recyleCount++;
							}
						}

						// isReflect makes this block run only once. The result screen then opens
						// with continue chosen and the recycle view closed.
						playerItemProduction.isReflect = true;
						isNext = true;
						isRecycle = false;
					}
					else
					{
						// A bag-full or stack error shows its message, drops the request and
						// returns to MODE_NORMAL with the selections kept.
						if (PlayerItemProduction.ERROR_BAG == playerItemProduction.error)
						{
							mesInfo = MES_ERROR_BAG;
							playerItemProduction = null;
							mode = MODE_NORMAL;
						}
						else if (PlayerItemProduction.ERROR_STACK == playerItemProduction.error)
						{
							mesInfo = MES_ERROR_STACK;
							playerItemProduction = null;
							mode = MODE_NORMAL;
						}
					}
				}
				else
				{
					// ソフトキー「決定」周り
					SmartphoneUIFlag.show(49);

					// ソフトキー終了

					if (isRecycle)
					{
						// Any of the three keys closes the recycle list and returns to the result
						// view.
						if (Key.isKeyPush(Key.CODE_BUTTON1) || Key.isKeyPush(Key.CODE_BUTTON2) || Key.isKeyPush(Key.CODE_SELECT))
						{
							isRecycle = false;
						}
					}
					else if (isNPC)
					{
						// For NPC production, BUTTON1 ends. afterResetItemModeFlag is never set on
						// this path, so the refresh finishes by closing the screen.
						if (Key.isKeyPush(Key.CODE_BUTTON1))
						{
							mode = MODE_RESET_ALL_ITEM_AND_MONEY;
							fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
						}
						else if (Key.isKeyPush(Key.CODE_SELECT))
						{
							isRecycle = true;
						}
					}
					else
					{
						if (Key.isKeyPush(Key.CODE_BUTTON1))
						{
							// Continue: after the refresh, the mode goes back to MODE_NORMAL.
							// Before that, productMax is recomputed from the locally reduced bag
							// and selectStack is clamped into it; with productMax 0 it becomes 1.
							if (isNext)
							{
								mode = MODE_RESET_ALL_ITEM_AND_MONEY;
								afterResetItemMode = MODE_NORMAL;
								afterResetItemModeFlag = true;

								playerItemProduction = null;

								checkProductMax();

								if (1 >= productMax)
								{
									selectStack = 1;
								}
								else if (selectStack > productMax)
								{
									selectStack = productMax;
								}

								// Support and failure selections whose items are no longer in the
								// bag are cleared so the next run does not send them.
								if (selectSupportItem != null)
								{
									Item playerBagItem = FieldData.PLAYER_ITEMBAG.findMasterId(selectSupportItem.mstItemId);
									if (playerBagItem == null)
									{
										selectSupportItem = null;
									}
								}

								if (selectFailureItem != null)
								{
									Item playerBagItem = FieldData.PLAYER_ITEMBAG.findMasterId(selectFailureItem.mstItemId);
									if (playerBagItem == null)
									{
										selectFailureItem = null;
									}
								}
							}
							else
							{
								// End: this path is reached only after a successful result, so the
								// bag refresh runs and the screen then closes.
								mode = MODE_RESET_ALL_ITEM_AND_MONEY;
							}
							fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
						}
						else if (Key.isKeyPush(Key.CODE_SELECT))
						{
							isRecycle = true;
						}
						else if (Key.isKeyPush(Key.CODE_LEFT))
						{
							isNext = true;
						}
						else if (Key.isKeyPush(Key.CODE_RIGHT))
						{
							isNext = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// BUTTON1 closes any message, but acts only on the two confirmation arrays with yes
		/// chosen. BUTTON2 closes without acting. LEFT selects yes and RIGHT selects no, matching
		/// the label layout in drawMesInfo.
		/// </summary>
		private void controlMesInfo()
		{
			// ソフトキー「決定」周り
			SmartphoneUIFlag.show(Canvas.SOFT1);

			// ソフトキー終了

			if (Key.isKeyPush(Key.CODE_BUTTON1))
			{
				if (MES_CHECK_PRODUCTION == mesInfo)
				{
					if (isMesInfo)
					{
						// Starts the production request and switches to MODE_PRODUCTION.
						production();
					}
				}
				else if (MES_END == mesInfo)
				{
					if (isMesInfo)
					{
						// 終了
						mode = MODE_RESET_ALL_ITEM_AND_MONEY;
					}
				}

				// Cleared after the branches above so the message closes whether or not it acted.
				mesInfo = null;
			}
			else if ((Key.isKeyPush(Key.CODE_BUTTON2)))
			{
				mesInfo = null;
			}
			else if (Key.isKeyPush(Key.CODE_LEFT))
			{
				isMesInfo = true;
			}
			else if (Key.isKeyPush(Key.CODE_RIGHT))
			{
				isMesInfo = false;
			}
		}

		/// <summary>
		/// Paint order sets the layering: the main panel always, then the mode overlay, the comment
		/// box, the info panel, the message, and last the connecting indicators on top.
		/// </summary>
		public override void draw(com.tordetra.ui.Graphics g)
		{
			Tools_common.drawMenuBack();
			ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));

			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("ｱｲﾃﾑ生産", 96, (6) + Font.getDefaultFont().getAscent());

			// 通常描画
			drawNormal(g);

			if (MODE_ITEM == mode)//アイテム生産︰生産アイテム変更用
			{
				drawItem(g);
			}
			else if (MODE_COUNT == mode)
			{
				drawItem(g);
				drawCount(g);
			}
			else if (MODE_SUPPORT == mode)
			{
				drawSupport(g);
			}
			else if (MODE_FAILURE == mode)
			{
				drawFailure(g);
			}
			else if (MODE_PRODUCTION == mode)
			{
				drawProduction(g);
			}

			// 情報描画
			drawComment(g);
			// 情報画面表示時
			drawInfo(g);

			// COMMON
			drawMesInfo(g);

			drawConnect(g);
		}

		/// <summary>
		/// Redrawn every frame from the current selections. getAddOdds is evaluated here, so the
		/// shown odds follow status, skill and support changes, for example "50%+15%=65%".
		/// </summary>
		private void drawNormal(Graphics g)
		{
			StringBuilder sb = new StringBuilder();
			int addOdds = 0;

			ImageParchment.drawParchment(g, 24, 40, 8, 9);

			// 生産ｱｲﾃﾑ
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("生産ｱｲﾃﾑ", 96, 52 + Font.getDefaultFont().getAscent());

			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));

			g.fillRect(55, 65, 98, 14);
			g.fillRect(154, 65, 32, 14);

			if (selectProductItem != null)
			{
				g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				g.setClip(55, 65, 98, 14);
				g.drawStringMaxWidth(selectProductItem.mstItem.getName(), 56, 66 + Font.getDefaultFont().getAscent(), 97);
				g.clearClip();

				// The quantity is right-aligned so it ends at x 185.
				sb.Length = 0;sb.Append(selectStack); sb.Append("個");
				g.drawStringNumber(sb.ToString(), 185 - g.getWidthDrawStringNumber(sb.ToString()), 66 + Font.getDefaultFont().getAscent());
			}

			// 生産補助
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("生産補助", 96, 83 + Font.getDefaultFont().getAscent());

			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));

			g.fillRect(71, 96, 98, 14);
			if (selectSupportItem != null)
			{
				g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				g.setClip(71, 96, 98, 14);
				g.drawStringMaxWidth(selectSupportItem.getMaster().getName(), 72, 97 + Font.getDefaultFont().getAscent(), 97);
				g.clearClip();
			}

			// 生産ｱｲﾃﾑ情報
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
			g.fillRect(44, 116, 152, 14);
			// Five slot rows are drawn. The first holds the column headers, and need item i uses
			// slot i+1.
			for (int i = 0; i < 5; i++)
			{
				g.fillRect(44, 131 + (15 * i), 86, 14);
				g.fillRect(131, 131 + (15 * i), 32, 14);
				g.fillRect(164, 131 + (15 * i), 32, 14);
			}

			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("成功率：", 45, 117+Font.getDefaultFont().getAscent());

			g.drawString("必要ｱｲﾃﾑ", 63, 132+Font.getDefaultFont().getAscent());
			g.drawString("数", 141, 132+Font.getDefaultFont().getAscent());
			g.drawString("所持", 168, 132+Font.getDefaultFont().getAscent());

			int odds = 0;
			if (selectProductItem != null)
			{

				addOdds = getAddOdds();
				if (addOdds != 0)
				{
					odds = selectProductItem.odds + addOdds;
					sb.Length = 0;sb.Append(selectProductItem.odds); sb.Append("%+"); sb.Append(addOdds); sb.Append("%="); sb.Append(odds); sb.Append("%");
				}
				else
				{
					odds = selectProductItem.odds;
					sb.Length = 0;sb.Append(selectProductItem.odds); sb.Append("%");
				}
				g.drawString(sb.ToString(), 93, 117 + Font.getDefaultFont().getAscent());

				for (int i = 0; i < selectProductItem.needMstItemIds.Length; i++)
				{
					Item playerBagItem = FieldData.PLAYER_ITEMBAG.findMasterId(selectProductItem.needMstItemIds[i]);
					if (playerBagItem != null)
					{
						// A locked need item's name is drawn in pink, and the colour is reset to
						// white right after the name.
						if (playerBagItem.isLock)
						{
							g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 102, 153));
						}
					}

					g.setClip(44, 146 + (15 * i), 86, 14);
					g.drawStringMaxWidth(selectProductItem.getNeedMstItemName(i), 45, 147 + (15 * i) + Font.getDefaultFont().getAscent(), 85);
					g.clearClip();

					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));

					// The required column shows needStacks[i] * selectStack, the same product
					// isNeedItem tests.
					sb.Length = 0;sb.Append(selectProductItem.needStacks[i] * selectStack); sb.Append("個");
					g.drawStringNumber(sb.ToString(), 162 - g.getWidthDrawStringNumber(sb.ToString()), 147 + (15 * i) + Font.getDefaultFont().getAscent());

					if (playerBagItem == null)
					{
						sb.Length = 0;sb.Append("0個");
					}
					else
					{
						sb.Length = 0;sb.Append(playerBagItem.stack); sb.Append("個");
					}
					g.drawStringNumber(sb.ToString(), 195 - g.getWidthDrawStringNumber(sb.ToString()), 147 + (15 * i) + Font.getDefaultFont().getAscent());
				}
			}

			// 生産保険
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("生産保険", 46, 212 + Font.getDefaultFont().getAscent());

			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
			g.fillRect(96, 211, 98, 14);
			if (selectFailureItem != null)
			{
				// The failure item's name turns grey once the total odds reach 100.
				if (100 > odds)
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				}
				else
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(180, 180, 180));
				}
				g.setClip(96, 211, 98, 14);
				g.drawString(selectFailureItem.getMaster().getName(), 97, 212 + Font.getDefaultFont().getAscent());
				g.clearClip();
			}
			// 決定
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
			g.fillRect(107, 230, 26, 14);
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("決定", 108, 231 + Font.getDefaultFont().getAscent());

			// 選択ポインタ
			if ((MODE_NORMAL == mode) && !info.isDraw && (mesInfo == null))
			{
				// The main cursor is hidden whenever a sub-mode, the info panel or a message is
				// active.
				cursorIcon.drawMoveImage(g, menuCursorIconPosX[menuCursor.point], menuCursorIconPosY[menuCursor.point]);
			}
		}

		/// <summary>
		/// checkView updates viewPoint for the current point, and then at most viewNum rows are
		/// drawn, starting at viewPoint and stopping at the list end. The scroll bar appears only
		/// when the list is longer than the view.
		/// </summary>
		private void drawItem(Graphics g)
		{
			itemMenuCursor.checkView();

			ImageParchment.drawParchment(g, 48, 100, 6, 4);

			for (int i = 0; i < itemMenuCursor.viewNum; i++)
			{
				if (itemMenuCursor.menuListNum <= (itemMenuCursor.viewPoint + i))
				{
					break;
				}
				g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
				g.fillRect(59, 111 + (15 * i), 122, 14);

				g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				g.setClip(59, 111 + (15 * i), 122, 14);
				g.drawStringMaxWidth(itemMenus[itemMenuCursor.viewPoint + i].mstItem.getName(), 60, 112 + (15 * i) + Font.getDefaultFont().getAscent(), 121);
				g.clearClip();

				if ((MODE_ITEM == mode) && !info.isDraw && ((itemMenuCursor.viewPoint + i) == itemMenuCursor.point))
				{
					cursorIcon.drawMoveImage(g, 37, 103 + (15 * i));
				}
			}

			if (itemMenuCursor.isViewOver())
			{
				ScrollBar.draw(g, 182, 111, 74, itemMenuCursor.viewPoint, itemMenuCursor.viewNum, itemMenuCursor.menuListNum);
			}
		}

		/// <summary>
		/// The item name is centred in the panel. The width of a fixed sample string is used to
		/// centre the number block around x 120.
		/// </summary>
		private void drawCount(Graphics g)
		{
			ImagePanel.drawPanel(g, 74, 140, 92, 41, ImageUI.panelCornerS, com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));

			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			string name = itemMenus[itemMenuCursor.point].mstItem.getName();
			g.drawString(name, 78 + (84 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(name)) / 2, 144 + Font.getDefaultFont().getAscent());

			int length = com.tordetra.ui.Font.getDefaultFont().getBBoxWidth("000個/00個");
			Tools_common.drawSelectableNumbers(g, productStack, 120 - length / 2, 161, countMenuCursor.point, 2, "個/" + productMax + "個");
		}

		/// <summary>
		/// Row 0 is drawn as none, and row k shows support entry k-1 with its held count
		/// right-aligned at x 191. The name is grey when not held, pink when locked and white
		/// otherwise, matching what controlSupport accepts.
		/// </summary>
		private void drawSupport(Graphics g)
		{
			supportMenuCursor.checkView();

			ImageParchment.drawParchment(g, 36, 100, 7, 4);

			for (int i = 0; i < supportMenuCursor.viewNum; i++)
			{
				if (supportMenuCursor.menuListNum <= (supportMenuCursor.viewPoint + i))
				{
					break;
				}

				if ((supportMenuCursor.viewPoint + i) == 0)
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
					g.fillRect(49, 111, 143, 14);

					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
					g.drawString("使用しない", 50, 112 + Font.getDefaultFont().getAscent());
				}
				else
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));

					g.fillRect(49, 111 + (15 * i), 122, 14);
					g.fillRect(172, 111 + (15 * i), 20, 14);

					Item playerBagItem = FieldData.PLAYER_ITEMBAG.findMasterId(MasterData.MASTER_ITEM_PRODUCTION_SUPPORTS[supportMenuCursor.viewPoint + i - 1].mstItemId);

					if (playerBagItem == null)
					{
						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(180, 180, 180));
					}
					else if (playerBagItem.isLock)
					{
						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 102, 153));
					}
					else
					{
						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
					}


					g.drawString(MasterData.MASTER_ITEM_PRODUCTION_SUPPORTS[supportMenuCursor.viewPoint + i - 1].getMaster().getName(), 50, 112 + (15 * i) + Font.getDefaultFont().getAscent());
					string stack = null;

					if (playerBagItem == null)
					{
						stack = "0";
					}
					else
					{
						stack = playerBagItem.stack.ToString();
					}

					g.drawString(stack, 191 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(stack), 112 + (15 * i) + Font.getDefaultFont().getAscent());
				}

				if ((supportMenuCursor.viewPoint + i) == supportMenuCursor.point)
				{
					if (!info.isDraw && (mesInfo == null))
					{
						cursorIcon.drawMoveImage(g, 26, 102 + (15 * i));
					}
				}
			}

			if (supportMenuCursor.isViewOver())
			{
				ScrollBar.draw(g, 193, 111, 74, supportMenuCursor.viewPoint, supportMenuCursor.viewNum, supportMenuCursor.menuListNum);
			}
		}

		/// <summary>
		/// Same layout and colour rules as drawSupport, applied to the failure entries.
		/// </summary>
		private void drawFailure(Graphics g)
		{
			failureMenuCursor.checkView();

			ImageParchment.drawParchment(g, 36, 100, 7, 4);

			for (int i = 0; i < failureMenuCursor.viewNum; i++)
			{
				if (failureMenuCursor.menuListNum <= (failureMenuCursor.viewPoint + i))
				{
					break;
				}

				if ((failureMenuCursor.viewPoint + i) == 0)
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
					g.fillRect(49, 111, 143, 14);

					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
					g.drawString("使用しない", 50, 112 + Font.getDefaultFont().getAscent());
				}
				else
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
					g.fillRect(49, 111 + (15 * i), 122, 14);
					g.fillRect(172, 111 + (15 * i), 20, 14);

					Item playerBagItem = FieldData.PLAYER_ITEMBAG.findMasterId(MasterData.MASTER_ITEM_PRODUCTION_FAILURES[failureMenuCursor.viewPoint + i - 1].mstItemId);
					if (playerBagItem == null)
					{
						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(180, 180, 180));
					}
					else if (playerBagItem.isLock)
					{
						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 102, 153));
					}
					else
					{
						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
					}

					g.drawString(MasterData.MASTER_ITEM_PRODUCTION_FAILURES[failureMenuCursor.viewPoint + i - 1].getMaster().getName(), 50, 112 + (15 * i) + Font.getDefaultFont().getAscent());

					string stack = null;
					if (playerBagItem == null)
					{
						stack = "0";
					}
					else
					{
						stack = playerBagItem.stack.ToString();
					}

					g.drawString(stack, 191 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(stack), 112 + (15 * i) + Font.getDefaultFont().getAscent());

				}

				if ((failureMenuCursor.viewPoint + i) == failureMenuCursor.point)
				{
					if (!info.isDraw && (mesInfo == null))
					{
						cursorIcon.drawMoveImage(g, 26, 102 + (15 * i));
					}
				}
			}

			if (failureMenuCursor.isViewOver())
			{
				ScrollBar.draw(g, 193, 111, 74, failureMenuCursor.viewPoint, failureMenuCursor.viewNum, failureMenuCursor.menuListNum);
			}
		}

		/// <summary>
		/// Until the result has been applied, this shows the progress bar. Afterwards it shows
		/// either the recycle list or the result counts with the continue and end choices.
		/// </summary>
		private void drawProduction(Graphics g)
		{
			if (playerItemProduction.isReflect)
			{
				string name = null;
				ImageParchment.drawParchment(g, 48, 88, 6, 6);

				if (isRecycle)
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
					g.drawString("ﾘｻｲｸﾙ素材", 93, 100 + Font.getDefaultFont().getAscent());

					for (int i = 0; i < recycleItemNames.Length; i++)
					{
						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
						g.fillRect(60, 114 + (15 * i), 86, 14);
						g.fillRect(147, 114 + (15 * i), 32, 14);

						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
						g.drawString(recycleItemNames[i], 61, 115 + (15 * i) + Font.getDefaultFont().getAscent());

						name = recycleItemStacks[i] + "個";
						g.drawString(name, 178 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(name), 115 + (15 * i) + Font.getDefaultFont().getAscent());
					}


					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
					g.drawString("OK", 114, 208 + Font.getDefaultFont().getAscent());
					cursorIcon.drawMoveImage(g, 90, 198);
				}
				else
				{
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
					g.drawString("生産結果", 96, 100 + Font.getDefaultFont().getAscent());


					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
					g.fillRect(71, 116, 98, 14);

					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
					g.drawString(selectProductItem.mstItem.getName(), 72, 117 + Font.getDefaultFont().getAscent());


					// Only non-zero result counts get a row, each pushing the next one down by 15
					// pixels.
					int y = 136;

					if (0 < playerItemProduction.highQualityCount)
					{
						name = playerItemProduction.highQualityCount + "個";

						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
						g.fillRect(81, y, 44, 14);
						g.fillRect(126, y, 32, 14);

						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
						g.drawString("ﾊｲｸｵﾘﾃｨ", 82, y+1 + Font.getDefaultFont().getAscent());
						g.drawString(name, 157 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(name), y+1 + Font.getDefaultFont().getAscent());
						y += 15;
					}

					if (0 < playerItemProduction.successCount)
					{
						name = playerItemProduction.successCount + "個";

						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
						g.fillRect(81, y, 44, 14);
						g.fillRect(126, y, 32, 14);

						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
						g.drawString("成功", 82, y+1 + Font.getDefaultFont().getAscent());
						g.drawString(name, 157 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(name), y+1 + Font.getDefaultFont().getAscent());
						y += 15;
					}
					if (0 < playerItemProduction.failureCount)
					{
						name = playerItemProduction.failureCount + "個";

						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
						g.fillRect(81, y, 44, 14);
						g.fillRect(126, y, 32, 14);

						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
						g.drawString("失敗", 82, y+1 + Font.getDefaultFont().getAscent());
						g.drawString(name, 157 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(name), y+1 + Font.getDefaultFont().getAscent());
					}

					if (isNPC)
					{
						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
						g.drawString("終了", 108, 208 + Font.getDefaultFont().getAscent());
						cursorIcon.drawMoveImage(g, 84, 198);
					}
					else
					{
						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
						g.drawString("続けて生産", 68, 208 + Font.getDefaultFont().getAscent());
						g.drawString("終了", 148, 208 + Font.getDefaultFont().getAscent());


						// The cursor sits at the left label when continue is chosen and at the
						// right label otherwise.
						if (isNext)
						{
							cursorIcon.drawMoveImage(g, 44, 198);
						}
						else
						{
							cursorIcon.drawMoveImage(g, 124, 198);
						}
					}
				}
			}
			else
			{
				ImageParchment.drawParchment(g, 48, 124, 6, 3);

				g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
				g.drawString("ｱｲﾃﾑ生産中…", 63, 139 + Font.getDefaultFont().getAscent());

				// The bar fill follows productionCount out of productionCountMax.
				productionBar.setBar(productionCount, productionCountMax);
				productionBar.draw(g);
			}
		}

		/// <summary>
		/// Shows the comment for whatever the current mode highlights, wrapped to at most three
		/// lines. The width is 240 minus twice the font height.
		/// </summary>
		private void drawComment(Graphics g)
		{
			ImagePanel.drawPanel(g, 0, 272, 240, 48, ImageUI.panelCornerL, com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));

			string str = null;
			if (MODE_NORMAL == mode)
			{
				if (MENU_ITEM == menuCursor.point)
				{
					if (selectProductItem != null)
					{
						str = selectProductItem.mstItem.getComment();
					}
				}
				else if (MENU_SUPPORT == menuCursor.point)
				{
					if (selectSupportItem != null)
					{
						str = selectSupportItem.getMaster().getComment();
					}
				}
				else if (MENU_FAILURE == menuCursor.point)
				{
					if (selectFailureItem != null)
					{
						str = selectFailureItem.getMaster().getComment();
					}
				}
			}
			else if (MODE_ITEM == mode)
			{
				str = itemMenus[itemMenuCursor.point].mstItem.getComment();
			}
			else if (MODE_SUPPORT == mode)
			{
				if (supportMenuCursor.point != 0)
				{
					str = MasterData.MASTER_ITEM_PRODUCTION_SUPPORTS[supportMenuCursor.point - 1].getMaster().getComment();
				}
			}
			else if (MODE_FAILURE == mode)
			{
				if (failureMenuCursor.point != 0)
				{
					str = MasterData.MASTER_ITEM_PRODUCTION_FAILURES[failureMenuCursor.point - 1].getMaster().getComment();
				}
			}

			if (str == null)
			{
				return;
			}

			int bgn = 0;
			int end = 0;
			for (int i = 0; i < 3; i++)
			{
				end = com.tordetra.ui.Font.getDefaultFont().getLineBreak(str, bgn, str.Length - bgn, 240 - com.tordetra.ui.Font.getDefaultFont().getHeight() * 2);
				// Stops when the line breaker makes no progress, meaning the text is used up.
				if (bgn == end)
				{
					break;
				}
				g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				g.drawString(str.substring(bgn, end), 12, 277 + (14 * i) + Font.getDefaultFont().getAscent());
				bgn = end;
			}

		}

		/// <summary>
		/// Mirrors the control handlers' rules for when the SELECT soft key is offered. The info
		/// panel itself is drawn only while it is open.
		/// </summary>
		private void drawInfo(Graphics g)
		{
			bool showInfo = false;
			if (info.isDraw)
			{
				showInfo = true;
			}
			else if (MODE_NORMAL == mode)
			{
				if (MENU_ITEM == menuCursor.point)
				{
					if (selectProductItem != null)
					{
						showInfo = true;
					}
				}
				else if (MENU_SUPPORT == menuCursor.point)
				{
					if (selectSupportItem != null)
					{
						showInfo = true;
					}
				}
				else if (MENU_FAILURE == menuCursor.point)
				{
					if (selectFailureItem != null)
					{
						showInfo = true;
					}
				}
			}
			else if (MODE_ITEM == mode)
			{
				showInfo = true;
			}
			else if (MODE_SUPPORT == mode)
			{
				if (supportMenuCursor.point != 0)
				{
					showInfo = true;
				}
			}
			else if (MODE_FAILURE == mode)
			{
				if (failureMenuCursor.point != 0)
				{
					showInfo = true;
				}
			}

			if (showInfo)
			{
				// ソフトキー「情報」周り
				SmartphoneUIFlag.show(Canvas.SELECT);

				// ソフトキー終了
			}

			if (info.isDraw)
			{
				info.draw(g);
			}
		}

		/// <summary>
		/// The two confirmation arrays get yes and no labels with the cursor placed by isMesInfo.
		/// Every other message gets a single OK.
		/// </summary>
		private void drawMesInfo(Graphics g)
		{
			if (mesInfo == null)
			{
				return;
			}

			ImageParchment.drawParchment(g, 36, 124, 7, 3);

			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			for (int i = 0; i < mesInfo.Length; i++)
			{
				g.drawString(mesInfo[i], 48, 136 + (14 * i) + Font.getDefaultFont().getAscent());
			}

			if ((MES_END == mesInfo) || (MES_CHECK_PRODUCTION == mesInfo))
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

		/// <summary>
		/// The recipe wait panel shows until the master reply is consumed in control(). The
		/// connecting image shows during the full item and money refresh.
		/// </summary>
		private void drawConnect(Graphics g)
		{
			if (mstItemProductionReq != null)
			{
				ImagePanel.drawPanel(g, 80, 150, 80, 20, ImageUI.panelCornerS, com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
				g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				g.drawString("ﾚｼﾋﾟ取得中…", 84, 154 + Font.getDefaultFont().getAscent());
			}

			if (requestingAllItemsAndMoneyFlag)
			{
				Tools_common.drawConnectingImage(g);
			}
		}
	}

}
