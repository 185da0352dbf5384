/*
 * Shows a full-screen form for setting auction search conditions and sending the search. Each
 * frame, control() picks a handler by mode, and that handler edits one shared
 * AuctionSearchCondition; draw() renders the whole form and then an overlay for the active mode.
 * Item and exhibitor names come back from the IME through IMEEvent. Levels and prices are typed
 * digit by digit into count and copied into the condition on confirm. Pressing the enter row sets
 * a flag; updateConnect sends the request, waits for its result, and either shows a no-result
 * message or hands off to FieldAuctionBuyDialog.
 */
using System;

using com.garnorex.ellicia;
using com.garnorex.ellicia.auction;
using com.garnorex.ellicia.framework;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.network.protocol.request.auction;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.util;

using com.tordetra.io;
using com.tordetra.ui;
using com.tordetra.util;

namespace com.garnorex.ellicia.ui.dialog.field
{
    /// <summary>
    /// Implements IMEEventJob so that it can receive IME results in IMEEvent. One of the create
    /// overloads must run before control or draw, because they build the condition and both
    /// cursors.
    /// </summary>
    public class FieldAuctionSearchDialog : DialogBoxJob, IMEEventJob {
        /// <summary>
        /// Editing modes chosen in control() and draw(). The modes for rows 2 to 9 have the same
        /// numbers as the matching SEARCH_* row constants.
        /// </summary>
        private static int                      MODE_NORMAL             = 0;
        private static int                      MODE_MENU               = 1;
        private static int                      MODE_SEARCH_CATEGORY    = 2;
        private static int                      MODE_SEARCH_CATEGORY_SUB= 3;
        private static int                      MODE_SEARCH_LV_MIN      = 4;
        private static int                      MODE_SEARCH_LV_MAX      = 5;
        private static int                      MODE_SEARCH_JOB         = 6;
        private static int                      MODE_SEARCH_PRICE_MIN   = 7;
        private static int                      MODE_SEARCH_PRICE_MAX   = 8;
        private static int                      MODE_SEARCH_SORT_TYPE   = 9;

        /// <summary>
        /// Row indexes of the search form. They are also the row indexes of drawPosition and the
        /// values of searchCursor.point; SEARCH_NUM is the row count.
        /// </summary>
        private static int                      SEARCH_NAME_ITEM        = 0;
        private static int                      SEARCH_NAME_EXHIBITOR   = 1;
        private static int                      SEARCH_CATEGORY         = 2;
        private static int                      SEARCH_CATEGORY_SUB     = 3;
        private static int                      SEARCH_LV_MIN           = 4;
        private static int                      SEARCH_LV_MAX           = 5;
        private static int                      SEARCH_JOB              = 6;
        private static int                      SEARCH_PRICE_MIN        = 7;
        private static int                      SEARCH_PRICE_MAX        = 8;
        private static int                      SEARCH_SORT_TYPE        = 9;
        private static int                      SEARCH_ENTER            = 10;
        private static int                      SEARCH_NUM              = 11;

        /// <summary>
        /// Entries of the popup menu opened from normal mode; MENU_NUM sets the length of
        /// menuCursor.
        /// </summary>
        private static int                      MENU_TO_EXHIBIT         = 0;
        private static int                      MENU_END                = 1;
        private static int                      MENU_NUM                = 2;

        /// <summary>
        /// Popup messages. Each array element is drawn as its own line by drawMesInfo.
        /// </summary>
        private static string[]                 INFO_NO_ITEM            = new string[] { "条件に一致するｱｲﾃﾑがあり", "ませんでした。" };
        private static string[]                 INFO_OVER_NAME_ITEM     = new string[] { "8文字以内で設定して", "ください。" };
        private static string[]                 INFO_OVER_NAME_EXHIBITOR= new string[] { "6文字以内で設定して", "ください。" };

        private FieldScene                      fieldScene              = null;
        /// <summary>
        /// Only the handler for the current mode runs each frame, and draw() adds that mode's
        /// overlay on top of the form.
        /// </summary>
        private int                             mode                    = MODE_NORMAL;
        private MenuCursor                      searchCursor            = null;
        /// <summary>
        /// Value being typed for a level or price. It is loaded from the condition when the field
        /// opens and written back only when confirmed.
        /// </summary>
        private int                             count                   = 0;
        /// <summary>
        /// One row per search row, in SEARCH_* order, as { x, y, width } of a 14-pixel-high value
        /// box. The same numbers place the text, the clip, the quill cursor and the arrow cursor.
        /// </summary>
        private int[][]                         drawPosition            =      {
                                                                                 new int[] { 105,  61, 110 },   //ｱｲﾃﾑ名
                                                                                 new int[] { 105,  82, 110 },   //出品者
                                                                                 new int[] { 105, 103, 110 },   //カテゴリー
                                                                                 new int[] { 105, 124, 110 },   //サブカテゴリー
                                                                                 new int[] {  85, 145,  60 },   //使用レベル
                                                                                 new int[] { 155, 145,  60 },
                                                                                 new int[] { 105, 166, 110 },   //装備職業
                                                                                 new int[] {  65, 187,  70 },   //価格
                                                                                 new int[] { 145, 187,  70 },
                                                                                 new int[] { 105, 208, 110 },   //ソートタイプ
                                                                                 new int[] { 105, 240,  30 },   //検索実行
                                                                               };
        private MenuCursor                      menuCursor              = null;
        private string[]                        mesInfo                 = null;
        private bool                            isConnect               = false;
        /// <summary>
        /// Cap for typed prices; controlSearchCount clamps count to it after every key.
        /// </summary>
        private int                             maxPrice                = 99999999;

        /** 通信中画像 */
        private Image                           imgConnect              = null;
        /** カーソルエフェクト*/
        private QuillPen                        cursorIcon              = null;
        /** ページ送りカーソル */
        private ImagePageCursor                 arrowCursor             = null;

        /* オークション検索条件 */
        private AuctionSearchCondition          auctionSearchCondition  = null;

        /* オークション出品武器・防具取得用リクエスト */
        private AuctionItemRequest              auctionItemReq          = null;
        /// <summary>
        /// Set when a search is confirmed and cleared once updateConnect has queued the request.
        /// Meanwhile auctionItemReq holds the request in flight.
        /// </summary>
        private Boolean                         isAuctionItemReq        = false;

        /// <summary>
        /// Only resets state; cursors and the condition are built later by create.
        /// </summary>
        public FieldAuctionSearchDialog(FieldScene fs) {
            isFullScreen        = true;
            fieldScene          = fs;
            mode                = MODE_NORMAL;
            mesInfo             = null;
            isConnect           = false;
            auctionItemReq      = null;
            isAuctionItemReq    = false;
        }

        /// <summary>
        /// Starts from a fresh, empty condition.
        /// </summary>
        public void create() {
            auctionSearchCondition = new AuctionSearchCondition();

            createCommon();
        }
        
        /// <summary>
        /// Keeps the given condition object itself, not a copy, so edits made here are visible to
        /// whoever passed it in.
        /// </summary>
        public void create(AuctionSearchCondition asc) {
            auctionSearchCondition = asc;

            createCommon();
        }

        /// <summary>
        /// Sizes each cursor to its list so that upLoop and downLoop wrap within SEARCH_NUM rows or
        /// MENU_NUM entries.
        /// </summary>
        private void createCommon() {
            searchCursor            = new MenuCursor();
            searchCursor.menuListNum= SEARCH_NUM;

            menuCursor              = new MenuCursor();
            menuCursor.menuListNum  = MENU_NUM;
        }

        /// <summary>
        /// Builds each image only when it is missing, so calling this again after partial disposal
        /// is harmless.
        /// </summary>
        public override void createImage() {
            if (imgConnect == null) {
                imgConnect = ImageManager.createConnectingPanel();
            }

            if (cursorIcon == null) {
                cursorIcon = new QuillPen();
                cursorIcon.create();
            }

            if (arrowCursor == null) {
                arrowCursor = new ImagePageCursor();
                arrowCursor.create(Graphics.getColorOfRGB(197, 71, 23));
            }
            // Clears the base-class flag that disposeImage sets back to true.
            isCreateImage = false;
        }

        public override void dispose() {
        }

        /// <summary>
        /// Releases each image and nulls its field so that createImage will rebuild it, then
        /// requests a collection.
        /// </summary>
        public override void disposeImage() {
            if (imgConnect != null) {
                imgConnect.dispose();
                imgConnect = null;
            }

            if (cursorIcon != null) {
                cursorIcon.dispose();
                cursorIcon = null;
            }

            if (arrowCursor != null) {
                arrowCursor.dispose();
                arrowCursor = null;
            }

            Tools_common.SystemGCCollect();
            isCreateImage = true;
        }
        
        /// <summary>
        /// Order matters. An open message blocks all input until key 20 dismisses it. While a
        /// search is in progress, only updateConnect runs. Otherwise the mode handler runs, then
        /// updateConnect picks up any search it just started.
        /// </summary>
        public override void control() {
            SmartphoneUIFlag.show(1);
            if (mesInfo != null) {
                if (Key.isKeyPush(20)) {
                    mesInfo = null;
                }
                return;
            }

            if (isConnect) {
                updateConnect();
                return;
            }

            if (mode == MODE_NORMAL) {
                controlNormal();
            }
            else if (mode == MODE_MENU) {
                controlMenu();
            }
            else if (mode == MODE_SEARCH_CATEGORY) {
                controlSearchCategory();
            }
            else if (mode == MODE_SEARCH_CATEGORY_SUB) {
                controlSearchCategorySub();
            }
            else if (mode == MODE_SEARCH_LV_MAX) {
                controlSearchCount();
            }
            else if (mode == MODE_SEARCH_LV_MIN) {
                controlSearchCount();
            }
            else if (mode == MODE_SEARCH_JOB) {
                controlSearchJob();
            }
            else if (mode == MODE_SEARCH_PRICE_MAX) {
                controlSearchCount();
            }
            else if (mode == MODE_SEARCH_PRICE_MIN) {
                controlSearchCount();
            }
            else if (mode == MODE_SEARCH_SORT_TYPE) {
                controlSearchSortType();
            }
            // Runs in the same frame as the confirm press, so a request can be queued without
            // waiting a frame.
            updateConnect();
        }

        /// <summary>
        /// Key 20 acts on the row under searchCursor. Rows that are greyed out in drawNormal ignore
        /// it, so their editing mode cannot be entered.
        /// </summary>
        private void controlNormal() {
        	SmartphoneUIFlag.show(2);
        	SmartphoneUIFlag.show(45);
            if (Key.isKeyPush(20)) {
                if (searchCursor.point == SEARCH_NAME_ITEM) {
                    try {
                        // Opens the IME on the current item name and registers this dialog as the
                        // canvas job, so that the result arrives in IMEEvent. Exceptions are
                        // swallowed, so on failure the dialog simply stays in normal mode.
                        Ellicia.gameThread.canvas.imeOn(auctionSearchCondition.itemName, 0, 1, 16);
                        Ellicia.gameThread.canvas.job = this;
                    }catch (Exception e) {
                    }
                }
                else if (searchCursor.point == SEARCH_NAME_EXHIBITOR) {
                    try {
                        Ellicia.gameThread.canvas.imeOn(auctionSearchCondition.exhibitorName, 0, 1, 12);
                        Ellicia.gameThread.canvas.job = this;
                    }catch (Exception e) {
                    }
                }
                else if (searchCursor.point == SEARCH_CATEGORY) {
                    mode = MODE_SEARCH_CATEGORY;
                }
                else if (searchCursor.point == SEARCH_CATEGORY_SUB) {
                    // A subcategory can only be picked after a category, since the subcategory
                    // lists are found through categoryId.
                    if (auctionSearchCondition.categoryId != 0) {
                        mode = MODE_SEARCH_CATEGORY_SUB;
                    }
                }
                else if (searchCursor.point == SEARCH_LV_MAX) {
                    // Level rows open only for categories 1 and 2, matching the grey-out rule in
                    // drawNormal. count starts from the stored value, so the number being edited
                    // begins from the current setting.
                    if (auctionSearchCondition.categoryId == 1 ||
                        auctionSearchCondition.categoryId == 2) {
                            count = auctionSearchCondition.maxLv;
                            mode  = MODE_SEARCH_LV_MAX;
                    }
                }
                else if (searchCursor.point == SEARCH_LV_MIN) {
                    if (auctionSearchCondition.categoryId == 1 ||
                        auctionSearchCondition.categoryId == 2) {
                            count = auctionSearchCondition.minLv;
                            mode  = MODE_SEARCH_LV_MIN;
                    }
                }
                else if (searchCursor.point == SEARCH_JOB) {
                    // The job row is enabled only for category 1.
                    if (auctionSearchCondition.categoryId == 1) {
                        mode = MODE_SEARCH_JOB;
                    }
                }
                else if (searchCursor.point == SEARCH_PRICE_MAX) {
                        count  = auctionSearchCondition.maxPrice;
                        mode   = MODE_SEARCH_PRICE_MAX;
                }
                else if (searchCursor.point == SEARCH_PRICE_MIN) {
                        count  = auctionSearchCondition.minPrice;
                        mode   = MODE_SEARCH_PRICE_MIN;
                }
                else if (searchCursor.point == SEARCH_SORT_TYPE) {
                    mode = MODE_SEARCH_SORT_TYPE;
                }
                else if (searchCursor.point == SEARCH_ENTER) {
                    // Every new search starts from page 1. The request is only flagged here;
                    // updateConnect sends it.
                    auctionSearchCondition.page = 1;
                    isAuctionItemReq            = true;
                }
            }
            else if (Key.isKeyPush(21)) {
                mode = MODE_MENU;
            }
            else if (Key.isKeyPush(22)) {
                // Discards every setting by replacing the condition with a new default object.
                auctionSearchCondition = new AuctionSearchCondition();
            }
            else if (Key.isKeyLongDown(Key.KEY_UP, 5) || Key.isKeyPush(Key.KEY_UP)) {
                searchCursor.upLoop();
                cursorIcon.change();
            }
            else if (Key.isKeyLongDown(Key.KEY_DOWN, 5) || Key.isKeyPush(Key.KEY_DOWN)) {
                searchCursor.downLoop();
                cursorIcon.change();
            }
            else if (Key.isKeyLongDown(Key.KEY_LEFT, 5) || Key.isKeyPush(Key.KEY_LEFT)) {
                searchCursor.upLoop();
                cursorIcon.change();
            }
            else if (Key.isKeyLongDown(Key.KEY_RIGHT, 5) || Key.isKeyPush(Key.KEY_RIGHT)) {
                searchCursor.downLoop();
                cursorIcon.change();
            }
        }

        /// <summary>
        /// Popup menu. Both entries deactivate this dialog; the exhibit entry also pushes a new
        /// FieldAuctionExhibitDialog to the front of the scene's dialog list.
        /// </summary>
        private void controlMenu() {
        	SmartphoneUIFlag.show(1);
        	SmartphoneUIFlag.show(2);
            if (Key.isKeyPush(20)) {
                if (menuCursor.point == MENU_TO_EXHIBIT) {
                    isActive = false;

                    FieldAuctionExhibitDialog dialog = new FieldAuctionExhibitDialog(fieldScene);
                    dialog.create();
                    fieldScene.dialog.addFront(dialog);
                }
                else if (menuCursor.point == MENU_END) {
                    isActive = false;
                }
            }
            else if (Key.isKeyPush(Key.KEY_CLEAR)) {
                mode = MODE_NORMAL;
            }
            else if (Key.isKeyPush(21)) {
                mode = MODE_NORMAL;
            }
            else if (Key.isKeyLongDown(Key.KEY_UP, 5) || Key.isKeyPush(Key.KEY_UP)) {
                menuCursor.upLoop();
            }
            else if (Key.isKeyLongDown(Key.KEY_DOWN, 5) || Key.isKeyPush(Key.KEY_DOWN)) {
                menuCursor.downLoop();
            }
        }
        
        /// <summary>
        /// Steps to the next category. drawNormal reads category id N from index N - 1, so scanning
        /// from index categoryId looks at the entries after the current one. For example, id 0
        /// (unset) yields the first non-null entry. Returns false past the end, and the caller then
        /// resets to 0.
        /// </summary>
        private bool categoryNext() {
            for (int i = auctionSearchCondition.categoryId; i < MasterData.MASTER_ITEM_CATEGORIES.Length; i++) {
                if (MasterData.MASTER_ITEM_CATEGORIES[i] != null) {
                    auctionSearchCondition.categoryId = MasterData.MASTER_ITEM_CATEGORIES[i].id;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Steps to the previous category. From id 3, pos is 2 and the scan starts at index 1. From
        /// id 1 the loop does not run and the result is false, so the caller resets to 0. From id
        /// 0, pos becomes the array length and the scan starts at the last entry, so the list
        /// wraps.
        /// </summary>
        private bool categoryPrev() {
            int pos = auctionSearchCondition.categoryId -1;
            if (pos < 0) {
                pos = MasterData.MASTER_ITEM_CATEGORIES.Length;
            }
            for (int i = pos - 1; i >= 0; i--) {
                if (MasterData.MASTER_ITEM_CATEGORIES[i] != null) {
                    auctionSearchCondition.categoryId = MasterData.MASTER_ITEM_CATEGORIES[i].id;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Left and right cycle through the categories with an unset position between the last and
        /// the first one. Key 20 and clear both simply return to normal mode, keeping the choice.
        /// </summary>
        private void controlSearchCategory() {
        	SmartphoneUIFlag.show(1);
            if (Key.isKeyPush(20)) {
                mode = MODE_NORMAL;
            }
            else if (Key.isKeyPush(Key.KEY_CLEAR)) {
                mode = MODE_NORMAL;
            }
            else if (Key.isKeyLongDown(Key.KEY_LEFT, 5) || Key.isKeyPush(Key.KEY_LEFT)) {
                if (!categoryPrev()) {
                    auctionSearchCondition.categoryId = 0;
                }
                // Clears the subcategory whenever the category changes, because subcategory
                // numbers are looked up inside the chosen category.
                auctionSearchCondition.subCategoryId = 0;
            }
            else if (Key.isKeyLongDown(Key.KEY_RIGHT, 5) || Key.isKeyPush(Key.KEY_RIGHT)) {
                if (!categoryNext()) {
                    auctionSearchCondition.categoryId = 0;
                }
                auctionSearchCondition.subCategoryId = 0;
            }
        }

        /// <summary>
        /// Same stepping as categoryNext, but over the chosen category's subcategory list, storing
        /// each entry's number. It needs categoryId to be nonzero, which controlNormal ensures
        /// before entering this mode.
        /// </summary>
        private bool subCategoryNext() {
            for (int i = auctionSearchCondition.subCategoryId; i < MasterData.MASTER_ITEM_CATEGORIES[auctionSearchCondition.categoryId - 1].subCategories.Length; i++) {
                if (MasterData.MASTER_ITEM_CATEGORIES[auctionSearchCondition.categoryId - 1].subCategories[i]!= null) {
                    auctionSearchCondition.subCategoryId = MasterData.MASTER_ITEM_CATEGORIES[auctionSearchCondition.categoryId - 1].subCategories[i].number;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Mirror of categoryPrev for subcategories: from 0 it wraps to the last non-null entry,
        /// and from 1 it returns false.
        /// </summary>
        private bool subCategoryPrev() {
            int pos = auctionSearchCondition.subCategoryId - 1;
            if (0 > pos) {
                pos = MasterData.MASTER_ITEM_CATEGORIES[auctionSearchCondition.categoryId - 1].subCategories.Length;
            }
            for (int i = pos - 1; i >= 0; i--) {
                if (MasterData.MASTER_ITEM_CATEGORIES[auctionSearchCondition.categoryId - 1].subCategories[i] != null) {
                    auctionSearchCondition.subCategoryId = MasterData.MASTER_ITEM_CATEGORIES[auctionSearchCondition.categoryId - 1].subCategories[i].number;
                    return true;
                }
            }
            return false;
        }

        private void controlSearchCategorySub() {
        	SmartphoneUIFlag.show(1);
            if (Key.isKeyPush(20)) {
                mode = MODE_NORMAL;
            }
            else if (Key.isKeyPush(Key.KEY_CLEAR)) {
                mode = MODE_NORMAL;
            }
            else if (Key.isKeyLongDown(Key.KEY_LEFT, 5) || Key.isKeyPush(Key.KEY_LEFT)) {
                if (!subCategoryPrev()) {
                    auctionSearchCondition.subCategoryId = 0;
                }
            }
            else if (Key.isKeyLongDown(Key.KEY_RIGHT, 5) || Key.isKeyPush(Key.KEY_RIGHT)) {
                if (!subCategoryNext()) {
                    auctionSearchCondition.subCategoryId = 0;
                }
            }
        }

        /// <summary>
        /// Numeric entry shared by the two level and two price modes. Each digit key shifts count
        /// left one decimal place and adds the digit: 12 followed by 3 gives 123. The result is
        /// clamped at the end of every call.
        /// </summary>
        private void controlSearchCount() {
        	SmartphoneUIFlag.show(1);
            Tools_common.show_number_buttons();
            // Enter writes count to the field for the current mode; levels are stored as short.
            if (Key.isKeyPush(20)) {
                if (mode == MODE_SEARCH_LV_MAX) {
                    auctionSearchCondition.maxLv = (short)count;
                }
                else if (mode == MODE_SEARCH_LV_MIN) {
                    auctionSearchCondition.minLv = (short)count;
                }
                else if (mode == MODE_SEARCH_PRICE_MAX) {
                    auctionSearchCondition.maxPrice = count;
                }
                else if (mode == MODE_SEARCH_PRICE_MIN) {
                    auctionSearchCondition.minPrice = count;
                }
                mode = MODE_NORMAL;
            }
            else if (Key.isKeyLongDown(Key.KEY_CLEAR, 5)) {
                count = 0;
            }
            else if (Key.isKeyPush(Key.KEY_CLEAR)) {
                if (count == 0) {
                    mode = MODE_NORMAL;
                } else {
                    count /= 10;
                }
            }
            else if (Key.isKeyPush(Key.KEY_NUM0)) {
                count *= 10;
            }
            else if (Key.isKeyPush(Key.KEY_NUM1)) {
                count = count * 10 + 1;
            }
            else if (Key.isKeyPush(Key.KEY_NUM2)) {
                count = count * 10 + 2;
            }
            else if (Key.isKeyPush(Key.KEY_NUM3)) {
                count = count * 10 + 3;
            }
            else if (Key.isKeyPush(Key.KEY_NUM4)) {
                count = count * 10 + 4;
            }
            else if (Key.isKeyPush(Key.KEY_NUM5)) {
                count = count * 10 + 5;
            }
            else if (Key.isKeyPush(Key.KEY_NUM6)) {
                count = count * 10 + 6;
            }
            else if (Key.isKeyPush(Key.KEY_NUM7)) {
                count = count * 10 + 7;
            }
            else if (Key.isKeyPush(Key.KEY_NUM8)) {
                count = count * 10 + 8;
            }
            else if (Key.isKeyPush(Key.KEY_NUM9)) {
                count = count * 10 + 9;
            }
            
            // Clamping every frame keeps count at or below its cap before the next multiply. For
            // prices, 99999999 * 10 + 9 = 999999999 still fits in an int, and is then clamped back
            // to 99999999.
            if (mode == MODE_SEARCH_LV_MAX ||
                mode == MODE_SEARCH_LV_MIN) {
                if (count > ImmediateEffectConfig.levelCap) {
                    count = ImmediateEffectConfig.levelCap;
                }
            }
            else if (mode == MODE_SEARCH_PRICE_MAX ||
                     mode == MODE_SEARCH_PRICE_MIN) {
                if (count > maxPrice) {
                    count = maxPrice;
                }
            }
        }

        /// <summary>
        /// Same next-step pattern as categoryNext, over MASTER_JOBS. drawNormal reads job id N from
        /// index N - 1.
        /// </summary>
        private bool jobNext() {
            for (int i = auctionSearchCondition.jobId; i < MasterData.MASTER_JOBS.Length; i++) {
                if (MasterData.MASTER_JOBS[i] != null) {
                    auctionSearchCondition.jobId = MasterData.MASTER_JOBS[i].id;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Previous job, with the same wrap from 0 to the last non-null entry and a false result
        /// from id 1.
        /// </summary>
        private bool jobPrev() {
            int pos = auctionSearchCondition.jobId - 1;
            if (0 > pos) {
                pos = MasterData.MASTER_JOBS.Length;
            }
            for (int i = pos - 1; i >= 0; i--) {
                if (MasterData.MASTER_JOBS[i] != null) {
                    auctionSearchCondition.jobId = MasterData.MASTER_JOBS[i].id;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Left and right cycle the job with an unset position at 0; key 20 and clear both return
        /// to normal mode.
        /// </summary>
        private void controlSearchJob() {
        	SmartphoneUIFlag.show(1);
            if (Key.isKeyPush(20)) {
                mode = MODE_NORMAL;
            }
            else if (Key.isKeyPush(Key.KEY_CLEAR)) {
                mode = MODE_NORMAL;
            }
            else if (Key.isKeyLongDown(Key.KEY_LEFT, 5) || Key.isKeyPush(Key.KEY_LEFT)) {
                if (!jobPrev()) {
                    auctionSearchCondition.jobId = 0;
                }
            }
            else if (Key.isKeyLongDown(Key.KEY_RIGHT, 5) || Key.isKeyPush(Key.KEY_RIGHT)) {
                if (!jobNext()) {
                    auctionSearchCondition.jobId = 0;
                }
            }
        }

        /// <summary>
        /// Sort types are stored as array indexes, not ids. The next non-null index after the
        /// current one is chosen, wrapping to 0 past the end.
        /// </summary>
        private void sortTypeNext() {
            for (int i = auctionSearchCondition.sortType + 1; i < AuctionSearchCondition.SORT_TYPE.Length; i++) {
                if (AuctionSearchCondition.SORT_TYPE[i] != null) {
                    auctionSearchCondition.sortType = i;
                    return;
                }
            }
            auctionSearchCondition.sortType = 0;
        }

        /// <summary>
        /// Scans down for the previous non-null index, wrapping to the last index when none remains
        /// below.
        /// </summary>
        private void sortTypePrev() {
            for (int i = auctionSearchCondition.sortType - 1; i >= 0; i--) {
                if (AuctionSearchCondition.SORT_TYPE[i] != null) {
                    auctionSearchCondition.sortType = i;
                    return;
                }
            }
            auctionSearchCondition.sortType = AuctionSearchCondition.SORT_TYPE.Length - 1;
        }

        /// <summary>
        /// Left and right step the sort type; confirm and clear both just return to normal mode.
        /// </summary>
        private void controlSearchSortType() {
        	SmartphoneUIFlag.show(1);
            if (Key.isKeyPush(20)) {
                mode = MODE_NORMAL;
            }
            else if (Key.isKeyPush(Key.KEY_CLEAR)) {
                mode = MODE_NORMAL;
            }
            else if (Key.isKeyLongDown(Key.KEY_LEFT, 5) || Key.isKeyPush(Key.KEY_LEFT)) {
                sortTypePrev();
            }
            else if (Key.isKeyLongDown(Key.KEY_RIGHT, 5) || Key.isKeyPush(Key.KEY_RIGHT)) {
                sortTypeNext();
            }
        }

        /// <summary>
        /// Drives the search request, and its result decides isConnect. With a request in flight it
        /// waits for data; with only the flag set it waits for IsItemReq before sending; otherwise
        /// there is nothing to wait for.
        /// </summary>
        private void updateConnect() {
            if (auctionItemReq != null) {
                // The arrival of datas marks the response as complete.
                if (auctionItemReq.datas != null)
                {
                    // A total of zero or less shows the no-item message and keeps this dialog
                    // open. Otherwise the total and results go to a new front buy dialog, which
                    // gets this same condition object, and this dialog deactivates.
                    if (auctionItemReq.itemTotal <= 0)
                    {
                        mesInfo = INFO_NO_ITEM;
                    }
                    else
                    {
                        auctionSearchCondition.total = auctionItemReq.itemTotal;
                        FieldAuctionBuyDialog dialog = new FieldAuctionBuyDialog(fieldScene, auctionSearchCondition, (AuctionItem[])auctionItemReq.datas);
                        dialog.create();
                        fieldScene.dialog.addFront(dialog);
                        isActive = false;
                    }
                    // Drops the finished request and records the request time through
                    // FieldAuctionBuyDialog.
                    auctionItemReq = null;
                    FieldAuctionBuyDialog.setItemReqTime();
                }
                // Stays true for this frame. On the next frame both the request and the flag are
                // empty, so isConnect falls to false.
                isConnect = true;
            }
            else if (isAuctionItemReq)
            {
                // Sending is held back until FieldAuctionBuyDialog.IsItemReq allows it. The flag
                // stays set meanwhile, so the check repeats each frame.
                if (FieldAuctionBuyDialog.IsItemReq())
                {
                    auctionItemReq = new AuctionItemRequest(auctionSearchCondition);
                    NetworkThread.gameServerTCPConnector.add(auctionItemReq);
                    isAuctionItemReq = false;
                }
                isConnect = true;
            }
            else
            {
                isConnect = false;
            }
        }

        /// <summary>
        /// The quill and arrow cursors are hidden while a message or a search is showing.
        /// </summary>
        private bool isDrawCursor() {
            if (mesInfo != null) {
                return false;
            }
            if (isConnect) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The form is always drawn first, then the overlay for the mode. A message is drawn over
        /// everything and suppresses the connecting image.
        /// </summary>
        public override void draw(Graphics g) {
            drawNormal(g);
            if (mode == MODE_MENU) {
               drawMenu(g);
            }
            else if (mode == MODE_SEARCH_CATEGORY) {
                drawSearchCursor(g, SEARCH_CATEGORY);
            }
            else if (mode == MODE_SEARCH_CATEGORY_SUB) {
                drawSearchCursor(g, SEARCH_CATEGORY_SUB);
            }
            else if (mode == MODE_SEARCH_LV_MAX) {
                drawSearchLv(g);
            }
            else if (mode == MODE_SEARCH_LV_MIN) {
                drawSearchLv(g);
            }
            else if (mode == MODE_SEARCH_JOB) {
                drawSearchCursor(g, SEARCH_JOB);
            }
            else if (mode == MODE_SEARCH_PRICE_MAX) {
                drawSearchPrice(g);
            }
            else if (mode == MODE_SEARCH_PRICE_MIN) {
                drawSearchPrice(g);
            }
            else if (mode == MODE_SEARCH_SORT_TYPE) {
                drawSearchCursor(g, SEARCH_SORT_TYPE);
            }

            if (mesInfo != null) {
                drawMesInfo(g);
                return;
            }

            if (isConnect) {
                Tools_common.drawConnectingImage(g);
            }
        }

        /// <summary>
        /// Draws a parchment with one mesInfo element per line at 14-pixel steps, then an "OK" with
        /// the animated quill beside it.
        /// </summary>
        private void drawMesInfo(Graphics g) {
            ImageParchment.drawParchment(g, 36, 124, 7, 3);
            g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            for (int i = 0; i < mesInfo.Length; i++) {
                g.drawString(mesInfo[i], 48, 136 + (14 * i) + Font.getDefaultFont().getAscent());
            }

            g.drawString("OK", 114, 175 + Font.getDefaultFont().getAscent());
            cursorIcon.nextImage();
            cursorIcon.drawMoveImage(g, 90, 155 + Font.getDefaultFont().getAscent());
        }

        /// <summary>
        /// Draws the title bar, the labels and one value box per drawPosition row. Each box shows
        /// UNSETTING for a zero or null setting, and disabled rows use grey text.
        /// </summary>
        private void drawNormal(Graphics g) {
            Font font = Font.getDefaultFont();

            Tools_common.drawMenuBack();
            ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            g.drawString("ｵｰｸｼｮﾝ 検索条件設定", 63, 6 + font.getAscent());

            ImageParchment.drawParchment(g, 12, 40, 9, 11);

            g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            g.drawString("ｱｲﾃﾑ名",       60, 62  + font.getAscent());
            g.drawString("出品者名",     48, 83  + font.getAscent());
            g.drawString("ｶﾃｺﾞﾘｰ",       60, 104 + font.getAscent());
            g.drawString("ｻﾌﾞｶﾃｺﾞﾘｰ",    42, 125 + font.getAscent());
            // Category 1 labels the level row as equipment level; every other category labels it
            // as usage level.
            if (auctionSearchCondition.categoryId ==1) {
                g.drawString("装備ﾚﾍﾞﾙ", 28, 146 + font.getAscent());
            }
            else {
                g.drawString("使用ﾚﾍﾞﾙ", 28, 146 + font.getAscent());
            }
            g.drawString("装備可能職業", 24, 167 + font.getAscent());
            g.drawString("価格",         33, 188 + font.getAscent());
            g.drawString("ｿｰﾄﾀｲﾌﾟ",      54, 209 + font.getAscent());

            g.drawLine(147, 152, 152, 152);
            g.drawLine(137, 194, 142, 194);

            String text   = null;
            // The box background is repainted before each row's text colour is chosen.
            for (int i = 0; i < drawPosition.Length; i++) {
                g.setColor(Graphics.getColorOfRGB(48, 28, 7));
                g.fillRect(drawPosition[i][0], drawPosition[i][1], drawPosition[i][2], 14);

                if (i == SEARCH_NAME_ITEM) {
                    g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                    if (auctionSearchCondition.itemName == null) {
                        text = AuctionSearchCondition.UNSETTING;
                    } else {
                        text = auctionSearchCondition.itemName;
                    }
                }
                else if (i == SEARCH_NAME_EXHIBITOR) {
                    g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                    if (auctionSearchCondition.exhibitorName == null) {
                        text = AuctionSearchCondition.UNSETTING;
                    } else {
                        text = auctionSearchCondition.exhibitorName;
                    }
                }
                else if (i == SEARCH_CATEGORY) {
                    g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                    if (auctionSearchCondition.categoryId == 0) {
                        text = AuctionSearchCondition.UNSETTING;
                    } else {
                        text = MasterData.MASTER_ITEM_CATEGORIES[auctionSearchCondition.categoryId - 1].name;
                    }
                }
                else if (i == SEARCH_CATEGORY_SUB) {
                    // The subcategory row turns grey when no category is set. The level and job
                    // rows below follow the same enable rules as controlNormal.
                    if (auctionSearchCondition.categoryId == 0) {
                        g.setColor(Graphics.getColorOfRGB(180, 180, 180));
                    }
                    else {
                        g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                    }
                    if (auctionSearchCondition.subCategoryId == 0) {
                        text = AuctionSearchCondition.UNSETTING;
                    } else {
                        text = MasterData.MASTER_ITEM_CATEGORIES[auctionSearchCondition.categoryId - 1].subCategories[auctionSearchCondition.subCategoryId - 1].name;
                    }
                }
                else if (i == SEARCH_LV_MIN) {
                    // Min level is enabled for categories 1 and 2 only.
                    if (auctionSearchCondition.categoryId == 1 ||
                        auctionSearchCondition.categoryId == 2) {
                            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                    }
                    else {
                        g.setColor(Graphics.getColorOfRGB(180, 180, 180));
                    }
                    if (auctionSearchCondition.minLv == 0) {
                        text = AuctionSearchCondition.UNSETTING;
                    }
                    else {
                        text = "Lv" + auctionSearchCondition.minLv;
                    }
                }
                else if (i == SEARCH_LV_MAX) {
                    if (auctionSearchCondition.categoryId == 1 ||
                        auctionSearchCondition.categoryId == 2) {
                        g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                    }
                    else {
                        g.setColor(Graphics.getColorOfRGB(180, 180, 180));
                    }
                    if (auctionSearchCondition.maxLv == 0) {
                        text = AuctionSearchCondition.UNSETTING;
                    }
                    else {
                        text = "Lv" + auctionSearchCondition.maxLv;
                    }
                }
                else if (i == SEARCH_JOB) {
                    if (auctionSearchCondition.categoryId == 1) {
                        g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                    }
                    else {
                        g.setColor(Graphics.getColorOfRGB(180, 180, 180));
                    }
                    if (auctionSearchCondition.jobId == 0) {
                        text = AuctionSearchCondition.UNSETTING;
                    }
                    else {
                        text = MasterData.MASTER_JOBS[auctionSearchCondition.jobId - 1].name;
                    }
                }
                else if (i == SEARCH_PRICE_MIN) {
                    g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                    if (auctionSearchCondition.minPrice == 0) {
                        text = AuctionSearchCondition.UNSETTING;
                    }
                    else {
                        text = StringUtil.numFormat(auctionSearchCondition.minPrice) + "i";
                    }
                }
                else if (i == SEARCH_PRICE_MAX) {
                    g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                    if (auctionSearchCondition.maxPrice == 0) {
                        text = AuctionSearchCondition.UNSETTING;
                    }
                    else {
                        text = StringUtil.numFormat(auctionSearchCondition.maxPrice) + "i";
                    }
                }
                else if (i == SEARCH_SORT_TYPE) {
                    g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                    text = AuctionSearchCondition.SORT_TYPE[auctionSearchCondition.sortType];
                }
                else if (i == SEARCH_ENTER) {
                    g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                    text = "確定";
                }
                else {
                    text = null;
                }

                // Text is clipped to its box. It is centred when it is narrower than width - 2 and
                // otherwise left-aligned at x + 1. For example, 40-pixel text in a 110-wide box at
                // x 105 starts at 105 + 35 = 140.
                if (text != null) {
                    g.setClip(drawPosition[i][0], drawPosition[i][1], drawPosition[i][2], 14);
                    if (i == SEARCH_PRICE_MIN || i == SEARCH_PRICE_MAX) {
                        // Price text is measured and drawn with the number-string routines, not
                        // the font, so its width comes from getWidthDrawStringNumber.
                        if (drawPosition[i][2] - 2 > g.getWidthDrawStringNumber(text)) {
                            g.drawStringNumber(text, drawPosition[i][0] + ((drawPosition[i][2] - g.getWidthDrawStringNumber(text)) / 2), drawPosition[i][1] + 1 + font.getAscent());
                        } else {
                            g.drawStringNumber(text, drawPosition[i][0] + 1, drawPosition[i][1] + 1 + font.getAscent());
                        }
                    } else {
                        if (drawPosition[i][2] - 2 > font.getBBoxWidth(text)) {
                            g.drawString(text, drawPosition[i][0] + ((drawPosition[i][2] - font.getBBoxWidth(text)) / 2), drawPosition[i][1] + 1 + font.getAscent());
                        } else {
                            g.drawString(text, drawPosition[i][0] + 1, drawPosition[i][1] + 1 + font.getAscent());
                        }
                    }
                    g.clearClip();
                }
            }
            // In normal mode the quill sits 21 pixels left of and 12 above the selected row's box.
            if (isDrawCursor() && mode == MODE_NORMAL) {
                cursorIcon.nextImage();
                cursorIcon.drawMoveImage(g, drawPosition[searchCursor.point][0] - 21, drawPosition[searchCursor.point][1] - 12);
            }
        }

        /// <summary>
        /// Two-entry popup in the bottom-left corner. The highlight bar moves 14 pixels for each
        /// menuCursor step.
        /// </summary>
        private void drawMenu (Graphics g) {
            ImagePanel.drawPanel(g, 0, 284, 94, 36, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
            g.setColor(Graphics.getColorOfRGB(70, 70, 70));
            g.fillRect(4, 288 + 14 * menuCursor.point, 86, 14);
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            g.drawString("出品画面へ移動", 5, 289 + Font.getDefaultFont().getAscent());
            g.drawString("終了", 5, 303 + Font.getDefaultFont().getAscent());
        }

        /// <summary>
        /// Centres the arrow cursor on the row's box and passes half the width less 13 as the last
        /// argument; for a 110-wide row that is x + 55 and 42.
        /// </summary>
        private void drawSearchCursor(Graphics g, int search) {
            if (isDrawCursor()) {
                arrowCursor.next();
                arrowCursor.draw(g, drawPosition[search][0] + (drawPosition[search][2] / 2), drawPosition[search][1] + 3, (drawPosition[search][2] / 2) - 13);
            }
        }

        /// <summary>
        /// Popup for level entry. It shows the typed count right-aligned at x 156, and below the
        /// line the level cap used by the clamp in controlSearchCount.
        /// </summary>
        private void drawSearchLv(Graphics g) {
            ImagePanel.drawPanel(g, 80, 134, 80, 52, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            if (mode == MODE_SEARCH_LV_MAX) {
                if (auctionSearchCondition.categoryId == 1) {
                    g.drawString("最高装備ﾚﾍﾞﾙ", 84, 138 + Font.getDefaultFont().getAscent());
                }
                else {
                    g.drawString("最高使用ﾚﾍﾞﾙ", 84, 138 + Font.getDefaultFont().getAscent());
                }
            }
            else if (mode == MODE_SEARCH_LV_MIN) {
                if (auctionSearchCondition.categoryId == 1) {
                    g.drawString("最低装備ﾚﾍﾞﾙ", 84, 138 + Font.getDefaultFont().getAscent());
                }
                else {
                    g.drawString("最低使用ﾚﾍﾞﾙ", 84, 138 + Font.getDefaultFont().getAscent());
                }
            }
            g.drawString("最大", 84, 170 + Font.getDefaultFont().getAscent());

            String str = "Lv" + StringUtil.numFormat(count);
            g.drawString(str, 156 - Font.getDefaultFont().getBBoxWidth(str), 155 + Font.getDefaultFont().getAscent());

            g.drawLine(84, 168, 155, 168);

            str = "Lv" + StringUtil.numFormat(ImmediateEffectConfig.levelCap);
            g.drawString(str, 156 - Font.getDefaultFont().getBBoxWidth(str), 170 + Font.getDefaultFont().getAscent());
        }

        /// <summary>
        /// Price version of the entry popup. It shows count and maxPrice right-aligned at x 168
        /// using the number-string drawing routines.
        /// </summary>
        private void drawSearchPrice(Graphics g) {
            ImagePanel.drawPanel(g, 68, 134, 104, 52, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            if (mode == MODE_SEARCH_PRICE_MAX) {
                g.drawString("最高価格", 96, 138 + Font.getDefaultFont().getAscent());
            }
            else if (mode == MODE_SEARCH_PRICE_MIN) {
                g.drawString("最低価格", 96, 138 + Font.getDefaultFont().getAscent());
            }
            g.drawString("最大", 72, 170 + Font.getDefaultFont().getAscent());

            string str = StringUtil.numFormat(count) + "i";
            g.drawStringNumber(str, 168 - g.getWidthDrawStringNumber(str), 155 + Font.getDefaultFont().getAscent());

            g.drawLine(72, 168, 167, 168);

            str = StringUtil.numFormat(maxPrice) + "i";
            g.drawStringNumber(str, 168 - g.getWidthDrawStringNumber(str), 170 + Font.getDefaultFont().getAscent());
        }

        /// <summary>
        /// Soft labels exist only in normal and menu modes; every editing mode clears both of them.
        /// </summary>
        public override void setSoftLabel(Canvas canvas) {
            if (mode == MODE_NORMAL) {
                canvas.setSoftLabel(1, "ﾒﾆｭｰ開");
                canvas.setSoftLabel(2, "ﾘｾｯﾄ");
            }
            else if (mode == MODE_MENU) {
                canvas.setSoftLabel(1, "ﾒﾆｭｰ閉");
                canvas.setSoftLabel(2, null);
            }
            else {
                canvas.setSoftLabel(1, null);
                canvas.setSoftLabel(2, null);
            }
        }

        /// <summary>
        /// Only event type 3 is handled. The field to update is chosen by searchCursor.point, so
        /// this relies on the cursor still being on the name row that opened the IME.
        /// </summary>
        public void IMEEvent(int type, string text) {
            if (type == 3) {
                // Item names lose emoji and are converted from zenkaku to hankaku before the
                // 8-character limit is checked. An over-long name keeps the old value and shows a
                // message, and empty input clears the field to null.
                if (searchCursor.point == SEARCH_NAME_ITEM) {
                    text = Tools_common.deleteEmoji(text);
                    text = Tools_common.convertZenkakuToHankaku(text);

                    if (text.Length > 0) {
                        if (text.Length <= 8) {
                            auctionSearchCondition.itemName = text;
                        } else {
                            mesInfo = INFO_OVER_NAME_ITEM;
                        }
                    }
                    else {
                        auctionSearchCondition.itemName = null;
                    }
                }
                else if (searchCursor.point == SEARCH_NAME_EXHIBITOR) {
                    // Exhibitor names get only emoji removal, with a 6-character limit. Empty
                    // input clears the field, so it shows as unset.
                    text = Tools_common.deleteEmoji(text);
                    if (text.Length > 0) {
                        if (text.Length <= 6) {
                            auctionSearchCondition.exhibitorName = text;
                        } else {
                            mesInfo = INFO_OVER_NAME_EXHIBITOR;
                        }
                    }
                    else {
                        auctionSearchCondition.exhibitorName = null;
                    }
                }
            }
        }
    }
}
