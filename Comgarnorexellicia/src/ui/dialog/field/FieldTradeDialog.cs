/*
 * Runs one trade window between the player and a partner. create seeds two empty boxes and applies
 * the boxes already received. After that, control drains each frame the boxes the server pushed
 * into FieldTradeBox.tradeBoxData through setBox, then hands key input to the normal, item or
 * money handler chosen by mode. The handlers only send requests; the shown boxes change only when
 * new boxes are pushed. draw renders both boxes plus the panel of the current mode. createImage
 * must run before control or draw, because both use cursorIcon.
 */
namespace com.garnorex.ellicia.ui.dialog.field {

    using com.garnorex.ellicia.character.model;
    using com.garnorex.ellicia.config;
    using com.garnorex.ellicia.data.field;
    using com.garnorex.ellicia.framework.scene;
    using com.garnorex.ellicia.item;
    using com.garnorex.ellicia.master.item;
    using com.garnorex.ellicia.network.protocol.push.@field;
    using com.garnorex.ellicia.network.protocol.@set.trade;
    using com.garnorex.ellicia.trade;
    using com.garnorex.ellicia.ui.image;
    using com.garnorex.ellicia.util;
    using com.tordetra.ui;

    // ﾌｨｰﾙﾄﾞﾄﾚｰﾄﾞﾀﾞｲｱﾛｸﾞ
    /// <summary>
    /// The trade window, opened by PeriodicConnect when the trade box arrives after a trade was
    /// accepted. It shows the two boxes that FieldTradeBox pushes (items and money of each side),
    /// lets the player put bag items and money in his box (TradeBoxItemSet, TradeBoxMoneySet),
    /// confirm twice (TradeFixFirstSet once both boxes are set, then TradeFixSecondSet) or cancel
    /// (TradeCancelSet). A box that arrives marked isEnd closes the window.
    /// </summary>
    public class FieldTradeDialog : DialogBoxJob {

        /// <summary>
        /// True while a trade window is open, so PeriodicConnect opens no second one.
        /// </summary>
        public static bool isTrade = false;

        /// <summary>
        /// Selects which input panel control and draw use. controlNormal switches to ITEM or MONEY,
        /// and those modes return to NORMAL on cancel or confirm.
        /// </summary>
        private const int MODE_NORMAL = 0;
        private const int MODE_ITEM = 1;
        private const int MODE_MONEY = 2;

        /// <summary>
        /// These are indices into MENU_NAMES and values of menuCursor.point, so their order must
        /// match the names.
        /// </summary>
        private const int MENU_ITEM = 0;
        private const int MENU_MONEY = 1;
        private const int MENU_FIX = 2;
        private const int MENU_CANCEL = 3;

        private static string[] MENU_NAMES = new string[]{ "ｱｲﾃﾑを置く", "ｲﾃﾞｱを置く", "確定", "ｷｬﾝｾﾙ" };

        /// <summary>
        /// Width of the money field: moneyDigit runs from 0 to 8, and drawMoney pads the amount to
        /// nine characters.
        /// </summary>
        private const int MONEY_DIGITS = 9;

        private FieldScene fieldScene = null;

        /// <summary>
        /// Rows of the item list shown at once. The panel height and the item cursor window both
        /// use it.
        /// </summary>
        private int viewMenuNum = 8;

        private QuillPen cursorIcon = null;

        private int mode = MODE_NORMAL;

        private MenuCursor menuCursor = null;

        private MenuCursor itemMenuCursor = null;

        /// <summary>
        /// Bag items that pass isCheckTrade, rebuilt each time item mode opens.
        /// </summary>
        private Item[] itemMenus = null;

        /// <summary>
        /// The player's box and the partner's box, as last pushed by the server.
        /// </summary>
        private TradeBoxData myBox = null;

        private TradeBoxData otherBox = null;

        /// <summary>
        /// Each is set once its confirmation is sent, and nothing in this class clears them. They
        /// gate the item and money entries and the second confirmation.
        /// </summary>
        private bool isFixFirstSent = false;

        private bool isFixSecondSent = false;

        /// <summary>
        /// The amount being edited in money mode. It starts from the money already in the player's
        /// box.
        /// </summary>
        private int inputMoney = 0;

        /// <summary>
        /// The digit position being edited, with 0 for the ones place. Each up or down step changes
        /// the amount by pow10 of it.
        /// </summary>
        private int moneyDigit = 0;

        public FieldTradeDialog(FieldScene fs) {
            isFullScreen = true;
            this.fieldScene = fs;
        }

        /// <summary>
        /// Must run before control or draw, which read both boxes and the cursors. The empty boxes
        /// give drawBox something to read before a box for that side arrives.
        /// </summary>
        public void create(TradeBoxData data) {
            isTrade = true;
            this.menuCursor = new MenuCursor();
            this.menuCursor.viewNum = MENU_NAMES.Length;
            this.menuCursor.menuListNum = MENU_NAMES.Length;
            this.menuCursor.point = 0;
            this.itemMenuCursor = new MenuCursor();
            this.itemMenuCursor.viewNum = viewMenuNum;
            this.myBox = new TradeBoxData();
            this.myBox.name = fieldScene.pc.name;
            this.myBox.items = new Item[0];
            this.otherBox = new TradeBoxData();
            this.otherBox.items = new Item[0];
            setBox(data);
            // PeriodicConnect.merge hands over the first box of the push that opens the window; the others come with it.
            TradeBoxData[] datas = FieldTradeBox.tradeBoxData;
            // The pending array is read but not cleared here. The first control call applies it
            // again and then clears it.
            for (int i = 0; datas != null && i < datas.Length; i++) {
                setBox(datas[i]);
            }
        }

        /// <summary>
        /// A box named after the player is his own; any other is the partner's. A box that ends a trade both confirmed
        /// twice has moved goods the bag and money cannot take off by themselves, so both are read again.
        /// </summary>
        private void setBox(TradeBoxData data) {
            // A box with a null name always counts as the partner's.
            if (data.name != null && data.name.Equals(fieldScene.pc.name)) {
                this.myBox = data;
            } else {
                this.otherBox = data;
            }
            if (data.isEnd) {
                if (this.isActive && this.isFixSecondSent) {
                    FieldData.requestAllItemDataAndMoney();
                }
                this.isActive = false;
            }
        }

        /// <summary>
        /// isCreateImage false records that the images exist. disposeImage sets it back to true.
        /// </summary>
        public override void createImage() {
            this.cursorIcon = new QuillPen();
            cursorIcon.create();
            isCreateImage = false;
        }

        public override void dispose() {
            // Clearing isTrade lets PeriodicConnect open a new trade window.
            isTrade = false;
            this.itemMenus = null;
            this.myBox = null;
            this.otherBox = null;
        }

        public override void disposeImage() {
            this.cursorIcon.dispose();
            this.cursorIcon = null;
            Tools_common.SystemGCCollect();
            isCreateImage = true;
        }

        /// <summary>
        /// Only items the master allows to trade, not locked and not worn can be put in the box.
        /// </summary>
        private bool isCheckTrade(Item item) {
            // The checks run in order: master flag, lock, then whether the player model holds the
            // item. The first check that fails rejects the item.
            if (!item.getMaster().isUseFlag(MasterItem.USE_TRADE)) {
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

        private void setItemMenu() {
            // Two passes over the bag's linked list, one to count and one to fill, make the array
            // exactly as long as the tradable items. Five bag items with two locked give three
            // entries.
            int num = 0;
            Item item = FieldData.PLAYER_ITEMBAG.playerItem;
            while (item != null) {
                if (isCheckTrade(item)) {
                    num++;
                }
                item = item.next;
            }
            this.itemMenus = new Item[num];
            num = 0;
            item = FieldData.PLAYER_ITEMBAG.playerItem;
            while (item != null) {
                if (isCheckTrade(item)) {
                    this.itemMenus[num] = item;
                    num++;
                }
                item = item.next;
            }
            // The cursor returns to the top of the list each time item mode opens.
            this.itemMenuCursor.menuListNum = num;
            this.itemMenuCursor.point = 0;
            this.itemMenuCursor.viewPoint = 0;
        }

        /// <summary>
        /// The first call after opening only sets isKeyFlg, so the key that accepted the trade is
        /// not taken as input here.
        /// </summary>
        public override void control() {
            // Boxes are applied before the isActive check, so an end box is still handled. The
            // shared array is cleared, so each push is applied here only once.
            if (FieldTradeBox.tradeBoxData != null) {
                TradeBoxData[] datas = FieldTradeBox.tradeBoxData;
                FieldTradeBox.tradeBoxData = null;
                for (int i = 0; i < datas.Length; i++) {
                    setBox(datas[i]);
                }
            }
            if (!this.isActive) {
                return;
            }
            if (!isKeyFlg) {
                isKeyFlg = true;
                return;
            }
            SmartphoneUIFlag.show(1);
            if (MODE_ITEM == mode) {
                controlItem();
            } else if (MODE_MONEY == mode) {
                controlMoney();
            } else {
                controlNormal();
            }
            // The cursor image advances on every active frame after the first, in every mode.
            this.cursorIcon.nextImage();
        }

        private void controlNormal() {
            // The item and money entries do nothing once the first confirmation has been sent.
            if (Key.isKeyPush(20)) {
                switch (this.menuCursor.point) {
                    case MENU_ITEM:
                        if (!this.isFixFirstSent) {
                            setItemMenu();
                            mode = MODE_ITEM;
                        }
                        break;
                    case MENU_MONEY:
                        if (!this.isFixFirstSent) {
                            // Editing starts from the amount already in the box, at the ones
                            // digit.
                            this.inputMoney = this.myBox.money;
                            this.moneyDigit = 0;
                            mode = MODE_MONEY;
                        }
                        break;
                    case MENU_FIX:
                        fix();
                        break;
                    case MENU_CANCEL:
                        cancel();
                        break;
                }
            } else if (Key.isKeyPush(32)) {
                // Key 32 cancels the whole trade from this menu, while in the item and money
                // panels it only returns here.
                cancel();
            } else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17)) {
                // The cursor moves on a single press or a long hold, and cursorIcon.change is
                // called with each move.
                this.menuCursor.upLoop();
                this.cursorIcon.change();
            } else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19)) {
                this.menuCursor.downLoop();
                this.cursorIcon.change();
            }
        }

        /// <summary>
        /// The first confirmation locks the player's box; the second one is sent only after both
        /// boxes are locked.
        /// </summary>
        private void fix() {
            // Each press does at most one step. Once both confirmations are sent, further presses
            // do nothing.
            if (!this.isFixFirstSent) {
                NetworkThread.gameServerTCPConnector.add(new TradeFixFirstSet());
                this.isFixFirstSent = true;
                fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
            } else if (!this.isFixSecondSent && this.myBox.isFixFirst && this.otherBox.isFixFirst) {
                NetworkThread.gameServerTCPConnector.add(new TradeFixSecondSet());
                this.isFixSecondSent = true;
                fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
            }
        }

        private void cancel() {
            // The window closes at once, without waiting for a reply from the server.
            NetworkThread.gameServerTCPConnector.add(new TradeCancelSet());
            this.isActive = false;
        }

        private void controlItem() {
            SmartphoneUIFlag.show(SmartphoneUIFlag.CONTEXT_SCROLL);
            if (Key.isKeyPush(32)) {
                mode = MODE_NORMAL;
            } else if (this.itemMenus.Length == 0) {
                if (Key.isKeyPush(20)) {
                    mode = MODE_NORMAL;
                }
            } else if (Key.isKeyPush(20)) {
                // The shown box changes only when the server pushes updated boxes.
                NetworkThread.gameServerTCPConnector.add(new TradeBoxItemSet(this.itemMenus[this.itemMenuCursor.point]));
                fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
                mode = MODE_NORMAL;
            } else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17)) {
                this.itemMenuCursor.upLoop();
                this.cursorIcon.change();
            } else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19)) {
                this.itemMenuCursor.downLoop();
                this.cursorIcon.change();
            }
            // checkView runs after every branch, so the visible window follows the cursor.
            this.itemMenuCursor.checkView();
        }

        /// <summary>
        /// Left and right pick the digit, up and down change it; the amount is kept between 0 and the
        /// money the player holds.
        /// </summary>
        private void controlMoney() {
            SmartphoneUIFlag.show(SmartphoneUIFlag.MASK_KEY_AXIS);
            SmartphoneUIFlag.show(9);
            if (Key.isKeyPush(32)) {
                mode = MODE_NORMAL;
            } else if (Key.isKeyPush(20)) {
                // inputMoney started from the box money, so the request carries the total amount
                // rather than a change.
                NetworkThread.gameServerTCPConnector.add(new TradeBoxMoneySet(this.inputMoney));
                fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
                mode = MODE_NORMAL;
            } else if (Key.isKeyPush(16)) {
                // The digit position stops at 8 and at 0 instead of wrapping.
                if (this.moneyDigit < MONEY_DIGITS - 1) {
                    this.moneyDigit++;
                }
            } else if (Key.isKeyPush(18)) {
                if (this.moneyDigit > 0) {
                    this.moneyDigit--;
                }
            } else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17)) {
                addMoney(pow10(this.moneyDigit));
            } else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19)) {
                addMoney(-pow10(this.moneyDigit));
            }
        }

        /// <summary>
        /// Returns ten to the power digit, so 3 gives 1000. Digits here stay at 8 or below.
        /// </summary>
        private static long pow10(int digit) {
            long n = 1;
            for (int i = 0; i < digit; i++) {
                n *= 10;
            }
            return n;
        }

        private void addMoney(long add) {
            // Adding in long keeps a large step from overflowing int before the clamp. For
            // example, 500 minus pow10(3) gives -500, which is clamped to 0.
            long n = this.inputMoney + add;
            if (n < 0) {
                n = 0;
            }
            if (n > FieldData.PLAYER_MONEY.money) {
                n = FieldData.PLAYER_MONEY.money;
            }
            // The cast is taken after clamping to between 0 and the money the player holds.
            this.inputMoney = (int) n;
        }

        public override void draw(Graphics g) {
            Tools_common.drawMenuBack();
            int ascent = com.tordetra.ui.Font.getDefaultFont().getAscent();
            ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            g.drawString("ﾄﾚｰﾄﾞ", 100, 6 + ascent);
            // The player's box fills the left half and the partner's box the right, each 120
            // pixels wide.
            drawBox(g, this.myBox, 0, 28);
            drawBox(g, this.otherBox, 120, 28);
            if (MODE_ITEM == mode) {
                drawItemMenu(g);
            } else if (MODE_MONEY == mode) {
                drawMoney(g);
            } else {
                drawMenu(g);
            }
        }

        private void drawBox(Graphics g, TradeBoxData box, int x, int y) {
            int ascent = com.tordetra.ui.Font.getDefaultFont().getAscent();
            ImagePanel.drawPanel(g, x, y, 120, 180, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 64));
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            string name = box.name == null ? "" : box.name;
            // A marker is appended to the name once that side has made its first confirmation.
            g.drawString(box.isFixFirst ? name + "(確定)" : name, x + 4, y + 4 + ascent);
            int py = y + 20;
            // Item rows are 14 pixels apart from y + 20 and stop before y + 160, so at most 10
            // items show. The money line sits below them at y + 164.
            for (int i = 0; i < box.items.Length && py < y + 160; i++) {
                g.drawString(box.items[i].getName() + " x" + box.items[i].stack, x + 4, py + ascent);
                py += 14;
            }
            g.drawString(StringUtil.numFormat(box.money) + "ｲﾃﾞｱ", x + 4, y + 164 + ascent);
        }

        private void drawMenu(Graphics g) {
            int ascent = com.tordetra.ui.Font.getDefaultFont().getAscent();
            int y = 212;
            ImagePanel.drawPanel(g, 0, y, 240, 16 * MENU_NAMES.Length + 8, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
            for (int i = 0; i < MENU_NAMES.Length; i++) {
                // Greying uses the same condition that makes controlNormal ignore these entries.
                bool enable = !(this.isFixFirstSent && (MENU_ITEM == i || MENU_MONEY == i));
                g.setColor(enable ? Graphics.getColorOfRGB(255, 255, 255) : Graphics.getColorOfRGB(128, 128, 128));
                g.drawString(MENU_NAMES[i], 24, y + 4 + i * 16 + ascent);
            }
            this.cursorIcon.drawMoveImage(g, 4, y + 4 + this.menuCursor.point * 16);
        }

        private void drawItemMenu(Graphics g) {
            int ascent = com.tordetra.ui.Font.getDefaultFont().getAscent();
            int y = 212;
            ImagePanel.drawPanel(g, 0, y, 240, 16 * viewMenuNum + 8, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            if (this.itemMenus.Length == 0) {
                g.drawString("ﾄﾚｰﾄﾞできるｱｲﾃﾑがありません", 24, y + 4 + ascent);
                return;
            }
            // Shows up to viewMenuNum rows starting at viewPoint. The cursor row is point minus
            // viewPoint.
            for (int i = 0; i < viewMenuNum && this.itemMenuCursor.viewPoint + i < this.itemMenus.Length; i++) {
                Item item = this.itemMenus[this.itemMenuCursor.viewPoint + i];
                g.drawString(item.getName() + " x" + item.stack, 24, y + 4 + i * 16 + ascent);
            }
            this.cursorIcon.drawMoveImage(g, 4, y + 4 + (this.itemMenuCursor.point - this.itemMenuCursor.viewPoint) * 16);
        }

        private void drawMoney(Graphics g) {
            int ascent = com.tordetra.ui.Font.getDefaultFont().getAscent();
            int y = 212;
            ImagePanel.drawPanel(g, 0, y, 240, 40, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            // The amount is zero-padded to nine characters, so 1234 becomes 000001234.
            string text = this.inputMoney.ToString().PadLeft(MONEY_DIGITS, '0');
            int width = com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(text);
            int x = 120 - width / 2;
            g.drawString(text, x, y + 12 + ascent);
            // Each character is taken as one ninth of the text width. Digit 0 puts the caret under
            // the last character and digit 8 under the first.
            int charWidth = width / MONEY_DIGITS;
            g.drawString("^", x + (MONEY_DIGITS - 1 - this.moneyDigit) * charWidth, y + 26 + ascent);
        }
    }
}
