/*
 * Handles the title screen's menu through smartphone virtual buttons. Each control call first
 * checks whether a background certification thread is still running; if not, it reads the buttons
 * and reserves web view scenes or ends the application through Ellicia.gameThread.reserveScene and
 * StarApplication. certinicateThreadStart runs certification on m_thread. isConnecting and draw
 * watch that thread, so input is ignored and a connecting image is shown while it runs. Account
 * certification is followed, on success, by LoadMasterDataScene. Any failure code is passed to
 * certificationError, which shows a dialog and for some codes terminates the app. config and sd
 * fetch the account configuration first when Configuration.isDefault is set.
 */
using System;
using System.Threading;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.network.protocol.@set;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.ui.dialog;
using com.tordetra;
using com.tordetra.ui;
using com.garnorex.ellicia.util;

namespace com.garnorex.ellicia.ui.menu.title
{
	public class TitleMenu
	{
		private int x = 65;
		private int y = 212;

        private int sr = 224;
        private int sg = 211;
        private int sb = 180;

        private int er = 69;
        private int eg = 55;
        private int eb = 23;
		
		private int colorBack         = Graphics.getColorOfRGB(124, 36, 36);
		private int colorSelectString = Graphics.getColorOfRGB(255, 255, 255);
		private int colorEtcString    = Graphics.getColorOfRGB(53, 43, 21);

        private MenuCursor cursor;

        private GameServerHttpConnector gameServerConnector;

        /// <summary>
        /// These indices are static but are reassigned by every constructor call, together with
        /// MENU_LIST.
        /// </summary>
        private static int MENU_START; 
        private static int MENU_ELLICIA_SHOP;
        private static int MENU_OFFICIALSITE;
        private static int MENU_CONTACT;
        private static int MENU_NEWS;
        private static int MENU_CONFIG;
        private static int MENU_END;
		private static int MENU_NUM;

        //----------------------------------------------------
        // 通信スレッド
        //----------------------------------------------------
        private Thread m_thread;

        // 非同期通信スレッド用
        private TitleScene tempTitle;

        // メニューの状態
        private int state;
        /// <summary>
        /// Menu state codes. None of them is read by the methods here.
        /// </summary>
        private const int STATE_NORMAL = 0; // 通常
        private const int STATE_UP = 1;     // スクロールアップ中
        private const int STATE_DOWN = 2;   // スクロールダウン中
        private const int STATE_OPENED = 3; // メニュー表示中

        // 描画のための状態
        private int drawState;

        //メニューのリスト
        private static string[] MENU_LIST = null;

		public TitleMenu()
        {
			// Seven labels, which matches MENU_NUM and the indices 0 to 6 assigned below.
			MENU_LIST = new string[]{"はじめる", "ｴﾘｼｱｼｮｯﾌﾟ", "公式ｻｲﾄ", "お問い合わせ", "お知らせ", "設定", "終了"};

            MENU_START        = 0;
            MENU_ELLICIA_SHOP = 1;
			MENU_OFFICIALSITE = 2;
            MENU_CONTACT      = 3;
            MENU_NEWS         = 4;
            MENU_CONFIG       = 5;
            MENU_END          = 6;
			MENU_NUM          = 7;
        }

		public void create()
		{
			cursor = new MenuCursor();
			// Needs create before use; the connector is replaced by each certification, sd or
			// config call.
			cursor.menuListNum = MENU_NUM;

			gameServerConnector = new GameServerHttpConnector(NetworkConfig.GAME_SERVER);
		}

		public void dispose()
		{
		}

        //=================================================
        // スレッド用事前処理
        //=================================================

        public bool isConnecting()
        {
            // スレッドを使って通信中かどうか
            if (m_thread != null)
            {
                // Once the thread has finished, m_thread is cleared here. Later calls and draw
                // then treat the menu as idle without checking the thread again.
                if (m_thread.IsAlive)
                {
                    return true;
                }
                m_thread = null;
            }
            return false;
        }



        public void control(com.garnorex.ellicia.framework.scene.TitleScene ts)
        {
            // No button is read while certification runs on m_thread, so a press cannot reserve a
            // second scene during the request.
            if (this.isConnecting() == true)
            {
                return;
            }

            // スマートフォン操作UIフラグの更新
            // Update smartphone operation UI flag
            SmartphoneUIFlag.show(SmartphoneUIFlag.TITLE_MENU_NEWS);

            // Each button's UI flag is shown just before its push state is read. The checks are
            // independent rather than else-if, so when two page buttons are pushed in one frame,
            // the later reserveScene assignment is the one kept.
            if (ButtonManager.mVirtualKey.getPushState(ButtonManager.VIRTUALKEY_INDEX_NEWS))
            {
                ts.state = TitleScene.STATE_MENU;
            }

            // スマートフォン操作UIフラグの更新
            // Update smartphone operation UI flag
            SmartphoneUIFlag.show(SmartphoneUIFlag.TITLE_MENU_OFFICIAL_BLOG);

            if (ButtonManager.mVirtualKey.getPushState(ButtonManager.VIRTUALKEY_INDEX_OFFICIAL_BLOG))
            {
                officialBlog();
            }

            // スマートフォン操作UIフラグの更新
            // Update smartphone operation UI flag
            SmartphoneUIFlag.show(SmartphoneUIFlag.TITLE_MENU_FAQ);

            if (ButtonManager.mVirtualKey.getPushState(ButtonManager.VIRTUALKEY_INDEX_FAQ))
            {
                faq();
            }

            // スマートフォン操作UIフラグの更新
            // Update smartphone operation UI flag
            SmartphoneUIFlag.show(SmartphoneUIFlag.TITLE_MENU_CONTACT_TEST);

            if (ButtonManager.mVirtualKey.getPushState(ButtonManager.VIRTUALKEY_INDEX_CONTACT_SITE))
            {
                contactSite();
            }

            // スマートフォン操作UIフラグの更新
            // Update smartphone operation UI flag
            SmartphoneUIFlag.show(SmartphoneUIFlag.TITLE_MENU_CAMPAIGN);

            if (ButtonManager.mVirtualKey.getPushState(ButtonManager.VIRTUALKEY_INDEX_CAMPAIGN_SITE))
            {
                campaignSite();
            }

            // スマートフォン操作UIフラグの更新
            // Update smartphone operation UI flag
            SmartphoneUIFlag.show(SmartphoneUIFlag.TITLE_MENU_CLOSE);

            if (ButtonManager.mVirtualKey.getPushState(ButtonManager.VIRTUALKEY_INDEX_CLOSE))
            {
                // The close button ends the application directly, with no confirmation dialog.
                var MyApp = StarApplication.getThisStarApplication();
                MyApp.terminate();
            }
        }

        private void certification()
        {
            // Runs on m_thread. A fresh connector is built for each attempt, and result is read as
            // soon as request returns.
            gameServerConnector = new GameServerHttpConnector(NetworkConfig.GAME_SERVER);
            AccountCertification accountCert = new AccountCertification();
            gameServerConnector.add(accountCert);
            gameServerConnector.request(false);

            if (accountCert.result == true)
            {
                Ellicia.gameThread.reserveScene = new LoadMasterDataScene();
            }
            else
            {
                // certificationError, and any dialog it shows, is called from this worker thread
                // and not from control.
                certificationError(accountCert.error);
            }
        }

        public void certinicateThreadStart()
        {
            // Replaces any earlier thread reference. control and draw follow the new one through
            // isConnecting and IsAlive.
            m_thread = new Thread(new ThreadStart(certification));
            m_thread.Start();
        }


        public void elliciaShop()
        { 
            // The shop uses WebViewScene without SetType, unlike the helpers below.
            Ellicia.gameThread.reserveScene = new WebViewScene();
        }

        private void officialSite()
        {
            // Each page helper builds a WebViewScene, chooses its page through SetType, and
            // reserves it so the game thread switches to it.
            WebViewScene scene = new WebViewScene();
            scene.SetType(WebViewScene.OpenURLType.OFFICIAL);
            Ellicia.gameThread.reserveScene = scene;
        }

        private void contactSite()
        {
            WebViewScene scene = new WebViewScene();
            scene.SetType(WebViewScene.OpenURLType.CONTACT);
            Ellicia.gameThread.reserveScene = scene;
        }

        private void officialBlog()
        {
            WebViewScene scene = new WebViewScene();
            scene.SetType(WebViewScene.OpenURLType.BLOG);
            Ellicia.gameThread.reserveScene = scene;
        }

        private void faq()
        {
            WebViewScene scene = new WebViewScene();
            scene.SetType(WebViewScene.OpenURLType.FAQ);
            Ellicia.gameThread.reserveScene = scene;
        }

        private void campaignSite()
        {
            WebViewScene scene = new WebViewScene();
            scene.SetType(WebViewScene.OpenURLType.CAMPAIGN);
            Ellicia.gameThread.reserveScene = scene;
        }


        private void inviteFriend()
        {
            WebViewScene scene = new WebViewScene();
            scene.SetType(WebViewScene.OpenURLType.FRIEND);
            Ellicia.gameThread.reserveScene = scene;
        }


        private void news(TitleScene ts)
        {
            // A true result with isNews false means loading worked but there were no entries,
            // which gets its own dialog. A false result means the fetch failed.
            if(ts.newsMenu.load() == true) {
                
                if(ts.newsMenu.isNews == true) {
                    ts.state = TitleScene.STATE_NEWS;
                } else {
					DialogUtil.showError("Error", "現在、お知らせはありません。");
                }
            } else {
				DialogUtil.showError("Error", "お知らせの取得に失敗しました。");
            }
        }

        private void sd()
        {
            // When SD support is off, only an info dialog is shown and nothing else changes.
            if(Ellicia.isSupportSD == true) {

                // With default settings, the account is certified first. On success an
                // AccountConfigRequest is sent on the same connector.
                if(Configuration.isDefault == true) {
                    gameServerConnector = new GameServerHttpConnector(NetworkConfig.GAME_SERVER);
                    AccountCertification accountCert = new AccountCertification();
                    gameServerConnector.add(accountCert);
                    gameServerConnector.request(false);

                    if(accountCert.result == true) {
                        AccountConfigRequest req = new AccountConfigRequest();
                        gameServerConnector.add(req);
                        gameServerConnector.request(false);
                    } else {
                        certificationError(accountCert.error);
                    }
                }

                // isDefault is checked again instead of using else. If the fetch above leaves it
                // false, the scene change still happens in this same call.
                if(Configuration.isDefault == false) {
                    Ellicia.gameThread.reserveScene = new SDHandlingScene();
                }
            } else {
				DialogUtil.showInfo("NOTICE", "ご利用の端末にSDｶｰﾄﾞが挿入されておりません。または非対応端末です。");
			}
        }
        /// <summary>
        /// Has no parameters, matching the ThreadStart shape, and forwards tempTitle to config.
        /// </summary>
        private void _config()
        {
            config(tempTitle);
        }
        
		private void config(TitleScene ts)
        {
            // Same certify-then-fetch order as sd, with trace output around the blocking request.
            if(Configuration.isDefault == true) {
                Tools.trace("before create httpconnector");
                gameServerConnector = new GameServerHttpConnector(NetworkConfig.GAME_SERVER);
                Tools.trace("before create AccountCertification");
                AccountCertification accountCert = new AccountCertification();
                gameServerConnector.add(accountCert);
                Tools.trace("before gameServerConnector.request()");
                gameServerConnector.request(false);
                Tools.trace("after gameServerConnector.request()");
                Tools.trace("result=" + accountCert.result.ToString());
                if(accountCert.result == true) {
                    AccountConfigRequest req = new AccountConfigRequest();
                    gameServerConnector.add(req);
                    gameServerConnector.request(false);
                } else {
                    certificationError(accountCert.error);
                }
            }

            // The settings screen opens only once isDefault is false, so a failed certification
            // leaves the state unchanged after the error dialog.
            if(Configuration.isDefault == false) {
                ts.state = TitleScene.STATE_CONFIG;
            }
        }

        public void certificationError(int error)
        {
            if(AccountCertification.ERROR_NO_CHARGE == error) {
				// Only a return value of 6 from showYesNo leads on to officialSite. Any other
				// answer just closes the dialog.
				if(6 == DialogUtil.showYesNo("Error", "ｴﾘｼｱｵﾝﾗｲﾝは正式ｻｰﾋﾞｽ中です！\n引き続き遊ぶには、公式ｻｲﾄにて\n本登録が必要です。\n\nβﾕｰｻﾞｰ限定で、\n素敵なﾌﾟﾚｾﾞﾝﾄも用意しています！\n\n公式ｻｲﾄに移動しますか？")) {
                    officialSite();
                }
            }
            else if (AccountCertification.ERROR_VERSION == error)
            {
				DialogUtil.showError("Error", "ｹﾞｰﾑｱﾌﾟﾘが更新されました。" + Environment.NewLine + "WEBｻｲﾄへ進んで" + Environment.NewLine + "新しいｱﾌﾟﾘをﾀﾞｳﾝﾛｰﾄﾞして下さい。");
                // Version and course errors terminate the application after their dialog. The
                // other codes leave it running.
                var MyApp = StarApplication.getThisStarApplication();
                MyApp.terminate();
            }
            else if (AccountCertification.ERROR_COURSE == error)
            {
				DialogUtil.showError("Error", "ﾏｰｹｯﾄ版のｱﾌﾟﾘを起動してください。");
                var MyApp = StarApplication.getThisStarApplication();
                MyApp.terminate();
            }
            else if (AccountCertification.ERROR_ALREADY_LOGIN == error)
            {
                DialogUtil.showError("Error", "前回のアカウント情報が\n残っているためログインできません。\nしばらく時間をおいてから、\n再度ログインをお願いします。");
            }
            else if (AccountCertification.ERROR_GM == error)
            {
                DialogUtil.showError("Error", "現在メンテナンス中です。\nメンテナンス終了まで\nログインすることができません。\nメンテナンス情報については、\n公式サイトをご確認ください。\n");
            }
            else
            { 
				// Any code not matched above, including unlisted ones, gets this general
				// connection message.
				DialogUtil.showError("Error", "ﾒﾝﾃﾅﾝｽ中、または混雑のため\nｻｰﾊﾞｰに接続できません。\nしばらくたってから、\n再度接続をお願いします。\nﾒﾝﾃﾅﾝｽ情報については、\n公式ｻｲﾄをご確認ください。");
            }
        }

        public void draw(Graphics g)
        {
            // Draws only the connecting image. Unlike isConnecting, it does not clear m_thread
            // once the thread has finished.
            if (m_thread != null)
            {
                if (m_thread.IsAlive)
                {
                    Tools_common.drawConnectingImage(g);
                }
            }
        }

    }
}
