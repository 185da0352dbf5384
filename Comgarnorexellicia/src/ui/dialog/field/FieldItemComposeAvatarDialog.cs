/*
 * Runs a full-screen avatar-item compose dialog: the player picks one main item and four slot
 * items from the item bag, sees their summed avatar rank, and submits them with the material item
 * to the game server. Call create with the material item before control or draw, because both read
 * composeItem, the cursors and info. Each frame, control sends input to the first active layer:
 * the message box, then the info panel, then the current mode (normal menu, item list, or
 * compose). Confirming the compose queues a PlayerItemCompose request. Compose mode then shows a
 * progress bar and applies the server result to the item bag. draw paints the base menu every
 * frame and layers the mode panel, the comment footer, the info panel and the message box over it.
 */
namespace com.garnorex.ellicia.ui.dialog.@field {
    using System;
    using com.garnorex.ellicia.character.model;
    using com.garnorex.ellicia.config;
    using com.garnorex.ellicia.data.@field;
    using com.garnorex.ellicia.framework.scene;
    using com.garnorex.ellicia.item;
    using com.garnorex.ellicia.master;
    using com.garnorex.ellicia.master.item;
    using com.garnorex.ellicia.network.protocol.@set.player;
    using com.garnorex.ellicia.ui.image;
    using com.tordetra.ui;
    using Tools_common = com.garnorex.ellicia.Tools_common;

    public class FieldItemComposeAvatarDialog : DialogBoxJob {
        /// <summary>
        /// Scene supplies the player model for item checks, the sound player, and the target for
        /// merging the composed item.
        /// </summary>
        private FieldScene fieldScene;

        private const int MODE_NORMAL = 0;
        private const int MODE_ITEM = 1;
        private const int MODE_COMPOSE = 2;
        /// <summary>
        /// Chooses which control and draw branch runs: MODE_NORMAL is the slot menu, MODE_ITEM the
        /// candidate list, MODE_COMPOSE the progress and result screen.
        /// </summary>
        private int mode;

        private QuillPen cursorIcon;

        private const int MENU_ITEM_MAIN = 0;
        private const int MENU_ITEM_1 = 1;
        private const int MENU_ITEM_2 = 2;
        private const int MENU_ITEM_3 = 3;
        private const int MENU_ITEM_4 = 4;
        private const int MENU_COMPOSE_ITEM = 5;
        private const int MENU_ENTER = 6;
        private const int MENU_NUM = 7;
        /// <summary>
        /// Pixel positions of the cursor icon, indexed by menuCursor.point, so the array needs one
        /// entry per menu row (MENU_NUM, seven). MENU_ITEM_1..4 step 15 px down, matching the 15 px
        /// row spacing in drawNormal.
        /// </summary>
        private int[][] menuCursorIconPos = new int[][]{new int[]{25, 57}, new int[]{25, 77}, new int[]{25, 92}, new int[]{25, 107}, new int[]{25, 122}, new int[]{37, 180}, new int[]{85, 222}};
        private MenuCursor menuCursor;

        /// <summary>
        /// Main item of the compose; slot candidates are filtered against its master's equipment
        /// slots, and picking a new one clears every slot.
        /// </summary>
        private Item selectItem;

        private const int SELECT_ITEM_NUM = 4;
        /// <summary>
        /// Slot items; index n belongs to menu row n + 1, which is why the handlers use
        /// menuCursor.point - 1.
        /// </summary>
        private Item[] selectItems;

        /// <summary>
        /// Material item passed to create; composing is refused while its stack is 0 or less, and a
        /// successful compose discards one of it.
        /// </summary>
        private Item composeItem;

        private int itemMenuViewNum = 10;
        /// <summary>
        /// Candidates for the row under menuCursor, rebuilt by setItemMenu each time the list
        /// opens; its length becomes itemMenuCursor.menuListNum.
        /// </summary>
        private Item[] itemMenus;
        private MenuCursor itemMenuCursor;

        /// <summary>
        /// Cached master of selectItem, read for slot matching in isCheckCompose and for the rank
        /// column and total.
        /// </summary>
        private MasterEquipment selectItemMaster;

        private int composeMenuViewNum = 5;
        private MenuCursor composeMenuCursor;
        /// <summary>
        /// Pending server request; controlCompose polls its isEnd, result and isReflect flags and
        /// reads the returned item from it.
        /// </summary>
        public PlayerItemCompose playerItemCompose;
        /// <summary>
        /// Frames spent in compose mode. The bar fills as this runs from 0 to composeCountMax (30),
        /// and the server result is applied only after that.
        /// </summary>
        private int composeCount;
        private int composeCountMax = 30;
        private ProgressBar composeBar;
        /// <summary>
        /// Bonus status text of the composed item, captured on success; drawCompose shows at most
        /// its first three entries.
        /// </summary>
        private String[] resultBonusStatus;

        private Info info;

        private static String[] MES_NO_COMPOSE_ITEM = new String[]{"合成可能なｱｲﾃﾑがありませ", "ん。"};
        private static String[] MES_NO_ITEM_MAIN = new String[]{"ﾒｲﾝｱｲﾃﾑが設定されていま", "せん。"};
        private static String[] MES_NOT_SET_ITEM = new String[]{"合成するｱｲﾃﾑが設定されて", "いません。"};
        private static String[] MES_NOT_SET_COMPOSE_ITEM = new String[]{"合成用素材がありません。"};
        private static String[] MES_CHECK_COMPOSE = new String[]{"本当に合成しますか？"};
        private static String[] MES_END = new String[]{"ｱｲﾃﾑ合成を終了しますか？"};
        private static String[] MES_COMPOSE_FAILED = new String[]{"ｱｲﾃﾑ合成に失敗しました。"};
        /// <summary>
        /// Message shown in the popup, or null when none. controlMesInfo and drawMesInfo compare it
        /// by reference with the static arrays to tell the two yes/no questions from plain notices.
        /// </summary>
        private String[] mesInfo;
        /// <summary>
        /// Yes/no choice for the MES_CHECK_COMPOSE and MES_END questions: true selects the first
        /// option. It is set to false whenever a question opens, so a question starts on the second
        /// option.
        /// </summary>
        private bool isMesInfo;


        /// <summary>
        /// Sets only the initial empty selection; cursors, info and the progress bar do not exist
        /// until create is called.
        /// </summary>
        public FieldItemComposeAvatarDialog(FieldScene fs) {
			this.isFullScreen = true;
            fieldScene = fs;
            mode = MODE_NORMAL;
            selectItem = null;
            selectItems = new Item[SELECT_ITEM_NUM];
            selectItemMaster = null;
            composeItem = null;
            mesInfo = null;
            playerItemCompose = null;
            resultBonusStatus = null;
        }

        /// <summary>
        /// Builds the cursors and panels. menuCursor covers all seven rows; itemMenuCursor gets
        /// only its window size here, because its list length is set by setItemMenu. The progress
        /// bar is 120×15 at (60, 160).
        /// </summary>
        public void create(Item composeItem) {
            this.composeItem = composeItem;

            menuCursor = new MenuCursor();
            menuCursor.menuListNum = MENU_NUM;

            itemMenuCursor = new MenuCursor();
            itemMenuCursor.viewNum = itemMenuViewNum;

            composeMenuCursor = new MenuCursor();
            composeMenuCursor.menuListNum = MasterData.MASTER_ITEM_COMPOSES.Length;
            composeMenuCursor.viewNum = composeMenuViewNum;

            info = new Info();
            info.create();

            composeBar = new ProgressBar(120, 15, Graphics.getColorOfRGB(0, 0, 0), 60, 160
                                         , Graphics.getColorOfRGB(0, 128, 255));
        }

        /// <summary>
        /// isCreateImage is left false once the cursor icon exists; disposeImage sets it back to
        /// true.
        /// </summary>
        public override void createImage() {
            cursorIcon = new QuillPen();
            cursorIcon.create();
            isCreateImage = false;
        }

        /// <summary>
        /// Releases the info panel and clears ItemBag.DialogItem when the dialog closes.
        /// </summary>
        public override void dispose() {
            info.dispose();
            info = null;
            ItemBag.DialogItem = false;
        }

        public override void disposeImage() {
            cursorIcon.dispose();
            cursorIcon = null;
            Tools_common.SystemGCCollect();
            isCreateImage = true;
        }


        /// <summary>
        /// Soft label 1 gets text only in normal mode; every other mode clears both labels.
        /// </summary>
        public override void setSoftLabel(Canvas canvas) {
            if (this.mode == MODE_NORMAL) {
                canvas.setSoftLabel(1, "ｷｬﾝｾﾙ");
                canvas.setSoftLabel(2, null);
            }
            else {
                canvas.setSoftLabel(1, null);
                canvas.setSoftLabel(2, null);
            }
        }


        /// <summary>
        /// Decides whether a bag item may be offered for the current menu row. For a slot row, it
        /// rejects the main item and any item already in a different slot. The item in the row
        /// being edited stays allowed (n + 1 != point), so it can be picked again. For every row,
        /// it rejects locked items, rental items, items the player model reports through isItem,
        /// items whose master category is not 1, and items without the USE_AVATAR flag. The main
        /// row accepts whatever passes these checks. A slot item also needs at least one
        /// equipmentSlot value in common with the main master: main {2, 5} with candidate {5}
        /// passes, candidate {3} fails. selectItemMaster is non-null on slot rows because
        /// controlNormal opens the list for a slot only after a main item is chosen. Items are
        /// compared by reference.
        /// </summary>
        private bool isCheckCompose(Item item) {
            MasterEquipment master;

            if (MENU_ITEM_MAIN != this.menuCursor.point) {
                if (item == selectItem) {
                    return false;
                }
                for (int n = 0; n < selectItems.Length; n++) {
                    if (n + 1 != this.menuCursor.point && item == selectItems[n]) {
                        return false;
                    }
                }
            }

            if (item.isLock) {
                return false;
            }
            if (Item.RENTAL_NONE != item.rentalCondition) {
                return false;
            }
            if (((PCModel)this.fieldScene.pc.model).isItem(item)) {
                return false;
            }
            if (1 != item.getMaster().categoryId) {
                return false;
            }

            master = (MasterEquipment)item.getMaster();
            if (!master.isUseFlag(MasterItem.USE_AVATAR)) {
                return false;
            }

            if (MENU_ITEM_MAIN == this.menuCursor.point) {
                return true;
            }
            for (int n = 0; n < master.equipmentSlot.Length; n++) {
                for (int m = 0; m < this.selectItemMaster.equipmentSlot.Length; m++) {
                    if (master.equipmentSlot[n] == this.selectItemMaster.equipmentSlot[m]) {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Walks the bag's linked list twice, first counting matches and then filling an array of
        /// exactly that size. The result depends on menuCursor.point through isCheckCompose, so the
        /// cursor must already sit on the target row. The list cursor is reset to the top.
        /// </summary>
        private void setItemMenu() {
            int num = 0;
            for (Item item = FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next) {
                if (isCheckCompose(item)) {
                    num++;
                }
            }

            this.itemMenus = new Item[num];
            num = 0;
            for (Item item = FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next) {
                if (isCheckCompose(item)) {
                    this.itemMenus[num] = item;
                    num++;
                }
            }

            this.itemMenuCursor.menuListNum = num;
            this.itemMenuCursor.point = 0;
            this.itemMenuCursor.viewPoint = 0;
        }

        /// <summary>
        /// True only when the main item and all four slots are set; one empty slot blocks the
        /// compose.
        /// </summary>
        private bool isSelectFinish() {
            if (this.selectItem == null) {
                return false;
            }

            for (int n = 0; n < this.selectItems.Length; n++) {
                if (this.selectItems[n] == null) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Adds the main master's avatarRank to the rank of every filled slot and skips empty ones;
        /// for example, main 3 with slots 2, 2, 1 and one empty slot gives 8.
        /// </summary>
        private int getAvatarRank() {
            int num = 0;

            if (this.selectItemMaster != null) {
                num += this.selectItemMaster.avatarRank;
            }
            for (int n = 0; n < this.selectItems.Length; n++) {
                if (this.selectItems[n] != null) {
                    num += ((MasterEquipment)this.selectItems[n].getMaster()).avatarRank;
                }
            }

            return num;
        }

        /// <summary>
        /// Queues the request on the game server TCP connector; the reply arrives later and is
        /// detected by polling playerItemCompose.isEnd in controlCompose. composeCount restarts so
        /// the bar begins empty.
        /// </summary>
        private void compose() {
            this.playerItemCompose = new PlayerItemCompose(this.selectItem, this.selectItems, this.composeItem);
            NetworkThread.gameServerTCPConnector.add(this.playerItemCompose);

            this.composeCount = 0;
            this.mode = MODE_COMPOSE;
        }

        /// <summary>
        /// When isKeyFlg is false, this call only sets it and returns, so no input is handled on
        /// that frame.
        /// </summary>
        public override void control() {
            if (!this.isKeyFlg) {
                this.isKeyFlg = true;
                return;
            }

            // Only one layer takes input per frame, in this priority: an open message, then the
            // info panel, then the mode handler.
            if (this.mesInfo != null) {
                controlMesInfo();
            }
            else if (this.info.isDraw) {
                SmartphoneUIFlag.show(1);
                // Key 10, which opens the info panel in the other handlers, or key 32 closes it;
                // any other input goes to the panel.
                if (Key.isKeyPush(32) || Key.isKeyPush(10)) {
                    this.info.isDraw = false;
                }
                else {
                    this.info.control();
                }
            }
            else if (MODE_NORMAL == this.mode) {
                controlNormal();
            }
            else if (MODE_ITEM == this.mode) {
                controlItem();
            }
            else if (MODE_COMPOSE == this.mode) {
                controlCompose();
            }

            // The cursor icon animation advances every frame, whichever branch handled input.
            this.cursorIcon.nextImage();
        }

        /// <summary>
        /// Handles the seven-row slot menu. Key 20 acts on the row under the cursor, keys 32 or 21
        /// ask to quit, key 10 shows details of the row's item, and keys 17/19 move the cursor, on
        /// a press or after holding with the value 5 passed to isKeyLongDown.
        /// </summary>
        private void controlNormal() {
            SmartphoneUIFlag.show(1);
            if (Key.isKeyPush(20)) {
                switch (this.menuCursor.point) {
                    case MENU_ITEM_MAIN:
                        setItemMenu();
                        // The list mode opens only when there are candidates, which keeps
                        // itemMenus[itemMenuCursor.point] valid in controlItem, drawItem and
                        // drawComment.
                        if (0 != this.itemMenus.Length) {
                            this.itemMenuCursor.point = 0;
                            this.mode = MODE_ITEM;
                            fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
                        }
                        else {
                            this.mesInfo = MES_NO_COMPOSE_ITEM;
                        }
                        break;
                    case MENU_ITEM_1:
                    case MENU_ITEM_2:
                    case MENU_ITEM_3:
                    case MENU_ITEM_4:
                        // Slot candidates are filtered against selectItemMaster, so a main item
                        // must be chosen before any slot can be edited.
                        if (null == this.selectItem) {
                            this.mesInfo = MES_NO_ITEM_MAIN;
                        }
                        else {
                            setItemMenu();
                            if (0 != this.itemMenus.Length) {
                                this.itemMenuCursor.point = 0;
                                this.mode = MODE_ITEM;
                                fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
                            }
                            else {
                                this.mesInfo = MES_NO_COMPOSE_ITEM;
                            }
                        }
                        break;
                    // The material row is fixed by create; selecting it does nothing, but
                    // drawComment still shows its comment.
                    case MENU_COMPOSE_ITEM:
                        break;
                    case MENU_ENTER:
                        // Checks run in order: a full selection first, then material stock, and
                        // only then the confirmation question.
                        if (!isSelectFinish()) {
                            this.mesInfo = MES_NOT_SET_ITEM;
                        }
                        else if (0 >= this.composeItem.stack) {
                            this.mesInfo = MES_NOT_SET_COMPOSE_ITEM;
                        }
                        else {
                            this.mesInfo = MES_CHECK_COMPOSE;
                            this.isMesInfo = false;
                            fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
                        }
                        break;
                }
            }
            else if (Key.isKeyPush(32) || Key.isKeyPush(21)) {
                // Opens the quit question; the dialog closes only if the player answers yes in
                // controlMesInfo.
                this.mesInfo = MES_END;
                this.isMesInfo = false;
            }
            else if (Key.isKeyPush(10)) {
                switch (this.menuCursor.point) {
                    case MENU_ITEM_MAIN:
                        if (null != this.selectItem) {
                            this.info.setItem(this.selectItem);
                            this.info.isDraw = true;
                        }
                        break;
                    case MENU_ITEM_1:
                    case MENU_ITEM_2:
                    case MENU_ITEM_3:
                    case MENU_ITEM_4:
                        // Opens the info panel only for a filled slot; an empty row ignores the
                        // key.
                        if (null != this.selectItems[this.menuCursor.point - 1]) {
                            this.info.setItem(this.selectItems[this.menuCursor.point - 1]);
                            this.info.isDraw = true;
                        }
                        break;
                }
            }
            else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17)) {
                this.menuCursor.upLoop();
                this.cursorIcon.change();
                fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
            }
            else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19)) {
                this.menuCursor.downLoop();
                this.cursorIcon.change();
                fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
            }
        }

        /// <summary>
        /// Handles the candidate list; every branch that leaves the list returns to MODE_NORMAL
        /// with menuCursor still on the row that opened it.
        /// </summary>
        private void controlItem() {
            SmartphoneUIFlag.show(1);
            if (Key.isKeyPush(20)) {
                switch (this.menuCursor.point) {
                    case MENU_ITEM_MAIN:
                        // Picking a new main item empties all four slots, because they were
                        // checked against the old main item's equipment slots.
                        this.selectItem = this.itemMenus[this.itemMenuCursor.point];
                        this.selectItemMaster = (MasterEquipment)this.itemMenus[this.itemMenuCursor.point].getMaster();
                        for (int n = 0; n < this.selectItems.Length; n++) {
                            this.selectItems[n] = null;
                        }
                        break;
                    case MENU_ITEM_1:
                    case MENU_ITEM_2:
                    case MENU_ITEM_3:
                    case MENU_ITEM_4:
                        this.selectItems[this.menuCursor.point - 1] = this.itemMenus[this.itemMenuCursor.point];
                        break;
                }
                this.mode = MODE_NORMAL;
                fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
            }
            else if (Key.isKeyPush(32)) {
                // Key 32 leaves the list without changing the selection.
                this.mode = MODE_NORMAL;
            }
            else if (Key.isKeyPush(10)) {
                this.info.setItem(this.itemMenus[this.itemMenuCursor.point]);
                this.info.isDraw = true;
            }
            else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17)) {
                this.itemMenuCursor.upLoop();
                this.cursorIcon.change();
                fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
            }
            else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19)) {
                this.itemMenuCursor.downLoop();
                this.cursorIcon.change();
                fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
            }
        }

        /// <summary>
        /// Key 20 always closes the message. Only the two yes/no questions act on it, and only when
        /// isMesInfo is true. Keys 16 and 18 move the choice between the two options.
        /// </summary>
        private void controlMesInfo() {
            SmartphoneUIFlag.show(1);
            if (Key.isKeyPush(20)) {
                // Reference comparison with the static array identifies which message is open.
                if (MES_CHECK_COMPOSE == this.mesInfo) {
                    if (this.isMesInfo) {
                        compose();
                    }
                }
                else if (MES_END == this.mesInfo) {
                    if (this.isMesInfo) {
                        this.isActive = false;
                    }
                }

                this.mesInfo = null;
            }
            else if (Key.isKeyPush(16)) {
                this.isMesInfo = true;
            }
            else if (Key.isKeyPush(18)) {
                this.isMesInfo = false;
            }
        }

        /// <summary>
        /// For the first composeCountMax frames the bar only advances, and the sound plays on
        /// counts 0, 5, …, 25 (six times), whether or not the server has answered.
        /// </summary>
        private void controlCompose() {
            if (this.composeCount < this.composeCountMax) {
                if (this.composeCount % 5 == 0) {
                    fieldScene.sePlayer.play(SEConfig.UPGRADE);
                }
                this.composeCount++;
            }
            else if (this.playerItemCompose.isEnd) {
                SmartphoneUIFlag.show(1);
                // isReflect makes the success handling run once: it is set after the bag update,
                // so later frames only wait for key 20 to close the dialog.
                if (!this.playerItemCompose.isReflect) {
                    if (this.playerItemCompose.result) {
                        fieldScene.sePlayer.play(SEConfig.UPGRADE_S);
                        // Calls discard2 with a count of 1 for the main item, each slot item and
                        // the material, then merges the returned item into the bag.
                        FieldData.PLAYER_ITEMBAG.discard2(this.selectItem, 1);
                        for (int n = 0; n < this.selectItems.Length; n++) {
                            FieldData.PLAYER_ITEMBAG.discard2(this.selectItems[n], 1);
                        }
                        FieldData.PLAYER_ITEMBAG.discard2(this.composeItem, 1);
                        FieldData.PLAYER_ITEMBAG.merge(fieldScene, new Item[]{this.playerItemCompose.getItem});
                        this.resultBonusStatus = this.playerItemCompose.getItem.bonusStatus.getStrings();
                        this.playerItemCompose.isReflect = true;
                    }
                    else {
                        // On failure the dialog returns to the slot menu with MES_COMPOSE_FAILED
                        // and keeps the current selection, so controlCompose is not called again.
                        this.mode = MODE_NORMAL;
                        this.mesInfo = MES_COMPOSE_FAILED;
                    }
                }
                else if (Key.isKeyPush(20)) {
                    this.isActive = false;
                    fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
                }
            }
        }


        /// <summary>
        /// Paint order sets the layering: base menu, then list or compose panel, comment footer,
        /// info panel, and the message box on top.
        /// </summary>
        public override void draw(Graphics g) {
            Tools_common.drawMenuBack();

            // ﾀｲﾄﾙ
            ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            g.drawString("ｱｲﾃﾑ合成(ｱﾊﾞﾀｰ)", 75, 6 + Font.getDefaultFont().getAscent());

            drawNormal(g);
            if (MODE_ITEM == this.mode) {
                drawItem(g);
            }
            else if (MODE_COMPOSE == this.mode) {
                drawCompose(g);
            }
            drawComment(g);

            drawInfo(g);
            drawMesInfo(g);
        }

        /// <summary>
        /// Draws the fixed layout: a 122 px name box and an 8 px rank box for the main row at y 65
        /// and for slot rows at 85 + 15n (85, 100, 115, 130), then the rank total, the material
        /// name with its stack, and the confirm button.
        /// </summary>
        private void drawNormal(Graphics g) {
            ImageParchment.drawParchment(g, 24, 40, 8, 9);

            g.setColor(Graphics.getColorOfRGB(48, 28, 7));
            g.fillRect(77, 65, 122, 14);
            g.fillRect(200, 65, 8, 14);
            for (int n = 0; n < this.selectItems.Length; n++) {
                g.fillRect(77, 85 + 15 * n, 122, 14);
                g.fillRect(200, 85 + 15 * n, 8, 14);
            }
            g.fillRect(70, 153, 101, 14);
            g.fillRect(59, 188, 89, 14);
            g.fillRect(149, 188, 40, 14);
            g.fillRect(107, 230, 26, 14);

            g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            g.drawString("合成ｱｲﾃﾑ", 96, 52 + Font.getDefaultFont().getAscent());
            g.drawString("ﾒｲﾝ", 52, 66 + Font.getDefaultFont().getAscent());
            for (int n = 0; n < this.selectItems.Length; n++) {
                g.drawString("ｽﾛｯﾄ" + (n + 1), 46, 86 + 15 * n + Font.getDefaultFont().getAscent());
            }
            g.drawString("合成用素材", 90, 175 + Font.getDefaultFont().getAscent());

            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            if (null != this.selectItem) {
                // Names are clipped to their 122 px box so long names do not run into the rank
                // column.
                g.setClip(77, 65, 122, 14);
                g.drawString(this.selectItem.getName(), 78, 66 + Font.getDefaultFont().getAscent());
                g.clearClip();
                g.drawString("" + this.selectItemMaster.avatarRank, 201, 66 + Font.getDefaultFont().getAscent());
            }
            for (int n = 0; n < this.selectItems.Length; n++) {
                if (null != this.selectItems[n]) {
                    g.setClip(77, 85 + 15 * n, 122, 14);
                    g.drawString(this.selectItems[n].getName(), 78, 86 + 15 * n + Font.getDefaultFont().getAscent());
                    g.clearClip();
                    g.drawString("" + ((MasterEquipment)this.selectItems[n].getMaster()).avatarRank, 201, 86 + 15 * n + Font.getDefaultFont().getAscent());
                }
            }
            g.drawString("ｱﾊﾞﾀｰﾗﾝｸ合計：", 71, 154 + Font.getDefaultFont().getAscent());
            // The rank total is drawn only once a main item exists; before that the label stands
            // alone.
            if (null != this.selectItemMaster) {
                g.drawString(this.getAvatarRank().ToString(), 155, 154 + Font.getDefaultFont().getAscent());
            }
            g.drawString(this.composeItem.getMaster().getName(), 60, 189 + Font.getDefaultFont().getAscent());
            String str = this.composeItem.stack + "個";
            g.drawStringRight(str, 188, 189 + Font.getDefaultFont().getAscent());
            g.drawString("決定", 108, 231 + Font.getDefaultFont().getAscent());

            // The menu cursor is hidden while a list, compose screen, info panel or message owns
            // the input.
            if (MODE_NORMAL == this.mode && !this.info.isDraw && null == this.mesInfo) {
                this.cursorIcon.drawMoveImage(g, this.menuCursorIconPos[this.menuCursor.point][0], this.menuCursorIconPos[this.menuCursor.point][1]);
            }
        }

        /// <summary>
        /// checkView runs first so viewPoint keeps the cursor inside the ten-row window before rows
        /// are drawn.
        /// </summary>
        private void drawItem(Graphics g) {
            this.itemMenuCursor.checkView();

            ImageParchment.drawParchment(g, 48, 64, 6, 7);

            for (int n = 0; n < this.itemMenuCursor.viewNum; n++) {
                // Stops at the end of the list, so a list shorter than the window leaves the rest
                // blank.
                if (this.itemMenuCursor.menuListNum <= this.itemMenuCursor.viewPoint + n) {
                    break;
                }
                g.setClip(59, 73 + 15 * n, 122, 14);
                g.setColor(Graphics.getColorOfRGB(48, 28, 7));
                g.fillRect(59, 73 + 15 * n, 122, 14);
                // Items the player model reports as equipped are drawn in yellow, the rest in
                // white.
                if (((PCModel)this.fieldScene.pc.model).isEquipment(this.itemMenus[this.itemMenuCursor.viewPoint + n])) {
                    g.setColor(Graphics.getColorOfRGB(255, 255, 128));
                }
                else {
                    g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                }
                g.drawString(this.itemMenus[this.itemMenuCursor.viewPoint + n].getName(), 60, 74 + 15 * n + Font.getDefaultFont().getAscent());
                g.clearClip();

                if (this.itemMenuCursor.viewPoint + n == this.itemMenuCursor.point && !this.info.isDraw) {
                    this.cursorIcon.drawMoveImage(g, 36, 64 + 15 * n);
                }
            }

            // The scroll bar appears only when the list is longer than the window.
            if (this.itemMenuCursor.isViewOver()) {
                ScrollBar.draw(g, 182, 73, 149, this.itemMenuCursor.viewPoint, this.itemMenuCursor.viewNum, this.itemMenuCursor.menuListNum);
            }
        }

        /// <summary>
        /// isReflect separates the two screens: false shows the progress bar (composeCount of 30),
        /// and true shows the result panel with the new item and up to three bonus lines. After a
        /// failure the mode is normal, so neither screen is drawn.
        /// </summary>
        private void drawCompose(Graphics g) {
            if (this.playerItemCompose.isReflect) {
                ImageParchment.drawParchment(g, 48, 88, 6, 6);

                g.setColor(Graphics.getColorOfRGB(48, 28, 7));
                g.fillRect(59, 114, 122, 14);
                for (int n = 0; n < 3; n++) {
                    g.fillRect(59, 150 + 15 * n, 122, 14);
                }

                g.setColor(Graphics.getColorOfRGB(0, 0, 0));
                g.drawString("大成功！", 59, 100 + Font.getDefaultFont().getAscent());
                g.drawString("合成結果", 59, 136 + Font.getDefaultFont().getAscent());

                g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                g.setClip(59, 114, 122, 14);
                g.drawString(this.playerItemCompose.getItem.getName(), 60, 115 + Font.getDefaultFont().getAscent());
                for (int n = 0; n < 3; n++) {
                    // Bonus lines past the third are not drawn; fewer than three leave the
                    // remaining boxes empty.
                    if (n < this.resultBonusStatus.Length) {
                        g.setClip(59, 150 + 15 * n, 122, 14);
                        g.drawString(this.resultBonusStatus[n], 60, 151 + 15 * n + Font.getDefaultFont().getAscent());
                    }
                }
                g.clearClip();

                g.setColor(Graphics.getColorOfRGB(0, 0, 0));
                g.drawString("OK", 114, 211 + Font.getDefaultFont().getAscent());
                this.cursorIcon.drawMoveImage(g, 90, 201);
            }
            else {
                ImageParchment.drawParchment(g, 48, 124, 6, 3);

                g.setColor(Graphics.getColorOfRGB(0, 0, 0));
                g.drawString("ｱｲﾃﾑ合成中…", 63, 139 + Font.getDefaultFont().getAscent());
                this.composeBar.setBar(this.composeCount, this.composeCountMax);
                this.composeBar.draw(g);
            }
        }

        /// <summary>
        /// Chooses the footer text from the mode and cursor row. The confirm row and compose mode
        /// have no text, so only the empty panel is drawn.
        /// </summary>
        private void drawComment(Graphics g) {
            ImagePanel.drawPanel(g, 0, 272, 240, 48, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));

            String strComment = null;
            if (MODE_NORMAL == this.mode) {
                switch (this.menuCursor.point) {
                    case MENU_ITEM_MAIN:
                        if (null != this.selectItem) {
                            strComment = this.selectItem.getMaster().getComment();
                        }
                        break;
                    case MENU_ITEM_1:
                    case MENU_ITEM_2:
                    case MENU_ITEM_3:
                    case MENU_ITEM_4:
                        Item item = this.selectItems[this.menuCursor.point - 1];
                        if (null != item) {
                            strComment = item.getMaster().getComment();
                        }
                        break;
                    case MENU_COMPOSE_ITEM:
                        strComment = this.composeItem.getMaster().getComment();
                        break;
                }
            }
            else if (MODE_ITEM == this.mode) {
                strComment = this.itemMenus[this.itemMenuCursor.point].getMaster().getComment();
            }
            if (null == strComment) {
                return;
            }
            int start = 0;
            int end = 0;
            for (int n = 0; n < 3; n++) {
                end = Font.getDefaultFont().getLineBreak(strComment, start, strComment.Length - start
                                                                           , 240 - Font.getDefaultFont().getHeight() * 2);
                if (start == end) {
                    break;
                }
                g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                g.drawString(ExMethod.substring(strComment, start, end), 12, 277 + 14 * n + Font.getDefaultFont().getAscent());
                start = end;
            }
        }

        /// <summary>
        /// SmartphoneUIFlag 32 is raised while the info panel is open, and otherwise only when the
        /// row or list under the cursor has an item to inspect.
        /// </summary>
        private void drawInfo(Graphics g) {
            if (this.info.isDraw) {
                SmartphoneUIFlag.show(32);
                this.info.draw(g);
            }
            else if (MODE_NORMAL == this.mode) {
                switch (this.menuCursor.point) {
                    case MENU_ITEM_MAIN:
                        if (null != this.selectItem) {
                            SmartphoneUIFlag.show(32);
                        }
                        break;
                    case MENU_ITEM_1:
                    case MENU_ITEM_2:
                    case MENU_ITEM_3:
                    case MENU_ITEM_4:
                        if (null != this.selectItems[this.menuCursor.point - 1]) {
                            SmartphoneUIFlag.show(32);
                        }
                        break;
                }
            }
            else if (MODE_ITEM == this.mode) {
                if (0 != this.itemMenus.Length) {
                    SmartphoneUIFlag.show(32);
                }
            }
        }

        private void drawMesInfo(Graphics g) {
            if (this.mesInfo == null) {
                return;
            }

            ImageParchment.drawParchment(g, 36, 124, 7, 3);

            g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            for (int n = 0; n < this.mesInfo.Length; n++) {
                g.drawString(this.mesInfo[n], 48, 136 + 14 * n + Font.getDefaultFont().getAscent());
            }
            if (MES_END == this.mesInfo || MES_CHECK_COMPOSE == this.mesInfo) {
                g.drawString("はい", 72, 175 + Font.getDefaultFont().getAscent());
                g.drawString("いいえ", 132, 175 + Font.getDefaultFont().getAscent());
                if (this.isMesInfo) {
                    this.cursorIcon.drawMoveImage(g, 48, 165);
                }
                else {
                    this.cursorIcon.drawMoveImage(g, 108, 165);
                }
            }
            else {
                g.drawString("OK", 114, 175 + Font.getDefaultFont().getAscent());
                this.cursorIcon.drawMoveImage(g, 90, 165);
            }
        }
    }
}
