/*
 * Shows a notice web page over the title scene as a job. The constructor decides once whether a
 * notice is due and marks the scene as drawing a web view. onExecute then runs each frame: it
 * starts creating the web view on the first frame, then draws the parchment frame, runs the view
 * and watches for the close key, load errors and link navigation. The WebViewWindow is held in
 * TitleScene.m_WebViewWindow and created asynchronously on the UI thread, so every frame must
 * handle it still being null. Closing disposes the window and clears both flags; a whitelisted
 * link also reserves a WebViewScene as the next scene.
 */
using System.Threading;
using com.garnorex.ellicia;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.framework.job;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;

namespace com.garnorex.ellicia
{
    public class TitleWebViewNotice : Job
    {
        /// <summary>
        /// Makes sure the window is requested only once, even though the window itself appears some
        /// frames later.
        /// </summary>
        private bool webViewOpenedFlag = false;
        /// <summary>
        /// True from construction until the notice closes; while it is false, onExecute does
        /// nothing.
        /// </summary>
        private bool showingNoticeFlag = false;
        private const int WEBVIEW_WIDTH = 848;
        private const int WEBVIEW_HEIGHT = 464;
        private const int WEBVIEW_Y = 48;
        /// <summary>
        /// Stays true after a load error, so the failure text and close button keep drawing once
        /// the window is gone.
        /// </summary>
        private bool errorFlag = false;
        private TitleScene titleScene;

        public TitleWebViewNotice(TitleScene ts)
        {
            titleScene = ts;
            if (checkOpenWebView())
            {
                titleScene.drawingWebViewFlag = true;
                showingNoticeFlag = true;
            }
        }

        public string errorName()
        {
            return "TitleWebViewNotice";
        }

        /// <summary>
        /// There is no notice when the CommonInitialize review flag is set, when
        /// Global.gotoShopDirectlyFlag is set, or when NetworkConfig.WEBVIEW_NOTICE is null or
        /// empty.
        /// </summary>
        private bool checkOpenWebView()
        {
            if (CommonInitialize.mIsAppleReviewFlag)
            {
                return false;
            }
            if (Global.gotoShopDirectlyFlag)
            {
                return false;
            }
            if (NetworkConfig.WEBVIEW_NOTICE != null && NetworkConfig.WEBVIEW_NOTICE.Length > 0)
            {
                return true;
            }
            return false;
        }

        public bool onExecute(GameThread gt)
        {
            if (showingNoticeFlag)
            {
                if (webViewOpenedFlag == false)
                {
                    openWebviewNotice();
                    // Set as soon as the thread starts, before the window exists, so later frames
                    // do not start a second one.
                    webViewOpenedFlag = true;
                }
                executeWebViewNotice(gt.g);
            }
            return true;
        }

        private void openWebviewNotice()
        {
            // The worker thread only passes construction to RunOnUiThread, where the window is
            // assigned to the scene. This is why executeWebViewNotice checks it for null.
            Thread th1 = new Thread(new ThreadStart(() =>
            {
                Global_each_platform.RunOnUiThread(() =>
                {
                    string url = Tools_common.LandingPageUrl(NetworkConfig.WEBVIEW_NOTICE);
                    titleScene.m_WebViewWindow = new WebViewWindow(url, WEBVIEW_WIDTH, WEBVIEW_HEIGHT, WEBVIEW_Y);
                    titleScene.m_WebViewWindow.setBackGroundColor(218, 192, 164);
                    titleScene.m_WebViewWindow.setOpenLinkAutomaticallyFlag(false);
                    titleScene.m_WebViewWindow.clearCache();
                });
            }));
            th1.Start();
        }

        private void executeWebViewNotice(com.tordetra.ui.Graphics g)
        {
            drawWebViewFrame(g);
            // The close button shows once the page has opened or after an error, so the notice can
            // be left in either case.
            if ((titleScene.m_WebViewWindow != null && titleScene.m_WebViewWindow.getOpenedFlag()) || errorFlag)
            {
                drawCloseButton();
            }

            if (titleScene.m_WebViewWindow != null)
            {
                // On error the window is disposed at once. Because it is then null, later frames
                // skip this block and rely on errorFlag alone.
                if (titleScene.m_WebViewWindow.getErrorFlag())
                {
                    titleScene.m_WebViewWindow.dispose();
                    titleScene.m_WebViewWindow = null;
                    errorFlag = true;
                }
                else
                {
                    titleScene.m_WebViewWindow.execute();
                }
            }

            if (errorFlag)
            {
                g.setColor(Graphics.getColorOfRGB(0, 0, 0));
                string s = "お知らせの取得に失敗しました。";
                // Centres the message on x 120 using the default font's width; for example, a
                // 200-pixel string starts at 20.
                int x = 120 - Font.getDefaultFont().getBBoxWidth(s) / 2;
                g.drawStringTop(s, x, 120);
            }

            bool closeFlag = false;
            bool gotoBrowser = false;
            string nextUrl = null;

            // The close key takes precedence, and a page change is not inspected in that frame.
            if (ButtonManager.mVirtualKey.getPushState(52)) // CLOSEキー
            {
                closeFlag = true;
            }
            else if (titleScene.m_WebViewWindow != null && titleScene.m_WebViewWindow.checkChangedPage())
            {
                nextUrl = titleScene.m_WebViewWindow.getCurrentUrl();
                Tools.trace("nextUrl=" + nextUrl);
            }

            // リンクで遷移した場合
            if (nextUrl != null)
            {
                // A whitelisted target closes the notice and moves to an in-app web view. Any
                // other target only asks for confirmation and leaves the notice open.
                if (Tools_common.checkUrlInUrlList(nextUrl, Global.webViewWhiteList))
                {
                    closeFlag = true;
                    gotoBrowser = true;
                }
                else
                {
                    // アプリを終了し、ブラウザで開いてもよいかどうか確認する
                    Tools.confirmAndOpenWeb(nextUrl, "アプリを終了し、\nブラウザを開きますか？");
                }
            }

            if (closeFlag)
            {
                if (titleScene.m_WebViewWindow != null)
                {
                    titleScene.m_WebViewWindow.dispose();
                    titleScene.m_WebViewWindow = null;
                }
                titleScene.drawingWebViewFlag = false;
                showingNoticeFlag = false;
            }

            if (gotoBrowser)
            {
                WebViewScene wvs = new WebViewScene();
                // Either of the two blog paths selects BLOG; every other whitelisted URL opens as
                // BANNER.
                if (nextUrl.Contains("http://sp.game.example/blog") || nextUrl.Contains("http://sp.game.example/iblog"))
                {
                    wvs.SetType(WebViewScene.OpenURLType.BLOG);
                }
                else
                {
                    wvs.SetType(WebViewScene.OpenURLType.BANNER);
                }
                // Removes every occurrence of NetworkConfig.DOMAIN_URL, so setBannerUrl gets the
                // rest of the address.
                nextUrl = nextUrl.Replace(NetworkConfig.DOMAIN_URL, "");
                wvs.setBannerUrl(nextUrl);
                Ellicia.gameThread.reserveScene = wvs;
            }
        }

        /// <summary>
        /// Sizes and centres the parchment behind the web view. The UI-space size is converted into
        /// this drawing coordinate system, given 16 more width and WEBVIEW_Y more height, then
        /// rounded up to whole 24-pixel tiles, because drawParchment takes tile counts. For
        /// example, a converted width of 844 gives 860, which rounds up to 864, or 36 tiles. The
        /// panel is centred on the screen size and then moved left by mOffsetX.
        /// </summary>
        public static void drawWebViewFrame(com.tordetra.ui.Graphics g)
        {
            int wvWidth = GLView1.coordinateSystemDocomo.convertFromOtherCoordinateSystemWidth(GLView1.coordinateSystemUi, WEBVIEW_WIDTH) + 16;
            int wvHeight = GLView1.coordinateSystemDocomo.convertFromOtherCoordinateSystemHeight(GLView1.coordinateSystemUi, WEBVIEW_HEIGHT) + WEBVIEW_Y;
            if (wvWidth % 24 != 0)
            {
                wvWidth = (wvWidth / 24 + 1) * 24;
            }
            if (wvHeight % 24 != 0)
            {
                wvHeight = (wvHeight / 24 + 1) * 24;
            }
            int wvPanelX = (GLView1.coordinateSystemDocomo.mWidth - wvWidth) / 2;
            int wvPanelY = (GLView1.coordinateSystemDocomo.mHeight - wvHeight) / 2;
            wvPanelX -= GLView1.coordinateSystemDocomo.mOffsetX;
            ImageParchment.drawParchment(g, wvPanelX, wvPanelY, wvWidth / 24, wvHeight / 24);
            GLView1.setNoWaitFrame();
        }

        public static void drawCloseButton()
        {
            SmartphoneUIFlag.show(88);
        }
    }
}
