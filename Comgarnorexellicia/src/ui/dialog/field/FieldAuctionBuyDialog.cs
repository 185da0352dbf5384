/*
 * Runs a full-screen auction purchase dialog: a paged, scrollable list of auction items, a side
 * menu, a purchase confirmation, page-change confirmations and a "no results" notice, chosen by
 * the mode field. Each frame control() gives input to the topmost layer: a message box, then the
 * item detail overlay, then a pending network step, then the handler for the current mode.
 * Handlers only set flags such as isItemReq or queue an AuctionBuySet, and updateConnect() then
 * drives these one at a time and writes the results back into itemMenus, the cursors and the
 * shared AuctionSearchCondition. create() must run after the constructor and before control(), and
 * createImage() before draw(). A static timestamp limits list requests to one every five seconds,
 * across all instances.
 */
using com.garnorex.ellicia.auction;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.network.protocol.request.auction;
using com.garnorex.ellicia.network.protocol.set.auction;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.util;


namespace com.garnorex.ellicia.ui.dialog.field
{
    public class FieldAuctionBuyDialog : DialogBoxJob
    {
        override public void  createImage()
        {
            // Every method first records a distinct error point number before doing any work.
            ErrorCode.setErrorPoint(300);
            // Each image is built only when missing, so calling this again after disposeImage()
            // rebuilds just what was freed.
            if (this.imgBG == null)
            {
                this.createBG();
            }
            if (this.imgConnect == null)
            {
                this.imgConnect = ImageManager.createConnectingPanel();
            }
            if (this.cursorIcon == null)
            {
                this.cursorIcon = new QuillPen();
                this.cursorIcon.create();
            }
            if (this.arrowCursor == null)
            {
                this.arrowCursor = new ImagePageCursor();
                this.arrowCursor.create(com.tordetra.ui.Graphics.getColorOfRGB(197, 71, 23));
            }
            // Paired with disposeImage(), which sets this flag back to true once the images are
            // released.
            this.isCreateImage = false;
        }

        private void  createBG()
        {
            ErrorCode.setErrorPoint(400);
            // Everything in the 240x320 background that never changes is drawn once into an
            // offscreen image, and drawNormal() copies that image each frame.
            com.tordetra.ui.Image image = com.tordetra.ui.Image.createImage(240, 320);
            com.tordetra.ui.Graphics g = image.getGraphics();
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
            g.fillRect(0, 0, 240, 320);
            ImagePanel.drawFrame(g, 0, 0, 240, 23, ImageUI.panelCornerL);
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
            g.drawString("ｵｰｸｼｮﾝ 購入", 87, 6 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            ImagePanel.drawFrame(g, 15, 24, 210, 234, ImageUI.panelCornerS);
            ImagePanel.drawLine(g, 17, 41, 206, false, true);
            g.drawString("ｱｲﾃﾑ名", 45, 46 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("個", 111, 46 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("価格", 150, 46 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("所持", 195, 46 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(30, 30, 30));
            // Each of the itemSelectViewNum rows is 15 px apart and 14 px high, split into four
            // cells (name, count, price, owned) at x 19, 107, 128 and 197; drawNormal() highlights
            // and fills the same rectangles.
            for (int i = 0; i < this.itemSelectViewNum; i++)
            {
                g.fillRect(19, 60 + 15 * i, 87, 14);
                g.fillRect(107, 60 + 15 * i, 20, 14);
                g.fillRect(128, 60 + 15 * i, 68, 14);
                g.fillRect(197, 60 + 15 * i, 20, 14);
            }
            // Scrollbar track to the right of the rows; with 13 rows it is 15*13-1 = 194 px tall.
            g.fillRect(218, 60, 3, 15 * this.itemSelectViewNum - 1);
            ImagePanel.drawFrame(g, 0, 272, 240, 48, ImageUI.panelCornerL);
            this.imgBG = image;
        }

        override public void  dispose()
        {
            ErrorCode.setErrorPoint(500);
            // itemInfo is only created in create(), so that method must have run before this.
            this.itemInfo.dispose();
            this.itemInfo = null;
        }

        override public void  disposeImage()
        {
            ErrorCode.setErrorPoint(600);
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
            if (this.arrowCursor != null)
            {
                this.arrowCursor.dispose();
                this.arrowCursor = null;
            }
            // Asks for a collection right after the large images are released.
            Tools_common.SystemGCCollect();
            this.isCreateImage = true;
        }

        /// <summary>
        /// Second stage of construction, run after the constructor; it reads itemMenus.Length, so
        /// the item array passed to the constructor must already be set.
        /// </summary>
        public void create()
        {
            ErrorCode.setErrorPoint(200);
            // itemSelectCursor is the highlighted row among the visible rows; itemMenuCursor is
            // the scroll offset into itemMenus. The selected item index is always offset + row.
            this.itemSelectCursor = new MenuCursor();
            this.itemSelectCursor.menuListNum = this.itemSelectViewNum;
            this.itemMenuCursor = new MenuCursor();
            // Number of scroll offsets: 20 items with 13 visible rows gives 20-13+1 = 8 offsets
            // (0..7); a list that fits on screen has a single offset.
            if (this.itemMenus.Length <= this.itemSelectViewNum)
            {
                this.itemMenuCursor.menuListNum = 1;
            }
            else
            {
                this.itemMenuCursor.menuListNum = this.itemMenus.Length - this.itemSelectViewNum + 1;
            }
            this.menuCursor = new MenuCursor();
            this.menuCursor.menuListNum = FieldAuctionBuyDialog.MENU_NUM;
            this.itemInfo = new Info();
            this.itemInfo.create();
        }

        override public void  control()
        {
            ErrorCode.setErrorPoint(700);
            // Soft-key flags are raised each frame according to which layer has input, which is
            // why each branch below raises its own set.
            SmartphoneUIFlag.show(1);
            // A message box is modal: key 20 closes it, and nothing else runs while it is open,
            // not even updateConnect().
            if (this.mesInfo != null)
            {
                if (Key.isKeyPush(20))
                {
                    this.mesInfo = null;
                }
                return ;
            }
            // The item detail overlay takes input next; keys 32 and 10 close it, and any other
            // input goes to the overlay itself.
            if (this.itemInfo.isDraw)
            {
                SmartphoneUIFlag.show(1);
                SmartphoneUIFlag.show(32);
                if (Key.isKeyPush(32))
                {
                    this.itemInfo.isDraw = false;
                    return ;
                }
                if (Key.isKeyPush(10))
                {
                    this.itemInfo.isDraw = false;
                    return ;
                }
                this.itemInfo.control();
                return ;
            }
            // While a request is in flight or waiting on the throttle, input is ignored and only
            // the network state advances.
            if (this.isConnect || this.isItemReq)
            {
                this.updateConnect();
                return ;
            }
            if (FieldAuctionBuyDialog.MODE_NORMAL == this.mode)
            {
                this.controlNormal();
            }
            else if (FieldAuctionBuyDialog.MODE_MENU == this.mode)
            {
                this.controlMenu();
            }
            else if (FieldAuctionBuyDialog.MODE_BUY == this.mode)
            {
                this.controlBuy();
            }
            else if (FieldAuctionBuyDialog.MODE_PAGE_LEFT == this.mode)
            {
                this.controlPageLeft();
            }
            else if (FieldAuctionBuyDialog.MODE_PAGE_RIGHT == this.mode)
            {
                this.controlPageRight();
            }
            else if (FieldAuctionBuyDialog.MODE_RETURN_SEARCH == this.mode)
            {
                this.controlReturnSearch();
            }
            // The detail overlay can only be opened from the list or the purchase confirmation,
            // and only for the item under the cursor as of the last frame.
            if (FieldAuctionBuyDialog.MODE_NORMAL == this.mode || FieldAuctionBuyDialog.MODE_BUY == this.mode)
            {
                SmartphoneUIFlag.show(32);
                if (Key.isKeyPush(10) && this.commentItem != null)
                {
                    this.itemInfo.setItem(this.commentItem);
                    this.itemInfo.isDraw = true;
                }
            }
            // Runs after the mode handler so that a request flagged this frame is started in the
            // same frame.
            this.updateCommentItem();
            this.updateConnect();
        }

        private void  controlNormal()
        {
            ErrorCode.setErrorPoint(800);
            SmartphoneUIFlag.show(2);
            SmartphoneUIFlag.show(43);
            if (Key.isKeyPush(20))
            {
                // The index check matters when the list is shorter than the visible rows, because
                // the highlight can rest on an empty row.
                if (this.itemMenuCursor.point + this.itemSelectCursor.point < this.itemMenus.Length)
                {
                    // The purchase confirmation opens with "no" selected, while page changes below
                    // open with "yes".
                    this.isYes = false;
                    this.selectItem = this.itemMenus[this.itemMenuCursor.point + this.itemSelectCursor.point];
                    this.mode = FieldAuctionBuyDialog.MODE_BUY;
                    return ;
                }
            }
            else
            {
                if (Key.isKeyPush(21))
                {
                    this.mode = FieldAuctionBuyDialog.MODE_MENU;
                    return ;
                }
                if (Key.isKeyPush(22))
                {
                    // Only flags a reload; updateConnect() sends it once the throttle allows.
                    this.isItemReq = true;
                    return ;
                }
                if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
                {
                    // Moving up from the top visible row scrolls the list instead. Only when the
                    // scroll offset is also 0 is the row cursor stepped with upLoop as well, and
                    // both cursors then move through their loop.
                    if (this.itemSelectCursor.point == 0)
                    {
                        if (this.itemMenuCursor.point == 0)
                        {
                            this.itemSelectCursor.upLoop();
                        }
                        this.itemMenuCursor.upLoop();
                        return ;
                    }
                    this.itemSelectCursor.up();
                    return ;
                }
                if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
                {
                    // Moving down from the last visible row scrolls instead; at the last scroll
                    // offset both cursors are stepped with downLoop.
                    if (this.itemSelectCursor.menuListNum - 1 == this.itemSelectCursor.point)
                    {
                        if (this.itemMenuCursor.menuListNum - 1 == this.itemMenuCursor.point)
                        {
                            this.itemSelectCursor.downLoop();
                        }
                        this.itemMenuCursor.downLoop();
                        return ;
                    }
                    this.itemSelectCursor.down();
                    return ;
                }
                if (Key.isKeyPush(16))
                {
                    // Pages are numbered from 1, so a previous page exists only above page 1.
                    if (1 < this.auctionSearchCondition.page)
                    {
                        this.isYes = true;
                        this.mode = FieldAuctionBuyDialog.MODE_PAGE_LEFT;
                        return ;
                    }
                }
                else if (Key.isKeyPush(18) && (this.auctionSearchCondition.total - 1) / this.auctionSearchCondition.length + 1 > this.auctionSearchCondition.page)
                {
                    this.isYes = true;
                    this.mode = FieldAuctionBuyDialog.MODE_PAGE_RIGHT;
                }
            }
        }

        private void  controlMenu()
        {
            ErrorCode.setErrorPoint(900);
            SmartphoneUIFlag.show(1);
            SmartphoneUIFlag.show(2);
            if (Key.isKeyPush(20))
            {
                // menuCursor.point matches the row order drawn by drawMenu(): search, exhibit,
                // end.
                if (FieldAuctionBuyDialog.MENU_TO_SEARCH == this.menuCursor.point)
                {
                    // Clearing isActive hands control to the new dialog placed in front; the
                    // shared search condition goes with it so it starts from the current filters.
                    this.isActive = false;
                    FieldAuctionSearchDialog fieldAuctionSearchDialog = new FieldAuctionSearchDialog(this.fieldScene);
                    fieldAuctionSearchDialog.create(this.auctionSearchCondition);
                    this.fieldScene.dialog.addFront(fieldAuctionSearchDialog);
                    return ;
                }
                if (FieldAuctionBuyDialog.MENU_TO_EXHIBIT == this.menuCursor.point)
                {
                    this.isActive = false;
                    FieldAuctionExhibitDialog fieldAuctionExhibitDialog = new FieldAuctionExhibitDialog(this.fieldScene);
                    fieldAuctionExhibitDialog.create();
                    this.fieldScene.dialog.addFront(fieldAuctionExhibitDialog);
                    return ;
                }
                if (FieldAuctionBuyDialog.MENU_END == this.menuCursor.point)
                {
                    this.isActive = false;
                    return ;
                }
            }
            else
            {
                if (Key.isKeyPush(32))
                {
                    this.mode = FieldAuctionBuyDialog.MODE_NORMAL;
                    return ;
                }
                if (Key.isKeyPush(21))
                {
                    this.mode = FieldAuctionBuyDialog.MODE_NORMAL;
                    return ;
                }
                if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
                {
                    this.menuCursor.upLoop();
                    return ;
                }
                if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
                {
                    this.menuCursor.downLoop();
                    return ;
                }
            }
        }

        private void  controlBuy()
        {
            ErrorCode.setErrorPoint(1000);
            SmartphoneUIFlag.show(1);
            if (Key.isKeyPush(20))
            {
                if (this.isYes)
                {
                    // Funds are checked locally first to avoid a request that can only fail; the
                    // server result is still handled in updateConnect().
                    if (FieldData.PLAYER_MONEY.money < this.selectItem.price)
                    {
                        this.mesInfo = FieldAuctionBuyDialog.INFO_MONEY_SHORTAGE;
                        return ;
                    }
                    // The purchase is queued on the game server connection, and isItemReq asks for
                    // a list reload. updateConnect() sends that reload only after the purchase has
                    // finished, because it handles a pending purchase first.
                    this.auctionBuySet = new AuctionBuySet(this.selectItem.id);
                    NetworkThread.gameServerTCPConnector.add(this.auctionBuySet);
                    this.isItemReq = true;
                    this.mode = FieldAuctionBuyDialog.MODE_NORMAL;
                    return ;
                }
                this.mode = FieldAuctionBuyDialog.MODE_NORMAL;
                return ;
            }
            else
            {
                if (Key.isKeyPush(32))
                {
                    this.mode = FieldAuctionBuyDialog.MODE_NORMAL;
                    return ;
                }
                if (Key.isKeyPush(16))
                {
                    this.isYes = true;
                    return ;
                }
                if (Key.isKeyPush(18))
                {
                    this.isYes = false;
                }
                return ;
            }
        }

        /// <summary>
        /// Left and right page confirmations follow the same pattern as the purchase confirmation:
        /// key 20 applies the choice, key 32 cancels, and keys 16 and 18 choose yes or no.
        /// </summary>
        private void  controlPageLeft()
        {
            ErrorCode.setErrorPoint(1100);
            SmartphoneUIFlag.show(1);
            if (Key.isKeyPush(20))
            {
                if (this.isYes)
                {
                    // Only the search condition's page changes here; the displayed page field
                    // follows once the response arrives in updateConnect().
                    this.auctionSearchCondition.page--;
                    this.isItemReq = true;
                    this.mode = FieldAuctionBuyDialog.MODE_NORMAL;
                    return ;
                }
                this.mode = FieldAuctionBuyDialog.MODE_NORMAL;
                return ;
            }
            else
            {
                if (Key.isKeyPush(32))
                {
                    this.mode = FieldAuctionBuyDialog.MODE_NORMAL;
                    return ;
                }
                if (Key.isKeyPush(16))
                {
                    this.isYes = true;
                    return ;
                }
                if (Key.isKeyPush(18))
                {
                    this.isYes = false;
                }
                return ;
            }
        }

        private void  controlPageRight()
        {
            ErrorCode.setErrorPoint(1200);
            SmartphoneUIFlag.show(1);
            if (Key.isKeyPush(20))
            {
                if (this.isYes)
                {
                    this.auctionSearchCondition.page++;
                    this.isItemReq = true;
                    this.mode = FieldAuctionBuyDialog.MODE_NORMAL;
                    return ;
                }
                this.mode = FieldAuctionBuyDialog.MODE_NORMAL;
                return ;
            }
            else
            {
                if (Key.isKeyPush(32))
                {
                    this.mode = FieldAuctionBuyDialog.MODE_NORMAL;
                    return ;
                }
                if (Key.isKeyPush(16))
                {
                    this.isYes = true;
                    return ;
                }
                if (Key.isKeyPush(18))
                {
                    this.isYes = false;
                }
                return ;
            }
        }

        /// <summary>
        /// Shown when a search returns no items; key 20 is the only way out, and it reopens the
        /// search dialog with the same condition.
        /// </summary>
        private void  controlReturnSearch()
        {
            ErrorCode.setErrorPoint(1300);
            if (Key.isKeyPush(20))
            {
                this.isActive = false;
                FieldAuctionSearchDialog fieldAuctionSearchDialog = new FieldAuctionSearchDialog(this.fieldScene);
                fieldAuctionSearchDialog.create(this.auctionSearchCondition);
                this.fieldScene.dialog.addFront(fieldAuctionSearchDialog);
                this.mode = FieldAuctionBuyDialog.MODE_NORMAL;
            }
        }

        /// <summary>
        /// Recomputed every frame; it ends up null when there is no list or the highlight rests
        /// past the last item, and drawComment() and the detail overlay then show nothing.
        /// </summary>
        private void  updateCommentItem()
        {
            ErrorCode.setErrorPoint(1400);
            this.commentItem = null;
            if (this.itemMenus != null)
            {
                if (this.itemMenuCursor.point + this.itemSelectCursor.point < this.itemMenus.Length)
                {
                    this.commentItem = this.itemMenus[this.itemMenuCursor.point + this.itemSelectCursor.point];
                }
            }
        }

        /// <summary>
        /// Advances at most one network step per call, in this priority: finish a purchase, finish
        /// a list request, start a throttled list request, wait for the full item-data resync, or
        /// go idle. isConnect is left true while any of these is in progress, and control() then
        /// routes each frame back here.
        /// </summary>
        private void  updateConnect()
        {
            ErrorCode.setErrorPoint(1500);
            if (this.auctionBuySet != null)
            {
                // When the purchase is still running, only isConnect is set and the same object is
                // checked again next frame.
                if (this.auctionBuySet.isEnd)
                {
                    if (AuctionBuySet.ERROR_PURCHASE_FAILED == this.auctionBuySet.error)
                    {
                        // Each server error code is turned into a modal message. Both the kind
                        // limit and the stack limit show the same full-bag text.
                        this.mesInfo = FieldAuctionBuyDialog.INFO_PURCHASE_FAILED;
                    }
                    else if (AuctionBuySet.ERROR_OVER_KIND == this.auctionBuySet.error)
                    {
                        this.mesInfo = FieldAuctionBuyDialog.INFO_OVER_BAG;
                    }
                    else if (AuctionBuySet.ERROR_OVER_STACK == this.auctionBuySet.error)
                    {
                        this.mesInfo = FieldAuctionBuyDialog.INFO_OVER_BAG;
                    }
                    else if (AuctionBuySet.ERROR_MONEY_SHORTAGE == this.auctionBuySet.error)
                    {
                        this.mesInfo = FieldAuctionBuyDialog.INFO_MONEY_SHORTAGE;
                    }
                    else if (AuctionBuySet.ERROR_NO_ITEM == this.auctionBuySet.error)
                    {
                        this.mesInfo = FieldAuctionBuyDialog.INFO_FAILED_BUY;
                    }
                    else if (AuctionBuySet.ERROR_PENALTY == this.auctionBuySet.error)
                    {
                        this.mesInfo = FieldAuctionBuyDialog.INFO_PENALTY;
                    }
                    else if (AuctionBuySet.ERROR_RESET_ALL_ITEM_DATA == this.auctionBuySet.error)
                    {
                        // This error makes the client re-fetch every item and the money; the
                        // requestingAllItemData branch below holds the connecting state until
                        // FieldData reports the fetch is done.
                        FieldData.requestAllItemDataAndMoney();
                        this.requestingAllItemData = true;
                    }
                    // Received items and money are merged whenever present, independently of the
                    // error code checked above, and each is cleared after merging so it is applied
                    // once.
                    if (this.auctionBuySet.receivedItems != null)
                    {
                        FieldData.PLAYER_ITEMBAG.merge(this.fieldScene, this.auctionBuySet.receivedItems);
                        this.auctionBuySet.receivedItems = null;
                    }
                    if (this.auctionBuySet.addMoney != null)
                    {
                        FieldData.PLAYER_MONEY.merge(this.fieldScene, this.auctionBuySet.addMoney);
                        this.auctionBuySet.addMoney = null;
                    }
                    this.auctionBuySet = null;
                }
                this.isConnect = true;
            }
            else if (this.auctionItemReq != null)
            {
                // The request is complete once datas is non-null; until then only isConnect is
                // kept set.
                if (this.auctionItemReq.datas != null)
                {
                    bool requestAgain = false;
                    this.auctionSearchCondition.total = this.auctionItemReq.itemTotal;
                    // Zero or fewer total hits clears the list and switches to the notice that
                    // sends the player back to the search screen.
                    if (0 >= this.auctionSearchCondition.total)
                    {
                        this.itemMenus = null;
                        this.mode = FieldAuctionBuyDialog.MODE_RETURN_SEARCH;
                    }
                    else
                    {
                        AuctionItem[] receivedItems = (AuctionItem[])(object)this.auctionItemReq.datas;
                        // An empty page with hits remaining elsewhere means the requested page
                        // lies past the end, for example after items sold. The last page is then
                        // requested at once.
                        if (receivedItems.Length == 0)
                        {
                            requestAgain = true;
                        }
                        else
                        {
                            this.itemMenus = receivedItems;
                            // Same scroll-offset count as in create(), recomputed for the new
                            // list.
                            if (this.itemMenus.Length <= this.itemSelectViewNum)
                            {
                                this.itemMenuCursor.menuListNum = 1;
                            }
                            else
                            {
                                this.itemMenuCursor.menuListNum = this.itemMenus.Length - this.itemSelectViewNum + 1;
                            }
                            // Both cursors are reset to the top so offset + row stays inside the
                            // new array.
                            this.itemMenuCursor.point = 0;
                            this.itemSelectCursor.point = 0;
                            // Only here does the displayed page catch up with the requested page.
                            this.page = this.auctionSearchCondition.page;
                        }
                    }
                    this.auctionItemReq = null;
                    if (requestAgain)
                    {
                        // Last page from the new total: total 21 with length 20 gives 20/20+1 = 2.
                        // This retry skips the throttle.
                        this.auctionSearchCondition.page = (this.auctionSearchCondition.total - 1) / this.auctionSearchCondition.length + 1;
                        this.auctionItemReq = new AuctionItemRequest(this.auctionSearchCondition);
                        NetworkThread.gameServerTCPConnector.add(this.auctionItemReq);
                    }
                    else
                    {
                        // Starts the five-second throttle after every completed list request
                        // except the retry above.
                        FieldAuctionBuyDialog.setItemReqTime();
                    }
                }
                this.isConnect = true;
            }
            else if (this.isItemReq)
            {
                // While throttled, isConnect stays false, but control() still comes back here each
                // frame because isItemReq is set, and drawEtc() shows the countdown.
                if (FieldAuctionBuyDialog.IsItemReq())
                {
                    this.auctionItemReq = new AuctionItemRequest(this.auctionSearchCondition);
                    NetworkThread.gameServerTCPConnector.add(this.auctionItemReq);
                    this.isItemReq = false;
                    this.isConnect = true;
                }
                else
                {
                    this.isConnect = false;
                }
            }
            else if (this.requestingAllItemData)
            {
                if (FieldData.checkRequestingAllItemDataAndMoney())
                {
                    this.isConnect = true;
                }
                else
                {
                    this.requestingAllItemData = false;
                }
            }
            else
            {
                this.isConnect = false;
            }
        }

        /// <summary>
        /// The cursors and arrows are drawn only when the dialog is waiting for the player's input
        /// in a mode that uses them; control() checks the same overlays in the same order.
        /// </summary>
        private bool  isDrawCursor()
        {
            ErrorCode.setErrorPoint(1600);
            if (this.mesInfo != null)
            {
                return false;
            }
            if (this.itemInfo.isDraw)
            {
                return false;
            }
            if (this.isConnect || this.isItemReq)
            {
                return false;
            }
            if (FieldAuctionBuyDialog.MODE_RETURN_SEARCH == this.mode)
            {
                return false;
            }
            return true;
        }

        override public void  draw(com.tordetra.ui.Graphics g)
        {
            ErrorCode.setErrorPoint(1700);
            // The list is always drawn first, then the overlay for the mode, then at most one of
            // message box, detail overlay or connecting image, matching the order in which
            // control() gives them input.
            this.drawNormal(g);
            if (FieldAuctionBuyDialog.MODE_MENU == this.mode)
            {
                this.drawMenu(g);
            }
            else if (FieldAuctionBuyDialog.MODE_BUY == this.mode)
            {
                this.drawBuy(g);
            }
            else if (FieldAuctionBuyDialog.MODE_PAGE_LEFT == this.mode)
            {
                this.drawPageChange(g);
            }
            else if (FieldAuctionBuyDialog.MODE_PAGE_RIGHT == this.mode)
            {
                this.drawPageChange(g);
            }
            else if (FieldAuctionBuyDialog.MODE_RETURN_SEARCH == this.mode)
            {
                this.drawReturnSearch(g);
            }
            if (this.mesInfo != null)
            {
                this.drawMesInfo(g);
            }
            else if (this.itemInfo.isDraw)
            {
                this.itemInfo.draw(g);
            }
            else if (this.isConnect || this.isItemReq)
            {
                Tools_common.drawConnectingImage(g);
            }
        }

        private void  drawMesInfo(com.tordetra.ui.Graphics g)
        {
            ErrorCode.setErrorPoint(1800);
            // Message lines are drawn 14 px apart starting at y 136, so the box holds the two-line
            // messages defined below.
            ImageParchment.drawParchment(g, 36, 124, 7, 3);
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
            for (int i = 0; i < this.mesInfo.Length; i++)
            {
                g.drawString(this.mesInfo[i], 48, 136 + 14 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
            }
            g.drawString("OK", 114, 175 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            this.cursorIcon.nextImage();
            this.cursorIcon.drawMoveImage(g, 90, 155 + com.tordetra.ui.Font.getDefaultFont().getAscent());
        }

        private void  drawNormal(com.tordetra.ui.Graphics g)
        {
            ErrorCode.setErrorPoint(1900);
            // Draws the prebuilt background first, then the parts that change: page number,
            // arrows, highlight, rows, scrollbar and text.
            Tools_common.drawMenuBack();
            g.drawImage(this.imgBG, 0, 0);
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
            string s = "ﾍﾟｰｼﾞ" + this.page;
            g.drawString(s, 120 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(s) / 2, 28 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            if (this.isDrawCursor())
            {
                // The left and right arrows are turned on by the same page bounds that
                // controlNormal() uses to allow page changes.
                if (1 < this.page)
                {
                    this.arrowCursor.setLeft(true);
                }
                else
                {
                    this.arrowCursor.setLeft(false);
                }
                if (this.page < (this.auctionSearchCondition.total - 1) / this.auctionSearchCondition.length + 1)
                {
                    this.arrowCursor.setRight(true);
                }
                else
                {
                    this.arrowCursor.setRight(false);
                }
                // The arrows animate only in normal mode; in other modes they are drawn without
                // advancing.
                if (FieldAuctionBuyDialog.MODE_NORMAL == this.mode)
                {
                    this.arrowCursor.next();
                }
                this.arrowCursor.draw(g, 120, 30, 60);
            }
            if (FieldAuctionBuyDialog.MODE_NORMAL == this.mode)
            {
                g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(70, 70, 70));
                g.fillRect(19, 60 + 15 * this.itemSelectCursor.point, 87, 14);
                g.fillRect(107, 60 + 15 * this.itemSelectCursor.point, 20, 14);
                g.fillRect(128, 60 + 15 * this.itemSelectCursor.point, 68, 14);
                g.fillRect(197, 60 + 15 * this.itemSelectCursor.point, 20, 14);
            }
            if (this.itemMenus != null)
            {
                g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
                // Rows are drawn from the scroll offset and stop early when the list runs out
                // before the last visible row.
                for (int i = 0; i < this.itemSelectViewNum; i++)
                {
                    if (this.itemMenuCursor.point + i >= this.itemMenus.Length)
                    {
                        break;
                    }
                    // The clip keeps long item names inside the 87 px name cell.
                    g.setClip(19, 60 + 15 * i, 87, 14);
                    g.drawStringMaxWidth(this.itemMenus[this.itemMenuCursor.point + i].getName(), 20, 61 + 15 * i + com.tordetra.ui.Font.getDefaultFont().getAscent(), 86);
                    g.clearClip();
                    s = this.itemMenus[this.itemMenuCursor.point + i].stack + "";
                    g.drawStringNumber(s, 126 - g.getWidthDrawStringNumber(s), 61 + 15 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
                    // Price colour tiers: 10,000,000 and up, 1,000,000, 100,000, 10,000, and white
                    // below that; the same tiers are used in drawBuy().
                    if (10000000 <= this.itemMenus[this.itemMenuCursor.point + i].price)
                    {
                        g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 102, 153));
                    }
                    else if (1000000 <= this.itemMenus[this.itemMenuCursor.point + i].price)
                    {
                        g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 176, 240));
                    }
                    else if (100000 <= this.itemMenus[this.itemMenuCursor.point + i].price)
                    {
                        g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(128, 255, 128));
                    }
                    else if (10000 <= this.itemMenus[this.itemMenuCursor.point + i].price)
                    {
                        g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 0));
                    }
                    s = StringUtil.numFormat(itemMenus[itemMenuCursor.point + i].price);
                    g.drawStringNumber(s, 195 - g.getWidthDrawStringNumber(s), 61 + 15 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
                    // The colour is set back to white so the owned count and the next row's name
                    // are not drawn in the price colour.
                    g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
                    // Items whose master category is 1 show a dash for the owned count. Other
                    // items show the stack of the bag entry with the same master id and quality,
                    // or 0 if the bag has no such entry.
                    if (1 == this.itemMenus[this.itemMenuCursor.point + i].getMaster().categoryId)
                    {
                        s = "-";
                    }
                    else
                    {
                        com.garnorex.ellicia.item.Item item = FieldData.PLAYER_ITEMBAG.findMasterId(this.itemMenus[this.itemMenuCursor.point + i].masterId, this.itemMenus[this.itemMenuCursor.point + i].isHighQuality);
                        if (item != null)
                        {
                            s = item.stack + "";
                        }
                        else
                        {
                            s = "0";
                        }
                    }
                    g.drawStringNumber(s, 216 - g.getWidthDrawStringNumber(s), 61 + 15 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
                }
            }
            // The scrollbar is drawn only when there is more than one scroll offset.
            if (this.itemMenus != null && 1 < this.itemMenuCursor.menuListNum)
            {
                g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(160, 160, 160));
                // The thumb is scaled over a 192 px track (15*13-3): with 26 items and offset 13
                // it starts at 61+192*13/26 = 157 and is 192*13/26+1 = 97 px tall.
                g.fillRect(219, 61 + (15 * this.itemSelectViewNum - 3) * this.itemMenuCursor.point / this.itemMenus.Length, 1, (15 * this.itemSelectViewNum - 3) * this.itemSelectViewNum / this.itemMenus.Length + 1);
            }
            this.drawComment(g);
            this.drawEtc(g);
        }

        private void  drawComment(com.tordetra.ui.Graphics g)
        {
            ErrorCode.setErrorPoint(2000);
            if (this.commentItem == null)
            {
                return ;
            }
            string comment = this.commentItem.getMaster().getComment();
            int startLine = 0;
            int endLine = 0;
            // Wraps the item comment into at most three 14 px lines in the bottom panel, each no
            // wider than 240 minus twice the font height.
            for (int row = 0; row < 3; row++)
            {
                endLine = com.tordetra.ui.Font.getDefaultFont().getLineBreak(comment, startLine, comment.Length - startLine, (240 - com.tordetra.ui.Font.getDefaultFont().getHeight() * 2));
                // No progress from getLineBreak means the text is used up, which also ends drawing
                // for an empty comment.
                if (startLine == endLine)
                {
                    return ;
                }
                g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
                g.drawString(ExMethod.substring(comment, startLine, endLine), 12, 277 + 14 * row + com.tordetra.ui.Font.getDefaultFont().getAscent());
                startLine = endLine;
            }
        }

        private void  drawEtc(com.tordetra.ui.Graphics g)
        {
            ErrorCode.setErrorPoint(2100);
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
            string s = null;
            // The status line shows the first state that applies: purchasing, fetching, waiting on
            // the throttle, or the total hit count.
            if (this.auctionBuySet != null)
            {
                s = "購入処理中…";
            }
            else if (this.auctionItemReq != null)
            {
                s = "情報取得中…";
            }
            else if (this.isItemReq)
            {
                // Time left until the throttle opens; it is rounded up by adding a second, so 3200
                // ms shows 4 s and 800 ms shows 1 s, and a negative remainder shows 0.
                long waitSecond = FieldAuctionBuyDialog.GET_TIME - SystemTool.currentTimeMillis();
                if (0L > waitSecond)
                {
                    s = "情報取得まで0秒";
                }
                else
                {
                    s = "情報取得まで" + (waitSecond / 1000L + 1L) + "秒";
                }
            }
            else
            {
                s = "全" + this.auctionSearchCondition.total + "件";
            }
            if (s != null)
            {
                g.drawString(s, 234 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(s), 259 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            }
        }

        private void  drawMenu(com.tordetra.ui.Graphics g)
        {
            ErrorCode.setErrorPoint(2200);
            ImagePanel.drawPanel(g, 0, 270, 94, 50, ImageUI.panelCornerS, com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(70, 70, 70));
            // Menu rows are 14 px apart, in the same order as the MENU_ constants.
            g.fillRect(4, 274 + 14 * this.menuCursor.point, 86, 14);
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
            g.drawString("検索条件変更", 5, 275 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("出品画面へ移動", 5, 289 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("終了", 5, 303 + com.tordetra.ui.Font.getDefaultFont().getAscent());
        }

        /// <summary>
        /// Average price per unit rounded half up: 1001 for 2 gives 500 with remainder 1, and 2/2
        /// &lt;= 1 adds one for 501; 1000 for 3 gives 333, since 1.5 &gt; 1. stack must not be
        /// zero.
        /// </summary>
        private int getUnitPrice(int price, int stack)
        {
            ErrorCode.setErrorPoint(2300);
            int unitprice = price / stack;
            if (stack / 2f <= price % stack)
            {
                unitprice++;
            }
            return  unitprice;
        }

        private void  drawBuy(com.tordetra.ui.Graphics g)
        {
            ErrorCode.setErrorPoint(2400);
            ImageParchment.drawParchment(g, 44, 53, 7, 9);
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
            g.drawString("商品情報", 104, 66 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("ｱｲﾃﾑ名", 68, 88 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("個数", 80, 104 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("出品価格", 56, 120 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("単価", 80, 136 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("出品期間", 56, 152 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("出品者名", 56, 168 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
            g.fillRect(114, 87, 86, 14);
            g.fillRect(114, 103, 86, 14);
            g.fillRect(114, 119, 86, 14);
            g.fillRect(114, 135, 86, 14);
            g.fillRect(114, 151, 86, 14);
            g.fillRect(114, 167, 86, 14);
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
            string s = this.selectItem.getName();
            // A name that fits in 84 px is centred in its cell; a longer one is drawn left-aligned
            // and clipped to the cell.
            if (84 >= com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(s))
            {
                g.drawString(s, 157 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(s) / 2, 88 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            }
            else
            {
                g.setClip(114, 87, 86, 14);
                g.drawStringMaxWidth(s, 115, 88 + com.tordetra.ui.Font.getDefaultFont().getAscent(), 86);
                g.clearClip();
            }
            s = this.selectItem.stack + "個";
            g.drawString(s, 157 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(s) / 2, 104 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            // A price under 10,000 keeps the white colour set above for the name and count.
            if (10000000 <= this.selectItem.price)
            {
                g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 102, 153));
            }
            else if (1000000 <= this.selectItem.price)
            {
                g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 176, 240));
            }
            else if (100000 <= this.selectItem.price)
            {
                g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(128, 255, 128));
            }
            else if (10000 <= this.selectItem.price)
            {
                g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 0));
            }
            s = StringUtil.numFormat(selectItem.price) + "i";
            g.drawString(s, 157 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(s) / 2, 120 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            // With a single unit the unit price equals the total, so the total string is repeated
            // in grey rather than computed.
            if (1 == this.selectItem.stack)
            {
                g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(180, 180, 180));
                g.drawString(s, 157 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(s) / 2, 136 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            }
            else
            {
                int unitprice = this.getUnitPrice(this.selectItem.price, this.selectItem.stack);
                if (10000000 <= unitprice)
                {
                    g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 102, 153));
                }
                else if (1000000 <= unitprice)
                {
                    g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 176, 240));
                }
                else if (100000 <= unitprice)
                {
                    g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(128, 255, 128));
                }
                else if (10000 <= unitprice)
                {
                    g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 0));
                }
                else
                {
                    g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
                }
                s = StringUtil.numFormat(unitprice) + "i";
                g.drawString(s, 157 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(s) / 2, 136 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            }
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
            s = this.selectItem.timeLimitString;
            g.drawString(s, 157 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(s) / 2, 152 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            s = this.selectItem.exhibitorName;
            g.drawString(s, 157 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(s) / 2, 168 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
            g.drawString("購入しますか？", 86, 198 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("はい", 80, 223 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("いいえ", 140, 223 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            // The yes/no pen moves between two fixed spots chosen by isYes, the same flag
            // controlBuy() acts on.
            if (this.isDrawCursor())
            {
                this.cursorIcon.nextImage();
                if (this.isYes)
                {
                    this.cursorIcon.drawMoveImage(g, 56, 203 + com.tordetra.ui.Font.getDefaultFont().getAscent());
                }
                else
                {
                    this.cursorIcon.drawMoveImage(g, 116, 203 + com.tordetra.ui.Font.getDefaultFont().getAscent());
                }
            }
            g.drawLine(54, 245, 202, 245);
            s = StringUtil.numFormat(FieldData.PLAYER_MONEY.money) + "i";
            // The money label is placed a fixed distance left of the money string, so the label
            // and amount shift together as the amount grows.
            g.drawString("所持金", 156 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(s), 248 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString(s, 204 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(s), 248 + com.tordetra.ui.Font.getDefaultFont().getAscent());
        }

        private void  drawPageChange(com.tordetra.ui.Graphics g)
        {
            ErrorCode.setErrorPoint(2500);
            ImageParchment.drawParchment(g, 36, 124, 7, 3);
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
            // One drawing serves both page-change modes; only the question text differs.
            if (FieldAuctionBuyDialog.MODE_PAGE_LEFT == this.mode)
            {
                g.drawString("前ﾍﾟｰｼﾞへ移動しますか？", 48, 136 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            }
            else if (FieldAuctionBuyDialog.MODE_PAGE_RIGHT == this.mode)
            {
                g.drawString("次ﾍﾟｰｼﾞへ移動しますか？", 48, 136 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            }
            g.drawString("はい", 72, 175 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("いいえ", 132, 175 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            if (this.isDrawCursor())
            {
                this.cursorIcon.nextImage();
                if (this.isYes)
                {
                    this.cursorIcon.drawMoveImage(g, 48, 155 + com.tordetra.ui.Font.getDefaultFont().getAscent());
                }
                else
                {
                    this.cursorIcon.drawMoveImage(g, 108, 155 + com.tordetra.ui.Font.getDefaultFont().getAscent());
                }
            }
        }

        private void  drawReturnSearch(com.tordetra.ui.Graphics g)
        {
            ErrorCode.setErrorPoint(2600);
            ImageParchment.drawParchment(g, 36, 112, 7, 4);
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
            g.drawString("条件に一致するｱｲﾃﾑがあり", 48, 124 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("ませんでした。", 48, 138 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("検索条件画面へ戻ります。", 48, 152 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("OK", 114, 187 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            this.cursorIcon.nextImage();
            this.cursorIcon.drawMoveImage(g, 90, 167 + com.tordetra.ui.Font.getDefaultFont().getAscent());
        }

        override public void  setSoftLabel(com.tordetra.ui.Canvas canvas)
        {
            ErrorCode.setErrorPoint(2700);
            // The soft-key labels follow the mode: normal mode labels both keys, the menu labels
            // only the close key, and every other mode clears both.
            if (FieldAuctionBuyDialog.MODE_NORMAL == this.mode)
            {
                canvas.setSoftLabel(1, "ﾒﾆｭｰ開");
                canvas.setSoftLabel(2, "更新");
            }
            else if (FieldAuctionBuyDialog.MODE_MENU == this.mode)
            {
                canvas.setSoftLabel(1, "ﾒﾆｭｰ閉");
                canvas.setSoftLabel(2, null);
            }
            else
            {
                canvas.setSoftLabel(1, null);
                canvas.setSoftLabel(2, null);
            }
        }

        /// <summary>
        /// Static, so the throttle is shared by every instance: a new dialog opened within five
        /// seconds of the last fetch still waits.
        /// </summary>
        public static bool  IsItemReq()
        {
            ErrorCode.setErrorPoint(2800);
            // A GET_TIME of 0 means no fetch has been made since start-up, so the first request is
            // never held back.
            if (FieldAuctionBuyDialog.GET_TIME == 0L || 0L <= SystemTool.currentTimeMillis() - FieldAuctionBuyDialog.GET_TIME)
            {
                return  true;
            }
            return  false;
        }

        public static void  setItemReqTime()
        {
            // Stores the earliest time the next list request may go out, five seconds from now.
            FieldAuctionBuyDialog.GET_TIME = SystemTool.currentTimeMillis() + FieldAuctionBuyDialog.GET_INTERVAL;
        }

        /// <summary>
        /// Takes the search condition and the first page of results already fetched by the caller;
        /// create() must still be called before use.
        /// </summary>
        public FieldAuctionBuyDialog(FieldScene fs, AuctionSearchCondition asc, AuctionItem[] items)
        {
            ErrorCode.setErrorPoint(100);
            this.isFullScreen = true;
            this.fieldScene = fs;
            this.auctionSearchCondition = asc;
            this.itemMenus = items;
            this.mode = FieldAuctionBuyDialog.MODE_NORMAL;
            this.auctionItemReq = null;
            this.auctionBuySet = null;
            this.isItemReq = false;
            this.isConnect = false;
            // The displayed page starts from the condition's page and is later updated only by
            // updateConnect().
            this.page = asc.page;
        }

        /// <summary>
        /// Visible row count; the background stripes, the highlight and the scrollbar size are all
        /// derived from it.
        /// </summary>
        private int itemSelectViewNum = 13;

        private FieldScene fieldScene;

        private int mode;

        /// <summary>
        /// Page shown on screen; it can lag behind auctionSearchCondition.page while a request for
        /// the new page is in flight.
        /// </summary>
        private int page;

        /// <summary>
        /// Current page of results; null after a search with no hits, and replaced whole by each
        /// completed list request.
        /// </summary>
        private AuctionItem[] itemMenus;

        private MenuCursor itemMenuCursor;

        private MenuCursor itemSelectCursor;

        /// <summary>
        /// Item captured when the purchase confirmation opened; it stays fixed even if the list
        /// changes behind the overlay.
        /// </summary>
        private AuctionItem selectItem;

        /// <summary>
        /// The yes/no choice shared by the purchase and page-change confirmations.
        /// </summary>
        private bool isYes;

        private MenuCursor menuCursor;

        /// <summary>
        /// Set by updateConnect() while a network step is active; it blocks input and shows the
        /// connecting image.
        /// </summary>
        private bool isConnect;

        /// <summary>
        /// Lines of the open message box, or null when none is shown; the box stays until key 20 is
        /// pressed.
        /// </summary>
        private string[] mesInfo;

        private Info itemInfo;

        private com.garnorex.ellicia.item.Item commentItem;

        /// <summary>
        /// Shared with the search dialog and changed here: page is moved by paging, and total is
        /// overwritten by each response.
        /// </summary>
        private AuctionSearchCondition auctionSearchCondition;

        private AuctionItemRequest auctionItemReq;

        private AuctionBuySet auctionBuySet;

        /// <summary>
        /// Set after a resync request caused by a purchase error, and cleared once FieldData
        /// reports the resync has finished.
        /// </summary>
        private bool requestingAllItemData;

        /// <summary>
        /// A list reload is wanted but not yet sent, because the throttle may still be holding it
        /// back.
        /// </summary>
        private bool isItemReq;

        /// <summary>
        /// Earliest time in milliseconds for the next list request, or 0 before the first one.
        /// </summary>
        private static long GET_TIME = 0;

        private static long GET_INTERVAL = 5000L;

        private com.tordetra.ui.Image imgBG;

        private com.tordetra.ui.Image imgConnect;

        private QuillPen cursorIcon;

        private ImagePageCursor arrowCursor;

        /// <summary>
        /// Values of mode; control() and draw() each branch on them.
        /// </summary>
        private static int MODE_NORMAL = 0;

        private static int MODE_MENU = 1;

        private static int MODE_BUY = 2;

        private static int MODE_PAGE_LEFT = 3;

        private static int MODE_PAGE_RIGHT = 4;

        private static int MODE_RETURN_SEARCH = 5;

        private static int MENU_TO_SEARCH = 0;

        private static int MENU_TO_EXHIBIT = 1;

        private static int MENU_END = 2;

        private static int MENU_NUM = 3;

        /// <summary>
        /// Each message is an array of lines that drawMesInfo() draws one per row.
        /// </summary>
        private static string[] INFO_PURCHASE_FAILED = new string[]{"購入に失敗しました。"};

        private static string[] INFO_MONEY_SHORTAGE = new string[]{"所持金が足りません。"};

        private static string[] INFO_OVER_BAG = new string[]{"ﾊﾞｯｸﾞが一杯で購入できま", "せん。"};

        private static string[] INFO_FAILED_BUY = new string[]{"ｱｲﾃﾑが出品されていません", "でした。"};

        private static string[] INFO_PENALTY = new string[]{"ﾍﾟﾅﾙﾃｨによりｵｰｸｼｮﾝを利用", "出来ません。"};
    }
}
