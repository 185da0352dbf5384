/*
 * Lists the sellable items in the player's item bag and lets the player choose how many of each to
 * sell. Chosen quantities live in menuStacks, which runs parallel to menus, and every change
 * recalculates the total in value. After the player confirms, the items are discarded from the bag
 * locally and a PlayerItemSell request is queued; until that request completes, input is blocked
 * and a connecting indicator is drawn. Raising an item's quantity from zero opens a nested confirm
 * dialog for precious items, and the requested quantity waits in mAfterChangeStacks until that
 * dialog answers yes. create must run before control or draw, because it builds menus, menuCursor
 * and info.
 */
namespace com.garnorex.ellicia.ui.dialog.field {

    using com.garnorex.ellicia.character.model;
    using com.garnorex.ellicia.data.field;
    using com.garnorex.ellicia.framework.scene;
    using com.garnorex.ellicia.item;
    using com.garnorex.ellicia.master.item;
    using com.garnorex.ellicia.media;
    using com.garnorex.ellicia.network.protocol.@set.player;
    using com.garnorex.ellicia.ui.image;
    using com.garnorex.ellicia.util;
    using com.tordetra.ui;

    // ﾌｨｰﾙﾄﾞｼｮｯﾌﾟ用ｱｲﾃﾑ売却ﾀﾞｲｱﾛｸﾞ
    public class FieldShopSellDialog : DialogBoxJob {

        /// <summary>
        /// controlMesInfo and drawMesInfo compare against this array by reference to tell the
        /// confirm prompt from the money-over notice, so mesInfo must be set to this exact
        /// instance.
        /// </summary>
        private static string[] MES_CHECK_OK = new string[]{ "売却しますか？" };

        private static string[] MES_MONEY_OVER = new string[]{ "所持上限の20億ｲﾃﾞｱを", "超える為売却出来ません。" };

        private FieldScene fieldScene = null;

        /// <summary>
        /// Number of rows shown at once; drawNormal spaces the rows 15 px apart starting at y 67.
        /// </summary>
        private int viewMenuNum = 10;

        private QuillPen cursorIcon = null;

        private Image imgCountCursor = null;

        /// <summary>
        /// Sellable bag items, in bag order; menuCursor.point indexes both this array and
        /// menuStacks.
        /// </summary>
        private Item[] menus = null;

        /// <summary>
        /// Quantity chosen for sale per row, kept between 0 and that item's stack by the key
        /// handlers.
        /// </summary>
        private int[] menuStacks = null;

        private MenuCursor menuCursor = null;

        /// <summary>
        /// Total sale price of the chosen quantities, held as a long so that price times count does
        /// not wrap as an int; setValue rebuilds it after every change.
        /// </summary>
        private long value = 0;

        private Info info = null;

        /// <summary>
        /// A non-null value means a message box is open and takes all input; isMesInfo is the
        /// confirm box's selection, with true for the left option and false for the right.
        /// </summary>
        private string[] mesInfo = null;

        private bool isMesInfo = false;

        /// <summary>
        /// Non-null while a sale request is pending; control waits until its isSet turns false.
        /// </summary>
        private PlayerItemSell playerItemSell = null;

        private PresiousItemSellConfirmDialog presiousItemSellConfirmDialog;

        /// <summary>
        /// Quantity requested while the precious-item confirmation is open; it is applied only by
        /// changeStacksAfterConfirmDialog.
        /// </summary>
        private int mAfterChangeStacks;

        public FieldShopSellDialog(FieldScene fs) {
            isFullScreen = true;
            this.fieldScene = fs;
        }

        /// <summary>
        /// menuCursor must exist before setMenu, which writes its menuListNum and point.
        /// </summary>
        public void create() {
            this.menuCursor = new MenuCursor();
            this.menuCursor.viewNum = viewMenuNum;
            setMenu();

            info = new Info();
            info.create();
        }

        public override void createImage() {
            this.cursorIcon = new QuillPen();
            cursorIcon.create();

            this.imgCountCursor = ImageManager.createCountCursor(Graphics.getColorOfRGB(0,0,0));

            // The flag is cleared here and set again in disposeImage, so it is true only while the
            // images are absent.
            isCreateImage = false;
        }

        public override void dispose()
        {
            info.dispose();
            info = null;
        }

        public override void disposeImage()
        {
            this.cursorIcon.dispose();
            this.cursorIcon = null;

            this.imgCountCursor.dispose();
            this.imgCountCursor = null;

            Tools_common.SystemGCCollect();
            isCreateImage = true;
        }

        /// <summary>
        /// While the info panel or a message box is open, both labels are blank. Otherwise label 2
        /// names what the toggle key 22 would do: Max when the current row is below its stack, Min
        /// when it is already full.
        /// </summary>
        public override void setSoftLabel(Canvas canvas)
        {
            if (info.isDraw) {
                canvas.setSoftLabel(1, null);
                canvas.setSoftLabel(2, null);
                return;
            }
            if (this.mesInfo != null) {
                canvas.setSoftLabel(1, null);
                canvas.setSoftLabel(2, null);
                return;
            }
            canvas.setSoftLabel(1, "閉じる");
            if (this.menus.Length != 0) {
                if (this.menuStacks[this.menuCursor.point] < this.menus[this.menuCursor.point].stack) {
                    SmartphoneUIFlag.show(40);
                    canvas.setSoftLabel(2, "Max");
                    return;
                }
                SmartphoneUIFlag.show(41);
                canvas.setSoftLabel(2, "Min");
                return;
            }
            canvas.setSoftLabel(2, null);
        }

        /// <summary>
        /// An item is listed only if its master allows selling, it is not locked, and the PC
        /// model's isItem returns false for it.
        /// </summary>
        private bool isCheckSell(Item item) {
            if (!item.getMaster().isUseFlag(MasterItem.USE_SELL)) {
                return false;
            }
            if (item.isLock) {
                return false;
            }
            if (((PCModel) fieldScene.pc.model).isItem(item)) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Walks the bag's linked list twice: first to count eligible items and size both arrays,
        /// then to fill them. For example, a bag of 5 items with 3 sellable gives arrays of length
        /// 3. Every quantity, the cursor and the total are reset.
        /// </summary>
        private void setMenu() {
            int num = 0;
            Item item = FieldData.PLAYER_ITEMBAG.playerItem;
            while (item != null) {
                if (isCheckSell(item)) {
                    num++;
                }
                item = item.next;
            }
            this.menus = new Item[num];
            this.menuStacks = new int[num];
            num = 0;
            item = FieldData.PLAYER_ITEMBAG.playerItem;
            while (item != null) {
                if (isCheckSell(item)) {
                    this.menus[num] = item;
                    this.menuStacks[num] = 0;
                    num++;
                }
                item = item.next;
            }
            this.menuCursor.menuListNum = num;
            this.menuCursor.point = 0;
            this.value = 0;
        }

        /// <summary>
        /// The long cast comes before the multiply. For example, a price of 1,500 with 3 chosen
        /// adds 4,500.
        /// </summary>
        private void setValue() {
            this.value = 0;
            for (int i = 0; i < this.menuStacks.Length; i++) {
                if (0 < this.menuStacks[i]) {
                    this.value += menus[i].getMaster().sellPrice * (long) this.menuStacks[i];
                }
            }
        }

        private bool isSell() {
            for (int i = 0; i < this.menuStacks.Length; i++) {
                if (0 < this.menuStacks[i]) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same count-then-fill pattern to build parallel id and count arrays holding only
        /// rows with a quantity above 0. Each item is discarded from the bag before the request is
        /// queued, without waiting for a server reply.
        /// </summary>
        private void sell() {
            int num = 0;
            int length;
            int length2;
            for (length = 0; length < menuStacks.Length; length++) {
                if (menuStacks[length] > 0) {
                    num++;
                }
            }
            string[] id = new string[num];
            int[] count = new int[num];
            num = 0;
            for (length2 = 0; length2 < menuStacks.Length; length2++) {
                if (menuStacks[length2] > 0) {
                    id[num] = menus[length2].id;
                    count[num] = menuStacks[length2];
                    FieldData.PLAYER_ITEMBAG.discard2(menus[length2], menuStacks[length2]);
                    num++;
                }
            }
            this.playerItemSell = new PlayerItemSell(id, count);
            // Setting playerItemSell makes control wait for completion and makes drawConnect show
            // the indicator.
            NetworkThread.gameServerTCPConnector.add(this.playerItemSell);
        }

        public override void control() {
            // The first frame after isKeyFlg is cleared only sets the flag and handles no input.
            if (!isKeyFlg) {
                isKeyFlg = true;
                return;
            }
            SmartphoneUIFlag.show(32);
            SmartphoneUIFlag.show(1);
            // The branches act as a priority order, and only one input mode runs per frame.
            if (this.presiousItemSellConfirmDialog != null) {
                this.presiousItemSellConfirmDialog.control();
                if (!presiousItemSellConfirmDialog.isActive) {
                    this.presiousItemSellConfirmDialog = null;
                }
            } else if (this.playerItemSell != null) {
                // Once the request is no longer set, the list is rebuilt from the bag, which
                // already lacks the sold quantities. This also clears every chosen quantity.
                if (!this.playerItemSell.isSet) {
                    setMenu();
                    this.playerItemSell = null;
                    Tools_common.SystemGCCollect();
                }
                // This early return also skips cursorIcon.nextImage, so the cursor animation
                // pauses while the sale is pending.
                return;
            } else if (mesInfo != null) {
                controlMesInfo();
            } else if (!info.isDraw) {
                controlNormal();
            } else if (Key.isKeyPush(32) || Key.isKeyPush(10)) {
                this.info.isDraw = false;
            } else {
                info.control();
            }
            this.cursorIcon.nextImage();
        }

        private void controlNormal() {
            // With an empty list, only keys 32 and 21 are handled, and both close the dialog.
            if (this.menus.Length != 0) {
                if (Key.isKeyPush(20)) {
                    // Key 20 does nothing when no quantity is chosen. Otherwise it shows the
                    // money-over notice if checkOverMax rejects value, or the confirm prompt with
                    // the right option preselected.
                    if (isSell()) {
                        if (FieldData.PLAYER_MONEY.checkOverMax(value)) {
                            this.mesInfo = MES_MONEY_OVER;
                        } else {
                            this.mesInfo = MES_CHECK_OK;
                            this.isMesInfo = false;
                        }
                    }
                } else if (Key.isKeyPush(32)) {
                    this.isActive = false;
                } else if (Key.isKeyPush(21)) {
                    this.isActive = false;
                } else if (Key.isKeyPush(22)) {
                    int toggledStacks;
                    // Toggles between the full stack and 0. For example, with a stack of 8, a
                    // choice of 3 becomes 8 and a choice of 8 becomes 0. It goes through
                    // checkStacks so the precious check applies.
                    if (this.menuStacks[this.menuCursor.point] < this.menus[this.menuCursor.point].stack) {
                        toggledStacks = this.menus[this.menuCursor.point].stack;
                    } else {
                        toggledStacks = 0;
                    }
                    checkStacks(toggledStacks);
                } else {
                    int afterChangeStacks;
                    if (Key.isKeyPush(10)) {
                        this.info.setItem(this.menus[this.menuCursor.point]);
                        this.info.isDraw = true;
                    } else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17)) {
                        this.menuCursor.upLoop();
                        this.cursorIcon.change();
                    } else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19)) {
                        this.menuCursor.downLoop();
                        this.cursorIcon.change();
                    } else if (Key.isKeyLongDown(16, 15, 2)) {
                        int[] iArr = this.menuStacks;
                        int i = this.menuCursor.point;
                        iArr[i] = iArr[i] - 10;
                        if (0 > this.menuStacks[this.menuCursor.point]) {
                            this.menuStacks[this.menuCursor.point] = 0;
                        }
                        setValue();
                    } else if (Key.isKeyPush(16)) {
                        int[] iArr2 = this.menuStacks;
                        int i2 = this.menuCursor.point;
                        iArr2[i2] = iArr2[i2] - 1;
                        if (0 > this.menuStacks[this.menuCursor.point]) {
                            this.menuStacks[this.menuCursor.point] = 0;
                        }
                        setValue();
                    } else if (Key.isKeyLongDown(18, 15, 2)) {
                        // Steps up by 10 and clamps to the stack; for example, 5 with a stack of
                        // 12 becomes 15, then 12.
                        afterChangeStacks = this.menuStacks[this.menuCursor.point] + 10;
                        if (afterChangeStacks > this.menus[this.menuCursor.point].stack) {
                            afterChangeStacks = this.menus[this.menuCursor.point].stack;
                        }
                        checkStacks(afterChangeStacks);
                    } else if (Key.isKeyPush(18)) {
                        afterChangeStacks = this.menuStacks[this.menuCursor.point] + 1;
                        if (afterChangeStacks > this.menus[this.menuCursor.point].stack) {
                            afterChangeStacks = this.menus[this.menuCursor.point].stack;
                        }
                        checkStacks(afterChangeStacks);
                    }
                }
                // Runs after every key path so that viewPoint follows the moved cursor.
                this.menuCursor.checkView();
            } else if (Key.isKeyPush(32)) {
                this.isActive = false;
            } else if (Key.isKeyPush(21)) {
                this.isActive = false;
            }
        }

        /// <summary>
        /// If the precious prompt opened, menuStacks stays as it is and setValue leaves the total
        /// unchanged until the prompt answers yes.
        /// </summary>
        private void checkStacks(int afterChangeStacks) {
            if (checkPreciousItemSellDialog()) {
                this.mAfterChangeStacks = afterChangeStacks;
            } else {
                this.menuStacks[this.menuCursor.point] = afterChangeStacks;
            }
            setValue();
        }

        /// <summary>
        /// Applies the deferred quantity to the cursor row. That row cannot change while the
        /// confirm dialog is open, because control routes all input to that dialog.
        /// </summary>
        public void changeStacksAfterConfirmDialog() {
            this.menuStacks[this.menuCursor.point] = this.mAfterChangeStacks;
            setValue();
        }

        /// <summary>
        /// Prompts only when the row's current quantity is 0, and only if isPrecious returns a name
        /// rather than null. Further increases skip the prompt, but toggling back to 0 and up again
        /// prompts again.
        /// </summary>
        private bool checkPreciousItemSellDialog() {
            bool isAddDialog = false;
            if (this.menuStacks[this.menuCursor.point] == 0) {
                Item item = this.menus[this.menuCursor.point];
                string isPreciousName = item.isPrecious();
                if (isPreciousName != null) {
                    this.presiousItemSellConfirmDialog = new PresiousItemSellConfirmDialog(this);
                    this.presiousItemSellConfirmDialog.create("そのアイテムは" + isPreciousName + "です。\n本当に売却しますか？");
                    this.presiousItemSellConfirmDialog.createImage();
                    isAddDialog = true;
                }
            }
            return isAddDialog;
        }

        private void controlMesInfo() {
            // Key 20 closes the box, and it sells only when the box is the confirm prompt with the
            // left option selected. Key 32 closes without selling, and keys 16 and 18 move the
            // selection.
            if (Key.isKeyPush(20)) {
                if (MES_CHECK_OK == this.mesInfo && this.isMesInfo) {
                    sell();
                }
                this.mesInfo = null;
            } else if (Key.isKeyPush(32)) {
                this.mesInfo = null;
            } else if (Key.isKeyPush(16)) {
                this.isMesInfo = true;
            } else if (Key.isKeyPush(18)) {
                this.isMesInfo = false;
            }
        }

        /// <summary>
        /// Later calls paint over earlier ones: the list, the comment, the info panel, the message
        /// box, the precious dialog, then the connecting indicator.
        /// </summary>
        public override void draw(Graphics g) {
            Tools_common.drawMenuBack();
            ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            g.drawString("売却", 108, 6 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            drawNormal(g);
            drawComment(g);
            drawInfo(g);
            drawMesInfo(g);
            if (this.presiousItemSellConfirmDialog != null) {
                this.presiousItemSellConfirmDialog.draw(g);
            }
            drawConnect(g);
        }

        private void drawNormal(Graphics g) {
            ImageParchment.drawParchment(g, 12, 40, 9, 9);
            g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            g.drawString("ｱｲﾃﾑ名", 48, 52 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("売却額", 120, 52 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("個", 175, 52 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("所持", 194, 52 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            // Draws up to viewNum rows starting at viewPoint and stops at the end of the list. A
            // row's name is tinted once its quantity is at least 1 and is clipped to its 86 px
            // cell.
            for (int i = 0; i < this.menuCursor.viewNum; i++) {
                if (this.menuCursor.menuListNum <= this.menuCursor.viewPoint + i) {
                    break;
                }
                g.setColor(Graphics.getColorOfRGB(48, 28, 7));
                g.fillRect(23, (i * 15) + 67, 86, 14);
                g.fillRect(110, (i * 15) + 67, 56, 14);
                g.fillRect(171, (i * 15) + 67, 20, 14);
                g.fillRect(196, (i * 15) + 67, 20, 14);
                g.setClip(23, (i * 15) + 67, 86, 14);
                g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                if (this.menuStacks[this.menuCursor.viewPoint + i] >= 1) {
                    g.setColor(Graphics.getColorOfRGB(255, 120, 80));
                }
                g.drawStringMaxWidth(this.menus[this.menuCursor.viewPoint + i].getName(), 24, (i * 15) + 68 + com.tordetra.ui.Font.getDefaultFont().getAscent(), 86);
                g.clearClip();
                string str = StringUtil.numFormat(menus[menuCursor.viewPoint + i].getMaster().sellPrice);
                // Numbers are right-aligned by subtracting their drawn width from the column's
                // right edge: 165 for price, 190 for chosen quantity and 215 for stack.
                g.drawStringNumber(str, 165 - g.getWidthDrawStringNumber(str), (i * 15) + 68 + com.tordetra.ui.Font.getDefaultFont().getAscent());
                str = this.menuStacks[this.menuCursor.viewPoint + i] + "";
                g.drawStringNumber(str, 190 - g.getWidthDrawStringNumber(str), (i * 15) + 68 + com.tordetra.ui.Font.getDefaultFont().getAscent());
                str = this.menus[this.menuCursor.viewPoint + i].stack + "";
                g.drawStringNumber(str, 215 - g.getWidthDrawStringNumber(str), (i * 15) + 68 + com.tordetra.ui.Font.getDefaultFont().getAscent());
                // The count arrows and pen cursor are drawn only on the cursor row, and only when
                // neither the info panel nor a message box is open.
                if (!(info.isDraw || mesInfo != null || this.menuCursor.viewPoint + i != this.menuCursor.point)) {
                    g.setFlipMode(4);
                    g.drawImage(this.imgCountCursor, 167, (i * 15) + 72);
                    g.setFlipMode(5);
                    g.drawImage(this.imgCountCursor, 192, (i * 15) + 72);
                    g.setFlipMode(0);
                    this.cursorIcon.drawMoveImage(g, 1, (i * 15) + 59);
                }
            }
            if (this.menuCursor.isViewOver()) {
                ScrollBar.draw(g, 217, 67, 149, this.menuCursor.viewPoint, this.menuCursor.viewNum, this.menuCursor.menuListNum);
            }
            g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            g.drawLine(22, 218, 218, 218);
            string str2 = StringUtil.numFormat(FieldData.PLAYER_MONEY.money) + "i";
            string str3 = StringUtil.numFormat(this.value) + "i";
            // w is the width of the wider of the money and total strings, so both labels end at
            // the same x. For example, money of 1,000 against a total of 50 uses the money
            // string's width, and equal amounts use the total's width.
            int w = FieldData.PLAYER_MONEY.money > this.value ? com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(str2) : com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(str3);
            g.drawStringRight("合計 ", 220 - w, 221 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawStringRight(str3, 220, 221 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawStringRight("所持金 ", 220 - w, 235 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawStringRight(str2, 220, 235 + com.tordetra.ui.Font.getDefaultFont().getAscent());
        }

        private void drawComment(Graphics g) {
            ImagePanel.drawPanel(g, 0, 272, 240, 48, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
            string str = null;
            if (this.menus.Length != 0) {
                str = this.menus[this.menuCursor.point].getMaster().getComment();
            }
            if (str != null) {
                int p = 0;
                int lf = 0;
                // Draws at most 3 lines. getLineBreak returns where a line of width 240 minus two
                // font heights ends, and the loop stops when that index does not advance.
                for (int i = 0; i < 3; i++) {
                    lf = com.tordetra.ui.Font.getDefaultFont().getLineBreak(str, p, str.Length - p, 240 - (com.tordetra.ui.Font.getDefaultFont().getHeight() * 2));
                    if (p == lf) {
                        break;
                    }
                    g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                    g.drawString(ExMethod.substring(str, p, lf), 12, ((i * 14) + 277) + com.tordetra.ui.Font.getDefaultFont().getAscent());
                    p = lf;
                }
            }
        }

        private void drawInfo(Graphics g) {
            if (this.menus.Length != 0) {
                g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            }
            // The item info panel is drawn only while its isDraw is set.
            if (info.isDraw) {
                info.draw(g);
            }
        }

        private void drawMesInfo(Graphics g) {
            if (this.mesInfo != null) {
                ImageParchment.drawParchment(g, 36, 124, 7, 3);
                g.setColor(Graphics.getColorOfRGB(0, 0, 0));
                int w = 0;
                // Finds the widest line so that every line starts at the same x, centring the
                // block on x 120.
                for (int i = 0; i < this.mesInfo.Length; i++) {
                    if (i == 0) {
                        w = com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(this.mesInfo[i]);
                    } else if (w < com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(this.mesInfo[i])) {
                        w = com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(this.mesInfo[i]);
                    }
                }
                for (int i2 = 0; i2 < this.mesInfo.Length; i2++) {
                    g.drawString(this.mesInfo[i2], 120 - (w / 2), ((i2 * 14) + 136) + com.tordetra.ui.Font.getDefaultFont().getAscent());
                }
                // The confirm prompt shows two options with the pen at x 48 or 108 according to
                // isMesInfo; any other message shows a single OK.
                if (MES_CHECK_OK == this.mesInfo) {
                    g.drawString("はい", 72, 175 + com.tordetra.ui.Font.getDefaultFont().getAscent());
                    g.drawString("いいえ", 132, 175 + com.tordetra.ui.Font.getDefaultFont().getAscent());
                    if (this.isMesInfo) {
                        this.cursorIcon.drawMoveImage(g, 48, 165);
                    } else {
                        this.cursorIcon.drawMoveImage(g, 108, 165);
                    }
                    
                } else {
                    g.drawString("OK", 114, 175 + com.tordetra.ui.Font.getDefaultFont().getAscent());
                    this.cursorIcon.drawMoveImage(g, 90, 165);
                }
            }
        }

        private void drawConnect(Graphics g) {
            if (this.playerItemSell != null) {
                Tools_common.drawConnectingImage(g);
            }
        }
    }

    /// <summary>
    /// Nested yes/no prompt for precious items. Yes commits the owner's deferred quantity and then
    /// closes; no only closes, leaving the quantity as it was. The owner drops its reference once
    /// isActive turns false.
    /// </summary>
    class PresiousItemSellConfirmDialog : DialogYesNoCancel {
        private FieldShopSellDialog mSellDialog;

        public PresiousItemSellConfirmDialog(FieldShopSellDialog sellDialog) {
            this.mSellDialog = sellDialog;
        }

        public void create(string str) {
            base.create(str);
        }

        public override void yes() {
            this.mSellDialog.changeStacksAfterConfirmDialog();
            this.isActive = false;

        }

        public override void no() {
            this.isActive = false;
        }
    }
}
