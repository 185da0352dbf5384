/*
 * Runs a full-screen, two-pane dialog that moves items between the player's item bag and a paged
 * account warehouse. create builds the cursors and both lists and queues an
 * AccountWarehouseRequest. Each control call handles keys for the current mode and then calls
 * update. update reconciles finished transfer requests, rebuilds both filtered lists, creates or
 * refreshes the Warehouse, recomputes the selected item, and runs deferred page, search or close
 * actions once nothing is pending. draw renders both panes from the same cursor state and adds the
 * current mode's overlay, so mode is the state shared by input, update and drawing.
 */
using System;
using com.tordetra.ui;
using com.garnorex.ellicia;
using com.garnorex.ellicia.master.item;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.network.protocol.set.warehouse;
using com.garnorex.ellicia.ui.image;

namespace com.garnorex.ellicia.ui.dialog.field
{
    public class FieldWarehouseDialog : DialogBoxJob
    {
        /// <summary>
        /// Scene this dialog belongs to; it supplies the player model used by isCheck and the
        /// dialog stack that the search dialog is pushed onto.
        /// </summary>
        private FieldScene fieldScene;

        /// <summary>
        /// Current state of the dialog. MODE_SEARCH, MODE_PAGE_NEXT, MODE_PAGE_PREV and MODE_END
        /// are only requests: checkConnectWait carries them out once isConnect is false, and until
        /// then draw shows the connecting image.
        /// </summary>
        private int mode;
        private const int MODE_NORMAL = 0;
        private const int MODE_COUNT = 1;
        private const int MODE_MENU = 2;
        private const int MODE_FILTER = 3;
        private const int MODE_SEARCH = 4;
        private const int MODE_PAGE_NEXT = 5;
        private const int MODE_PAGE_PREV = 6;
        private const int MODE_PAGE_SELECT = 7;
        private const int MODE_INFO = 8;
        private const int MODE_END = 9;

        /// <summary>
        /// Which pane the cursor is in. It also multiplies the 121-pixel pane offset when the row
        /// highlight is drawn.
        /// </summary>
        private int side;
        private const int SIDE_ITEMBAG = 0;
        private const int SIDE_WAREHOUSE = 1;

        /// <summary>
        /// Active filter. The same index selects the TITLES entry and matches the filterCursor
        /// position that set it, so the constant values and the array order must stay aligned.
        /// </summary>
        private int category;
        private const int CATEGORY_ALL = 0;
        private const int CATEGORY_CONSUMPTION = 1;
        private const int CATEGORY_EQUIPMENT = 2;
        private const int CATEGORY_TROVE = 3;
        private const int CATEGORY_SPHERE = 4;
        private static string[] TITLES = new string[] { "倉庫 （全て） ", "倉庫（消耗品）", "倉庫（装備品）", "倉庫（収集品）", "倉庫 （ｽﾌｨｱ） " };
        private static string[] MENUS = new string[] { "ﾌｨﾙﾀｰ", "検索", "次ﾍﾟｰｼﾞ", "前ﾍﾟｰｼﾞ", "指定ﾍﾟｰｼﾞ", "終了" };
        private static string[] FILTERS = new string[] { "全て", "消耗品", "装備品", "収集品", "ｽﾌｨｱ", "戻る" };

        /// <summary>
        /// Cursor over MENUS. controlMenu compares its point against the literals 0 to 5, which
        /// must stay equal to the MENU_ constants and the MENUS order; isCheckMenuActive uses the
        /// MENU_ names for the same positions.
        /// </summary>
        private MenuCursor menuCursor;
        private int menuW;
        private const int MENU_FILTER = 0;
        private const int MENU_SEARCH = 1;
        private const int MENU_PAGE_NEXT = 2;
        private const int MENU_PAGE_PREV = 3;
        private const int MENU_PAGE_SELECT = 4;
        private const int MENU_END = 5;
        private const int MENU_NUM = 6;

        /// <summary>
        /// Cursor over FILTERS. Positions 0 to 4 map to the CATEGORY_ constants in controlFilter,
        /// and position 5 returns to the menu.
        /// </summary>
        private MenuCursor filterCursor;
        private int filterW;
        private const int FILTER_ALL = 0;
        private const int FILTER_CONSUMPTION = 1;
        private const int FILTER_EQUIPMENT = 2;
        private const int FILTER_TROVE = 3;
        private const int FILTER_SPHERE = 4;
        private const int FILTER_RETURN = 5;
        private const int FILTER_NUM = 6;

        /// <summary>
        /// Row of the highlight within the VIEW_NUM visible rows. The row is shared by both panes,
        /// and the list cursors below hold each pane's scroll offset, so the selected index is
        /// offset + row.
        /// </summary>
        private MenuCursor selectCursor;
        private static int VIEW_NUM = 14;
        private Item selectItem;

        /// <summary>
        /// Filtered bag items in display order; the order is kept across rebuilds so a sort
        /// survives.
        /// </summary>
        private Item[] itemMenus;
        private MenuCursor itemMenuCursor;

        /// <summary>
        /// Null until the first AccountWarehouseRequest returns its data. While it is null, count
        /// mode cannot be entered and the warehouse list stays empty.
        /// </summary>
        private Warehouse warehouse;
        private Item[] warehouseMenus;
        private MenuCursor warehouseMenuCursor;

        /// <summary>
        /// Shared number entry: the transfer amount in MODE_COUNT and the target page in
        /// MODE_PAGE_SELECT. countCursor.point selects the digit being edited.
        /// </summary>
        private int count;
        private MenuCursor countCursor;

        private Info itemInfo;

        private Image imgBG;
        private Image imgCountCursor;
        private Image imgConnect;

        /// <summary>
        /// Line arrays in the same shape as mesInfo, which drawMesInfo renders one line per row.
        /// </summary>
        public static string[] INFO_SERVER_ERROR = new string[] { "通信に失敗しました。" };
        public static string[] INFO_CRITICAL_ERROR = new string[] { "通信に失敗しました。" };

        private WarehouseSearchCondition warehouseSearchCondition;
        private AccountWarehouseRequest accountWarehouseReq;
        /// <summary>
        /// Transfer requests still waiting for a reply. Null slots are free, and the array grows by
        /// three when full. Any non-null entry makes isConnect true.
        /// </summary>
        private PlayerItemToWarehouse[] playerItemToWarehouses;

        /// <summary>
        /// Resets the page and total on the caller's search condition object itself, so the first
        /// request asks for page 1.
        /// </summary>
        public  FieldWarehouseDialog(FieldScene fs,WarehouseSearchCondition wsc)
        {
		    this.isFullScreen = true;
		    this.fieldScene = fs;
		    this.imgBG = null;
		    this.mode = MODE_NORMAL;
		    this.side = SIDE_ITEMBAG;
		    this.category = CATEGORY_ALL;
		    this.itemMenus = null;
		    this.warehouse = null;
		    this.warehouseMenus = null;
		    this.selectItem = null;
            this.warehouseSearchCondition = wsc;
		    this.warehouseSearchCondition.page = 1;
		    this.warehouseSearchCondition.total = 0;
		    this.mesInfo = null;
        }
        /// <summary>
        /// Creates the cursors before setItemMenu and setWarehouseMenu, which write to them. It
        /// then queues the initial warehouse request, which updateWarehouse polls every frame.
        /// </summary>
        public  void create()
        {
		    selectCursor = new MenuCursor();
		    selectCursor.menuListNum = VIEW_NUM;
		    menuCursor = new MenuCursor();
		    menuCursor.menuListNum = MENU_NUM;
		    menuW = getMenuW(MENUS);
		    filterCursor = new MenuCursor();
		    filterCursor.menuListNum = FILTER_NUM;
		    filterW = getMenuW(FILTERS);
		    itemMenuCursor = new MenuCursor();
		    setItemMenu();
		    warehouseMenuCursor = new MenuCursor();
		    setWarehouseMenu();
		    countCursor = new MenuCursor();
		    itemInfo = new Info();
		    itemInfo.create();

		    this.accountWarehouseReq = new AccountWarehouseRequest(warehouseSearchCondition);
		    NetworkThread.gameServerTCPConnector.add(accountWarehouseReq);

		    playerItemToWarehouses = new PlayerItemToWarehouse[3];
        }
        /// <summary>
        /// Builds each image only if it is missing, so calling this again after disposeImage
        /// rebuilds just what was freed. Clearing isCreateImage marks the images as present.
        /// </summary>
        public  override void createImage()
        {
		    if (imgBG == null)
		    {
			    createBG();
		    }
		    if (cursorIcon == null)
		    {
			    cursorIcon = new QuillPen();
			    cursorIcon.create();
		    }
		    if (imgCountCursor == null)
		    {
			    imgCountCursor = ImageManager.createCountCursor(Graphics.getColorOfRGB(255, 255, 255));
		    }
		    if (imgConnect == null)
		    {
			    imgConnect = ImageManager.createConnectingPanel();
		    }
		    this.isCreateImage = false;
        }
        private  void createBG()
        {
		    Image image = ImageManager.createImage("smartphone_other/warehouse_bg.png");
		    image.setReregisterTexture(false);
		    Graphics graphics = image.getGraphics();
		    image.setReregisterTexture(true);
		    this.imgBG = image;
        }
        /// <summary>
        /// Returns the widest label plus 10 pixels, which drawMenu uses as the panel width. An
        /// empty array gives 10.
        /// </summary>
        private  int getMenuW(string[] menus)
        {
		    int num = 0;
		    for (int i = 0; i < menus.Length; i++)
		    {
			    int bboxWidth = Font.getDefaultFont().getBBoxWidth(menus[i]);
			    if (num < bboxWidth)
			    {
				    num = bboxWidth;
			    }
		    }
		    return  num + 10;
        }
        public  override void dispose()
        {
		    this.itemInfo.dispose();
		    this.itemInfo = null;
        }
        /// <summary>
        /// Frees each image that exists and sets isCreateImage so that createImage runs again
        /// before the next draw.
        /// </summary>
        public  override void disposeImage()
        {
		    if (this.imgBG != null)
		    {
			    this.imgBG.dispose();
			    this.imgBG = null;
			    Tools_common.SystemGCCollect();
		    }
		    if (this.imgCountCursor != null)
		    {
			    this.imgCountCursor.dispose();
			    this.imgCountCursor = null;
			    Tools_common.SystemGCCollect();
		    }
		    if (this.imgConnect != null)
		    {
			    this.imgConnect.dispose();
			    this.imgConnect = null;
			    Tools_common.SystemGCCollect();
		    }
		    if (cursorIcon != null)
		    {
			    cursorIcon.dispose();
			    cursorIcon = null;
		    }

            this.isCreateImage = true;
        }
        /// <summary>
        /// Decides whether an item appears in a pane. The category filter maps consumption,
        /// equipment, trove and sphere to master categoryId 2, 1, 3 and 4, and CATEGORY_ALL skips
        /// the test. Items with rentalCondition RENTAL_OPEN, or items the player model reports
        /// through isItem, are always excluded. Warehouse items then pass, while bag items also
        /// need the USE_WAREHOUSE use flag.
        /// </summary>
        public bool isCheck(Item item, bool isWarehouse)
        {
		    MasterItem master = item.getMaster();
		    if (CATEGORY_CONSUMPTION == this.category)
		    {
			    if (2 != master.categoryId)
			    {
				    return false;
			    }
		    }
		    else if (CATEGORY_EQUIPMENT == this.category)
		    {
			    if (1 != master.categoryId)
			    {
				    return false;
			    }
		    }
		    else if (CATEGORY_TROVE == this.category)
		    {
			    if (3 != master.categoryId)
			    {
				    return false;
			    }
		    }
		    else if (CATEGORY_SPHERE == this.category && 4 != master.categoryId)
		    {
			    return false;
		    }
		    if (Item.RENTAL_OPEN == item.rentalCondition)
		    {
			    return false;
		    }
		    if (this.fieldScene.pc.model.isItem(item))
		    {
			    return false;
		    }
		    if (isWarehouse)
		    {
			    return true;
		    }
		    return master.isUseFlag(MasterItem.USE_WAREHOUSE);
        }
        /// <summary>
        /// In-place bubble sort by master name in ascending CompareTo order. Each pass moves the
        /// largest remaining name to the end, so n items take about n²/2 comparisons. Because
        /// setItemMenu keeps the existing order, the sorted order persists until a filter change
        /// clears itemMenus.
        /// </summary>
        private  void sort(Item[] datas)
        {
		    for (int i = datas.Length - 1; i > 0; i--)
		    {
			    for (int j = 0; j < i; j++)
			    {
				    if (0 < datas[j].getMaster().getName().CompareTo(datas[j + 1].getMaster().getName()))
				    {
					    Item item = datas[j];
					    datas[j] = datas[j + 1];
					    datas[j + 1] = item;
				    }
			    }
		    }
        }
        /// <summary>
        /// Rebuilds the bag list while keeping the previous order. For example, with previous order
        /// C, A and the bag holding A, B, C, the result is C, A, B. Survivors keep their old
        /// relative order, and new items follow in bag order. Clearing the matched slot in the
        /// first array lets each bag item be placed only once.
        /// </summary>
        private  void setItemMenu()
        {
		    Item[] array = new Item[FieldData.PLAYER_ITEMBAG.count];
		    int num = 0;
		    for (Item item = FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
		    {
			    if (this.isCheck(item, false))
			    {
				    array[num] = item;
				    num++;
			    }
		    }
		    Item[] array2 = new Item[num];
		    int num2 = 0;
		    if (this.itemMenus != null)
		    {
			    for (int i = 0; i < this.itemMenus.Length; i++)
			    {
				    for (int j = 0; j < num; j++)
				    {
					    if (this.itemMenus[i] == array[j])
					    {
						    array2[num2] = this.itemMenus[i];
						    array[j] = null;
						    num2++;
					    }
				    }
			    }
		    }
		    for (int k = 0; k < num; k++)
		    {
			    if (array[k] != null)
			    {
				    array2[num2] = array[k];
				    num2++;
			    }
		    }
		    // menuListNum counts the scroll offsets, not the items. With 20 items and 14 rows it
		    // is 7 (offsets 0 to 6), and with 14 or fewer items it is 1. The point is clamped
		    // afterwards so a shrunken list cannot leave the offset past its end.
		    this.itemMenus = array2;
		    if (this.itemMenus.Length <= FieldWarehouseDialog.VIEW_NUM)
		    {
			    this.itemMenuCursor.menuListNum = 1;
		    }
		    else
		    {
			    this.itemMenuCursor.menuListNum = this.itemMenus.Length - FieldWarehouseDialog.VIEW_NUM + 1;
		    }
		    if (this.itemMenuCursor.point >= this.itemMenuCursor.menuListNum)
		    {
			    this.itemMenuCursor.point = this.itemMenuCursor.menuListNum - 1;
		    }
        }
        /// <summary>
        /// Copies the warehouse items that pass isCheck, without reordering, because the warehouse
        /// order comes from the server page. A missing warehouse yields an empty list so the
        /// drawing and selection code can index it safely.
        /// </summary>
        private  void setWarehouseMenu()
        {
		    if (this.warehouse != null)
		    {
			    Item[] array = new Item[this.warehouse.count];
			    int num = 0;
			    for (Item next = this.warehouse.item; next != null; next = next.next)
			    {
				    if (this.isCheck(next, true))
				    {
					    array[num] = next;
					    num++;
				    }
			    }
			    Item[] array2 = new Item[num];
			    for (int i = 0; i < array2.Length; i++)
			    {
				    array2[i] = array[i];
			    }
			    this.warehouseMenus = array2;
		    }
		    else
		    {
			    this.warehouseMenus = new Item[0];
		    }
		    // Same scroll-offset rule as the bag list: the number of offsets is max(1, length -
		    // VIEW_NUM + 1), and the point is clamped to it.
		    if (this.warehouseMenus.Length <= FieldWarehouseDialog.VIEW_NUM)
		    {
			    this.warehouseMenuCursor.menuListNum = 1;
		    }
		    else
		    {
			    this.warehouseMenuCursor.menuListNum = this.warehouseMenus.Length - FieldWarehouseDialog.VIEW_NUM + 1;
		    }
		    if (this.warehouseMenuCursor.point >= this.warehouseMenuCursor.menuListNum)
		    {
			    this.warehouseMenuCursor.point = this.warehouseMenuCursor.menuListNum - 1;
		    }
        }
        /// <summary>
        /// Paging is allowed only with more than one page and no transfer or warehouse request in
        /// flight. The page menu entries and the page keys depend on this.
        /// </summary>
        private  bool isSelectPage()
        {
		    return  1 < this.warehouseSearchCondition.getPageMax() && !this.isConnect();
        }
        private  void selectPageNext()
        {
		    if (this.isSelectPage())
		    {
			    this.mode = MODE_PAGE_NEXT;
		    }
        }
        private  void selectPagePrev()
        {
		    if (this.isSelectPage())
		    {
			    this.mode = MODE_PAGE_PREV;
		    }
        }
        /// <summary>
        /// Starts the page entry at the current page with two digits and the cursor on the ones
        /// digit, as controlPageSelect and drawPageSelect expect.
        /// </summary>
        private  void selectPage()
        {
		    if (this.isSelectPage())
		    {
			    this.count = this.warehouseSearchCondition.page;
			    this.countCursor.point = 1;
			    this.countCursor.menuListNum = 2;
			    this.mode = MODE_PAGE_SELECT;
		    }
        }
        /// <summary>
        /// While all item data is being requested, input and update are skipped until FieldData
        /// reports the request finished. An open message likewise swallows input and update until
        /// it is dismissed. Otherwise the key handler for the mode runs, and update runs once per
        /// call.
        /// </summary>
        public  override void control()
        {
		    SmartphoneUIFlag.show(32);
		    SmartphoneUIFlag.show(33);
		    SmartphoneUIFlag.show(2);
		    if (this.requestingAllItemData)
		    {
			    if (!FieldData.checkRequestingAllItemDataAndMoney())
			    {
				    this.requestingAllItemData = false;
			    }
			    return;
		    }
		    if (this.mesInfo != null)
		    {
			    if (Key.isKeyPush(Key.BUTTON_UR))
			    {
				    this.mesInfo = null;
			    }
			    return;
		    }
		    if (this.mode == MODE_NORMAL)
		    {
			    this.controlNormal();
		    }
		    else if (MODE_COUNT == mode)
		    {
			    this.controlCount();
		    }
		    else if (MODE_MENU == mode)
		    {
			    this.controlMenu();
		    }
		    else if (MODE_FILTER == mode)
		    {
			    this.controlFilter();
		    }
		    else if (MODE_PAGE_SELECT == mode)
		    {
			    this.controlPageSelect();
		    }
		    else if (MODE_INFO == mode)
		    {
			    if (Key.isKeyPush(Key.BUTTON_BACK))
			    {
				    this.mode = MODE_NORMAL;
			    }
			    else if (Key.isKeyPush(10))
			    {
				    this.mode = MODE_NORMAL;
			    }
			    else
			    {
				    this.itemInfo.control();
			    }
		    }
		    this.update();
        }
        /// <summary>
        /// Handles the two-pane list. Confirm opens the amount entry only if an item is selected
        /// and the warehouse exists. The other keys open the menu, sort the bag list, show info,
        /// toggle the lock, switch sides, scroll, or request paging. Each branch returns after one
        /// action, so one push does one thing.
        /// </summary>
        private  void controlNormal()
        {
		    SmartphoneUIFlag.show(50);
		    if (Key.isKeyPush(Key.BUTTON_UR))
		    {
			    // The amount starts at 0, with three digits and the cursor on the ones digit.
			    if (this.selectItem != null && this.warehouse != null)
			    {
				    this.count = 0;
				    this.countCursor.point = 2;
				    this.countCursor.menuListNum = 3;
				    this.mode = MODE_COUNT;
				    return;
			    }
		    }
		    else
		    {
			    if (Key.isKeyPush(Key.BUTTON_UL))
			    {
				    this.mode = MODE_MENU;
				    return;
			    }
			    if (Key.isKeyPush(Key.BUTTON_FIRE))
			    {
				    this.sort(this.itemMenus);
				    return;
			    }
			    if (Key.isKeyPush(10))
			    {
				    if (this.selectItem != null)
				    {
					    this.itemInfo.setItem(this.selectItem);
					    this.mode = MODE_INFO;
					    return;
				    }
			    }
			    else if (Key.isKeyPush(11))
			    {
				    if (this.selectItem != null)
				    {
					    // The lock is flipped locally first and the request only reports it.
					    // drawNormal colours locked names from this flag right away.
					    this.selectItem.isLock = !this.selectItem.isLock;
					    NetworkThread.gameServerTCPConnector.add(new PlayerItemLock(this.selectItem));
					    return;
				    }
			    }
			    else
			    {
				    if (Key.isKeyPush(Key.BUTTON_LEFT))
				    {
					    side = SIDE_ITEMBAG;
					    return;
				    }
				    if (Key.isKeyPush(Key.BUTTON_RIGHT))
				    {
					    side = SIDE_WAREHOUSE;
					    return;
				    }
				    // At the top row, scrolling moves the pane's offset. When the offset is also
				    // 0, selectCursor steps as well, so the highlight moves together with the list
				    // at the wrap point. Any other row just moves the highlight up.
				    if (Key.isKeyLongDown(Key.BUTTON_UP, 5) || Key.isKeyPush(Key.BUTTON_UP))
				    {
					    if (this.selectCursor.point == 0)
					    {
						    if (this.side == SIDE_ITEMBAG)
						    {
							    if (this.itemMenuCursor.point == 0)
							    {
								    this.selectCursor.upLoop();
							    }
							    this.itemMenuCursor.upLoop();
							    return;
						    }
						    if (SIDE_WAREHOUSE == this.side)
						    {
							    if (this.warehouseMenuCursor.point == 0)
							    {
								    this.selectCursor.upLoop();
							    }
							    this.warehouseMenuCursor.upLoop();
							    return;
						    }
					    }
					    else
					    {
						    this.selectCursor.up();
						    return;
					    }
				    }
				    else if (Key.isKeyLongDown(Key.BUTTON_DOWN, 5) || Key.isKeyPush(Key.BUTTON_DOWN))
				    {
					    if (this.selectCursor.menuListNum - 1 == this.selectCursor.point)
					    {
						    if (this.side == SIDE_ITEMBAG)
						    {
							    if (this.itemMenuCursor.menuListNum - 1 == this.itemMenuCursor.point)
							    {
								    this.selectCursor.downLoop();
							    }
							    this.itemMenuCursor.downLoop();
							    return;
						    }
						    if (SIDE_WAREHOUSE == this.side)
						    {
							    if (this.warehouseMenuCursor.menuListNum - 1 == this.warehouseMenuCursor.point)
							    {
								    this.selectCursor.downLoop();
							    }
							    this.warehouseMenuCursor.downLoop();
							    return;
						    }
					    }
					    else
					    {
						    this.selectCursor.down();
						    return;
					    }
				    }
				    else
				    {
					    if (Key.isKeyPush(Key.BUTTON_NUMBER4))
					    {
						    this.selectPagePrev();
						    return;
					    }
					    if (Key.isKeyPush(Key.BUTTON_NUMBER6))
					    {
						    this.selectPageNext();
						    return;
					    }
					    if (Key.isKeyPush(Key.BUTTON_NUMBER0))
					    {
						    this.selectPage();
					    }
				    }
			    }
		    }
        }
        /// <summary>
        /// Edits and confirms the transfer amount. A confirmed amount of 0 does nothing. On the bag
        /// side the amount is removed from the bag first, and a copy of the item with stack set to
        /// that amount is sent. If the server refuses, updateConnect merges the copy back into the
        /// bag. On the warehouse side the Warehouse object handles the move.
        /// </summary>
        private  void controlCount()
        {
		    SmartphoneUIFlag.hide(2);
		    SmartphoneUIFlag.show(1);
		    if (Key.isKeyPush(Key.BUTTON_UR))
		    {
			    if (count != 0)
			    {
				    if (side == SIDE_ITEMBAG)
				    {
					    if (FieldData.PLAYER_ITEMBAG.discard2(this.selectItem, this.count))
					    {
                            Item item = new Item();
						    item.set(this.selectItem);
						    item.stack = this.count;
                            PlayerItemToWarehouse playerItemToWarehouse = new PlayerItemToWarehouse(item);
						    NetworkThread.gameServerTCPConnector.add(playerItemToWarehouse);
						    // Stores the request in the first free slot. When all slots are taken,
						    // the array is copied into one three slots longer and the request goes
						    // into the first new slot, so no pending request is lost.
						    for (int i = 0; i < this.playerItemToWarehouses.Length; i++)
						    {
							    if (this.playerItemToWarehouses[i] == null)
							    {
								    this.playerItemToWarehouses[i] = playerItemToWarehouse;
								    playerItemToWarehouse = null;
								    break;
							    }
						    }
						    if (playerItemToWarehouse != null)
						    {
                                PlayerItemToWarehouse[] array = new PlayerItemToWarehouse[this.playerItemToWarehouses.Length + 3];
							    for (int j = 0; j < this.playerItemToWarehouses.Length; j++)
							    {
								    array[j] = this.playerItemToWarehouses[j];
							    }
							    array[this.playerItemToWarehouses.Length] = playerItemToWarehouse;
							    this.playerItemToWarehouses = array;
						    }
					    }
				    }
				    else if (SIDE_WAREHOUSE == this.side)
				    {
					    this.warehouse.toItemBag(this.selectItem, this.count);
				    }
			    }
			    this.mode = MODE_NORMAL;
			    return;
		    }
		    if (Key.isKeyPush(Key.BUTTON_BACK))
		    {
			    this.mode = MODE_NORMAL;
			    return;
		    }
		    if (Key.isKeyPush(Key.BUTTON_LEFT))
		    {
			    this.countCursor.upLoop();
			    return;
		    }
		    if (Key.isKeyPush(Key.BUTTON_RIGHT))
		    {
			    this.countCursor.downLoop();
			    return;
		    }
		    // Steps the digit under the cursor, where point 0, 1 and 2 mean 100, 10 and 1. The
		    // amount is capped at the stack size: with a stack of 250, pressing up three times on
		    // the hundreds digit gives 300, which becomes 250. On the way down it never goes below
		    // 0.
		    if (Key.isKeyLongDown(Key.BUTTON_UP, 5) || Key.isKeyPush(Key.BUTTON_UP))
		    {
			    if (this.countCursor.point == 0)
			    {
				    this.count += 100;
			    }
			    else if (1 == this.countCursor.point)
			    {
				    this.count += 10;
			    }
			    else if (2 == this.countCursor.point)
			    {
				    this.count++;
			    }
			    if (this.selectItem.stack < this.count)
			    {
				    this.count = this.selectItem.stack;
				    return;
			    }
		    }
		    else if (Key.isKeyLongDown(Key.BUTTON_DOWN, 5) || Key.isKeyPush(Key.BUTTON_DOWN))
		    {
			    if (this.countCursor.point == 0)
			    {
				    this.count -= 100;
			    }
			    else if (1 == this.countCursor.point)
			    {
				    this.count -= 10;
			    }
			    else if (2 == this.countCursor.point)
			    {
				    this.count--;
			    }
			    if (0 > this.count)
			    {
				    this.count = 0;
			    }
		    }
        }
        /// <summary>
        /// The menu closes on the key that opened it or on back. Page entries go through the
        /// selectPage helpers, which do nothing when paging is unavailable, so greyed entries in
        /// drawMenu are simply ignored.
        /// </summary>
        private  void controlMenu()
        {
		    if (Key.isKeyPush(Key.BUTTON_UL))
		    {
			    this.mode = MODE_NORMAL;
			    return;
		    }
		    if (Key.isKeyPush(Key.BUTTON_BACK))
		    {
			    this.mode = MODE_NORMAL;
			    return;
		    }
		    if (Key.isKeyPush(Key.BUTTON_UR))
		    {
			    if (this.menuCursor.point == 0)
			    {
				    this.mode = MODE_FILTER;
				    return;
			    }
			    if (1 == this.menuCursor.point)
			    {
				    this.mode = MODE_SEARCH;
				    return;
			    }
			    if (2 == this.menuCursor.point)
			    {
				    this.selectPageNext();
				    return;
			    }
			    if (3 == this.menuCursor.point)
			    {
				    this.selectPagePrev();
				    return;
			    }
			    if (4 == this.menuCursor.point)
			    {
				    this.selectPage();
				    return;
			    }
			    if (5 == this.menuCursor.point)
			    {
				    this.mode = MODE_END;
				    return;
			    }
		    }
		    else if (Key.isKeyLongDown(Key.BUTTON_UP, 5) || Key.isKeyPush(Key.BUTTON_UP))
		    {
			    this.menuCursor.upLoop();
			    return;
		    }
		    else if (Key.isKeyLongDown(Key.BUTTON_DOWN, 5) || Key.isKeyPush(Key.BUTTON_DOWN))
		    {
			    this.menuCursor.downLoop();
		    }
        }
        private  void controlFilter()
        {
		    if (Key.isKeyPush(Key.BUTTON_BACK))
		    {
			    this.mode = MODE_MENU;
			    return;
		    }
		    // Any confirm returns to the list, and positions 0 to 4 set the category. Both lists
		    // are set to null, so the next update rebuilds them in source order, which drops a
		    // previous sort. Choosing the return entry goes back to the menu and also clears the
		    // lists.
		    if (Key.isKeyPush(Key.BUTTON_UR))
		    {
			    this.mode = MODE_NORMAL;
			    if (this.filterCursor.point == 0)
			    {
				    this.category = CATEGORY_ALL;
			    }
			    else if (1 == this.filterCursor.point)
			    {
				    this.category = CATEGORY_CONSUMPTION;
			    }
			    else if (2 == this.filterCursor.point)
			    {
				    this.category = CATEGORY_EQUIPMENT;
			    }
			    else if (3 == this.filterCursor.point)
			    {
				    this.category = CATEGORY_TROVE;
			    }
			    else if (4 == this.filterCursor.point)
			    {
				    this.category = CATEGORY_SPHERE;
			    }
			    else if (5 == this.filterCursor.point)
			    {
				    this.mode = MODE_MENU;
			    }
			    this.itemMenus = null;
			    this.warehouseMenus = null;
			    return;
		    }
		    if (Key.isKeyLongDown(Key.BUTTON_UP, 5) || Key.isKeyPush(Key.BUTTON_UP))
		    {
			    this.filterCursor.upLoop();
			    return;
		    }
		    if (Key.isKeyLongDown(Key.BUTTON_DOWN, 5) || Key.isKeyPush(Key.BUTTON_DOWN))
		    {
			    this.filterCursor.downLoop();
		    }
        }
        /// <summary>
        /// Ignores all input while paging is unavailable (draw shows the connecting image then). A
        /// changed page marks the warehouse for refresh. Up and down step by 10 or 1 and clamp to
        /// 1..getPageMax: with 12 pages and 9 entered, up on the tens digit gives 19, which becomes
        /// 12.
        /// </summary>
        private  void controlPageSelect()
        {
		    if (this.isSelectPage())
		    {
			    if (Key.isKeyPush(Key.BUTTON_UR))
			    {
				    if (this.count != this.warehouseSearchCondition.page)
				    {
					    this.warehouseSearchCondition.page = this.count;
					    this.warehouse.isUpdate = true;
				    }
				    this.mode = MODE_NORMAL;
				    return;
			    }
			    if (Key.isKeyPush(Key.BUTTON_BACK))
			    {
				    this.mode = MODE_NORMAL;
				    return;
			    }
			    if (Key.isKeyPush(Key.BUTTON_LEFT))
			    {
				    this.countCursor.upLoop();
				    return;
			    }
			    if (Key.isKeyPush(Key.BUTTON_RIGHT))
			    {
				    this.countCursor.downLoop();
				    return;
			    }
			    if (Key.isKeyLongDown(Key.BUTTON_UP, 5) || Key.isKeyPush(Key.BUTTON_UP))
			    {
				    if (this.countCursor.point == 0)
				    {
					    this.count += 10;
				    }
				    else if (1 == this.countCursor.point)
				    {
					    this.count++;
				    }
				    if (this.warehouseSearchCondition.getPageMax() < this.count)
				    {
					    this.count = this.warehouseSearchCondition.getPageMax();
					    return;
				    }
			    }
			    else if (Key.isKeyLongDown(Key.BUTTON_DOWN, 5) || Key.isKeyPush(Key.BUTTON_DOWN))
			    {
				    if (this.countCursor.point == 0)
				    {
					    this.count -= 10;
				    }
				    else if (1 == this.countCursor.point)
				    {
					    this.count--;
				    }
				    if (1 > this.count)
				    {
					    this.count = 1;
				    }
			    }
		    }
        }

		/// <summary>
		/// Order matters. updateConnect may merge refused items back into the bag before
		/// setItemMenu lists it. updateWarehouse may create the warehouse before setWarehouseMenu
		/// reads it. updateSelect needs both fresh lists, and checkConnectWait runs last so
		/// deferred actions see the final request state.
		/// </summary>
		private  void update()
		{
			this.updateConnect();
			this.setItemMenu();
			this.updateWarehouse();
			this.setWarehouseMenu();
			this.updateSelect();
			this.checkConnectWait();
		}

		/// <summary>
		/// Clears each finished transfer slot. Success marks the warehouse for refresh, and failure
		/// returns the sent copy to the bag.
		/// </summary>
		private  void updateConnect()
		{
			for (int i = 0; i < this.playerItemToWarehouses.Length; i++)
			{
                if (this.playerItemToWarehouses[i] != null && this.playerItemToWarehouses[i].isEnd)
                {
                    if (this.playerItemToWarehouses[i].result)
                    {
                        this.warehouse.isUpdate = true;
                    }
                    else
                    {
                        FieldData.PLAYER_ITEMBAG.merge(null, new Item[]{ this.playerItemToWarehouses[i].item });
                    }
				    this.playerItemToWarehouses[i] = null;
			    }
			}
		}

		/// <summary>
		/// In the listed modes, selectItem is recomputed from offset + row and becomes null past
		/// the list's end. MODE_INFO is not listed, so the item shown in Info stays fixed.
		/// </summary>
		private  void updateSelect()
		{
            switch (this.mode)
            {
                case MODE_NORMAL:
                case MODE_MENU:
                case MODE_FILTER:
                case MODE_SEARCH:
                case MODE_PAGE_NEXT:
                case MODE_PAGE_PREV:
                case MODE_PAGE_SELECT:
                case MODE_END:
                {
				    this.selectItem = null;
				    if (this.side == SIDE_ITEMBAG)
				    {
					    if (this.itemMenus.Length > this.itemMenuCursor.point + this.selectCursor.point)
					    {
					        this.selectItem = this.itemMenus[this.itemMenuCursor.point + this.selectCursor.point];
					    }
				    }
				    else if (SIDE_WAREHOUSE == this.side)
				    {
					    if (this.warehouseMenus.Length > this.warehouseMenuCursor.point + this.selectCursor.point)
					    {
					        this.selectItem = this.warehouseMenus[this.warehouseMenuCursor.point + this.selectCursor.point];
					    }
				    }
                }
                break;
				// During amount entry on the warehouse side, the refreshed list may have changed.
				// If the same position now holds an item with a different id, or no item at all,
				// the entry is cancelled. Otherwise selectItem becomes the refreshed instance, so
				// the stack cap uses current data.
				case MODE_COUNT:
				{
					if (this.selectItem != null && SIDE_WAREHOUSE == this.side)
					{
						if (this.warehouseMenus.Length <= this.warehouseMenuCursor.point + this.selectCursor.point)
						{
							this.selectItem = null;
							this.mode = MODE_NORMAL;
							return;
						}
						Item item = this.warehouseMenus[this.warehouseMenuCursor.point + this.selectCursor.point];
						if (!this.selectItem.id.Equals(item.id))
						{
							this.selectItem = null;
							this.mode = MODE_NORMAL;
						}
						else
						{
							this.selectItem = item;
						}
                    }
                    break;
                }
            }
		}

		/// <summary>
		/// Builds the Warehouse once, when the initial request has data, and copies the search
		/// total into the condition before paging reads it. After that the warehouse updates itself
		/// each frame.
		/// </summary>
		private  void updateWarehouse()
		{
			if (this.warehouse != null)
			{
				this.warehouse.update();
				return;
			}
			if (this.accountWarehouseReq.datas != null)
			{
				this.warehouseSearchCondition.total = this.accountWarehouseReq.searchTotal;
				this.warehouse = new Warehouse(this.fieldScene, this, this.warehouseSearchCondition, this.accountWarehouseReq.slotMax, this.accountWarehouseReq.itemTotal, (Item[])this.accountWarehouseReq.datas);
			}
		}

		private  bool isConnect()
		{
			for (int i = 0; i < this.playerItemToWarehouses.Length; i++)
			{
				if (this.playerItemToWarehouses[i] != null)
				{
					return true;
				}
			}
			return this.warehouse != null && this.warehouse.isConnect();
		}

		/// <summary>
		/// Carries out the deferred request for the mode only when nothing is in flight. Search
		/// deactivates this dialog and pushes the search dialog with the shared condition. Next and
		/// previous move the page and mark a refresh. End deactivates the dialog. In every case the
		/// mode returns to normal.
		/// </summary>
		private  void checkConnectWait()
		{
			if (!this.isConnect())
			{
				if (MODE_SEARCH == this.mode)
				{
					this.isActive = false;
					this.mode = MODE_NORMAL;
					FieldWarehouseSearchDialog fieldDialog = new FieldWarehouseSearchDialog(this.fieldScene);
					fieldDialog.create(this.warehouseSearchCondition);
					this.fieldScene.dialog.addFront(fieldDialog);
					return;
				}
				if (MODE_PAGE_NEXT == this.mode)
				{
					this.warehouseSearchCondition.next();
					this.warehouse.isUpdate = true;
					this.mode = MODE_NORMAL;
                    return;
                }
                if (MODE_PAGE_PREV == mode)
                {
                    this.warehouseSearchCondition.prev();
                    this.warehouse.isUpdate = true;
                    this.mode = MODE_NORMAL;
                    return;
                }
                if (MODE_END == mode)
                {
                    this.isActive = false;
                    this.mode = MODE_NORMAL;
                }
			}
		}
		/// <summary>
		/// The list panes are always drawn first. The mode overlay follows, then the connecting
		/// image while all item data is requested, and the message box last so it stays on top.
		/// </summary>
		public override void draw(Graphics g)
		{
			this.drawNormal(g);
			if (MODE_COUNT == this.mode)
			{
				this.drawCount(g);
			}
			else if (MODE_MENU == this.mode)
			{
				this.drawMenu(g, MENUS, this.menuCursor.point, this.menuW);
			}
			else if (MODE_FILTER == this.mode)
			{
				this.drawMenu(g, FILTERS, this.filterCursor.point, this.filterW);
			}
			else if (MODE_INFO == this.mode)
			{
				this.itemInfo.draw(g);
			}
			else if (MODE_PAGE_SELECT == this.mode)
			{
				if (this.isSelectPage())
				{
					this.drawPageSelect(g);
                }
                else
                {
                    Tools_common.drawConnectingImage(g);
                }
            }
            else if (MODE_SEARCH == mode || MODE_PAGE_NEXT == mode || MODE_PAGE_PREV == mode || MODE_END == mode)
            {
                Tools_common.drawConnectingImage(g);
            }
            if (requestingAllItemData)
            {
                Tools_common.drawConnectingImage(g);
            }
            if (mesInfo != null)
            {
                this.drawMesInfo(g);
            }
        }
        public string[] mesInfo;
        private QuillPen cursorIcon;

        private void drawMesInfo(Graphics g)
        {
            ImageParchment.drawParchment(g, 36, 124, 7, 3);
            g.setColor(Graphics.getColorOfRGB(0, 0, 0));

            for (int i = 0; i < mesInfo.Length; i++)
            {
                g.drawString(mesInfo[i],  48, 136 + 14 * i + Font.getDefaultFont().getAscent());
            }

            g.drawString("OK", 114, 175 + Font.getDefaultFont().getAscent());
            cursorIcon.nextImage();
            cursorIcon.drawMoveImage(g, 90, 155 + Font.getDefaultFont().getAscent());
        }

        /// <summary>
        /// Each pane is 121 pixels wide, and rows are 15 pixels apart starting at y 45. Locked
        /// items are drawn in pink. Names are clipped to 86 pixels, and stack counts are
        /// right-aligned.
        /// </summary>
        private void drawNormal(Graphics g)
        {
            Tools_common.drawMenuBack();
            g.drawImage(imgBG, 0, 0);
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            String label = TITLES[category];
            g.drawString(label, 120 - Font.getDefaultFont().getBBoxWidth(label) / 2, 6 + Font.getDefaultFont().getAscent());
            if (mode == MODE_NORMAL)
            {
                g.setColor(Graphics.getColorOfRGB(70, 70, 70));
                g.fillRect(4 + 121 * side, 45 + 15 * selectCursor.point, 86, 14);
                g.fillRect(91 + 121 * side, 45 + 15 * selectCursor.point, 20, 14);
            }

            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            g.drawString("ｱｲﾃﾑﾊﾞｯｸﾞ", 7, 28 + Font.getDefaultFont().getAscent());
            label = FieldData.PLAYER_ITEMBAG.count + "/" +FieldData.PLAYER_ITEMBAG.getSlotTotal();
            g.drawString(label, 115 - Font.getDefaultFont().getBBoxWidth(label), 28 + Font.getDefaultFont().getAscent());

            for (int i = 0; i < VIEW_NUM; i++)
            {
                if (itemMenuCursor.point + i >= itemMenus.Length)
                {
                    break;
                }
                if (itemMenus[itemMenuCursor.point + i].isLock)
                {
                    g.setColor(Graphics.getColorOfRGB(255, 102, 153));
                }
                else
                {
                    g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                }
                g.setClip(4, 45 + 15 * i, 86, 14);
                g.drawStringMaxWidth(itemMenus[itemMenuCursor.point + i].getName(), 5, 46 + 15 * i + Font.getDefaultFont().getAscent(), 86);
                g.clearClip();
                g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                label = "" + itemMenus[itemMenuCursor.point + i].stack;
                g.drawStringNumber(label, 110 - g.getWidthDrawStringNumber(label), 46 + 15 * i + Font.getDefaultFont().getAscent());
            }
            // Draws the scroll bar over a 207-pixel track. With 28 items at offset 7, the top is
            // 46 + 207*7/28 = 97 and the height is 207*14/28 + 1 = 104, using integer division.
            if (1 < itemMenuCursor.menuListNum)
            {
                g.setColor(Graphics.getColorOfRGB(160, 160, 160));
                g.fillRect(113, 46 + 207 * itemMenuCursor.point / this.itemMenus.Length, 1, 207 * VIEW_NUM / this.itemMenus.Length + 1);
            }

            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            g.drawString("倉庫", 128, 28 + Font.getDefaultFont().getAscent());

            if (warehouse != null)
            {
                g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                label = warehouse.itemCount + "/" + warehouse.max;
                g.drawString(label, 236 - Font.getDefaultFont().getBBoxWidth(label), 28 + Font.getDefaultFont().getAscent());
            }

            for (int i = 0; i < VIEW_NUM; i++)
            {
                if (warehouseMenuCursor.point + i >= warehouseMenus.Length)
                {
                    break;
                }
                if (warehouseMenus[warehouseMenuCursor.point + i].isLock)
                {
                    g.setColor(Graphics.getColorOfRGB(255, 102, 153));
                }
                else
                {
                    g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                }
                g.setClip(125, 45 + 15 * i, 86, 14);
                g.drawStringMaxWidth(warehouseMenus[warehouseMenuCursor.point + i].getName(), 126, 46 + 15 * i + Font.getDefaultFont().getAscent(), 86);
                g.clearClip();
                g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                label = "" + warehouseMenus[warehouseMenuCursor.point + i].stack;
                g.drawStringNumber(label, 231 - g.getWidthDrawStringNumber(label), 46 + 15 * i + Font.getDefaultFont().getAscent());
            }

            if (1 < warehouseMenuCursor.menuListNum)
            {
                g.setColor(Graphics.getColorOfRGB(160, 160, 160));
                g.fillRect(234, 46 + 207 * warehouseMenuCursor.point / warehouseMenus.Length, 1, 207 * VIEW_NUM / warehouseMenus.Length + 1);
            }

            drawComment(g);
            drawEtc(g);
        }

        private void drawComment(Graphics g)
        {
            if (selectItem == null)
            {
                return;
            }

            String comment = selectItem.getMaster().getComment();

            int start = 0;
            int end = 0;
            for (int i = 0; i < 3; i++)
            {
                end = Font.getDefaultFont().getLineBreak(comment, start, comment.Length - start, 240 - Font.getDefaultFont().getHeight() * 2);
                if (start == end)
                {
                    break;
                }
                g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                g.drawString(comment.substring(start, end), 12, 277 + 14 * i + Font.getDefaultFont().getAscent());
                start = end;
            }
        }

        /// <summary>
        /// Shows one status string. The first means the warehouse has not been built yet, the
        /// second means a warehouse refresh request is active, and otherwise the line shows the
        /// current page over the maximum.
        /// </summary>
        private void drawEtc(Graphics g)
        {
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            String etc = null;
            if (this.warehouse == null)
            {
                etc = "倉庫情報取得中…";
            }
            else if (this.warehouse.accountWarehouseReq != null)
            {
                etc = "倉庫情報更新中…";
            }
            else
            {
                etc = "ﾍﾟｰｼﾞ " + warehouseSearchCondition.page + "/" + warehouseSearchCondition.getPageMax();
            }
            if (etc != null)
            {
                g.drawString(etc, 234 - Font.getDefaultFont().getBBoxWidth(etc), 259 + Font.getDefaultFont().getAscent());
            }
        }
        /// <summary>
        /// The title arrow points toward the destination pane, chosen by side. The three digits of
        /// count are drawn with the countCursor digit marked.
        /// </summary>
        private void drawCount(Graphics g)
        {
            String title = null;
            ImagePanel.drawPanel(g, 40, 131, 160, 58, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            if (side == SIDE_ITEMBAG)
            {
                title = "ｱｲﾃﾑﾊﾞｯｸﾞ >> 倉庫";
            }
            else if (SIDE_WAREHOUSE == side)
            {
                title = "ｱｲﾃﾑﾊﾞｯｸﾞ << 倉庫";
            }

            g.drawString(title, 120 - Font.getDefaultFont().getBBoxWidth(title) / 2, 135 + Font.getDefaultFont().getAscent());
            title = selectItem.getName();
            g.drawString(title, 120 - Font.getDefaultFont().getBBoxWidth(title) / 2, 149 + Font.getDefaultFont().getAscent());
            Tools_common.drawSelectableNumbers(g, count, 105, 167, countCursor.point, 3);
        }

        /// <summary>
        /// In menu mode, the three page entries are greyed while isSelectPage is false. Every other
        /// entry, and every entry in the filter list, is drawn as active.
        /// </summary>
        private bool isCheckMenuActive(int index)
        {
            if (!isSelectPage() && MODE_MENU == mode)
            {
                if (MENU_PAGE_NEXT == index || MENU_PAGE_PREV == index || MENU_PAGE_SELECT == index)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Anchors the panel to the bottom of a 320-pixel screen. For six entries the height is
        /// 14*6 + 8 = 92, so the panel starts at y 228, and the highlight bar sits at 4 + 14*point
        /// inside it.
        /// </summary>
        private void drawMenu(Graphics g, String[] menus, int point, int w)
        {
            int h = 14 * menus.Length + 8;
            int y = 320 - h;
            ImagePanel.drawPanel(g, 0, y, w, h, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
            g.setColor(Graphics.getColorOfRGB(70, 70, 70));
            g.fillRect(4, y + 4 + 14 * point, w - 8, 14);
            for (int i = 0; i < menus.Length; i++)
            {
                if (isCheckMenuActive(i))
                {
                    g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                }
                else
                {
                    g.setColor(Graphics.getColorOfRGB(180, 180, 180));
                }
                g.drawString(menus[i], 5, y + 5 + 14 * i + Font.getDefaultFont().getAscent());
            }
        }
        
        /// <summary>
        /// Shows count as two digits, tens and ones, so 7 appears as 07. The cursor image is drawn
        /// above the chosen digit at 6-pixel steps, and again flipped below it.
        /// </summary>
        private void drawPageSelect(Graphics g)
        {
            ImagePanel.drawPanel(g, 71, 137, 98, 46, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            String title = "指定ﾍﾟｰｼﾞへ飛ぶ";
            g.drawString(title, 120 - Font.getDefaultFont().getBBoxWidth(title) / 2, 141 + Font.getDefaultFont().getAscent());
            g.drawString((count / 10 % 10) + "" + (count % 10) + "ﾍﾟｰｼﾞ", 105, 161 + Font.getDefaultFont().getAscent());
            g.drawImage(imgCountCursor, 104 + 6 * countCursor.point, 156);
            g.setFlipMode(3);
            g.drawImage(imgCountCursor, 104 + 6 * countCursor.point, 174);
            g.setFlipMode(0);
        }
        /// <summary>
        /// Both soft labels are set only in normal and menu modes; every other mode clears them.
        /// </summary>
        public override void setSoftLabel(Canvas canvas)
        {
            if (this.mode == MODE_NORMAL)
            {
                canvas.setSoftLabel(1, "ﾒﾆｭｰ開");
                canvas.setSoftLabel(2, "鞄ｿｰﾄ");
                return;
            }
            if (MODE_MENU == mode)
            {
                canvas.setSoftLabel(1, "ﾒﾆｭｰ閉");
                canvas.setSoftLabel(2, null);
                return;
            }
            canvas.setSoftLabel(1, null);
            canvas.setSoftLabel(2, null);
        }

        private bool requestingAllItemData;
        /// <summary>
        /// Starts a refresh of all item data and money. control then waits for FieldData to report
        /// it done before handling input or updating again.
        /// </summary>
        public void requestAllItemData()
        {
            FieldData.requestAllItemDataAndMoney();
            requestingAllItemData = true;
        }
    }
}
