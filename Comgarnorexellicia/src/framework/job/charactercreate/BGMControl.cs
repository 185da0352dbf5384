/*
 * Runs the character-creation screen as a set of jobs. BGMControl loads the scene's background
 * music once and then, while mute is off, starts playback or calls check on each run; CameraUpdate
 * places the camera once when it is built. CharacterCreateMenu holds the chosen name, sex, hair,
 * hair color and face, keeps one display row per setting, and sends Enter to a submenu, to IME
 * name entry, or to a new-character request to the game server. CharacterCreateMenuControl calls
 * its control every frame and turns the preview character, while CharacterCreateMenuView draws it.
 * The list submenus share CharacterCreateMenuJob, which handles cursor wrap, a scrolling window
 * and drawing; each subclass fills its list from master data and writes the pick back through the
 * menu's change methods.
 */
using System;
using Job = com.garnorex.ellicia.framework.job.Job;
using GameThread = com.garnorex.ellicia.GameThread;
using Key = com.garnorex.ellicia.Key;
using CharacterSelectScene = com.garnorex.ellicia.framework.scene.CharacterSelectScene;
using CharacterCreateScene = com.garnorex.ellicia.framework.scene.CharacterCreateScene;
using System.Text;
using IMEEventJob = com.garnorex.ellicia.IMEEventJob;
using DialogUtil = com.garnorex.ellicia.util.DialogUtil;

namespace com.garnorex.ellicia.framework.job.charactercreate {
    public class BGMControl : Job {
        private CharacterCreateScene characterCreateScene;

        /// <summary>
        /// True until the first onExecute, so bgm.load runs once for each job instance rather than
        /// on every frame.
        /// </summary>
        private bool isLoad;

        public string errorName() {
            return "BGMControl";
        }

        public BGMControl(CharacterCreateScene ccs) : base() {
            characterCreateScene = ccs;
            isLoad = true;
        }

        /// <summary>
        /// Always returns true. After the one-time load, it acts only when the mute parameter
        /// equals OFF: it calls play if the music is not playing, and check otherwise. When mute is
        /// on, nothing is started or checked.
        /// </summary>
        public bool onExecute(GameThread gt) {
            com.garnorex.ellicia.media.BGM bgm = characterCreateScene.bgm;
            if (isLoad) {
                bgm.load();
                isLoad = false;
            }
            // The mute setting is read from slot ID_MUTE - 1 of PARAMETERS, not from slot ID_MUTE.
            if (com.garnorex.ellicia.configuration.Configuration.PARAMETERS[com.garnorex.ellicia.configuration.Configuration.ID_MUTE - 1].value == com.garnorex.ellicia.configuration.Configuration.OFF) {
                if (!bgm.isPlay) {
                    bgm.play();
                } else {
                    bgm.check();
                }
            }
            return true;
        }
    }
    /// <summary>
    /// All of the work happens in the constructor. onExecute does nothing and returns true, so the
    /// camera stays where it was placed.
    /// </summary>
    public class CameraUpdate : Job {

        private CharacterCreateScene ccScene;

        public string errorName() {
            return "CameraUpdate";
        }

        public CameraUpdate(CharacterCreateScene ccs) : base() {
            ccScene = ccs;
            // The first argument is the start position, raised by the fixed look-at height plus
            // 0.5 and moved 0.5 along Z. It is passed with 2.0, the default pitch and 0.0, and
            // camera.position is given as the last argument.
            ccs.camera.calcPosition(new com.tordetra.ui.util3d.Vector3D(com.garnorex.ellicia.config.FieldConfig.START_POSITION_X, com.garnorex.ellicia.config.FieldConfig.START_POSITION_Y + com.garnorex.ellicia.config.CameraConfig.getFixedLookAt() + 0.5f, com.garnorex.ellicia.config.FieldConfig.START_POSITION_Z + 0.5f), 2.0f, com.garnorex.ellicia.config.FieldConfig.CAMERA_DEFAULT_PICH, 0.0f, ccs.camera.position);
            // The look-at point is the start position raised by the same fixed look-at height, but
            // without the two 0.5 offsets used above.
            ccs.camera.lookAt.set(com.garnorex.ellicia.config.FieldConfig.START_POSITION_X, com.garnorex.ellicia.config.FieldConfig.START_POSITION_Y + com.garnorex.ellicia.config.CameraConfig.getFixedLookAt(), com.garnorex.ellicia.config.FieldConfig.START_POSITION_Z);
            // This runs after both the position and lookAt are set, so the view matrix is built
            // from the new values.
            ccs.camera.createViewMatrix();
        }
        public bool onExecute(GameThread gt) {
            return true;
        }
    }
    /// <summary>
    /// Main character-creation list. Each row shows a label plus the current value, and the chosen
    /// settings are read from its public fields when the new character is sent.
    /// </summary>
    public class CharacterCreateMenu : IMEEventJob {

        public string name;

        public int sex;

        public int hairTypeId;

        public int hairColorId;

        public int faceTypeId;

        /// <summary>
        /// Row indices into menus and STATE_LIST. They are compared with cursor.point to decide
        /// what Enter does; stateNum is the number of rows.
        /// </summary>
        private int stateName = 0;

        private int stateSex = 1;

        private int stateHair = 2;

        private int stateHairColor = 3;

        private int stateFace = 4;

        private int stateEnter = 5;

        private int stateNum = 6;

        /// <summary>
        /// Row labels, indexed by the state fields. Each change method prefixes the matching label
        /// to the new value.
        /// </summary>
        public string[] STATE_LIST = new string[]{"名前 : ", "性別 : ", "髪型 : ", "髪色 : ", "顔\u3000 : ", "決定"};

        private com.tordetra.ui.Image imgPanel;

        private int panelW = 150;

        private int panelH;

        private int panelX;

        private int panelY;

        private int panelBackColor = com.tordetra.ui.Graphics.getColorOfRGB(220, 220, 220);

        private int cursorBoxW = 116;

        private int cursorBoxH = 14;

        private com.garnorex.ellicia.ui.QuillPen cursorIcon;

        private com.garnorex.ellicia.ui.MenuCursor cursor;

        /// <summary>
        /// Text drawn for each row. The change methods fill it, except the final row, whose text is
        /// set once in create.
        /// </summary>
        private string[] menus;

        /// <summary>
        /// Submenu that takes input and draws over the panel. Null means the main list has input.
        /// Submenus set it back to null themselves when they close.
        /// </summary>
        public CharacterCreateMenuJob activeMenu;

        private SexMenu sexMenu;

        private HairMenu hairMenu;

        private HairColorMenu hairColorMenu;

        private FaceMenu faceMenu;

        public CharacterCreateMenu() : base() {
            // The panel is 8 px of padding plus 14 px per row, so six rows give 92. It is centered
            // horizontally, and its bottom edge sits 75 px above the bottom of the display.
            panelH = 8 + 14 * stateNum;
            panelX = (com.tordetra.ui.Display.getWidth() - panelW) / 2;
            panelY = com.tordetra.ui.Display.getHeight() - panelH - 75;
        }

        /// <summary>
        /// Must run before control or draw, because it creates the cursor, menus and imgPanel. The
        /// loading screen advances in steps of 20 as the parts are built.
        /// </summary>
        public void create() {
            LoadingScreen.Instance.SetPercent(20);

            cursorIcon = new com.garnorex.ellicia.ui.QuillPen();
            cursorIcon.create();
            cursor = new com.garnorex.ellicia.ui.MenuCursor();
            cursor.menuListNum = stateNum;
            menus = new string[stateNum];
            menus[stateEnter] = STATE_LIST[stateEnter];
            imgPanel = com.garnorex.ellicia.ui.image.ImagePanel.create(panelW, panelH, com.garnorex.ellicia.ui.image.ImageUI.panelCornerM, panelBackColor);
            imgPanel.setAlpha(160);
            LoadingScreen.Instance.SetPercent(40);

            sexMenu = new SexMenu();
            hairMenu = new HairMenu();
            hairColorMenu = new HairColorMenu();
            faceMenu = new FaceMenu();
            LoadingScreen.Instance.SetPercent(60);
            // Fills the name row with the empty name, so the row shows its label and name is ""
            // rather than null.
            changeName("");
            // The id fields start at 0, and each change method acts only when the id differs, so a
            // non-zero first id returned by a submenu is applied. changeSex also builds the face
            // and hair menus for that sex.
            changeSex(sexMenu.create());
            LoadingScreen.Instance.SetPercent(80);
            changeHairColor(hairColorMenu.create());
        }

        /// <summary>
        /// Releases the panel image and clears activeMenu.
        /// </summary>
        public void dispose() {
            imgPanel.dispose();
            imgPanel = null;
            Tools_common.SystemGCCollect();
            activeMenu = null;
        }

        /// <summary>
        /// Converts the text from UTF-8 to Shift_JIS and back. Characters that Shift_JIS cannot
        /// encode come back as the encoder's replacement character, while characters it can encode
        /// are unchanged.
        /// </summary>
        public static string ConvertEncodingUTF8SJISUTF8(string src_string) {
            Encoding utf8_enc = Encoding.UTF8;
            Encoding sjis_enc = Encoding.GetEncoding("Shift_JIS");

            byte[] utf8_bytes = utf8_enc.GetBytes(src_string);
            byte[] sjis_bytes = Encoding.Convert(utf8_enc, sjis_enc, utf8_bytes);
            string drop_string = sjis_enc.GetString(sjis_bytes);
            byte[] drop_byte = sjis_enc.GetBytes(drop_string);
            byte[] original_byte = Encoding.Convert(sjis_enc, utf8_enc, drop_byte);
            string original_string = utf8_enc.GetString(original_byte);
            return original_string;
        }
        /// <summary>
        /// The limit counts the characters of the converted string; for example, 7 characters fail.
        /// Text over the limit leaves name and its row unchanged and shows an error dialog instead.
        /// </summary>
        public void changeName(string text) {
            string mName = ConvertEncodingUTF8SJISUTF8(text);
            if (mName.Length <= 6) {
                name = mName;
                menus[stateName] = STATE_LIST[stateName] + name;
            } else {
                DialogUtil.showError("文字数超過", "上限：6文字");
            }
        }

        /// <summary>
        /// Choosing the same id does nothing. A new sex rebuilds the face and hair menus for that
        /// sex and selects the first entry of each. SEX_LIST is read at sex - 1, so sex 1 uses slot
        /// 0.
        /// </summary>
        public void changeSex(int id) {
            if (sex != id) {
                sex = id;
                menus[stateSex] = STATE_LIST[stateSex] + SexMenu.SEX_LIST[sex - 1];
                changeFace(faceMenu.create(sex));
                changeHair(hairMenu.create(sex));
            }
        }

        public void changeHair(int id) {
            if (hairTypeId != id) {
                hairTypeId = id;
                // MASTER_HAIRS is indexed at id - 1, so id 1 reads slot 0.
                menus[stateHair] = STATE_LIST[stateHair] + com.garnorex.ellicia.master.MasterData.MASTER_HAIRS[hairTypeId - 1].name;
            }
        }

        public void changeHairColor(int id) {
            if (hairColorId != id) {
                hairColorId = id;
                // MASTER_HAIR_COLORS is read at id - 1, in the same way as hair.
                menus[stateHairColor] = STATE_LIST[stateHairColor] + com.garnorex.ellicia.master.MasterData.MASTER_HAIR_COLORS[hairColorId - 1].name;
            }
        }

        public void changeFace(int id) {
            if (faceTypeId != id) {
                faceTypeId = id;
                // MASTER_FACES is read at id - 1, in the same way as hair.
                menus[stateFace] = STATE_LIST[stateFace] + com.garnorex.ellicia.master.MasterData.MASTER_FACES[faceTypeId - 1].name;
            }
        }

        /// <summary>
        /// Returns false while a submenu has input, and does nothing else in that case. Otherwise
        /// it handles Enter, Up and Down on the main list and returns true, so the caller only
        /// processes Cancel for the main list.
        /// </summary>
        public bool control(CharacterCreateScene ccs) {
            if (activeMenu != null) {
                activeMenu.control(ccs);
                return false;
            }
            if (Key.isKeyPush(Key.ENTER)) {
                if (stateName == cursor.point) {
                    // Opens the IME with empty text and makes this menu the canvas job, so the
                    // finished text comes back through IMEEvent.
                    Ellicia.gameThread.canvas.imeOn("", 0, 1);
                    Ellicia.gameThread.canvas.job = this;
                } else if (stateSex == cursor.point) {
                    activeMenu = sexMenu;
                } else if (stateHair == cursor.point) {
                    activeMenu = hairMenu;
                } else if (stateHairColor == cursor.point) {
                    activeMenu = hairColorMenu;
                } else if (stateFace == cursor.point) {
                    activeMenu = faceMenu;

                } else if (stateEnter == cursor.point) {
                    // An empty name sends the cursor back to the name row and shows an error.
                    // Otherwise the current settings are sent to the game server with the
                    // MasterJob.ID_INTERN_VENTURER job id.
                    if ("".Equals(name)) {
                        cursor.point = 0;
                        DialogUtil.showError("Error", "名前未入力");
                    } else {
                        com.garnorex.ellicia.network.protocol.set.player.PlayerNewCharacter p = new com.garnorex.ellicia.network.protocol.set.player.PlayerNewCharacter();
                        p.create(name, sex, hairTypeId, hairColorId, faceTypeId, com.garnorex.ellicia.job.MasterJob.ID_INTERN_VENTURER);
                        com.garnorex.ellicia.network.GameServerHttpConnector conn = new com.garnorex.ellicia.network.GameServerHttpConnector(com.garnorex.ellicia.config.NetworkConfig.GAME_SERVER);
                        conn.add(p);
                        // p.error is read as soon as request returns, and its value alone decides
                        // which branch runs next.
                        conn.request(false);
                        // A duplicate name or an NG word clears the name and moves the cursor to
                        // the name row. Any other error value leaves the scene by reserving
                        // character select.
                        if (p.error == com.garnorex.ellicia.network.protocol.set.player.PlayerNewCharacter.ERROR_NAME_DUPLICATE) {
                            changeName("");
                            cursor.point = 0;
                            DialogUtil.showError("Error", "名前重複");
                        } else if (p.error == com.garnorex.ellicia.network.protocol.set.player.PlayerNewCharacter.ERROR_NG_WORD) {
                            changeName("");
                            cursor.point = 0;
                            DialogUtil.showError("Error", "NGﾜｰﾄﾞが含まれています");
                        } else {
                            CharacterSelectScene next = new CharacterSelectScene();
                            Ellicia.gameThread.reserveScene = next;
                        }
                    }
                }
            } else if (Key.isKeyPush(Key.TOP)) {
                // Up and Down move the cursor through upLoop or downLoop and call change on the
                // quill icon.
                cursor.upLoop();
                cursorIcon.change();
            } else if (Key.isKeyPush(Key.BOTTOM)) {
                cursor.downLoop();
                cursorIcon.change();
            }
            // Runs on every call that reaches this point, even without key input, so the icon
            // keeps stepping through its images.
            cursorIcon.nextImage();
            return true;
        }

        public void draw(com.tordetra.ui.Graphics g) {
            g.drawImage(imgPanel, panelX, panelY);
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(235, 235, 235));
            // The highlight box is at panelY + 4 + 14 × row. For example, row 2 puts it at panelY
            // + 32, and the text below starts 1 px lower plus the font ascent.
            g.fillRect(panelX + 18, panelY + 4 + 14 * cursor.point, cursorBoxW, cursorBoxH);
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
            for (int i = 0; i < menus.Length; i++) {
                g.drawString(menus[i], panelX + 19, panelY + 5 + com.tordetra.ui.Font.getDefaultFont().getAscent() + 14 * i);
            }
            // The main quill cursor is hidden while a submenu draws its own cursor.
            if (activeMenu != null) {
                activeMenu.draw(g);
            } else {
                cursorIcon.drawMoveImage(g, panelX - 5, panelY - 5 + 14 * cursor.point);
            }
            // The key hint is drawn at fixed coordinates, whatever the display size.
            int keyX = 134;
            int keyY = 290 + com.tordetra.ui.Font.getDefaultFont().getAscent();
            com.garnorex.ellicia.media.ImageManager.drawFacing(g, "左右ｷｰ:ｷｬﾗｸﾀｰ回転", keyX, keyY, com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255), com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
        }

        /// <summary>
        /// Only FINISH with non-empty text renames. Empty text or any other event type keeps the
        /// current name.
        /// </summary>
        public void IMEEvent(int type, string text) {
            if (type == com.garnorex.ellicia.Key.FINISH) {
                if (text.Length > 0) {
                    changeName(text);
                }
            }
        }
    }
    public class CharacterCreateMenuControl : Job {

        private CharacterCreateScene characterCreateScene;

        public string errorName() {
            return "CharacterCreateMenuControl";
        }

        public CharacterCreateMenuControl(CharacterCreateScene ccs) : base() {
            characterCreateScene = ccs;
        }

        /// <summary>
        /// Always returns true. It runs the menu every frame and, while Left or Right is held,
        /// turns the preview character by 80 per second scaled by elapsed time; for example, 0.05 s
        /// gives 4.
        /// </summary>
        public bool onExecute(GameThread gt) {
            CharacterCreateMenu m = characterCreateScene.cMenu;
            bool is_control = m.control(characterCreateScene);
            // Cancel returns to character select only when control returned true. A Cancel that
            // closes a submenu makes control return false, so the same press does not also leave
            // the scene.
            if (is_control && Key.isKeyPush(Key.CLEAR)) {
                CharacterSelectScene next = new CharacterSelectScene();
                gt.reserveScene = next;
            }
            if (Key.isKeyDown(Key.LEFT)) {
                characterCreateScene.pc.degree -= 80.0f * Ellicia.gameThread.elapseTimeBySec;
            } else if (Key.isKeyDown(Key.RIGHT)) {
                characterCreateScene.pc.degree += 80.0f * Ellicia.gameThread.elapseTimeBySec;
            }
            return true;
        }
    }
    /// <summary>
    /// Base class for the list submenus. A subclass's create must fill ids, names and menuListNum
    /// and build imgPanel before draw runs. select writes ids[cursorPoint] back to the main menu.
    /// </summary>
    public abstract class CharacterCreateMenuJob {

        public int cursorPoint;

        public int menuListNum;

        /// <summary>
        /// Most rows the panel shows at once. It caps the panel height in subclasses and the rows
        /// draw paints.
        /// </summary>
        public static int MAX_VIEW_NUM = 10;

        /// <summary>
        /// Index of the first row shown in the scrolling window.
        /// </summary>
        public int menuViewY;

        public int[] ids;

        public string[] names;

        public com.tordetra.ui.Image imgPanel;

        public int panelX;

        public int panelY = 165;

        public int panelBackColor = com.tordetra.ui.Graphics.getColorOfRGB(220, 220, 220);

        public int cursorBoxW = 66;

        public com.garnorex.ellicia.ui.QuillPen cursor;

        public CharacterCreateMenuJob() : base() {
            cursorPoint = 0;
            menuViewY = 0;
        }

        public virtual int create() {
            cursor = new com.garnorex.ellicia.ui.QuillPen();
            cursor.create();
            return 0;
        }

        public virtual void dispose() {
            cursor.dispose();
            cursor = null;
        }

        /// <summary>
        /// Wraps around: with 3 entries, moving up from 0 goes to 2.
        /// </summary>
        public void cursorUp() {
            cursorPoint--;
            if (0 > cursorPoint) {
                cursorPoint = menuListNum - 1;
            }
        }

        /// <summary>
        /// Wraps around: with 3 entries, moving down from 2 goes to 0.
        /// </summary>
        public void cursorDown() {
            cursorPoint++;
            if (menuListNum <= cursorPoint) {
                cursorPoint = 0;
            }
        }

        /// <summary>
        /// Keeps cursorPoint inside the shown window. For example, cursor 12 with the window at 0
        /// moves the window to 12 - 10 + 1 = 3; moving the cursor back to 1 then moves the window
        /// to 1.
        /// </summary>
        public void viewCheck() {
            if (cursorPoint < menuViewY) {
                menuViewY = cursorPoint;
            }
            if (cursorPoint >= menuViewY + MAX_VIEW_NUM) {
                menuViewY = cursorPoint - MAX_VIEW_NUM + 1;
            }
        }

        public abstract void select(CharacterCreateScene ccs);
        /// <summary>
        /// Enter applies the selection and closes the submenu; Clear closes it without applying.
        /// Both return before nextImage, so the icon does not step on that frame.
        /// </summary>
        public void control(CharacterCreateScene ccs) {
            if (Key.isKeyPush(Key.ENTER)) {
                select(ccs);
                ccs.cMenu.activeMenu = null;
                return;
            } else if (Key.isKeyPush(Key.CLEAR)) {
                ccs.cMenu.activeMenu = null;
                return;
            } else if (Key.isKeyPush(Key.TOP)) {
                cursorUp();
                cursor.change();
            } else if (Key.isKeyPush(Key.BOTTOM)) {
                cursorDown();
                cursor.change();
            }
            cursor.nextImage();
        }

        public void draw(com.tordetra.ui.Graphics g) {
            // Runs before any drawing, so the window already follows the cursor when rows and the
            // highlight are placed.
            viewCheck();
            g.drawImage(imgPanel, panelX, panelY);
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(235, 235, 235));
            // The highlight row is the cursor's position relative to the window, for example
            // cursor 12 with window 3 puts it on row 9.
            g.fillRect(panelX + 18, panelY + 4 + 14 * (cursorPoint - menuViewY), cursorBoxW, 14);
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
            // Draws at most MAX_VIEW_NUM rows, starting at names[menuViewY]; row i is drawn 14 × i
            // below the top.
            for (int i = 0; i < names.Length; i++) {
                if (i >= MAX_VIEW_NUM) {
                    break;
                }
                g.drawString(names[i + menuViewY], panelX + 19, panelY + 5 + com.tordetra.ui.Font.getDefaultFont().getAscent() + 14 * i);
            }
            cursor.drawMoveImage(g, panelX - 5, panelY - 5 + 14 * (cursorPoint - menuViewY));
        }
    }
    public class CharacterCreateMenuView : Job {

        private CharacterCreateScene characterCreateScene;

        public string errorName() {
            return "CharacterCreateMenuView";
        }

        public CharacterCreateMenuView(CharacterCreateScene ccs) : base() {
            characterCreateScene = ccs;
        }

        public bool onExecute(GameThread gt) {
            characterCreateScene.cMenu.draw(gt.g);
            return true;
        }

    }
    public class FaceMenu : CharacterCreateMenuJob {

        public FaceMenu(): base() {
        }

        /// <summary>
        /// Scans MASTER_FACES twice. The first pass counts non-null entries with isCreate set and a
        /// matching sex to size ids and names; the second pass fills them in table order. Returns
        /// the first matching id, and an empty result makes ids[0] throw IndexOutOfRangeException.
        /// </summary>
        public int create(int sexId) {
            base.create();
            cursorPoint = 0;
            int num = 0;

            for (int i = 0; i < com.garnorex.ellicia.master.MasterData.MASTER_FACES.Length; i++) {
                if (com.garnorex.ellicia.master.MasterData.MASTER_FACES[i] != null && com.garnorex.ellicia.master.MasterData.MASTER_FACES[i].isCreate && sexId == com.garnorex.ellicia.master.MasterData.MASTER_FACES[i].sex) {
                    num++;
                }
            }
            menuListNum = num;
            ids = new int[num];
            names = new string[num];
            num = 0;
            for (int i = 0; i < com.garnorex.ellicia.master.MasterData.MASTER_FACES.Length; i++) {
                if (com.garnorex.ellicia.master.MasterData.MASTER_FACES[i] != null && com.garnorex.ellicia.master.MasterData.MASTER_FACES[i].isCreate && sexId == com.garnorex.ellicia.master.MasterData.MASTER_FACES[i].sex) {
                    ids[num] = com.garnorex.ellicia.master.MasterData.MASTER_FACES[i].id;
                    names[num] = com.garnorex.ellicia.master.MasterData.MASTER_FACES[i].name;
                    num++;
                }
            }
            // Releases any panel from an earlier create, since the list size can change with sex.
            if (imgPanel != null) {
                imgPanel.dispose();
                imgPanel = null;
                Tools_common.SystemGCCollect();
            }
            // The panel height uses at most MAX_VIEW_NUM rows. For example, 12 faces give 8 + 14 ×
            // 10 = 148 px, and the panel is 90 px wide and centered.
            int n = menuListNum;
            if (n >= CharacterCreateMenuJob.MAX_VIEW_NUM) {
                n = CharacterCreateMenuJob.MAX_VIEW_NUM;
            }
            imgPanel = com.garnorex.ellicia.ui.image.ImagePanel.create(90, 8 + 14 * n, com.garnorex.ellicia.ui.image.ImageUI.panelCornerM, panelBackColor);
            panelX = (com.tordetra.ui.Display.getWidth() - imgPanel.getWidth()) / 2;
            return ids[0];
        }
        public override void dispose() {
            base.dispose();
            imgPanel.dispose();
            imgPanel = null;
            Tools_common.SystemGCCollect();
        }
        /// <summary>
        /// Passes the id under the cursor to the main menu, which ignores it if that face is
        /// already chosen.
        /// </summary>
        public override void select(CharacterCreateScene ccs) {
            ccs.cMenu.changeFace(ids[cursorPoint]);
        }
    }
    public class HairColorMenu : CharacterCreateMenuJob {

        public HairColorMenu() : base() {
        }

        /// <summary>
        /// Works like the face and hair menus but filters only on non-null and isCreate, so the
        /// list is the same for both sexes. Returns the first id, and an empty list throws at
        /// ids[0].
        /// </summary>
        public override int create() {
            base.create();
            cursorPoint = 0;
            int num = 0;

            for (int i = 0; i < com.garnorex.ellicia.master.MasterData.MASTER_HAIR_COLORS.Length; i++) {
                if (com.garnorex.ellicia.master.MasterData.MASTER_HAIR_COLORS[i] != null && com.garnorex.ellicia.master.MasterData.MASTER_HAIR_COLORS[i].isCreate) {
                    num++;
                }
            }
            menuListNum = num;
            ids = new int[num];
            names = new string[num];
            num = 0;
            for (int i = 0; i < com.garnorex.ellicia.master.MasterData.MASTER_HAIR_COLORS.Length; i++) {
                if (com.garnorex.ellicia.master.MasterData.MASTER_HAIR_COLORS[i] != null && com.garnorex.ellicia.master.MasterData.MASTER_HAIR_COLORS[i].isCreate) {
                    ids[num] = com.garnorex.ellicia.master.MasterData.MASTER_HAIR_COLORS[i].id;
                    names[num] = com.garnorex.ellicia.master.MasterData.MASTER_HAIR_COLORS[i].name;
                    num++;
                }
            }
            if (imgPanel != null) {
                imgPanel.dispose();
                imgPanel = null;
                Tools_common.SystemGCCollect();
            }
            int n = menuListNum;
            if (n >= CharacterCreateMenuJob.MAX_VIEW_NUM) {
                n = CharacterCreateMenuJob.MAX_VIEW_NUM;
            }
            imgPanel = com.garnorex.ellicia.ui.image.ImagePanel.create(90, 8 + 14 * n, com.garnorex.ellicia.ui.image.ImageUI.panelCornerM, panelBackColor);
            panelX = (com.tordetra.ui.Display.getWidth() - imgPanel.getWidth()) / 2;
            return ids[0];
        }
        public override void dispose() {
            base.dispose();
            imgPanel.dispose();
            imgPanel = null;
            Tools_common.SystemGCCollect();
        }
        /// <summary>
        /// Passes the id under the cursor to the main menu, which ignores an unchanged color.
        /// </summary>
        public override void select(CharacterCreateScene ccs) {
            ccs.cMenu.changeHairColor(ids[cursorPoint]);
        }
    }
    public class HairMenu : CharacterCreateMenuJob {

        public HairMenu() : base() {
        }

        /// <summary>
        /// Works like FaceMenu.create but over MASTER_HAIRS: entries must be non-null, have
        /// isCreate set and match sexId. The panel is sized to at most ten rows, and the first
        /// matching id is returned.
        /// </summary>
        public int create(int sexId) {
            base.create();
            cursorPoint = 0;
            int num = 0;

            for (int i = 0; i < com.garnorex.ellicia.master.MasterData.MASTER_HAIRS.Length; i++) {
                if (com.garnorex.ellicia.master.MasterData.MASTER_HAIRS[i] != null && com.garnorex.ellicia.master.MasterData.MASTER_HAIRS[i].isCreate && sexId == com.garnorex.ellicia.master.MasterData.MASTER_HAIRS[i].sex) {
                    num++;
                }
            }
            menuListNum = num;
            ids = new int[num];
            names = new string[num];
            num = 0;
            for (int i = 0; i < com.garnorex.ellicia.master.MasterData.MASTER_HAIRS.Length; i++) {
                if (com.garnorex.ellicia.master.MasterData.MASTER_HAIRS[i] != null && com.garnorex.ellicia.master.MasterData.MASTER_HAIRS[i].isCreate && sexId == com.garnorex.ellicia.master.MasterData.MASTER_HAIRS[i].sex) {
                    ids[num] = com.garnorex.ellicia.master.MasterData.MASTER_HAIRS[i].id;
                    names[num] = com.garnorex.ellicia.master.MasterData.MASTER_HAIRS[i].name;
                    num++;
                }
            }
            if (imgPanel != null) {
                imgPanel.dispose();
                imgPanel = null;
                Tools_common.SystemGCCollect();
            }
            int n = menuListNum;
            if (n >= CharacterCreateMenuJob.MAX_VIEW_NUM) {
                n = CharacterCreateMenuJob.MAX_VIEW_NUM;
            }
            imgPanel = com.garnorex.ellicia.ui.image.ImagePanel.create(90, 8 + 14 * n, com.garnorex.ellicia.ui.image.ImageUI.panelCornerM, panelBackColor);
            panelX = (com.tordetra.ui.Display.getWidth() - imgPanel.getWidth()) / 2;
            return ids[0];
        }
        public override void dispose() {
            base.dispose();
            imgPanel.dispose();
            imgPanel = null;
            Tools_common.SystemGCCollect();
        }
        /// <summary>
        /// Passes the id under the cursor to the main menu, which ignores an unchanged hair type.
        /// </summary>
        public override void select(CharacterCreateScene ccs) {
            ccs.cMenu.changeHair(ids[cursorPoint]);
        }
    }
}
