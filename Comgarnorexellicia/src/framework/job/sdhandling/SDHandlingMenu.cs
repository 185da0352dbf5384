/*
 * Draws and drives the SD card menu: a fixed four-entry list on a centred panel, a highlight box
 * and an animated cursor icon, while an optional background job takes over from key handling. The
 * scene calls create once, then control and update each frame, draw to render, and dispose at the
 * end; control and draw use the cursor objects, so create must run first. Choosing an entry either
 * reserves the title scene or adds a dialog to the scene's dialog list. When the running job ends,
 * update reports its results as more dialogs and then drops it.
 */
using System;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.ui;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.ui.dialog.sdhandling;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;

namespace com.garnorex.ellicia.framework.job.sdhandling
{
    /// <summary> SDｶｰﾄﾞ操作メニュークラスです。</summary>
    public class SDHandlingMenu
    {
        #region フィールド
        /// <summary>
        /// Owning scene; every dialog this menu opens is added to its dialog list.
        /// </summary>
        private SDHandlingScene scene = null;

        /// <summary>タイトル画像</summary>
        public Image imgLogo = null;
        /// <summary>画像描画X座標</summary>
        private int logoX;
        /// <summary>画像描画Y座標</summary>
        private int logoY;

        /// <summary>メニュー制御番号：タイトルへ移動</summary>
        private int menuTitle = 0;
        /// <summary>メニュー制御番号：SDｶｰﾄﾞに保存</summary>
        private int menuSave = 1;
        /// <summary>メニュー制御番号：SDｶｰﾄﾞのﾃﾞｰﾀ削除</summary>
        private int menuDelete = 2;
        /// <summary>メニュー制御番号：自動保存ﾓｰﾄﾞ切り替え</summary>
        private int menuConfig = 3;
        /// <summary>メニュー数</summary>
        private int menuNum = 4;

        /// <summary>パネル画像S画像展開用W軸</summary>
        private int panelW = 158;
        /// <summary>パネル画像S画像展開用H軸</summary>
        private int panelH;
        /// <summary>パネルX座標</summary>
        private int panelX;
        /// <summary>パネルY座標</summary>
        private int panelY;
        /// <summary>パネル背景色</summary>
        private int panelBackColor = Graphics.getColorOfRGB(0xdc, 0xdc, 0xdc);
        /// <summary>パネル画像</summary>
        private Image imgPanel = null;

        /// <summary>カーソル選択枠W</summary>
        private int cursorBoxW = 128;
        /// <summary>カーソル選択枠H</summary>
        private int cursorBoxH = 14;

        /// <summary>メニュー文字配列</summary>
        private String[] menuList = new String[] { "ﾀｲﾄﾙへ戻る", "SDｶｰﾄﾞにﾃﾞｰﾀを保存", "SDｶｰﾄﾞのﾃﾞｰﾀを削除", "自動保存ﾓｰﾄﾞ切り替え" };

        /// <summary>カーソルアイコン</summary>
        private QuillPen cursorIcon = null;
        /// <summary>カーソル</summary>
        private MenuCursor cursor = null;
        #endregion フィールド

        #region メソッド
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="sdhs">SDｶｰﾄﾞ画面操作シーン</param>
        public SDHandlingMenu(SDHandlingScene sdhs)
        {
            this.scene = sdhs;
            // Panel height gives each entry a 14-pixel row plus 8 pixels of padding: 8 + 14 * 4 =
            // 64.
            panelH = 8 + 14 * menuNum;
            // Centres the 158-wide panel; for example, on a display 240 wide, panelX is (240 -
            // 158) / 2 = 41.
            panelX = (Display.getWidth() - panelW) / 2;
            // Puts the panel's bottom edge 45 pixels above the bottom of the display.
            panelY = Display.getHeight() - panelH - 45;
        }
        /// <summary>
        /// 実働処理を生成します。
        /// </summary>
        public void create()
        {
            // Everything created here is disposed in dispose, which calls dispose on these objects
            // directly, so dispose must not run before create.
            imgLogo = ImageManager.createImage("ui/title.bmp");
            // The panel image uses the size worked out in the constructor, so the panel and the
            // rows drawn later line up.
            imgPanel = ImagePanel.create(panelW, panelH, ImageUI.panelCornerM, panelBackColor);
            cursorIcon = new QuillPen();
            cursorIcon.create();
            cursor = new MenuCursor();
            // The cursor's range comes from menuNum, so an entry added to menuList also needs
            // menuNum and a new control number.
            cursor.menuListNum = menuNum;

            // With no job, control reads keys instead of passing input to a job.
            activeJob = null;

            {
                // A notice dialog is queued as soon as the menu is created, telling the user that
                // SD card work can take time.
                DialogInfo di = new DialogInfo();
                di.create("SDｶｰﾄﾞの操作は時間がかかる場合がございますので、あらかじめご了承ください。");
                scene.dialog.add(di);
            }
        }

        /// <summary>
        /// 終了処理です。
        /// </summary>
        public void dispose()
        {
            // Images are released first, each followed by the collection helper; the cursor has no
            // dispose and is only dropped.
            imgLogo.dispose();
            imgLogo = null;
            Tools_common.SystemGCCollect();
            imgPanel.dispose();
            imgPanel = null;
            Tools_common.SystemGCCollect();
            cursorIcon.dispose();
            cursorIcon = null;
            cursor = null;
        }
        /// <summary>
        /// 操作機能です。
        /// </summary>
        /// <param name="sdhs">SDｶｰﾄﾞ操作シーン</param>
        public void control(SDHandlingScene sdhs)
        {
            // While a job exists it gets all input, and none of the menu keys are read.
            if (null != activeJob)
            {
                //activeJob があったら実行する
                activeJob.control();
            }
            else
            {
                if (Key.isKeyPush(20))
                {
                    // 選択決定
                    if (cursor.point == menuTitle)
                    {
                        // Entry 0 leaves for the title screen; the switch happens when the game
                        // thread picks up reserveScene.
                        Ellicia.gameThread.reserveScene = new TitleScene();
                    }
                    else if (cursor.point == menuSave)
                    {
                        // The save and delete dialogs receive the scene, while the config dialog
                        // is made without it.
                        SDHandlingSDSaveDialog wDialog = new SDHandlingSDSaveDialog(scene);
                        wDialog.create();
                        scene.dialog.add(wDialog);
                    }
                    else if (cursor.point == menuDelete)
                    {
                        SDHandlingSDDeleteDialog wDialog = new SDHandlingSDDeleteDialog(scene);
                        wDialog.create();
                        scene.dialog.add(wDialog);
                    }
                    else if (cursor.point == menuConfig)
                    {
                        SDHandlingSDConfigDialog wDialog = new SDHandlingSDConfigDialog();
                        wDialog.create();
                        scene.dialog.add(wDialog);
                    }
                }
                else if (Key.isKeyPush(21))
                {
                    // 戻る

                    // 前のページに戻る（タイトルなので、タイトルに）
                    Ellicia.gameThread.reserveScene = new TitleScene();
                }
                else if (Key.isKeyPush(17))
                {
                    // Each cursor move also calls change on the icon before nextImage below moves
                    // its animation forward.
                    cursor.upLoop();
                    cursorIcon.change();
                }
                else if (Key.isKeyPush(19))
                {
                    cursor.downLoop();
                    cursorIcon.change();
                }
            }
            // Runs every frame, whether a job ran, a key was handled or nothing happened, so the
            // icon keeps animating.
            cursorIcon.nextImage();
        }
        /// <summary>
        /// 実働アップデートです。
        /// </summary>
        public void update()
        {
            if (null != activeJob)
            {
                // A false result from the job's update means it has finished, so it is reported
                // and released in the same frame.
                if (!activeJob.update())
                {
                    // The finished job is read as SDHandlingMenuJobSave; an errorCount of 3 adds a
                    // dialog that starts with "3個の".
                    if (null != activeJob && 0 < ((SDHandlingMenuJobSave)activeJob).errorCount)
                    {
                        DialogInfo wDialog = new DialogInfo();
                        wDialog.create(((SDHandlingMenuJobSave)activeJob).errorCount + "個のﾌｧｲﾙﾀﾞｳﾝﾛｰﾄﾞに失敗しました。");
                        scene.dialog.add(wDialog);
                    }
                    // The completion dialog is separate from the error dialog, so one job can add
                    // both, with the error dialog first.
                    if (activeJob.isCompleted)
                    {
                        DialogInfo wDialog = new DialogInfo();
                        wDialog.create("SDｶｰﾄﾞ操作が完了しました。");
                        scene.dialog.add(wDialog);
                    }

                    // Clearing activeJob gives input back to the menu's own key handling on the
                    // next control call.
                    activeJob.dispose();
                    activeJob = null;
                }
            }
        }
        /// <summary>描画機能です。</summary>
        /// <param name="g">Graphicsオブジェクト</param>
        public void draw(Graphics g)
        {
            g.drawImage(imgLogo, logoX, logoY);
            g.drawImage(imgPanel, panelX, panelY);
            g.setColor(Graphics.getColorOfRGB(235, 235, 235));
            // The highlight follows the cursor row: at point 2 its top is panelY + 4 + 28.
            g.fillRect(panelX + 18, panelY + 4 + 14 * cursor.point, cursorBoxW, cursorBoxH);

            g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            for (int i = 0; i < menuList.Length; i++)
            {
                // Each label's baseline is one font ascent below the top of its 14-pixel row, in
                // step with the highlight box.
                g.drawString(menuList[i], panelX + 22, panelY + 5 + Font.getDefaultFont().getAscent() + 14 * i);
            }
            // The icon sits 5 pixels up and to the left of the panel's corner, moved down by the
            // cursor's row.
            cursorIcon.drawMoveImage(g, panelX - 5, panelY - 5 + 14 * cursor.point);

            // The job is drawn last, over the menu.
            if (null != activeJob)
            {
                activeJob.draw(g);
            }
        }
        #endregion メソッド

        #region /* SDHandlingMenuJob変数 */
        /// <summary>アクティブなジョブ</summary>
        public SDHandlingMenuJob activeJob = null;
        #endregion /* SDHandlingMenuJob変数 */
    }
}
