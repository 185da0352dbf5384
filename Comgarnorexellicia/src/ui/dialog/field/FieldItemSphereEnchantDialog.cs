/*
 * Runs a full-screen dialog where the player picks a piece of equipment and a sphere from the item
 * bag, then sets the sphere into the equipment's first empty slot. The state is mode (main menu,
 * equipment picker or sphere picker), the two selections, the filtered itemMenus list and mesInfo,
 * which is a pending message box. Each frame, control() sends input to at most one of these: the
 * message box, the info panel, the main menu or the picker. draw() then paints the main panel,
 * picker, comment strip, info panel and message box in that order. Each selection filters the
 * other's candidates through isCheckEnchant, so a chosen sphere narrows the equipment list and the
 * reverse. create(item) must run before control or draw, because it builds the cursors and the
 * info panel.
 */
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master.item;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.dialog.field
{
    public class FieldItemSphereEnchantDialog : DialogBoxJob
    {
        /// <summary>
        /// MODE_ITEM and MODE_SPHERE share controlItemMenu. They differ only in which candidates
        /// setItemMenu collects and which selection a pick fills.
        /// </summary>
        private static int MODE_NORMAL = 0;
        private static int MODE_ITEM = 1;
        private static int MODE_SPHERE = 2;
        /// <summary>
        /// Main-menu rows. Rows 1 to 4 are the sphere slot rows and map to selectItem.spheres[point
        /// - 1]. Rows 2 and 3 have no constants of their own. MENU_NUM is the row count and equals
        /// the length of menuCursorIconPos.
        /// </summary>
        private static int MENU_ITEM = 0;
        private static int MENU_ITEM_SLOT1 = 1;
        private static int MENU_ITEM_SLOT4 = 4;
        private static int MENU_SPHERE = 5;
        private static int MENU_ENTER = 6;
        private static int MENU_NUM = 7;
        /// <summary>
        /// Each array element is drawn as its own 14-pixel line. controlMesInfo and drawMesInfo
        /// tell messages apart by reference, so mesInfo must be set to these exact arrays, not to
        /// copies.
        /// </summary>
        private static string[] MES_NO_ITEM = new string[2] { "ｴﾝﾁｬﾝﾄ可能な装備がありま", "せん。" };
        private static string[] MES_NO_SPHERE = new string[2] { "ｴﾝﾁｬﾝﾄ可能なｽﾌｨｱがありま", "せん。" };
        private static string[] MES_NOT_SET_ITEM = new string[2] { "ｴﾝﾁｬﾝﾄする装備が設定され", "ていません。" };
        private static string[] MES_NOT_SET_SPHERE = new string[2] { "ｴﾝﾁｬﾝﾄするｽﾌｨｱが設定され", "ていません。" };
        private static string[] MES_CHECK_ENCHANT = new string[1] { "本当にｴﾝﾁｬﾝﾄしますか？" };
        private static string[] MES_ENCHANT = new string[1] { "ｴﾝﾁｬﾝﾄに成功しました。" };
        private static string[] MES_END = new string[1] { "ｴﾝﾁｬﾝﾄを終了しますか？" };
        private FieldScene fieldScene;
        private int mode;
        private QuillPen cursorIcon;
        /// <summary>
        /// Cursor icon x,y for each main-menu row, indexed by menuCursor.point, so the order must
        /// follow the MENU_* values. For example, point 5 (MENU_SPHERE) draws at (37,166), just
        /// above the sphere name box at y 174.
        /// </summary>
        private int[][] menuCursorIconPos = new int[7][]
        {
            new int[2] {37, 57},
            new int[2] {37, 89},
            new int[2] {37, 104},
            new int[2] {37, 119},
            new int[2] {37, 134},
            new int[2] {37, 166},
            new int[2] {85, 222}
        };
        private MenuCursor menuCursor;
        private Item selectItem;
        private Item selectSphere;
        /// <summary>
        /// Rebuilt by setItemMenu each time a picker opens. It is read only while mode is MODE_ITEM
        /// or MODE_SPHERE, indexed by itemMenuCursor.point.
        /// </summary>
        private Item[] itemMenus;
        /// <summary>
        /// drawItem and drawSphere draw at most this many rows, starting at viewPoint.
        /// </summary>
        private int itemMenuViewNum = 10;
        private MenuCursor itemMenuCursor;
        private Info info;
        /// <summary>
        /// A non-null value means a message box is open; it takes all input in control and is drawn
        /// last. isMesInfo is the yes/no choice, where true puts the cursor on the left "はい"
        /// choice.
        /// </summary>
        private string[] mesInfo;
        private bool isMesInfo;

        /// <summary>
        /// The scene supplies the PC model used for the avatar and equipped checks, and the sound
        /// player.
        /// </summary>
        public FieldItemSphereEnchantDialog(FieldScene fs)
        {
            isFullScreen = true;
            fieldScene = fs;
        }

        /// <summary>
        /// A passed category-1 item (treated as equipment elsewhere) becomes selectItem and parks
        /// the cursor on the sphere row. A category-4 item becomes selectSphere and parks it on the
        /// equipment row. Null starts on the equipment row. Any other category leaves point at
        /// MenuCursor's initial value.
        /// </summary>
        public void create(Item item)
        {
            menuCursor = new MenuCursor();
            menuCursor.menuListNum = MENU_NUM;
            if (item != null)
            {
                if (1 == item.getMaster().categoryId)
                {
                    selectItem = item;
                    menuCursor.point = MENU_SPHERE;
                }
                else if (4 == item.getMaster().categoryId)
                {
                    selectSphere = item;
                    menuCursor.point = MENU_ITEM;
                }
            }
            else
            {
                menuCursor.point = MENU_ITEM;
            }
            itemMenuCursor = new MenuCursor();
            itemMenuCursor.viewNum = itemMenuViewNum;
            info = new Info();
            info.create();
            mode = MODE_NORMAL;
            mesInfo = null;
        }

        /// <summary>
        /// createImage and disposeImage manage only the cursor icon, while dispose() releases only
        /// the info panel, so both pairs must run. isCreateImage is false after creation and true
        /// after disposal.
        /// </summary>
        public override void createImage()
        {
            cursorIcon = new QuillPen();
            cursorIcon.create();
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
            Tools_common.SystemGCCollect();
            isCreateImage = true;
        }

        /// <summary>
        /// Label 2 shows "ｸﾘｱ" only on the equipment or sphere row when that row has a selection,
        /// matching the key 22 handling in controlNormal. Outside the main menu both labels are
        /// blank.
        /// </summary>
        public override void setSoftLabel(Canvas canvas)
        {
            if (MODE_NORMAL == mode)
            {
                canvas.setSoftLabel(1, "ｷｬﾝｾﾙ");
                if (MENU_ITEM == menuCursor.point)
                {
                    if (selectItem != null)
                    {
                        canvas.setSoftLabel(2, "ｸﾘｱ");
                    }
                    else
                    {
                        canvas.setSoftLabel(2, null);
                    }
                }
                else if (MENU_SPHERE == menuCursor.point)
                {
                    if (selectSphere != null)
                    {
                        canvas.setSoftLabel(2, "ｸﾘｱ");
                    }
                    else
                    {
                        canvas.setSoftLabel(2, null);
                    }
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
        /// A null on either side acts as a wildcard. A null item accepts any sphere, and a null
        /// sphere accepts any item whose isEnchant() is true. When both are given, a
        /// non-enchantable item gives false.
        /// </summary>
        private bool isCheckEnchant(Item item, Item sphere)
        {
            if (item == null)
            {
                return true;
            }
            if (sphere == null)
            {
                return item.isEnchant();
            }
            if (item.isEnchant())
            {
                int num = 0;
                MasterEquipment equipment = item.getMaster() as MasterEquipment;
                // Builds a bit mask of the slots the equipment occupies; for example,
                // equipmentSlot {2, 5} gives num = 4 | 32 = 36.
                for (int i = 0; i < equipment.equipmentSlot.Length; i++)
                {
                    num |= 1 << equipment.equipmentSlot[i];
                }
                MasterSphere masterSphere = sphere.getMaster() as MasterSphere;
                // A sphere with an attribute is refused when the item already carries an attribute
                // other than ID_NON.
                if (masterSphere.attributeId != 0 && com.garnorex.ellicia.master.MasterAttribute.ID_NON != item.getAttributeId())
                {
                    return false;
                }
                // The first slot found in this fixed order (right hand, head, body, legs, left
                // hand) decides which sphere flag is needed. An item in several slots is judged
                // only by the earliest one, and an item in none of them gives false.
                if ((num & (1 << PCModel.EQUIPMENT_SLOT_RIGHT_HAND)) != 0)
                {
                    return masterSphere.isSphereFlag(MasterSphere.SPHERE_WEAPON);
                }
                if ((num & (1 << PCModel.EQUIPMENT_SLOT_HEAD)) != 0)
                {
                    return masterSphere.isSphereFlag(MasterSphere.SPHERE_HEAD);
                }
                if ((num & (1 << PCModel.EQUIPMENT_SLOT_BODY)) != 0)
                {
                    return masterSphere.isSphereFlag(MasterSphere.SPHERE_BODY);
                }
                if ((num & (1 << PCModel.EQUIPMENT_SLOT_LEGS)) != 0)
                {
                    return masterSphere.isSphereFlag(MasterSphere.SPHERE_LEGS);
                }
                if ((num & (1 << PCModel.EQUIPMENT_SLOT_LEFT_HAND)) != 0)
                {
                    return masterSphere.isSphereFlag(MasterSphere.SPHERE_SHIELD);
                }
            }
            return false;
        }

        /// <summary>
        /// Locked items, items the PC model reports as avatar, and anything outside category 1 are
        /// excluded. The rest are tested against the current selectSphere, so only equipment that
        /// sphere fits is offered.
        /// </summary>
        private bool isCheckEquip(Item item)
        {
            if (item.isLock)
            {
                return false;
            }
            if ((fieldScene.pc.model as PCModel).isAvatar(item))
            {
                return false;
            }
            com.garnorex.ellicia.master.item.MasterItem master = item.getMaster();
            if (1 != master.categoryId)
            {
                return false;
            }
            return isCheckEnchant(item, selectSphere);
        }

        /// <summary>
        /// Same test for spheres, with no avatar check, matched against the current selectItem.
        /// </summary>
        private bool isCheckSphere(Item item)
        {
            if (item.isLock)
            {
                return false;
            }
            com.garnorex.ellicia.master.item.MasterItem master = item.getMaster();
            if (4 != master.categoryId)
            {
                return false;
            }
            return isCheckEnchant(selectItem, item);
        }

        /// <summary>
        /// Two passes over the bag's linked list: the first counts matches and the second fills an
        /// array of exactly that size. Both passes must use the same test for the fill to match the
        /// count. The result reflects mode, so mode must be set before the call.
        /// </summary>
        private void setItemMenu()
        {
            int num = 0;
            for (Item item = FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
            {
                if (MODE_ITEM == mode)
                {
                    if (isCheckEquip(item))
                    {
                        num++;
                    }
                }
                else if (MODE_SPHERE == mode && isCheckSphere(item))
                {
                    num++;
                }
            }
            // A zero count yields an empty array, which controlNormal checks to decide whether to
            // open the picker.
            itemMenus = new Item[num];
            num = 0;
            for (Item item2 = FieldData.PLAYER_ITEMBAG.playerItem; item2 != null; item2 = item2.next)
            {
                if (MODE_ITEM == mode)
                {
                    if (isCheckEquip(item2))
                    {
                        itemMenus[num] = item2;
                        num++;
                    }
                }
                else if (MODE_SPHERE == mode && isCheckSphere(item2))
                {
                    itemMenus[num] = item2;
                    num++;
                }
            }
            // The picker always reopens at the top of the list.
            itemMenuCursor.menuListNum = num;
            itemMenuCursor.point = 0;
            itemMenuCursor.viewPoint = 0;
        }

        /// <summary>
        /// Queues the PlayerSphereSet request on the game server connection, then mirrors it
        /// locally. The first null entry of spheres receives the sphere's master, and one unit of
        /// the sphere is removed from the bag. break stops after a single slot. The MES_ENCHANT
        /// message closes the dialog once acknowledged.
        /// </summary>
        private void enchant()
        {
            NetworkThread.gameServerTCPConnector.add(new PlayerSphereSet(selectItem.id, selectSphere.id));
            for (int i = 0; i < selectItem.spheres.Length; i++)
            {
                if (selectItem.spheres[i] == null)
                {
                    selectItem.spheres[i] = selectSphere.getMaster() as MasterSphere;
                    FieldData.PLAYER_ITEMBAG.discard2(selectSphere, 1);
                    break;
                }
            }
            mesInfo = MES_ENCHANT;
        }

        /// <summary>
        /// The first call after isKeyFlg is false only sets the flag and handles no input that
        /// frame. After that, priority runs message box, then info panel, then main menu or picker,
        /// so an open box blocks all menu keys. Keys 32 and 10 close the info panel.
        /// </summary>
        public override void control()
		{
            if (!isKeyFlg)
            {
                isKeyFlg = true;
                return;
            }
            if (mesInfo != null)
            {
                controlMesInfo();
            }
            else if (info.isDraw)
            {
                SmartphoneUIFlag.show(1);
                SmartphoneUIFlag.show(32);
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
                controlItemMenu();
            }
            else if (MODE_SPHERE == mode)
            {
                controlItemMenu();
            }
            // The cursor animation advances on every handled frame, whichever branch ran.
            cursorIcon.nextImage();
            SmartphoneUIFlag.hide(33);
        }
        /// <summary>
        /// Flag 32 is shown only where key 10 would open the info panel: the equipment row with a
        /// selection, or a filled slot row. Flag 45 is shown on the equipment and sphere rows,
        /// which key 20 opens. Key handling is an else-if chain, so at most one key acts per frame.
        /// </summary>
        private void controlNormal()
        {
            SmartphoneUIFlag.show(1);
            if (selectItem != null)
            {
                if (MENU_ITEM == menuCursor.point)
                {
                    SmartphoneUIFlag.show(32);
                }
                else if (MENU_ITEM_SLOT1 <= menuCursor.point && menuCursor.point <= MENU_ITEM_SLOT4 && menuCursor.point <= selectItem.spheres.Length && selectItem.spheres[menuCursor.point - 1] != null)
                {
                    SmartphoneUIFlag.show(32);
                }
            }
            if (MENU_ITEM == menuCursor.point)
            {
                SmartphoneUIFlag.show(45);
            }
            else if (MENU_SPHERE == menuCursor.point)
            {
                SmartphoneUIFlag.show(45);
            }
            // Mode is switched before setItemMenu because setItemMenu reads it. If no candidates
            // exist, the mode reverts and a "nothing available" message opens instead.
            if (Key.isKeyPush(20))
            {
                if (MENU_ITEM == menuCursor.point)
                {
                    mode = MODE_ITEM;
                    setItemMenu();
                    if (itemMenus.Length != 0)
                    {
                        fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
                    }
                    else
                    {
                        mode = MODE_NORMAL;
                        mesInfo = MES_NO_ITEM;
                    }
                }
                else if (MENU_SPHERE == menuCursor.point)
                {
                    mode = MODE_SPHERE;
                    setItemMenu();
                    if (itemMenus.Length != 0)
                    {
                        fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
                    }
                    else
                    {
                        mode = MODE_NORMAL;
                        mesInfo = MES_NO_SPHERE;
                    }
                }
                else if (MENU_ENTER == menuCursor.point)
                {
                    // The enter row needs both selections. Otherwise it shows the message for
                    // whichever one is missing, checking the equipment first.
                    if (selectItem == null)
                    {
                        mesInfo = MES_NOT_SET_ITEM;
                    }
                    else if (selectSphere == null)
                    {
                        mesInfo = MES_NOT_SET_SPHERE;
                    }
                    else
                    {
                        mesInfo = MES_CHECK_ENCHANT;
                        // The confirmation question opens with the choice on false, so pressing
                        // key 20 at once cancels.
                        isMesInfo = false;
                        fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
                    }
                }
            }
            else if (Key.isKeyPush(32) || Key.isKeyPush(21))
            {
                // Keys 32 and 21 open the end question, also defaulting to false.
                mesInfo = MES_END;
                isMesInfo = false;
            }
            else if (Key.isKeyPush(22))
            {
                // Key 22 clears only the selection under the cursor. It does nothing on other
                // rows, matching the soft label.
                if (MENU_ITEM == menuCursor.point)
                {
                    selectItem = null;
                }
                else if (MENU_SPHERE == menuCursor.point)
                {
                    selectSphere = null;
                }
            }
            else if (Key.isKeyPush(10))
            {
                // Key 10 shows the info panel for the selected equipment, for a filled slot's
                // sphere master, or for the selected sphere.
                if (selectItem != null)
                {
                    if (MENU_ITEM == menuCursor.point)
                    {
                        info.setItem(selectItem);
                        info.isDraw = true;
                    }
                    else if (MENU_ITEM_SLOT1 <= menuCursor.point && menuCursor.point <= MENU_ITEM_SLOT4 && menuCursor.point <= selectItem.spheres.Length && selectItem.spheres[menuCursor.point - 1] != null)
                    {
                        info.setItem(selectItem.spheres[menuCursor.point - 1]);
                        info.isDraw = true;
                    }
                }
                if (selectSphere != null && MENU_SPHERE == menuCursor.point)
                {
                    info.setItem(selectSphere);
                    info.isDraw = true;
                }
            }
            else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
            {
                // Up and down wrap around through upLoop and downLoop, and also repeat while the
                // key is held long enough for isKeyLongDown(…, 5).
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
        /// Picker mode is entered only when itemMenus is non-empty, so reading itemMenus[point] is
        /// in range. Key 20 fills the selection for the current mode and returns to the main menu.
        /// The pick is not rechecked against the other selection, because the list was already
        /// filtered by it. Key 32 returns with nothing changed.
        /// </summary>
        private void controlItemMenu()
        {
            SmartphoneUIFlag.show(1);
            SmartphoneUIFlag.show(32);
            if (Key.isKeyPush(20))
            {
                if (MODE_ITEM == mode)
                {
                    selectItem = itemMenus[itemMenuCursor.point];
                }
                else if (MODE_SPHERE == mode)
                {
                    selectSphere = itemMenus[itemMenuCursor.point];
                }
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
        /// Keys 16 and 18 move the yes/no choice to true and false. Key 20 acts by message.
        /// </summary>
        private void controlMesInfo()
        {
            SmartphoneUIFlag.show(1);
            if (Key.isKeyPush(20))
            {
                if (MES_CHECK_ENCHANT == mesInfo)
                {
                    // On confirm, enchant() replaces mesInfo with MES_ENCHANT, so the return skips
                    // the line that clears mesInfo. Choosing false just closes the box.
                    if (isMesInfo)
                    {
                        enchant();
                        return;
                    }
                }
                else if (MES_ENCHANT == mesInfo)
                {
                    // Acknowledging success ends the dialog. MES_END ends it only when the choice
                    // is true. Every other message simply closes.
                    isActive = false;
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
        /// Later layers paint over earlier ones. The message box is drawn last so it sits on top of
        /// the pickers and the info panel.
        /// </summary>
        public override void draw(Graphics g)
        {
            ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            g.drawString("ｽﾌｨｱ(ｴﾝﾁｬﾝﾄ)", 84, 6 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            drawNormal(g);
            if (MODE_ITEM == mode)
            {
                drawItem(g);
            }
            else if (MODE_SPHERE == mode)
            {
                drawSphere(g);
            }
            drawComment(g);
            drawInfo(g);
            drawMesInfo(g);
        }

        /// <summary>
        /// Slot row i is grey when there is no equipment, or when i &gt;= sphereSlotDefault +
        /// sphereSlotRelease. For example, with default 1, release 1 and a 1-entry spheres array,
        /// row 0 shows the sphere name or "空", row 1 is dark and shows "封印", and rows 2 and 3 are
        /// grey and blank.
        /// </summary>
        private void drawNormal(Graphics g)
        {
            ImageParchment.drawParchment(g, 24, 40, 8, 9);
            g.setColor(Graphics.getColorOfRGB(48, 28, 7));
            g.fillRect(59, 65, 122, 14);
            g.fillRect(59, 174, 122, 14);
            g.fillRect(107, 230, 26, 14);
            g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            g.drawString("装備", 108, 52 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("ｴﾝﾁｬﾝﾄ状態", 90, 84 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("ｽﾌｨｱ", 108, 161 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            if (selectItem != null)
            {
                g.setClip(59, 65, 122, 14);
                // Equipment the PC currently wears is drawn in yellow, in both this panel and
                // drawItem.
                if ((fieldScene.pc.model as PCModel).isEquipment(selectItem))
                {
                    g.setColor(Graphics.getColorOfRGB(255, 255, 128));
                }
                else
                {
                    g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                }
                g.drawString(selectItem.getName(), 60, 66 + com.tordetra.ui.Font.getDefaultFont().getAscent());
                g.clearClip();
            }
            for (int i = 0; i < 4; i++)
            {
                g.setClip(59, 97 + 15 * i, 122, 14);
                if (selectItem == null)
                {
                    g.setColor(Graphics.getColorOfRGB(170, 170, 170));
                }
                else
                {
                    MasterEquipment masterEquipment = selectItem.getMaster() as MasterEquipment;
                    if (masterEquipment.sphereSlotDefault + masterEquipment.sphereSlotRelease <= i)
                    {
                        g.setColor(Graphics.getColorOfRGB(170, 170, 170));
                    }
                    else
                    {
                        g.setColor(Graphics.getColorOfRGB(48, 28, 7));
                    }
                }
                g.fillRect(59, 97 + 15 * i, 122, 14);
                g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                string text = null;
                if (selectItem != null)
                {
                    if (selectItem.spheres.Length <= i)
                    {
                        MasterEquipment masterEquipment2 = selectItem.getMaster() as MasterEquipment;
                        if (masterEquipment2.sphereSlotDefault + masterEquipment2.sphereSlotRelease > i)
                        {
                            text = "封印";
                        }
                    }
                    else if (selectItem.spheres[i] == null)
                    {
                        text = "空";
                    }
                    else
                    {
                        text = selectItem.spheres[i].getName();
                    }
                }
                if (text != null)
                {
                    g.drawString(text, 60, 98 + 15 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
                }
                g.clearClip();
            }
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            if (selectSphere != null)
            {
                g.setClip(59, 174, 122, 14);
                g.drawString(selectSphere.getMaster().getName(), 60, 175 + com.tordetra.ui.Font.getDefaultFont().getAscent());
                g.clearClip();
            }
            g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            g.drawString("ｽﾌｨｱは一度ｴﾝﾁｬﾝﾄを行うと", 48, 194 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString("外すことができません。", 48, 208 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            g.drawString("決定", 108, 231 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            // The main cursor is drawn only when the main menu has input focus, that is, with no
            // picker, info panel or message open.
            if (MODE_NORMAL == mode && !info.isDraw && mesInfo == null)
            {
                cursorIcon.drawMoveImage(g, menuCursorIconPos[menuCursor.point][0], menuCursorIconPos[menuCursor.point][1]);
            }
        }

        /// <summary>
        /// checkView runs before drawing so viewPoint follows the cursor. Rows run from viewPoint
        /// and stop at the list end. The cursor is drawn beside the row whose index equals point
        /// unless the info panel is open.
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
                if ((fieldScene.pc.model as PCModel).isEquipment(itemMenus[itemMenuCursor.viewPoint + i]))
                {
                    g.setColor(Graphics.getColorOfRGB(255, 255, 128));
                }
                else
                {
                    g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                }
                g.drawString(itemMenus[itemMenuCursor.viewPoint + i].getName(), 60, 74 + 15 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
                g.clearClip();
                if (itemMenuCursor.viewPoint + i == itemMenuCursor.point && !info.isDraw)
                {
                    cursorIcon.drawMoveImage(g, 36, 64 + 15 * i);
                }
            }
            // The scroll bar is drawn when isViewOver() reports true; it is given viewPoint,
            // viewNum and the list length.
            if (itemMenuCursor.isViewOver())
            {
                ScrollBar.draw(g, 182, 73, 149, itemMenuCursor.viewPoint, itemMenuCursor.viewNum, itemMenuCursor.menuListNum);
            }
        }

        /// <summary>
        /// Same layout as drawItem, shifted left, with no equipped highlight. It adds each sphere's
        /// stack count, right-aligned so its text ends at x 191.
        /// </summary>
        private void drawSphere(Graphics g)
        {
            itemMenuCursor.checkView();
            ImageParchment.drawParchment(g, 36, 64, 7, 7);
            for (int i = 0; i < itemMenuCursor.viewNum; i++)
            {
                if (itemMenuCursor.menuListNum <= itemMenuCursor.viewPoint + i)
                {
                    break;
                }
                g.setColor(Graphics.getColorOfRGB(48, 28, 7));
                g.fillRect(49, 73 + 15 * i, 122, 14);
                g.fillRect(172, 73 + 15 * i, 20, 14);
                g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                g.drawString(itemMenus[itemMenuCursor.viewPoint + i].getName(), 50, 74 + 15 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
                string text = itemMenus[itemMenuCursor.viewPoint + i].stack + "";
                g.drawString(text, 191 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(text), 74 + 15 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
                if (itemMenuCursor.viewPoint + i == itemMenuCursor.point && !info.isDraw)
                {
                    cursorIcon.drawMoveImage(g, 26, 64 + 15 * i);
                }
            }
            if (itemMenuCursor.isViewOver())
            {
                ScrollBar.draw(g, 193, 73, 149, itemMenuCursor.viewPoint, itemMenuCursor.viewNum, itemMenuCursor.menuListNum);
            }
        }

        /// <summary>
        /// The comment follows the same row rules as controlNormal; in picker mode it is the
        /// comment of the item under the cursor. The text is wrapped to at most three lines, with
        /// width 240 minus twice the font height, for example 216 for a 12-pixel font. Wrapping
        /// stops early when getLineBreak does not advance.
        /// </summary>
        private void drawComment(Graphics g)
        {
            ImagePanel.drawPanel(g, 0, 272, 240, 48, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
            string text = null;
            if (MODE_NORMAL == mode)
            {
                if (selectItem != null)
                {
                    if (MENU_ITEM == menuCursor.point)
                    {
                        text = selectItem.getMaster().getComment();
                    }
                    else if (MENU_ITEM_SLOT1 <= menuCursor.point && menuCursor.point <= MENU_ITEM_SLOT4 && menuCursor.point <= selectItem.spheres.Length && selectItem.spheres[menuCursor.point - 1] != null)
                    {
                        text = selectItem.spheres[menuCursor.point - 1].getComment();
                    }
                }
                if (selectSphere != null && MENU_SPHERE == menuCursor.point)
                {
                    text = selectSphere.getMaster().getComment();
                }
            }
            else if (MODE_ITEM == mode || MODE_SPHERE == mode)
            {
                text = itemMenus[itemMenuCursor.point].getMaster().getComment();
            }
            if (text == null)
            {
                return;
            }
            int num = 0;
            int num2 = 0;
            for (int i = 0; i < 3; i++)
            {
                num2 = com.tordetra.ui.Font.getDefaultFont().getLineBreak(text, num, text.Length - num, 240 - com.tordetra.ui.Font.getDefaultFont().getHeight() * 2);
                if (num == num2)
                {
                    break;
                }
                g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                g.drawString(ExMethod.substring(text, num, num2), 12, 277 + 14 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
                num = num2;
            }
        }

        private void drawInfo(Graphics g)
        {
            if (info.isDraw)
            {
                info.draw(g);
            }
        }

        /// <summary>
        /// The end and confirmation questions get two choices, with the cursor on the left when
        /// isMesInfo is true. Every other message gets a single OK with a fixed cursor.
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
                g.drawString(mesInfo[i], 48, 136 + 14 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
            }
            if (MES_END == mesInfo || MES_CHECK_ENCHANT == mesInfo)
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
                return;
            }
            g.drawString("OK", 114, 175 + com.tordetra.ui.Font.getDefaultFont().getAscent());
            cursorIcon.drawMoveImage(g, 90, 165);
        }
    }
}
