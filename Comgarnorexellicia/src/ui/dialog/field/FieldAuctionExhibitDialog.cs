/*
 * A full-screen auction dialog for listing bag items, cancelling listings and cashing in sold
 * ones, driven by the integer field mode. control() sends input to one handler per mode, and
 * draw() paints the listing table with the current mode's panel on top. Every server call is a
 * request or set object queued on the game server TCP connector. updateConnect() polls these
 * objects one at a time and keeps isConnect true while any is pending, which blocks input. Every
 * set is queued together with a fresh AuctionExhibitRequest, so the listing table, slot bound and
 * day bound reload after each change. create() must run after construction, because the cursors
 * and itemInfo that control() and draw() use are only built there.
 */
namespace com.garnorex.ellicia.ui.dialog.@field
{
	public class FieldAuctionExhibitDialog : DialogBoxJob
	{
		private global::com.garnorex.ellicia.framework.scene.FieldScene fieldScene;
		/// <summary>
		/// Holds one of the MODE_* values below; control(), draw(), updateCommentItem() and
		/// setSoftLabel() all branch on it.
		/// </summary>
		private int mode;
		/// <summary>
		/// Maximum number of listings, taken from the server response. It stays -1 until the first
		/// response, and drawNormal hides the "n/max" counter while it is negative.
		/// </summary>
		private int slotUpperBound;
		/// <summary>
		/// Longest listing period, taken from the server response; controlExhibitDays wraps
		/// selectDays within 1..daysUpperBound.
		/// </summary>
		private int daysUpperBound;
		/// <summary>
		/// The player's current listings from the last AuctionExhibitRequest, or null before the
		/// first response. A table row maps to index exhibitMenuCursor.point +
		/// itemSelectCursor.point.
		/// </summary>
		private global::com.garnorex.ellicia.auction.AuctionItem[] exhibitMenus;
		/// <summary>
		/// Scroll offset of the listing table. Its menuListNum is the number of scroll positions
		/// (listings minus visible rows plus one), not the number of listings.
		/// </summary>
		private MenuCursor exhibitMenuCursor;
		/// <summary>
		/// Number of rows visible in the item-picker panel, drawn 16 pixels apart.
		/// </summary>
		private int itemMenuViewNum = 10;
		/// <summary>
		/// Bag items that pass isCheckAuction, rebuilt by setItemMenu each time a new listing is
		/// started.
		/// </summary>
		private global::com.garnorex.ellicia.item.Item[] itemMenus;
		private MenuCursor itemMenuCursor;
		/// <summary>
		/// Row within the visible window of the listing table. Its menuListNum is fixed at 13, so
		/// it can rest on empty rows below the last listing.
		/// </summary>
		private MenuCursor itemSelectCursor;
		private int itemSelectViewNum = 13;
		private MenuCursor menuCursor;
		/// <summary>
		/// Choice on the cancel and realization confirm panels; controlNormal resets it to false,
		/// so a plain key 20 press declines.
		/// </summary>
		private bool isYes;
		/// <summary>
		/// A bag item while a new listing is being set up, or the AuctionItem under the cursor
		/// while cancelling or cashing in (controlNormal casts it back to check isSold).
		/// </summary>
		private global::com.garnorex.ellicia.item.Item selectItem;
		/// <summary>
		/// Number of units to list, kept between 1 and selectItem.stack by controlExhibitCount.
		/// </summary>
		private int selectStack;
		/// <summary>
		/// Per-unit price and total price are kept consistent by controlExhibitPrice: whichever one
		/// the player enters, the other is derived from it and selectStack.
		/// </summary>
		private int selectUnitPrice;
		private int selectPrice;
		private int selectDays;
		/// <summary>
		/// Digit position in the count editor: 0 is hundreds, 1 is tens, 2 is ones.
		/// </summary>
		private MenuCursor countCursor;
		/// <summary>
		/// Row of the listing setup panel, matching the EXHIBITION_* values; the cursor is drawn at
		/// y = 81 + 23 * point.
		/// </summary>
		private MenuCursor selectCursor;
		/// <summary>
		/// Number being typed in the price entry panel; it is copied into selectPrice or
		/// selectUnitPrice only when key 20 is pressed.
		/// </summary>
		private int selectMoney;
		/// <summary>
		/// Cap on the total listing price; unit-price entry is capped at maxPrice / selectStack so
		/// the product stays within it.
		/// </summary>
		private int maxPrice = 99999999;
		/// <summary>
		/// True while a network operation is pending or being waited on; control() then only polls
		/// updateConnect() and draw() shows the connecting image.
		/// </summary>
		private bool isConnect;
		/// <summary>
		/// Message lines being shown, or null. While set, they block all other input until key 20
		/// clears them.
		/// </summary>
		private string[] mesInfo;
		private Info itemInfo;
		/// <summary>
		/// Item whose master comment is drawn at the bottom and that key 10 opens in itemInfo;
		/// updateCommentItem recomputes it every frame.
		/// </summary>
		private global::com.garnorex.ellicia.item.Item commentItem;
		private global::com.tordetra.ui.Image imgBG;
		private global::com.tordetra.ui.Image imgConnect;
		private global::com.tordetra.ui.Image imgSelectCursor;
		private QuillPen cursorIcon;
		private ImagePageCursor arrowCursor;
		/// <summary>
		/// Pending network operations; each is non-null from when it is queued until updateConnect
		/// has consumed its result, and drawEtc shows a status text for it.
		/// </summary>
		private global::com.garnorex.ellicia.network.protocol.request.auction.AuctionExhibitRequest auctionExhibitReq;
		private global::com.garnorex.ellicia.network.protocol.set.auction.AuctionExhibitionSet auctionExhibitionSet;
		private global::com.garnorex.ellicia.network.protocol.set.auction.AuctionCancelSet auctionCancelSet;
		private global::com.garnorex.ellicia.network.protocol.set.auction.AuctionRealizationSet auctionRealizationSet;
		/// <summary>
		/// Set when a cancel reply asks for a full reload of items and money; updateConnect keeps
		/// isConnect true until that reload finishes.
		/// </summary>
		private bool requestingAllItemData;
		/// <summary>
		/// Dialog states. MODE_EXHIBIT_PRICE and MODE_EXHIBIT_UNIT_PRICE share one handler and one
		/// panel, which branch on the mode internally.
		/// </summary>
		private static int MODE_NORMAL = 0;
		private static int MODE_MENU = 1;
		private static int MODE_EXHIBIT_SETTING = 2;
		private static int MODE_EXHIBIT_MENU = 3;
		private static int MODE_EXHIBIT_COUNT = 4;
		private static int MODE_EXHIBIT_PRICE = 5;
		private static int MODE_EXHIBIT_UNIT_PRICE = 6;
		private static int MODE_EXHIBIT_DAYS = 7;
		private static int MODE_CANCEL = 8;
		private static int MODE_REALIZATION = 9;
		/// <summary>
		/// Row indices of the side menu, in the same order drawMenu lists its four labels; MENU_NUM
		/// sizes menuCursor.
		/// </summary>
		private static int MENU_NEW_EXHIBITION = 0;
		private static int MENU_ALL_REALIZATION = 1;
		private static int MENU_TO_SEARCH = 2;
		private static int MENU_END = 3;
		private static int MENU_NUM = 4;
		/// <summary>
		/// Row indices of the listing setup panel from top to bottom; EXHIBITION_NUM sizes
		/// selectCursor.
		/// </summary>
		private static int EXHIBITION_ITEM = 0;
		private static int EXHIBITION_COUNT = 1;
		private static int EXHIBITION_PRICE = 2;
		private static int EXHIBITION_UNIT_PRICE = 3;
		private static int EXHIBITION_DAYS = 4;
		private static int EXHIBITION_ENTER = 5;
		private static int EXHIBITION_NUM = 6;
		/// <summary>
		/// Message tables assigned to mesInfo; drawMesInfo draws each element as its own line, 14
		/// pixels below the previous one.
		/// </summary>
		private static string[] INFO_NO_ITEM = new string[]
		{
			"出品可能なｱｲﾃﾑがありませ",
			"ん。"
		};
		private static string[] INFO_MONEY_SHORTAGE = new string[]
		{
			"所持金が足りません。"
		};
		private static string[] INFO_ITEM_SHORTAGE = new string[]
		{
			"所持ｱｲﾃﾑが足りません。"
		};
		private static string[] INFO_UPPER_BOUND = new string[]
		{
			"出品数上限のため出品出来",
			"ません。"
		};
		private static string[] INFO_SERVER_ERROR = new string[]
		{
			"通信に失敗しました。"
		};
		private static string[] INFO_OVER_BAG = new string[]
		{
			"ﾊﾞｯｸﾞが一杯で受け取れま",
			"せん。"
		};
		private static string[] INFO_NO_SETTING_PRICE = new string[]
		{
			"価格が指定されていません。"
		};
		private static string[] INFO_EXHIBITION_ERROR = new string[]
		{
			"出品条件に間違いがあった",
			"ので出品できませんでした。"
		};
		private static string[] INFO_NO_SOLD = new string[]
		{
			"換金出来るｱｲﾃﾑがありませ",
			"ん。"
		};
		private static string[] INFO_PENALTY = new string[]
		{
			"ﾍﾟﾅﾙﾃｨによりｵｰｸｼｮﾝを利用",
			"出来ません。"
		};
		private static string[] INFO_MONEY_OVER20OKU = new string[]
		{
			"所持上限の20億ｲﾃﾞｱを",
			"超える為取引出来ません。"
		};
		private static string[] INFO_REALIZETION_FAILED = new string[]
		{
			"換金に失敗しました。"
		};
		private static string[] INFO_WALLET_LIMIT = new string[]
		{
			"ｲﾃﾞｱを持ちきれません。"
		};
		private static string[] INFO_FUNCTION_STOPPED_BY_GM = new string[]
		{
			"申し訳ございませんが、",
			"この機能は現在停止中です。"
		};
		/// <summary>
		/// Stores the scene and puts the dialog in its initial state. Cursors, itemInfo and the
		/// first server request are not created here; create() must be called before the dialog is
		/// used.
		/// </summary>
		public FieldAuctionExhibitDialog(global::com.garnorex.ellicia.framework.scene.FieldScene fs)
		{
            isFullScreen = true;
			this.fieldScene = fs;
			this.mode = FieldAuctionExhibitDialog.MODE_NORMAL;
			// A negative bound tells drawNormal that no server data has arrived yet.
			this.slotUpperBound = -1;
			this.exhibitMenus = null;
			this.isYes = false;
			this.itemMenus = null;
			this.mesInfo = null;
			this.commentItem = null;
			this.auctionExhibitReq = null;
			this.auctionExhibitionSet = null;
			this.auctionCancelSet = null;
			this.auctionRealizationSet = null;
		}

		/// <summary>
		/// Builds every cursor and the item-info panel, then queues the first listing request.
		/// </summary>
		public void create()
		{
			this.itemSelectCursor = new MenuCursor();
			this.itemSelectCursor.menuListNum = this.itemSelectViewNum;
			this.menuCursor = new MenuCursor();
			this.menuCursor.menuListNum = FieldAuctionExhibitDialog.MENU_NUM;
			this.exhibitMenuCursor = new MenuCursor();
			// One scroll position until the first response arrives; updateConnect resizes it to
			// match the list.
			this.exhibitMenuCursor.menuListNum = 1;
			this.itemMenuCursor = new MenuCursor();
			this.itemMenuCursor.viewNum = this.itemMenuViewNum;
			this.countCursor = new MenuCursor();
			// Three digit positions for the count editor (hundreds, tens, ones).
			this.countCursor.menuListNum = 3;
			this.selectCursor = new MenuCursor();
			this.selectCursor.menuListNum = FieldAuctionExhibitDialog.EXHIBITION_NUM;
			this.itemInfo = new Info();
			this.itemInfo.create();
			this.auctionExhibitReq = new global::com.garnorex.ellicia.network.protocol.request.auction.AuctionExhibitRequest();
			// Setting isConnect right after queueing makes control() wait for the listing data
			// before any mode handler can read exhibitMenus.
			NetworkThread.gameServerTCPConnector.add(this.auctionExhibitReq);
			this.isConnect = true;
		}

		/// <summary>
		/// Builds each image only while its field is null, so repeated calls after disposeImage
		/// rebuild just what was freed. Clearing isCreateImage marks the images as present.
		/// </summary>
		public override void createImage()
		{
			if (this.imgBG == null)
			{
				this.createBG();
			}
			if (this.imgConnect == null)
			{
				this.imgConnect = global::com.garnorex.ellicia.media.ImageManager.createConnectingPanel();
			}
			if (this.cursorIcon == null)
			{
				this.cursorIcon = new QuillPen();
				this.cursorIcon.create();
			}
			if (this.arrowCursor == null)
			{
				this.arrowCursor = new ImagePageCursor();
				this.arrowCursor.create(global::com.tordetra.ui.Graphics.getColorOfRGB(197, 71, 23));
			}
			this.createSelectCursor();
			this.isCreateImage = false;
		}

		/// <summary>
		/// Loads the background once and bakes the static header labels into it, so drawNormal only
		/// needs one drawImage for them.
		/// </summary>
		private void createBG()
		{
			Tools.trace("use auction_bg file");

			if (this.imgBG == null)
			{
				Tools.trace("load auction_bg file");

				global::com.tordetra.ui.Image image = global::com.garnorex.ellicia.media.ImageManager.createImage("smartphone_other/auction_bg.png");

				image.setReregisterTexture(false);
				global::com.tordetra.ui.Graphics graphics = image.getGraphics();

				Tools.trace("before write strings");
				graphics.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				graphics.drawString("ｵｰｸｼｮﾝ 出品・確認", 69, 6 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
				graphics.drawString("出品物一覧", 89, 28 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
				graphics.drawString("ｱｲﾃﾑ名", 30, 46 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
				graphics.drawString("個", 96, 46 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
				graphics.drawString("価格", 135, 46 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
				graphics.drawString("出品状態", 183, 46 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
				Tools.trace("after write strings");
				image.setReregisterTexture(true);

				this.imgBG = image;
				Tools.trace("img is copied");

			}
		}

		/// <summary>
		/// Builds the 5x3 caret used by the count editor, once. The area is first filled with
		/// magenta, which is then made transparent. Each row i sets white pixels at x = 2 - i and 2
		/// + i, giving x=2 on row 0, x=1 and 3 on row 1, and x=0 and 4 on row 2. drawExhibitCount
		/// draws it with flip mode 0 above the digits and flip mode 3 below them.
		/// </summary>
		private void createSelectCursor()
		{
			if (this.imgSelectCursor != null)
			{
				return;
			}
			global::com.tordetra.ui.Image image = global::com.tordetra.ui.Image.createImage(5, 3);
			global::com.tordetra.ui.Graphics graphics = image.getGraphics();
			graphics.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 0, 255));
			graphics.fillRect(0, 0, 5, 3);
			graphics.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			for (int i = 0; i < 3; i++)
			{
				graphics.setPixel(2 - i, i);
				graphics.setPixel(2 + i, i);
			}
			image.setTransparentColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 0, 255));
			image.setTransparentEnabled(true);
			this.imgSelectCursor = image;
		}

		/// <summary>
		/// Releases only the item-info panel; the images are freed separately by disposeImage.
		/// </summary>
		public override void dispose()
		{
			this.itemInfo.dispose();
			this.itemInfo = null;
		}

		/// <summary>
		/// Disposes and nulls each image so that createImage rebuilds it, then sets isCreateImage
		/// so the framework knows images are missing.
		/// </summary>
		public override void disposeImage()
		{
			if (this.imgBG != null)
			{
				this.imgBG.dispose();
				this.imgBG = null;
			}
			if (this.imgConnect != null)
			{
				this.imgConnect.dispose();
				this.imgConnect = null;
			}
			if (this.cursorIcon != null)
			{
				this.cursorIcon.dispose();
				this.cursorIcon = null;
			}
			if (this.imgSelectCursor != null)
			{
				this.imgSelectCursor.dispose();
				this.imgSelectCursor = null;
			}
			if (this.arrowCursor != null)
			{
				this.arrowCursor.dispose();
				this.arrowCursor = null;
			}
			Tools_common.SystemGCCollect();
			this.isCreateImage = true;
		}

		/// <summary>
		/// Decides whether a bag item may be offered. The master item must carry the USE_AUCTION
		/// flag, the item must not be locked, it must not be in the RENTAL_OPEN rental state, and
		/// the player's PCModel must not report it through isItem. The first check that fails
		/// returns false.
		/// </summary>
		private bool isCheckAuction(global::com.garnorex.ellicia.item.Item item)
		{
			if (!item.getMaster().isUseFlag(global::com.garnorex.ellicia.master.item.MasterItem.USE_AUCTION))
			{
				return false;
			}
			if (item.isLock)
			{
				return false;
			}
			if (global::com.garnorex.ellicia.item.Item.RENTAL_OPEN == item.rentalCondition)
			{
				return false;
			}
			return !((global::com.garnorex.ellicia.character.model.PCModel)this.fieldScene.pc.model).isItem(item);
		}

		/// <summary>
		/// Counts the eligible items in the bag's linked list, allocates an exact-size array, then
		/// walks the list again to fill it. With no eligible items the array is empty and the
		/// cursor's menuListNum is 0. Both cursor positions reset to the top.
		/// </summary>
		private void setItemMenu()
		{
			int count = 0;
			for (global::com.garnorex.ellicia.item.Item item = global::com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
			{
				if (this.isCheckAuction(item))
				{
					count++;
				}
			}
			this.itemMenus = new global::com.garnorex.ellicia.item.Item[count];
			count = 0;
			for (global::com.garnorex.ellicia.item.Item bagItem = global::com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.playerItem; bagItem != null; bagItem = bagItem.next)
			{
				if (this.isCheckAuction(bagItem))
				{
					this.itemMenus[count] = bagItem;
					count++;
				}
			}
			this.itemMenuCursor.menuListNum = count;
			this.itemMenuCursor.point = 0;
			this.itemMenuCursor.viewPoint = 0;
		}

		/// <summary>
		/// Listing fee = price * dayRate * regionRate + 50, truncated to int. dayRate is (0.6 + 0.2
		/// * days) / 100, and regionRate is the current region's auctionExhibitCost / 100000. Field
		/// and region ids are 1-based, hence the - 1 offsets. For example, price 10000, 1 day and
		/// cost 100000 give 10000 * 0.008 * 1.0 + 50 = 130.
		/// </summary>
		private int getCommission()
		{
			float dayRate = (0.6f + 0.2f * this.selectDays) / 100f;
			float regionRate = global::com.garnorex.ellicia.master.MasterData.MASTER_REGIONS[global::com.garnorex.ellicia.master.MasterData.MASTER_FIELDS[global::com.garnorex.ellicia.data.field.FieldData.PLAYER_POSITION.mstFieldId - 1].regionId - 1].auctionExhibitCost / 100000f;
			return (int)(this.selectPrice * dayRate * regionRate + 50f);
		}

		/// <summary>
		/// True when any listing is marked sold; it needs exhibitMenus to be loaded.
		/// </summary>
		private bool isSoldItem()
		{
			for (int i = 0; i < this.exhibitMenus.Length; i++)
			{
				if (this.exhibitMenus[i].isSold)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Collects the ids of all sold listings, using one counting pass and one filling pass, and
		/// sends them in one realization set. A refresh request is queued after it. updateConnect
		/// handles the set before it reads the request, so the list reloads after the cash-in.
		/// </summary>
		private void allRealization()
		{
			int count = 0;
			for (int i = 0; i < this.exhibitMenus.Length; i++)
			{
				if (this.exhibitMenus[i].isSold)
				{
					count++;
				}
			}
			string[] itemIds = new string[count];
			count = 0;
			for (int j = 0; j < this.exhibitMenus.Length; j++)
			{
				if (this.exhibitMenus[j].isSold)
				{
					itemIds[count] = this.exhibitMenus[j].id;
					count++;
				}
			}
			this.auctionRealizationSet = new global::com.garnorex.ellicia.network.protocol.set.auction.AuctionRealizationSet(itemIds);
			NetworkThread.gameServerTCPConnector.add(this.auctionRealizationSet);
			this.auctionExhibitReq = new global::com.garnorex.ellicia.network.protocol.request.auction.AuctionExhibitRequest();
			NetworkThread.gameServerTCPConnector.add(this.auctionExhibitReq);
		}

		/// <summary>
		/// Insertion sort by master item name, ascending, using string.CompareTo. The inner loop
		/// stops as soon as a pair is in order, and equal names are never swapped, so the sort is
		/// stable. Example: ["b","a","c"] becomes ["a","b","c"] after one swap at i=1, and i=2
		/// stops at once. The item cursor is not reset, so the highlighted index may now hold a
		/// different item.
		/// </summary>
		private void sortItem(global::com.garnorex.ellicia.item.Item[] items)
		{
			for (int i = 0; i < items.Length; i++)
			{
				for (int j = i; j > 0; j--)
				{
					if (0 <= items[j].getMaster().getName().CompareTo(items[j - 1].getMaster().getName()))
					{
						break;
					}
					global::com.garnorex.ellicia.item.Item item = items[j];
					items[j] = items[j - 1];
					items[j - 1] = item;
					item = null;
				}
			}
		}

		/// <summary>
		/// Per-frame input. Priority: an open message box, then the item-detail overlay, then a
		/// pending network operation; each of these returns before the mode handler runs. While a
		/// message or the overlay is shown, updateConnect() is not called either, so finished
		/// network results wait until they are dismissed.
		/// </summary>
		public override void control()
		{
			SmartphoneUIFlag.show(1);
			if (this.mesInfo != null)
			{
				if (Key.isKeyPush(20))
				{
					this.mesInfo = null;
				}
				return;
			}

			if (this.itemInfo.isDraw)
			{
				SmartphoneUIFlag.show(32);
				if (Key.isKeyPush(32))
				{
					this.itemInfo.isDraw = false;
				}
				else if (Key.isKeyPush(10))
				{
					this.itemInfo.isDraw = false;
				}
				else
				{
					this.itemInfo.control();
				}
				return;
			}
			// While waiting, only network polling runs; updateConnect clears isConnect once
			// nothing is pending.
			if (this.isConnect)
			{
				this.updateConnect();
				return;
			}
			if (FieldAuctionExhibitDialog.MODE_NORMAL == this.mode)
			{
				this.controlNormal();
			}
			else if (FieldAuctionExhibitDialog.MODE_MENU == this.mode)
			{
				this.controlMenu();
			}
			else if (FieldAuctionExhibitDialog.MODE_EXHIBIT_MENU == this.mode)
			{
				this.controlExhibitMenu();
			}
			else if (FieldAuctionExhibitDialog.MODE_EXHIBIT_COUNT == this.mode)
			{
				this.controlExhibitCount();
			}
			else if (FieldAuctionExhibitDialog.MODE_EXHIBIT_SETTING == this.mode)
			{
				this.controlExhibitSetting();
			}
			else if (FieldAuctionExhibitDialog.MODE_EXHIBIT_PRICE == this.mode)
			{
				this.controlExhibitPrice();
			}
			else if (FieldAuctionExhibitDialog.MODE_EXHIBIT_UNIT_PRICE == this.mode)
			{
				this.controlExhibitPrice();
			}
			else if (FieldAuctionExhibitDialog.MODE_EXHIBIT_DAYS == this.mode)
			{
				this.controlExhibitDays();
			}
			else if (FieldAuctionExhibitDialog.MODE_CANCEL == this.mode)
			{
				this.controlCancel();
			}
			else if (FieldAuctionExhibitDialog.MODE_REALIZATION == this.mode)
			{
				this.controlRealization();
			}
			// Outside the side menu, key 10 opens the detail view for commentItem. It uses the
			// commentItem from the previous frame, because updateCommentItem runs below.
			if (FieldAuctionExhibitDialog.MODE_MENU != this.mode)
			{
				SmartphoneUIFlag.show(32);
				if (Key.isKeyPush(10) && this.commentItem != null)
				{
					this.itemInfo.setItem(this.commentItem);
					this.itemInfo.isDraw = true;
				}
			}
			// Recomputed after the handler so a mode change this frame is reflected. Polling again
			// here sets isConnect right away if a handler just queued an operation, which blocks
			// input from the next frame.
			this.updateCommentItem();
			this.updateConnect();
		}

		/// <summary>
		/// Listing table input. Key 20 on a listing opens the realization or cancel confirm,
		/// depending on isSold. Key 20 on an empty row (the row cursor can pass the end of the
		/// list) starts a new listing, with the same checks as the menu entry. Key 21 opens the
		/// menu and key 22 re-requests the list.
		/// </summary>
		private void controlNormal()
		{
			SmartphoneUIFlag.show(2);
			SmartphoneUIFlag.show(43);
			if (Key.isKeyPush(20))
			{
				if (this.exhibitMenuCursor.point + this.itemSelectCursor.point < this.exhibitMenus.Length)
				{
					this.isYes = false;
					this.selectItem = this.exhibitMenus[this.exhibitMenuCursor.point + this.itemSelectCursor.point];
					if (((global::com.garnorex.ellicia.auction.AuctionItem)this.selectItem).isSold)
					{
						this.mode = FieldAuctionExhibitDialog.MODE_REALIZATION;
					}
					else
					{
						this.mode = FieldAuctionExhibitDialog.MODE_CANCEL;
					}
				}
				else
				{
					this.setItemMenu();
					// The slot check comes before the item check, so a full slot list shows
					// INFO_UPPER_BOUND even when no item is eligible.
					if (this.exhibitMenus.Length >= this.slotUpperBound)
					{
						this.mesInfo = FieldAuctionExhibitDialog.INFO_UPPER_BOUND;
					}
					else if (this.itemMenus.Length == 0)
					{
						this.mesInfo = FieldAuctionExhibitDialog.INFO_NO_ITEM;
					}
					else
					{
						this.mode = FieldAuctionExhibitDialog.MODE_EXHIBIT_MENU;
					}
				}
			}
			else if (Key.isKeyPush(21))
			{
				this.mode = FieldAuctionExhibitDialog.MODE_MENU;
			}
			else if (Key.isKeyPush(22))
			{
				this.auctionExhibitReq = new global::com.garnorex.ellicia.network.protocol.request.auction.AuctionExhibitRequest();
				NetworkThread.gameServerTCPConnector.add(this.auctionExhibitReq);
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				// At the top visible row the scroll cursor moves instead of the row cursor. Only
				// when the scroll offset is already 0 does the row cursor also take upLoop.
				if (this.itemSelectCursor.point == 0)
				{
					if (this.exhibitMenuCursor.point == 0)
					{
						this.itemSelectCursor.upLoop();
					}
					this.exhibitMenuCursor.upLoop();
				}
				else
				{
					this.itemSelectCursor.up();
				}
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				// Mirror of the up case: at the bottom visible row the list scrolls, and the row
				// cursor only moves as well when scrolling is already at its last position.
				if (this.itemSelectCursor.menuListNum - 1 == this.itemSelectCursor.point)
				{
					if (this.exhibitMenuCursor.menuListNum - 1 == this.exhibitMenuCursor.point)
					{
						this.itemSelectCursor.downLoop();
					}
					this.exhibitMenuCursor.downLoop();
				}
				else
				{
					this.itemSelectCursor.down();
				}
			}
		}

		/// <summary>
		/// Side menu input. Key 20 runs the highlighted entry, keys 32 and 21 return to the table,
		/// and keys 17 and 19 move the cursor.
		/// </summary>
		private void controlMenu()
		{
			SmartphoneUIFlag.show(2);
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20))
			{
				if (FieldAuctionExhibitDialog.MENU_NEW_EXHIBITION == this.menuCursor.point)
				{
					this.setItemMenu();
					if (this.exhibitMenus.Length >= this.slotUpperBound)
					{
						this.mesInfo = FieldAuctionExhibitDialog.INFO_UPPER_BOUND;
					}
					else if (this.itemMenus.Length == 0)
					{
						this.mesInfo = FieldAuctionExhibitDialog.INFO_NO_ITEM;
					}
					else
					{
						this.mode = FieldAuctionExhibitDialog.MODE_EXHIBIT_MENU;
					}
				}
				else if (FieldAuctionExhibitDialog.MENU_ALL_REALIZATION == this.menuCursor.point)
				{
					if (this.isSoldItem())
					{
						this.allRealization();
					}
					else
					{
						this.mesInfo = FieldAuctionExhibitDialog.INFO_NO_SOLD;
					}
				}
				else if (FieldAuctionExhibitDialog.MENU_TO_SEARCH == this.menuCursor.point)
				{
					// The dialog deactivates itself and puts a search dialog, created on the same
					// scene, in front.
					this.isActive = false;
					FieldAuctionSearchDialog fieldAuctionSearchDialog = new FieldAuctionSearchDialog(this.fieldScene);
					fieldAuctionSearchDialog.create();
					this.fieldScene.dialog.addFront(fieldAuctionSearchDialog);
				}
				else if (FieldAuctionExhibitDialog.MENU_END == this.menuCursor.point)
				{
					this.isActive = false;
				}
			}
			else
			{
				if (Key.isKeyPush(32))
				{
					this.mode = FieldAuctionExhibitDialog.MODE_NORMAL;
					return;
				}
				if (Key.isKeyPush(21))
				{
					this.mode = FieldAuctionExhibitDialog.MODE_NORMAL;
					return;
				}
				if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
				{
					this.menuCursor.upLoop();
				}
				else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
				{
					this.menuCursor.downLoop();
				}
			}
		}

		/// <summary>
		/// Item picker input. Key 20 selects the highlighted item with a count of 1. A single-unit
		/// item skips the count editor and goes straight to the setup panel with the price row
		/// selected; otherwise the count editor opens on the ones digit. Key 22 sorts the list by
		/// name.
		/// </summary>
		private void controlExhibitMenu()
		{
			SmartphoneUIFlag.show(44);
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20))
			{
				// Guards against indexing an empty list.
				if (this.itemMenus.Length == 0)
				{
					return;
				}
				this.selectItem = this.itemMenus[this.itemMenuCursor.point];
				this.selectStack = 1;
				// Only the single-unit path resets price, unit price and days here; the multi-unit
				// path resets them when the count editor confirms.
				if (1 == this.itemMenus[this.itemMenuCursor.point].stack)
				{
					this.selectUnitPrice = 0;
					this.selectPrice = 0;
					this.selectDays = 1;
					this.selectCursor.point = FieldAuctionExhibitDialog.EXHIBITION_PRICE;
					this.mode = FieldAuctionExhibitDialog.MODE_EXHIBIT_SETTING;
				}
				else
				{
					this.countCursor.point = 2;
					this.createSelectCursor();
					this.mode = FieldAuctionExhibitDialog.MODE_EXHIBIT_COUNT;
				}
			}
			else if (Key.isKeyPush(32))
			{
				this.mode = FieldAuctionExhibitDialog.MODE_NORMAL;
			}
			else if (Key.isKeyPush(22))
			{
				this.sortItem(this.itemMenus);
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				this.itemMenuCursor.upLoop();
				this.cursorIcon.change();
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				this.itemMenuCursor.downLoop();
				this.cursorIcon.change();
			}
			// With an empty list the cursor could drop below zero, so it is pinned at 0 before
			// checkView adjusts the visible window.
			if (0 > this.itemMenuCursor.point)
			{
				this.itemMenuCursor.point = 0;
			}
			this.itemMenuCursor.checkView();
		}

		/// <summary>
		/// Count editor. Keys 16 and 18 pick the digit, and keys 17 and 19 add or subtract 100, 10
		/// or 1 at that digit. The result is then clamped to 1..selectItem.stack. Example: stack
		/// 250, count 1, hundreds digit: up gives 101, then 201, then 301 clamped to 250.
		/// </summary>
		private void controlExhibitCount()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20))
			{
				// Confirming always resets price, unit price and days, so coming back here from
				// the setup panel throws away any price already entered.
				this.selectUnitPrice = 0;
				this.selectPrice = 0;
				this.selectDays = 1;
				this.selectCursor.point = FieldAuctionExhibitDialog.EXHIBITION_PRICE;
				this.mode = FieldAuctionExhibitDialog.MODE_EXHIBIT_SETTING;
			}
			else if (Key.isKeyPush(32))
			{
				this.mode = FieldAuctionExhibitDialog.MODE_EXHIBIT_MENU;
			}
			else if (Key.isKeyPush(16))
			{
				this.countCursor.upLoop();
			}
			else if (Key.isKeyPush(18))
			{
				this.countCursor.downLoop();
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				if (this.countCursor.point == 0)
				{
					this.selectStack += 100;
				}
				else if (1 == this.countCursor.point)
				{
					this.selectStack += 10;
				}
				else if (2 == this.countCursor.point)
				{
					this.selectStack++;
				}
				if (this.selectStack > this.selectItem.stack)
				{
					this.selectStack = this.selectItem.stack;
				}
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				if (this.countCursor.point == 0)
				{
					this.selectStack -= 100;
				}
				else if (1 == this.countCursor.point)
				{
					this.selectStack -= 10;
				}
				else if (2 == this.countCursor.point)
				{
					this.selectStack--;
				}
				if (this.selectStack < 1)
				{
					this.selectStack = 1;
				}
			}
		}

		/// <summary>
		/// Numeric entry shared by total price and unit price; each digit key appends a digit to
		/// selectMoney. Key 20 writes the value back and derives the other price. A long press of
		/// key 32 clears the value. A short press removes the last digit, or leaves without saving
		/// once the value is 0. The long-press test comes first so it takes precedence over the
		/// push.
		/// </summary>
		private void controlExhibitPrice()
		{
			SmartphoneUIFlag.show(1);
			Tools_common.show_number_buttons();
			if (Key.isKeyPush(20))
			{
				if (this.mode == FieldAuctionExhibitDialog.MODE_EXHIBIT_PRICE)
				{
					// The unit price is the total divided by the count, rounded half up by
					// comparing the remainder with half the count. Example: 1001 over 6 is 166
					// remainder 5, and 3 <= 5 gives 167. Example: 1000 over 3 is 333 remainder 1,
					// and 1.5 > 1 keeps 333.
					this.selectPrice = this.selectMoney;
					this.selectUnitPrice = this.selectMoney / this.selectStack;
					if (this.selectStack / 2f <= this.selectMoney % this.selectStack)
					{
						this.selectUnitPrice++;
					}
				}
				else if (this.mode == FieldAuctionExhibitDialog.MODE_EXHIBIT_UNIT_PRICE)
				{
					// Entering a unit price makes the total exactly unit * count; the clamp below
					// keeps it at or below maxPrice.
					this.selectUnitPrice = this.selectMoney;
					this.selectPrice = this.selectUnitPrice * this.selectStack;
				}
				this.mode = FieldAuctionExhibitDialog.MODE_EXHIBIT_SETTING;
			}
			else if (Key.isKeyLongDown(32, 5))
			{
				this.selectMoney = 0;
			}
			else if (Key.isKeyPush(32))
			{
				if (this.selectMoney == 0)
				{
					this.mode = FieldAuctionExhibitDialog.MODE_EXHIBIT_SETTING;
				}
				else
				{
					this.selectMoney /= 10;
				}
			}
			else if (Key.isKeyPush(0))
			{
				this.selectMoney *= 10;
			}
			else if (Key.isKeyPush(1))
			{
				this.selectMoney = this.selectMoney * 10 + 1;
			}
			else if (Key.isKeyPush(2))
			{
				this.selectMoney = this.selectMoney * 10 + 2;
			}
			else if (Key.isKeyPush(3))
			{
				this.selectMoney = this.selectMoney * 10 + 3;
			}
			else if (Key.isKeyPush(4))
			{
				this.selectMoney = this.selectMoney * 10 + 4;
			}
			else if (Key.isKeyPush(5))
			{
				this.selectMoney = this.selectMoney * 10 + 5;
			}
			else if (Key.isKeyPush(6))
			{
				this.selectMoney = this.selectMoney * 10 + 6;
			}
			else if (Key.isKeyPush(7))
			{
				this.selectMoney = this.selectMoney * 10 + 7;
			}
			else if (Key.isKeyPush(8))
			{
				this.selectMoney = this.selectMoney * 10 + 8;
			}
			else if (Key.isKeyPush(9))
			{
				this.selectMoney = this.selectMoney * 10 + 9;
			}
			// The value is clamped every frame, so it never exceeds 99999999 before a key press.
			// The largest result of * 10 + 9 is therefore 999999999, which fits in an int.
			if (this.mode == FieldAuctionExhibitDialog.MODE_EXHIBIT_PRICE)
			{
				if (this.selectMoney > this.maxPrice)
				{
					this.selectMoney = this.maxPrice;
				}
				return;
			}
			if (this.mode == FieldAuctionExhibitDialog.MODE_EXHIBIT_UNIT_PRICE)
			{
				// For unit price the cap is maxPrice / selectStack. With 3 units it is 33333333,
				// and 33333333 * 3 = 99999999.
				if (this.selectMoney > this.maxPrice / this.selectStack)
				{
					this.selectMoney = this.maxPrice / this.selectStack;
				}
				return;
			}
			// Reached only when key 20 or key 32 has already changed the mode to the setup panel,
			// so the clamps are skipped and the mode stays the same.
			this.mode = FieldAuctionExhibitDialog.MODE_EXHIBIT_SETTING;
		}

		/// <summary>
		/// Listing period editor. selectDays changes in place and both exit keys keep the new
		/// value. Key 16 decreases it with wraparound: with daysUpperBound 7, 1 becomes 7. Key 18
		/// increases it, and 7 becomes 1.
		/// </summary>
		private void controlExhibitDays()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20))
			{
				this.mode = FieldAuctionExhibitDialog.MODE_EXHIBIT_SETTING;
			}
			else if (Key.isKeyPush(32))
			{
				this.mode = FieldAuctionExhibitDialog.MODE_EXHIBIT_SETTING;
			}
			else if (Key.isKeyLongDown(16, 5) || Key.isKeyPush(16))
			{
				this.selectDays--;
				if (0 >= this.selectDays)
				{
					this.selectDays = this.daysUpperBound;
				}
			}
			else if (Key.isKeyLongDown(18, 5) || Key.isKeyPush(18))
			{
				this.selectDays++;
				if (this.selectDays > this.daysUpperBound)
				{
					this.selectDays = 1;
				}
			}
		}

		/// <summary>
		/// Setup panel input. Key 20 opens the editor for the highlighted row or submits the
		/// listing, key 32 abandons the setup, and keys 17 and 19 move the row cursor.
		/// </summary>
		private void controlExhibitSetting()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20))
			{
				if (FieldAuctionExhibitDialog.EXHIBITION_ITEM == this.selectCursor.point)
				{
					this.mode = FieldAuctionExhibitDialog.MODE_EXHIBIT_MENU;
				}
				else if (FieldAuctionExhibitDialog.EXHIBITION_COUNT == this.selectCursor.point)
				{
					// The count row does nothing for single-unit items.
					if (1 != this.selectItem.stack)
					{
						this.mode = FieldAuctionExhibitDialog.MODE_EXHIBIT_COUNT;
					}
				}
				else if (FieldAuctionExhibitDialog.EXHIBITION_PRICE == this.selectCursor.point)
				{
					// The entry starts from the current price, so its first digit press extends
					// that value rather than replacing it.
					this.selectMoney = this.selectPrice;
					this.mode = FieldAuctionExhibitDialog.MODE_EXHIBIT_PRICE;
				}
				else if (FieldAuctionExhibitDialog.EXHIBITION_UNIT_PRICE == this.selectCursor.point)
				{
					// With one unit the unit price equals the price, so this row is only editable
					// for counts above 1.
					if (1 != this.selectStack)
					{
						this.selectMoney = this.selectUnitPrice;
						this.mode = FieldAuctionExhibitDialog.MODE_EXHIBIT_UNIT_PRICE;
					}
				}
				else if (FieldAuctionExhibitDialog.EXHIBITION_DAYS == this.selectCursor.point)
				{
					this.mode = FieldAuctionExhibitDialog.MODE_EXHIBIT_DAYS;
				}
				else if (FieldAuctionExhibitDialog.EXHIBITION_ENTER == this.selectCursor.point)
				{
					// Local checks before sending: a zero price, then a fee above current money.
					// The fee is computed with the same getCommission shown on the panel.
					if (this.selectPrice == 0)
					{
						this.mesInfo = FieldAuctionExhibitDialog.INFO_NO_SETTING_PRICE;
					}
					else if (this.getCommission() > global::com.garnorex.ellicia.data.field.FieldData.PLAYER_MONEY.money)
					{
						this.mesInfo = FieldAuctionExhibitDialog.INFO_MONEY_SHORTAGE;
					}
					else
					{
						// Sends the listing, then queues a refresh request. The bag is not changed
						// here; updateConnect removes the units once the server answers without
						// one of the handled errors.
						global::com.garnorex.ellicia.auction.AuctionExhibition auctionExhibition = new global::com.garnorex.ellicia.auction.AuctionExhibition();
						auctionExhibition.itemId = this.selectItem.id;
						auctionExhibition.stack = this.selectStack;
						auctionExhibition.price = this.selectPrice;
						auctionExhibition.day = this.selectDays;
						this.auctionExhibitionSet = new global::com.garnorex.ellicia.network.protocol.set.auction.AuctionExhibitionSet(auctionExhibition);
						NetworkThread.gameServerTCPConnector.add(this.auctionExhibitionSet);
						this.auctionExhibitReq = new global::com.garnorex.ellicia.network.protocol.request.auction.AuctionExhibitRequest();
						NetworkThread.gameServerTCPConnector.add(this.auctionExhibitReq);
						this.mode = FieldAuctionExhibitDialog.MODE_NORMAL;
					}
				}
			}
			else if (Key.isKeyPush(32))
			{
				this.mode = FieldAuctionExhibitDialog.MODE_NORMAL;
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				this.selectCursor.upLoop();
				this.cursorIcon.change();
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				this.selectCursor.downLoop();
				this.cursorIcon.change();
			}
		}

		/// <summary>
		/// Cancel confirm. Key 16 selects yes and key 18 selects no. Key 20 sends the cancel (plus
		/// a refresh) only when yes is selected, and both key 20 and key 32 return to the table.
		/// </summary>
		private void controlCancel()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20))
			{
				if (this.isYes)
				{
					this.auctionCancelSet = new global::com.garnorex.ellicia.network.protocol.set.auction.AuctionCancelSet(this.selectItem.id);
					NetworkThread.gameServerTCPConnector.add(this.auctionCancelSet);
					this.auctionExhibitReq = new global::com.garnorex.ellicia.network.protocol.request.auction.AuctionExhibitRequest();
					NetworkThread.gameServerTCPConnector.add(this.auctionExhibitReq);
				}
				this.mode = FieldAuctionExhibitDialog.MODE_NORMAL;
			}
			else if (Key.isKeyPush(32))
			{
				this.mode = FieldAuctionExhibitDialog.MODE_NORMAL;
			}
			else if (Key.isKeyPush(16))
			{
				this.isYes = true;
			}
			else if (Key.isKeyPush(18))
			{
				this.isYes = false;
			}
		}

		/// <summary>
		/// Cash-in confirm for one sold listing. Before sending, it asks PLAYER_MONEY.checkOverMax
		/// whether adding the listing price would exceed the money limit; if so it shows
		/// INFO_MONEY_OVER20OKU and sends nothing.
		/// </summary>
		private void controlRealization()
		{
			if (Key.isKeyPush(20))
			{
				if (this.isYes)
				{
					bool overMax = false;
					// The cursor has not moved since controlNormal picked selectItem, so this
					// index is the same listing as selectItem.
					int price = this.exhibitMenus[this.exhibitMenuCursor.point + this.itemSelectCursor.point].price;
					Tools.trace("price=" + price);
					if (global::com.garnorex.ellicia.data.field.FieldData.PLAYER_MONEY.checkOverMax(price))
					{
						this.mode = FieldAuctionExhibitDialog.MODE_NORMAL;
						this.mesInfo = FieldAuctionExhibitDialog.INFO_MONEY_OVER20OKU;
						overMax = true;
					}
					if (!overMax)
					{
						this.auctionRealizationSet = new global::com.garnorex.ellicia.network.protocol.set.auction.AuctionRealizationSet(new string[]
						{
							this.selectItem.id
						});
						NetworkThread.gameServerTCPConnector.add(this.auctionRealizationSet);
						this.auctionExhibitReq = new global::com.garnorex.ellicia.network.protocol.request.auction.AuctionExhibitRequest();
						NetworkThread.gameServerTCPConnector.add(this.auctionExhibitReq);
					}
				}
				this.mode = FieldAuctionExhibitDialog.MODE_NORMAL;
			}
			else if (Key.isKeyPush(32))
			{
				this.mode = FieldAuctionExhibitDialog.MODE_NORMAL;
			}
			else if (Key.isKeyPush(16))
			{
				this.isYes = true;
			}
			else if (Key.isKeyPush(18))
			{
				this.isYes = false;
			}
		}

		/// <summary>
		/// Chooses the item for the comment line and the detail view. In table-based modes it is
		/// the listing under the cursor, in the item picker the highlighted bag item, and in the
		/// setup editors selectItem. It stays null when the table cursor is on an empty row, before
		/// the list loads, or when the picker is empty.
		/// </summary>
		private void updateCommentItem()
		{
			this.commentItem = null;
			if (FieldAuctionExhibitDialog.MODE_NORMAL == this.mode || FieldAuctionExhibitDialog.MODE_MENU == this.mode || FieldAuctionExhibitDialog.MODE_CANCEL == this.mode || FieldAuctionExhibitDialog.MODE_REALIZATION == this.mode)
			{
				if (this.exhibitMenus != null && this.exhibitMenuCursor.point + this.itemSelectCursor.point < this.exhibitMenus.Length)
				{
					this.commentItem = this.exhibitMenus[this.exhibitMenuCursor.point + this.itemSelectCursor.point];
					return;
				}
			}
			else if (FieldAuctionExhibitDialog.MODE_EXHIBIT_MENU == this.mode)
			{
				if (this.itemMenus.Length != 0)
				{
					this.commentItem = this.itemMenus[this.itemMenuCursor.point];
					return;
				}
			}
			else if (FieldAuctionExhibitDialog.MODE_EXHIBIT_COUNT == this.mode || FieldAuctionExhibitDialog.MODE_EXHIBIT_SETTING == this.mode || FieldAuctionExhibitDialog.MODE_EXHIBIT_PRICE == this.mode || FieldAuctionExhibitDialog.MODE_EXHIBIT_UNIT_PRICE == this.mode || FieldAuctionExhibitDialog.MODE_EXHIBIT_DAYS == this.mode)
			{
				this.commentItem = this.selectItem;
			}
		}

		/// <summary>
		/// Polls one pending operation per call, in this order: exhibition set, cancel set,
		/// realization set, listing request, full item reload. Each branch sets isConnect and
		/// returns, so later operations wait until the earlier one finishes and is cleared. Only
		/// when nothing is pending does isConnect become false.
		/// </summary>
		private void updateConnect()
		{
			if (this.auctionExhibitionSet != null)
			{
				if (this.auctionExhibitionSet.isEnd)
				{
					if (global::com.garnorex.ellicia.network.protocol.set.auction.AuctionExhibitionSet.ERROR_ITEM_SHORTAGE == this.auctionExhibitionSet.error)
					{
						this.mesInfo = FieldAuctionExhibitDialog.INFO_ITEM_SHORTAGE;
					}
					else if (global::com.garnorex.ellicia.network.protocol.set.auction.AuctionExhibitionSet.ERROR_MONEY_SHORTAGE == this.auctionExhibitionSet.error)
					{
						this.mesInfo = FieldAuctionExhibitDialog.INFO_MONEY_SHORTAGE;
					}
					else if (global::com.garnorex.ellicia.network.protocol.set.auction.AuctionExhibitionSet.ERROR_UPPER_BOUND == this.auctionExhibitionSet.error)
					{
						this.mesInfo = FieldAuctionExhibitDialog.INFO_UPPER_BOUND;
					}
					else if (global::com.garnorex.ellicia.network.protocol.set.auction.AuctionExhibitionSet.ERROR_DAY == this.auctionExhibitionSet.error)
					{
						this.mesInfo = FieldAuctionExhibitDialog.INFO_EXHIBITION_ERROR;
					}
					else if (global::com.garnorex.ellicia.network.protocol.set.auction.AuctionExhibitionSet.ERROR_PENALTY == this.auctionExhibitionSet.error)
					{
						this.mesInfo = FieldAuctionExhibitDialog.INFO_PENALTY;
					}
					else
					{
						// On success, the listed units are removed from the bag by id; nothing is
						// removed if the item can no longer be found.
						global::com.garnorex.ellicia.item.Item item = global::com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.findId(this.auctionExhibitionSet.auctionExhibition.itemId);
						if (item != null)
						{
							global::com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.discard2(item, this.auctionExhibitionSet.auctionExhibition.stack);
						}
					}
					this.auctionExhibitionSet = null;
				}
				this.isConnect = true;
				return;
			}
			if (this.auctionCancelSet != null)
			{
				if (this.auctionCancelSet.isEnd)
				{
					if (global::com.garnorex.ellicia.network.protocol.set.auction.AuctionCancelSet.ERROR_SERVER_ERROR == this.auctionCancelSet.error)
					{
						this.mesInfo = FieldAuctionExhibitDialog.INFO_SERVER_ERROR;
					}
					else if (global::com.garnorex.ellicia.network.protocol.set.auction.AuctionCancelSet.ERROR_OVER_KIND == this.auctionCancelSet.error)
					{
						this.mesInfo = FieldAuctionExhibitDialog.INFO_OVER_BAG;
					}
					else if (global::com.garnorex.ellicia.network.protocol.set.auction.AuctionCancelSet.ERROR_OVER_STACK == this.auctionCancelSet.error)
					{
						this.mesInfo = FieldAuctionExhibitDialog.INFO_OVER_BAG;
					}
					else if (global::com.garnorex.ellicia.network.protocol.set.auction.AuctionCancelSet.ERROR_RESET_ALL_ITEM_DATA == this.auctionCancelSet.error)
					{
						global::com.garnorex.ellicia.data.field.FieldData.requestAllItemDataAndMoney();
						this.requestingAllItemData = true;
					}else if (global::com.garnorex.ellicia.network.protocol.set.auction.AuctionCancelSet.ERROR_FUNCTION_STOPPED_BY_GM == this.auctionCancelSet.error)
					{
						this.mesInfo = FieldAuctionExhibitDialog.INFO_FUNCTION_STOPPED_BY_GM;
					}
					// Items returned by the server are merged into the bag even when an error
					// message was chosen above, as long as receivedItems is non-null.
					if (this.auctionCancelSet.receivedItems != null)
					{
						global::com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.merge(this.fieldScene, this.auctionCancelSet.receivedItems);
						this.auctionCancelSet.receivedItems = null;
					}
					this.auctionCancelSet = null;
				}
				this.isConnect = true;
				return;
			}
			if (this.auctionRealizationSet != null)
			{
				if (this.auctionRealizationSet.isEnd)
				{
					// Codes 1, 2 and 100 each select a message; any other code shows none.
					switch (this.auctionRealizationSet.error)
					{
					case 1:
						this.mesInfo = FieldAuctionExhibitDialog.INFO_REALIZETION_FAILED;
						break;
					case 2:
						this.mesInfo = FieldAuctionExhibitDialog.INFO_WALLET_LIMIT;
						break;
					case 100:
						this.mesInfo = FieldAuctionExhibitDialog.INFO_FUNCTION_STOPPED_BY_GM;
						break;
					default:
						break;
					}
					// As with cancel, returned money is merged whenever addMoney is non-null,
					// whatever the error code.
					if (this.auctionRealizationSet.addMoney != null)
					{
						global::com.garnorex.ellicia.data.field.FieldData.PLAYER_MONEY.merge(this.fieldScene, this.auctionRealizationSet.addMoney);
						this.auctionRealizationSet.addMoney = null;
					}
					this.auctionRealizationSet = null;
				}
				this.isConnect = true;
				return;
			}
			if (this.auctionExhibitReq != null)
			{
				// A non-null datas array marks the response as received; until then the request
				// stays pending and isConnect stays true.
				if (this.auctionExhibitReq.datas != null)
				{
					this.slotUpperBound = this.auctionExhibitReq.slotUpperBound;
					this.daysUpperBound = this.auctionExhibitReq.daysUpperBound;
					this.exhibitMenus = (global::com.garnorex.ellicia.auction.AuctionItem[])this.auctionExhibitReq.datas;
					// Scroll positions = listings - 13 + 1, or 1 when all listings fit. Example:
					// 20 listings give 8 positions, with offsets 0..7 showing rows 0-12 through
					// 7-19.
					if (this.exhibitMenus.Length <= this.itemSelectViewNum)
					{
						this.exhibitMenuCursor.menuListNum = 1;
					}
					else
					{
						this.exhibitMenuCursor.menuListNum = this.exhibitMenus.Length - this.itemSelectViewNum + 1;
					}
					// When the list has shrunk, the scroll offset is pulled back to its new last
					// position; the row cursor is left as it is and may rest on an empty row.
					if (this.exhibitMenuCursor.point >= this.exhibitMenuCursor.menuListNum)
					{
						this.exhibitMenuCursor.point = this.exhibitMenuCursor.menuListNum - 1;
					}
					this.auctionExhibitReq = null;
				}
				this.isConnect = true;
				return;
			}
			if (this.requestingAllItemData)
			{
				if (global::com.garnorex.ellicia.data.field.FieldData.checkRequestingAllItemDataAndMoney())
				{
					this.isConnect = true;
					return;
				}
				// Once the reload is done the flag clears, but isConnect only becomes false on the
				// next call, when no branch matches.
				this.requestingAllItemData = false;
				return;
			}
			this.isConnect = false;
		}

		/// <summary>
		/// Animated cursors are hidden while a message, the detail view or the connecting image
		/// covers the dialog.
		/// </summary>
		private bool isDrawCursor()
		{
			return this.mesInfo == null && !this.itemInfo.isDraw && !this.isConnect;
		}

		/// <summary>
		/// Always paints the listing table first and then the current mode's panel. At most one
		/// overlay goes on top: the message box, else the detail view, else the connecting image.
		/// </summary>
		public override void draw(global::com.tordetra.ui.Graphics g)
		{
			this.drawNormal(g);
			if (FieldAuctionExhibitDialog.MODE_MENU == this.mode)
			{
				this.drawMenu(g);
			}
			else if (FieldAuctionExhibitDialog.MODE_EXHIBIT_MENU == this.mode)
			{
				this.drawExhibitMenu(g);
			}
			else if (FieldAuctionExhibitDialog.MODE_EXHIBIT_COUNT == this.mode)
			{
				this.drawExhibitMenu(g);
				this.drawExhibitCount(g);
			}
			else if (FieldAuctionExhibitDialog.MODE_EXHIBIT_SETTING == this.mode)
			{
				this.drawExhibitSetting(g);
			}
			else if (FieldAuctionExhibitDialog.MODE_EXHIBIT_PRICE == this.mode)
			{
				this.drawExhibitSetting(g);
				this.drawExhibitPrice(g);
			}
			else if (FieldAuctionExhibitDialog.MODE_EXHIBIT_UNIT_PRICE == this.mode)
			{
				this.drawExhibitSetting(g);
				this.drawExhibitPrice(g);
			}
			else if (FieldAuctionExhibitDialog.MODE_EXHIBIT_DAYS == this.mode)
			{
				this.drawExhibitSetting(g);
				this.drawExhibitDays(g);
			}
			else if (FieldAuctionExhibitDialog.MODE_CANCEL == this.mode)
			{
				this.drawCancel(g);
			}
			else if (FieldAuctionExhibitDialog.MODE_REALIZATION == this.mode)
			{
				this.drawRealization(g);
			}
			if (this.mesInfo != null)
			{
				this.drawMesInfo(g);
				return;
			}
			if (this.itemInfo.isDraw)
			{
				this.itemInfo.draw(g);
				return;
			}
			if (this.isConnect)
			{
				Tools_common.drawConnectingImage(g);
			}
		}

		/// <summary>
		/// Message box on parchment, one line per mesInfo element, with the cursor fixed beside
		/// "OK".
		/// </summary>
		private void drawMesInfo(global::com.tordetra.ui.Graphics g)
		{
			global::com.garnorex.ellicia.ui.image.ImageParchment.drawParchment(g, 36, 124, 7, 3);
			g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			for (int i = 0; i < this.mesInfo.Length; i++)
			{
				g.drawString(this.mesInfo[i], 48, 136 + 14 * i + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			}
			g.drawString("OK", 114, 175 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			this.cursorIcon.nextImage();
			this.cursorIcon.drawMoveImage(g, 90, 155 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
		}

		/// <summary>
		/// Paints the background, the "count/max" counter, the highlighted row in table mode, the
		/// visible window of listings, a scrollbar, the comment and the status text.
		/// </summary>
		private void drawNormal(global::com.tordetra.ui.Graphics g)
		{
			Tools_common.drawMenuBack();
			g.drawImage(this.imgBG, 0, 0);
			g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			// Once slotUpperBound is non-negative, exhibitMenus has been loaded too, since both
			// come from the same response.
			if (0 <= this.slotUpperBound)
			{
				string text = this.exhibitMenus.Length + "/" + this.slotUpperBound;
				g.drawString(text, 236 - global::com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(text), 28 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			}
			if (FieldAuctionExhibitDialog.MODE_NORMAL == this.mode)
			{
				g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(70, 70, 70));
				// The highlighted row is drawn as four cells, one per column, 15 pixels apart.
				g.fillRect(4, 60 + 15 * this.itemSelectCursor.point, 87, 14);
				g.fillRect(92, 60 + 15 * this.itemSelectCursor.point, 20, 14);
				g.fillRect(113, 60 + 15 * this.itemSelectCursor.point, 68, 14);
				g.fillRect(182, 60 + 15 * this.itemSelectCursor.point, 50, 14);
			}
			if (this.exhibitMenus != null)
			{
				g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				// Draws up to 13 rows starting at the scroll offset and stops at the end of the
				// list.
				for (int i = 0; i < this.itemSelectViewNum; i++)
				{
					if (this.exhibitMenuCursor.point + i >= this.exhibitMenus.Length)
					{
						break;
					}
					g.setClip(4, 60 + 15 * i, 87, 14);
					g.drawStringMaxWidth(this.exhibitMenus[this.exhibitMenuCursor.point + i].getName(), 5, 61 + 15 * i + global::com.tordetra.ui.Font.getDefaultFont().getAscent(), 86);
					g.clearClip();
					string text = this.exhibitMenus[this.exhibitMenuCursor.point + i].stack + "";
					g.drawStringNumber(text, 111 - g.getWidthDrawStringNumber(text), 61 + 15 * i + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
					// Price colour tiers: at least 10,000,000 pink, 1,000,000 blue, 100,000 green,
					// 10,000 yellow; lower prices stay white from the setColor above the loop.
					if (10000000 <= this.exhibitMenus[this.exhibitMenuCursor.point + i].price)
					{
						g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 102, 153));
					}
					else if (1000000 <= this.exhibitMenus[this.exhibitMenuCursor.point + i].price)
					{
						g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(0, 176, 240));
					}
					else if (100000 <= this.exhibitMenus[this.exhibitMenuCursor.point + i].price)
					{
						g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(128, 255, 128));
					}
					else if (10000 <= this.exhibitMenus[this.exhibitMenuCursor.point + i].price)
					{
						g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 0));
					}
					text = global::com.garnorex.ellicia.util.StringUtil.numFormat(exhibitMenus[exhibitMenuCursor.point + i].price);
					g.drawStringNumber(text, 180 - g.getWidthDrawStringNumber(text), 61 + 15 * i + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
					g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
					// Sold listings show a sold label in the status column; other listings show
					// their time limit text, right-aligned at x 231.
					if (this.exhibitMenus[this.exhibitMenuCursor.point + i].isSold)
					{
						g.drawString("売却済み", 183, 61 + 15 * i + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
					}
					else
					{
						text = this.exhibitMenus[this.exhibitMenuCursor.point + i].timeLimitString;
						g.drawString(text, 231 - global::com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(text), 61 + 15 * i + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
					}
				}
			}
			
			// Only drawn when the list needs scrolling (more than 13 listings). The track is 15 *
			// 13 - 3 = 192 pixels long. Example: 20 listings at offset 7 put the thumb top at 61 +
			// 192 * 7 / 20 = 128 and give it a height of 192 * 13 / 20 + 1 = 125, ending at the
			// track bottom, 253.
			if (1 < this.exhibitMenuCursor.menuListNum) {
				g.setColor (global::com.tordetra.ui.Graphics.getColorOfRGB (160, 160, 160));
			
				g.fillRect (234, 61 + ((15 * this.itemSelectViewNum - 3) * this.exhibitMenuCursor.point) / this.exhibitMenus.Length, 1, (15 * this.itemSelectViewNum - 3) * this.itemSelectViewNum / exhibitMenus.Length + 1);
			}
			
			this.drawComment(g);
			this.drawEtc(g);
		}

		/// <summary>
		/// Wraps the master comment of commentItem into at most three lines, each no wider than 240
		/// minus two font heights, starting at y 277 and 14 pixels apart. The loop stops early when
		/// getLineBreak returns the current start, meaning no more text fits.
		/// </summary>
		private void drawComment(global::com.tordetra.ui.Graphics g)
		{
			if (this.commentItem == null)
			{
				return;
			}

			string comment = this.commentItem.getMaster().getComment();
			int start = 0;
			int lineBreak;
			for (int i = 0; i < 3; i++)
			{
				lineBreak = global::com.tordetra.ui.Font.getDefaultFont().getLineBreak(comment, start, comment.Length - start, 240 - global::com.tordetra.ui.Font.getDefaultFont().getHeight() * 2);
				if (start == lineBreak)
				{
					break;
				}

				g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				g.drawString(ExMethod.substring(comment, start, lineBreak), 12, 277 + 14 * i + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
				start = lineBreak;
			}
		}

		/// <summary>
		/// Shows a status text for whichever operation is pending, using the same priority order as
		/// updateConnect.
		/// </summary>
		private void drawEtc(global::com.tordetra.ui.Graphics g)
		{
			g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			string text = null;
			if (this.auctionExhibitionSet != null)
			{
				text = "出品処理中…";
			}
			else if (this.auctionCancelSet != null)
			{
				text = "出品取り消し中…";
			}
			else if (this.auctionRealizationSet != null)
			{
				text = "換金処理中…";
			}
			else if (this.auctionExhibitReq != null)
			{
				text = "出品情報取得中…";
			}
			if (text != null)
			{
				g.drawString(text, 234 - global::com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(text), 259 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			}
		}

		/// <summary>
		/// Side menu panel; the highlight moves 14 pixels per row and the labels follow the MENU_*
		/// order.
		/// </summary>
		private void drawMenu(global::com.tordetra.ui.Graphics g)
		{
			global::com.garnorex.ellicia.ui.image.ImagePanel.drawPanel(g, 0, 256, 94, 64, global::com.garnorex.ellicia.ui.image.ImageUI.panelCornerS, global::com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(70, 70, 70));
			g.fillRect(4, 260 + 14 * this.menuCursor.point, 86, 14);
			g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("新規出品", 5, 261 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("全て換金", 5, 275 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("購入画面へ移動", 5, 289 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("終了", 5, 303 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
		}

		/// <summary>
		/// Item picker, also drawn under the count editor. It shows up to 10 bag items from
		/// viewPoint, 16 pixels apart, and draws the quill cursor only in the picker mode.
		/// </summary>
		private void drawExhibitMenu(global::com.tordetra.ui.Graphics g)
		{
			global::com.garnorex.ellicia.ui.image.ImageParchment.drawParchment(g, 44, 53, 7, 9);
			g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("出品可能ｱｲﾃﾑ一覧", 80, 66 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("ｱｲﾃﾑ名", 98, 82 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("個", 183, 82 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			for (int i = 0; i < this.itemMenuCursor.viewNum; i++)
			{
				if (this.itemMenuCursor.menuListNum <= this.itemMenuCursor.viewPoint + i)
				{
					break;
				}

				g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
				g.fillRect(57, 98 + 16 * i, 118, 14);
				g.fillRect(179, 98 + 16 * i, 20, 14);
				g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));

				g.setClip (57, 98 + 16 * i, 118, 14);
				g.drawStringMaxWidth (this.itemMenus [this.itemMenuCursor.viewPoint + i].getName (), 58, 99 + 16 * i + global::com.tordetra.ui.Font.getDefaultFont ().getAscent (), 118);
				g.clearClip();
				string text = this.itemMenus[this.itemMenuCursor.viewPoint + i].stack + "";
				g.drawStringNumber(text, 198 - g.getWidthDrawStringNumber(text), 99 + 16 * i + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
				if (this.isDrawCursor() && this.itemMenuCursor.viewPoint + i == this.itemMenuCursor.point && FieldAuctionExhibitDialog.MODE_EXHIBIT_MENU == this.mode)
				{
					this.cursorIcon.nextImage();
					this.cursorIcon.drawMoveImage(g, 34, 86 + 16 * i);
				}
			}
			// Scrollbar for lists longer than the view. Example: 25 items at viewPoint 15 put the
			// thumb top at 99 + 156 * 15 / 25 = 192 and give it a height of 156 * 10 / 25 + 1 =
			// 63.
			if (this.itemMenuCursor.isViewOver())
			{
				g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(80, 80, 80));
				g.drawRect(202, 98, 2, 157);
				g.fillRect(203, 99 + 156 * this.itemMenuCursor.viewPoint / this.itemMenuCursor.menuListNum, 1, 156 * this.itemMenuCursor.viewNum / this.itemMenuCursor.menuListNum + 1);
			}
		}

		/// <summary>
		/// Count editor popup showing a three-digit, zero-padded count against the stack size; for
		/// example, 45 of 250 reads "045個/250個".
		/// </summary>
		private void drawExhibitCount(global::com.tordetra.ui.Graphics g)
		{
			global::com.garnorex.ellicia.ui.image.ImagePanel.drawPanel(g, 60, 140, 120, 41, global::com.garnorex.ellicia.ui.image.ImageUI.panelCornerS, global::com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			string text = this.selectItem.getName();
			g.drawString (text, 78 + (84 - global::com.tordetra.ui.Font.getDefaultFont ().getBBoxWidth (text)) / 2, 144 + global::com.tordetra.ui.Font.getDefaultFont ().getAscent ());

			text = (this.selectStack / 100 % 10).ToString() + (this.selectStack / 10 % 10).ToString() + (this.selectStack % 10).ToString() + "個/" + this.selectItem.stack + "個";
			int bboxWidth = global::com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(text);
			g.drawString(text, 120 - bboxWidth / 2, 161 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.setFlipMode(0);
			// The carets move 6 pixels per digit position from the left edge of the centred text.
			// The one above uses flip mode 0 and the one below flip mode 3; flip mode is then
			// reset to 0 so later drawing is not flipped.
			g.drawImage(this.imgSelectCursor, 120 - bboxWidth / 2 + 6 * this.countCursor.point, 157);
			g.setFlipMode(3);
			g.drawImage(this.imgSelectCursor, 120 - bboxWidth / 2 + 6 * this.countCursor.point, 174);
			g.setFlipMode(0);
		}

		/// <summary>
		/// Setup panel with rows 23 pixels apart, followed by a footer showing the fee and current
		/// money. The fee is recomputed every frame, so it follows changes to price and days at
		/// once.
		/// </summary>
		private void drawExhibitSetting(global::com.tordetra.ui.Graphics g)
		{
			global::com.garnorex.ellicia.ui.image.ImageParchment.drawParchment(g, 44, 53, 7, 9);
			g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("出品設定", 104, 66 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("ｱｲﾃﾑ名", 68, 94 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("個数", 80, 117 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("出品価格", 56, 140 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("単価", 80, 163 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("出品期間", 56, 186 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
			g.fillRect(114, 93, 86, 14);
			g.fillRect(114, 116, 86, 14);
			g.fillRect(114, 139, 86, 14);
			g.fillRect(114, 162, 86, 14);
			g.fillRect(114, 185, 86, 14);
			g.fillRect(114, 208, 30, 14);
			g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			string text = this.selectItem.getName();
			// Names up to 84 pixels wide are centred on x 157; longer names are left-aligned and
			// clipped to the field.
			if (84 >= global::com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(text))
			{
				g.drawString(text, 157 - global::com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(text) / 2, 94 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			}
			else
			{
				g.setClip(114, 93, 86, 14);
				g.drawStringMaxWidth(text, 115, 94 + global::com.tordetra.ui.Font.getDefaultFont().getAscent(), 86);
				g.clearClip();
			}
			text = this.selectStack + "個";
			// Values that cannot be edited are greyed: the count for single-unit items, and the
			// unit price when the count is 1.
			if (1 == this.selectItem.stack)
			{
				g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(180, 180, 180));
			}
			g.drawString(text, 157 - global::com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(text) / 2, 117 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			if (10000000 <= this.selectPrice)
			{
				g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 102, 153));
			}
			else if (1000000 <= this.selectPrice)
			{
				g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(0, 176, 240));
			}
			else if (100000 <= this.selectPrice)
			{
				g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(128, 255, 128));
			}
			else if (10000 <= this.selectPrice)
			{
				g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 0));
			}
			else
			{
				g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			}
			text = global::com.garnorex.ellicia.util.StringUtil.numFormat(selectPrice) + "i";
			g.drawStringNumber(text, 157 - g.getWidthDrawStringNumber(text) / 2, 140 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			if (1 == this.selectStack)
			{
				g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(180, 180, 180));
			}
			else if (10000000 <= this.selectUnitPrice)
			{
				g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 102, 153));
			}
			else if (1000000 <= this.selectUnitPrice)
			{
				g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(0, 176, 240));
			}
			else if (100000 <= this.selectUnitPrice)
			{
				g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(128, 255, 128));
			}
			else if (10000 <= this.selectUnitPrice)
			{
				g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 0));
			}
			else
			{
				g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			}
			text = global::com.garnorex.ellicia.util.StringUtil.numFormat(selectUnitPrice) + "i";
			g.drawStringNumber(text, 157 - g.getWidthDrawStringNumber(text) / 2, 163 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			text = this.selectDays + "日";
			g.drawString(text, 157 - global::com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(text) / 2, 186 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("確定", 117, 209 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			if (this.isDrawCursor() && FieldAuctionExhibitDialog.MODE_EXHIBIT_SETTING == this.mode)
			{
				this.cursorIcon.nextImage();
				this.cursorIcon.drawMoveImage(g, 93, 81 + 23 * this.selectCursor.point);
			}

			g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.drawLine(54, 231, 202, 231);
			string moneyText = global::com.garnorex.ellicia.util.StringUtil.numFormat(data.field.FieldData.PLAYER_MONEY.money) + "i";
			string commissionText = global::com.garnorex.ellicia.util.StringUtil.numFormat(this.getCommission()) + "i";
			int labelOffset;
			// Both labels sit 48 pixels left of the larger amount's text, so they line up
			// whichever of money or fee is larger.
			if (global::com.garnorex.ellicia.data.field.FieldData.PLAYER_MONEY.money > this.getCommission())
			{
				labelOffset = 48 + global::com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(moneyText);
			}
			else
			{
				labelOffset = 48 + global::com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(commissionText);
			}
			g.drawString("手数料", 204 - labelOffset, 234 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString(commissionText, 204 - global::com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(commissionText), 234 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("所持金", 204 - labelOffset, 248 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString(moneyText, 204 - global::com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(moneyText), 248 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
		}

		/// <summary>
		/// Entry popup showing the typed value and its cap. The unit-price cap shown is maxPrice /
		/// selectStack, the same bound controlExhibitPrice enforces.
		/// </summary>
		private void drawExhibitPrice(global::com.tordetra.ui.Graphics g)
		{
			global::com.garnorex.ellicia.ui.image.ImagePanel.drawPanel(g, 68, 134, 104, 52, global::com.garnorex.ellicia.ui.image.ImageUI.panelCornerS, global::com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			if (this.mode == FieldAuctionExhibitDialog.MODE_EXHIBIT_PRICE)
			{
				g.drawString("価格入力", 96, 138 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
				g.drawString("最大", 72, 170 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
				string text = global::com.garnorex.ellicia.util.StringUtil.numFormat(selectMoney) + "i";
				g.drawStringNumber(text, 168 - g.getWidthDrawStringNumber(text), 155 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
				g.drawLine(72, 168, 167, 168);
				text = global::com.garnorex.ellicia.util.StringUtil.numFormat(maxPrice) + "i";
				g.drawStringNumber(text, 168 - g.getWidthDrawStringNumber(text), 170 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
				return;
			}
			if (this.mode == FieldAuctionExhibitDialog.MODE_EXHIBIT_UNIT_PRICE)
			{
				g.drawString("単価入力", 96, 138 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
				g.drawString("最大", 72, 170 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
				string text = global::com.garnorex.ellicia.util.StringUtil.numFormat(selectMoney) + "i";
				g.drawStringNumber(text, 168 - g.getWidthDrawStringNumber(text), 155 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
				g.drawLine(72, 168, 167, 168);
				text = global::com.garnorex.ellicia.util.StringUtil.numFormat(this.maxPrice / this.selectStack) + "i";
				g.drawStringNumber(text, 168 - g.getWidthDrawStringNumber(text), 170 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			}
		}

		/// <summary>
		/// Animated arrows beside the days row, shown only when nothing covers the dialog.
		/// </summary>
		private void drawExhibitDays(global::com.tordetra.ui.Graphics g)
		{
			if (this.isDrawCursor())
			{
				this.arrowCursor.next();
				this.arrowCursor.draw(g, 157, 188, 17);
			}
		}

		/// <summary>
		/// Cancel confirm for selectItem; the cursor sits at x 48 for yes and x 108 for no.
		/// </summary>
		private void drawCancel(global::com.tordetra.ui.Graphics g)
		{
			global::com.garnorex.ellicia.ui.image.ImageParchment.drawParchment(g, 36, 124, 7, 3);
			g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.drawString(this.selectItem.getName() + " " + this.selectItem.stack + "個", 48, 136 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("出品を取り消しますか？", 48, 150 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("はい", 72, 175 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("いいえ", 132, 175 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			if (this.isDrawCursor())
			{
				this.cursorIcon.nextImage();
				if (this.isYes)
				{
					this.cursorIcon.drawMoveImage(g, 48, 155 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
					return;
				}
				this.cursorIcon.drawMoveImage(g, 108, 155 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			}
		}

		/// <summary>
		/// Cash-in confirm, laid out like drawCancel with a different question line.
		/// </summary>
		private void drawRealization(global::com.tordetra.ui.Graphics g)
		{
			global::com.garnorex.ellicia.ui.image.ImageParchment.drawParchment(g, 36, 124, 7, 3);
			g.setColor(global::com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.drawString(this.selectItem.getName() + " " + this.selectItem.stack + "個", 48, 136 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("換金しますか？", 48, 150 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("はい", 72, 175 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("いいえ", 132, 175 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			if (this.isDrawCursor())
			{
				this.cursorIcon.nextImage();
				if (this.isYes)
				{
					this.cursorIcon.drawMoveImage(g, 48, 155 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
					return;
				}
				this.cursorIcon.drawMoveImage(g, 108, 155 + global::com.tordetra.ui.Font.getDefaultFont().getAscent());
			}
		}

		/// <summary>
		/// Soft key labels per mode: the table and the menu label slot 1, the table and the item
		/// picker label slot 2, and every other mode clears both.
		/// </summary>
		public override void setSoftLabel(global::com.tordetra.ui.Canvas canvas)
		{
			if (FieldAuctionExhibitDialog.MODE_NORMAL == this.mode)
			{
				canvas.setSoftLabel(1, "ﾒﾆｭｰ開");
				canvas.setSoftLabel(2, "更新");
				return;
			}
			if (FieldAuctionExhibitDialog.MODE_MENU == this.mode)
			{
				canvas.setSoftLabel(1, "ﾒﾆｭｰ閉");
				canvas.setSoftLabel(2, null);
				return;
			}
			if (FieldAuctionExhibitDialog.MODE_EXHIBIT_MENU == this.mode)
			{
				canvas.setSoftLabel(1, null);
				canvas.setSoftLabel(2, "ｿｰﾄ");
				return;
			}
			canvas.setSoftLabel(1, null);
			canvas.setSoftLabel(2, null);
		}
	}
}
