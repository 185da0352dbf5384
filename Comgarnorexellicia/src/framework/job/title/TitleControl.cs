/*
 * Routes title screen input once per frame according to the scene state. An active dialog comes
 * first, then a pending direct-shop jump. Otherwise, unless a web view is being drawn, the open
 * menu or the free course menu gets control. In the other states the job shows and reads the
 * on-screen buttons for maintenance info, opening the menu, the shop and news, and, if enabled,
 * cross promotion and the new login; the buttons are handled only while the menu is not
 * connecting.
 */
using com.garnorex.ellicia;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.ui;
using com.garnorex.ellicia.ui.dialog;
using com.tordetra.ui;

namespace com.garnorex.ellicia.framework.job.title
{
    /// <summary>タイトル画面のメニュー操作クラスです。</summary>
    public class TitleControl : Job
    {
        #region フィールド
        private TitleScene titleScene = null;
        #endregion フィールド

        #region 定数
        #endregion 定数

        #region メソッド
        /// <summary>
        /// エラー番号を返します。
        /// </summary>
        public string errorName()
        {
            return "TitleControl";
        }
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="ts">タイトルシーンオブジェクト</param>
        public TitleControl(TitleScene ts)
        {
            titleScene = ts;
        }

        /// <summary>
        /// 機能を実行します。
        /// </summary>
        /// <param name="gt">ゲームスレッド</param>
        public bool onExecute(GameThread gt)
        {
            // Dialogs block everything else, including the direct shop jump.
            if (titleScene.dialog.isActive())
            {
                return true;
            }

            // elliciaShop is called on every frame that this flag is seen set.
            if (Global.gotoShopDirectlyFlag)
            {
                titleScene.menu.elliciaShop();
                return true;
            }


            // While a web view is being drawn, no menu or button input is handled.
            if (!titleScene.drawingWebViewFlag)
            {
                if (TitleScene.STATE_OPEN_MENU == titleScene.state)
                {
                    titleScene.menu.control(titleScene);
                }
                else if (TitleScene.STATE_FREECOURSE == titleScene.state)
                {
                    // The panel's OK is the left soft key.
                    SmartphoneUIFlag.show(SmartphoneUIFlag.FLAG_BUTTON_L_SOFT);
                    titleScene.freeCourceMenu.control(titleScene);
                }
                else
                {
                    // While the menu is connecting, no buttons are shown or read.
                    if (!titleScene.menu.isConnecting())
                    {                       
                        //メンテナンス情報
                        SmartphoneUIFlag.show(74);
                        // Each button pairs a show flag with a virtual key read straight after it,
                        // for example flag 74 with key 37.
                        if (ButtonManager.mVirtualKey.getPushState(37))
                        {
                            titleScene.menu.certinicateThreadStart();
                        }
                        //アメニティButton
                        SmartphoneUIFlag.show(75);
                        if (ButtonManager.mVirtualKey.getPushState(38))
                        {
                            // From the next frame the open-menu branch above passes input to
                            // menu.control.
                            titleScene.state = TitleScene.STATE_OPEN_MENU;
                        }
                        //ショップボタン
                        SmartphoneUIFlag.show(76);
                        if (ButtonManager.mVirtualKey.getPushState(39))
                        {
                            titleScene.menu.elliciaShop();
                        }
                        //News
                        SmartphoneUIFlag.show(77);
                        if (ButtonManager.mVirtualKey.getPushState(40))
                        {
                            // News opens a web view scene of the official type through
                            // reserveScene.
                            WebViewScene webViewTmp = new WebViewScene();
                            webViewTmp.SetType(WebViewScene.OpenURLType.OFFICIAL);
                            Ellicia.gameThread.reserveScene = webViewTmp;
                        }
                        //クロスプロモ
                        if (Global_each_platform.ENABLE_CROSS_PROMOTION)
                        {
                            // Shown and read only when cross promotion is enabled; a press opens
                            // an external web page.
                            SmartphoneUIFlag.show(59);
                            if (ButtonManager.mVirtualKey.getPushState(29))
                            {
                                Tools.trace("jump to advatise url");
                                Global_each_platform.openWeb("http://promo.game-portal.example/m/promotion/jp/android_googleplay", true);
                            }
                        }
                        //認証
                        if (Global_each_platform.ENABLE_NEW_AUTH)
                        {
                            SmartphoneUIFlag.show(91);
                            if (ButtonManager.mVirtualKey.getPushState(53))
                            {
                                // A press of the new login button only writes a trace message.
                                Tools.trace("new auth login button is pushed");
                            }
                        }
                    }
                }
            }
            return true;
        }
        #endregion メソッド
    }
}
