/*
 * Shows a full-screen in-app web browser as a game scene. onCreate picks a start URL from the
 * scene type, then on the UI thread builds a column of five square image buttons at the left edge
 * and a WebView filling the rest, loading the page with the stored ID and token appended. The
 * buttons either close the scene or load shop pages, going through a landing URL with credentials
 * the first time and loading direct URLs afterwards. ElliciaWebViewClient intercepts every
 * navigation: custom schemes start mail, external browser, store or billing actions, and ordinary
 * links stay in the WebView only when whitelisted. SetType, and for banners setBannerUrl, must be
 * called before onCreate.
 */
using System;
using com.garnorex.ellicia.framework.scene;
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Threading;
using Android.Webkit;
using Android.App;
using Android.Graphics;
using Android.Net;
using Android.Util;
using Android.Views.Animations;
using Java.Net;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.data;
using com.garnorex.android.android.Billing2020_sou;
using com.garnorex.ellicia.framework;

namespace com.garnorex.ellicia
{
    public class WebViewScene : Scene
    {
        /// <summary>
        /// Background given to the WebView on creation and to every page whose URL lacks
        /// blackBackGroundPage; ElliciaWebViewClient.OnPageStarted reads both colours.
        /// </summary>
        public static Android.Graphics.Color defaultBackGroundColor = Android.Graphics.Color.White;
        public static Android.Graphics.Color blackBackGroundColor = Android.Graphics.Color.Black;

        /// <summary>
        /// Substring matched against each starting page URL; any URL containing it gets the black
        /// background instead of the default.
        /// </summary>
        public static string blackBackGroundPage = "ellicia";

        /// <summary>
        /// Indices into URL; each constant must match the position of its entry in the array built
        /// by the constructor.
        /// </summary>
        public static int URL_TOP = 0;
        public static int URL_OFFICIAL = 1;
        public static int URL_CONTACT = 2;
        public static int URL_ShopGame = 3;
        private static int URL_BUTTON_coin = 4;
        private static int URL_BUTTON_shop = 5;
        private static int URL_BUTTON_top = 6;
        private const int URL_BLOG = 7;
        private const int URL_LANDING = 8;
        private const int URL_CAMPAIGN = 9;
        private const int URL_FRIEND = 10;

        private static int URL_COUNT = 11;

        /// <summary>
        /// Static, yet refilled by every constructor, so all instances share the latest copy.
        /// </summary>
        private static string[] URL;

        /// <summary>
        /// Copied from Setting in onCreate, before the UI-thread callbacks that build URLs with
        /// them run.
        /// </summary>
        private string GarnorexID;
        private string GarnorexToken;

        /// <summary>
        /// Set once OpenShopWebView has run; onDispose only tears down the views when it is true,
        /// and closeButtonsAndLayout clears it on the UI thread.
        /// </summary>
        private bool mButtonsInstanceFlag = false;

        /// <summary>
        /// Reset to false in onCreate and set by ElliciaWebViewClient when a payment URL arrives;
        /// while true, CloseWebView returns to TitleScene even if a return to the game was
        /// requested.
        /// </summary>
        public static bool coinDialogOpenedFlag;

        /// <summary>
        /// Static, so it persists across scene instances: the first toolbar-button press in the
        /// process goes through loadWebPageUseLanding with credentials, and later presses load the
        /// plain button URLs.
        /// </summary>
        private static bool isLogin = false;

        /// <summary>
        /// Chooses which start URL onCreate opens; anything other than BLOG gets ID, token and
        /// platform parameters appended.
        /// </summary>
        public enum OpenURLType
        {
            SHOP,
            OFFICIAL,
            CONTACT,
            BLOG,
            FAQ,
            CAMPAIGN,
            FRIEND,
            BANNER,
        }

        /// <summary>
        /// Only stored while type is BANNER; stays null otherwise, and onCreate then opens no page
        /// for a banner scene.
        /// </summary>
        private string bannerUrl = null;

        private OpenURLType type = OpenURLType.SHOP;

        /// <summary>
        /// Entries for the login-style pages end in "a=" so OpenShopWebView can append the ID
        /// directly.
        /// </summary>
        public WebViewScene()
        {
            URL = new string[]
            {
                "http://sp.shop.example/shop.php?act=login&l=shop&a=",
                "http://sp.shop.example/shop.php?act=login&l=index&a=",
                "http://sp.shop.example/shop.php?act=login&l=inquiry&a=",
                "http://sp.shop.example/shop.php?act=login&a=",
                "http://sp.shop.example/shop.php?act=addPointGooglePlay",
                "http://sp.shop.example/shop.php?act=shop",
                "http://sp.shop.example/shop.php?act=index#top",
                "http://sp.shop.example/blog/",
                "http://sp.shop.example/shop.php?act=landing",
                "http://sp.shop.example/shop.php?act=login&l=campaign&a=",
            };
        }

        /// <summary>
        /// Must be called before onCreate and before setBannerUrl, since both read type.
        /// </summary>
        public void SetType(OpenURLType type)
        {
            this.type = type;
        }

        /// <summary>
        /// Runs the scene start in a fixed order: reset global flags, optionally refresh auth,
        /// finish the loading screen, capture credentials, then post the page creation to the UI
        /// thread, and finally stop game-frame rendering.
        /// </summary>
        public void onCreate()
        {
            ErrorCode.setCodeScene(ErrorCode.CODE_SCENE_WEBVIEW);
            Global.gotoShopDirectlyFlag = false;
            GLView1.mResumePoint = 1;
            coinDialogOpenedFlag = false;

            // Only the shop type pushes the loading screen to 90 percent and restarts auth; every
            // type then drives it to 100 and finishes it.
            if (type == OpenURLType.SHOP)
            {
                //更新
                if (LoadingScreen.Instance != null)
                {
                    LoadingScreen.Instance.SetPercent(90);
                }
                //ショップのときのみ更新（ウェブットの時は更新しなくていいよ。）
                GLView1.StartAuth(false);
            }
            if (LoadingScreen.Instance != null)
            {
                LoadingScreen.Instance.SetPercent(100);
                LoadingScreen.Instance.Finish();
            }

            // Read here rather than inside OpenShopWebView, so the URLs use the credentials
            // current at scene start.
            GarnorexID = Setting.garnorexID;
            GarnorexToken = Setting.garnorexToken;

            if (type == OpenURLType.SHOP)
            {
                // View creation must happen on the UI thread, so each branch posts OpenShopWebView
                // instead of calling it directly.
                Global_each_platform.mActivity.RunOnUiThread(delegate()
                {
                    OpenShopWebView(URL[URL_TOP]);
                });
            }
            else if (type == OpenURLType.OFFICIAL)
            {
                Global_each_platform.mActivity.RunOnUiThread(delegate()
                {
                    OpenShopWebView(URL[URL_OFFICIAL]);
                });
            }
            else if (type == OpenURLType.CONTACT)
            {
                Global_each_platform.mActivity.RunOnUiThread(delegate()
                {
                    // For example "/shop.php?act=contact" encodes to
                    // "%2Fshop.php%3Fact%3Dcontact", giving the landing URL plus
                    // "&l=%2Fshop.php%3Fact%3Dcontact&a=", to which OpenShopWebView appends the
                    // ID, token and platform.
                    string loginUrl = "/shop.php?act=contact";
                    loginUrl = URLEncoder.Encode(loginUrl, "utf-8");
                    OpenShopWebView(URL[URL_LANDING] + "&l=" + loginUrl + "&a=");
                });
            }
            else if (type == OpenURLType.BLOG)
            {
                Global_each_platform.mActivity.RunOnUiThread(delegate()
                {
                    OpenShopWebView(URL[URL_BLOG]);
                });
            }
            else if (type == OpenURLType.FAQ)
            {
                Global_each_platform.mActivity.RunOnUiThread(delegate()
                {
                    string loginUrl = "/shop.php?act=faq";
                    loginUrl = URLEncoder.Encode(loginUrl, "utf-8");
                    OpenShopWebView(URL[URL_LANDING] + "&l=" + loginUrl + "&a=");
                });
            }
            else if (type == OpenURLType.CAMPAIGN)
            {
                Global_each_platform.mActivity.RunOnUiThread(delegate()
                {
                    OpenShopWebView(URL[URL_CAMPAIGN]);
                });
            }
            else if (type == OpenURLType.FRIEND)
            {
                Global_each_platform.mActivity.RunOnUiThread(delegate()
                {
                    string loginUrl = "/shop.php?act=invite";
                    loginUrl = URLEncoder.Encode(loginUrl, "utf-8");
                    OpenShopWebView(URL[URL_LANDING] + "&l=" + loginUrl + "&a=");
                });
            }
            else if (type == OpenURLType.BANNER)
            {
                // With no banner URL set, nothing is opened; the scene still stops rendering
                // below.
                if (bannerUrl != null)
                {
                    Global_each_platform.mActivity.RunOnUiThread(delegate()
                    {
                        string loginUrl = bannerUrl;
                        loginUrl = URLEncoder.Encode(loginUrl, "utf-8");
                        OpenShopWebView(URL[URL_LANDING] + "&l=" + loginUrl + "&a=");
                    });
                }

            }

            // Stops the game's render loop while the WebView covers the screen; CloseWebView and
            // onDispose set it back to false.
            GLView1.stoppingOnRenderFrameFlag = true;
        }

        /// <summary>
        /// Builds the whole view tree only when the layout or WebView is missing, so a second call
        /// while both exist loads nothing new.
        /// </summary>
        private void OpenShopWebView(String first_url)
        {
            // Five square buttons share the screen height; for example, a height of 1080 gives
            // 216-pixel buttons, and on a 1920-wide screen the WebView area gets 1920 - 216 = 1704
            // pixels.
            int buttonlength = Global.ACTUAL_SCREEN_HEIGHT / 5;
            try
            {
                if (mRelativeLayout == null || mWebView == null)
                {
                    mRelativeLayout = new RelativeLayout(Global_each_platform.GetContext());
                    mWebViewLayout = new RelativeLayout(Global_each_platform.GetContext());
                    mWebView = new WebView(Global_each_platform.mActivity);
                    // Explicit ids are what the RelativeLayout rules below refer to, so each
                    // button needs a distinct id before it is used in AddRule.
                    mWebView.Id = 0;
                    mWebView.SetBackgroundColor(defaultBackGroundColor);

                    mButton4 = new ImageButton(Global_each_platform.GetContext());
                    mButton4.SetImageResource(Global_each_platform.GetContext().Resources.GetIdentifier("fix_05", "drawable", Global_each_platform.GetContext().PackageName));
                    mButton4.Id = 1;
                    mButton4.SetBackgroundColor(Android.Graphics.Color.Black);
                    mButton4.SetScaleType(ImageView.ScaleType.CenterCrop);
                    mButton4.SetPadding(0, 0, 0, 0);
                    // mButton4 is added first with no rules, so it sits at the top-left; each
                    // following button is placed below the previous one and aligned to its left
                    // edge, giving the order 4, 5, 3, 2, 1 from top to bottom.
                    mRelativeLayout.AddView(mButton4, buttonlength, buttonlength);
                    mButton4.Click += new EventHandler(ButtonClick4);

                    mButton5 = new ImageButton(Global_each_platform.GetContext());
                    mButton5.SetImageResource(Global_each_platform.GetContext().Resources.GetIdentifier("fix_06", "drawable", Global_each_platform.GetContext().PackageName));
                    mButton5.Id = 2;
                    mButton5.SetBackgroundColor(Color.Black);
                    mButton5.SetScaleType(ImageView.ScaleType.CenterCrop);
                    mButton5.SetPadding(0, 0, 0, 0);
                    RelativeLayout.LayoutParams lp_Button5 = new RelativeLayout.LayoutParams(buttonlength, buttonlength);
                    lp_Button5.AddRule(LayoutRules.Below, mButton4.Id);
                    lp_Button5.AddRule(LayoutRules.AlignLeft, mButton4.Id);
                    mRelativeLayout.AddView(mButton5, lp_Button5);
                    mButton5.Click += new EventHandler(ButtonClick5);

                    mButton3 = new ImageButton(Global_each_platform.GetContext());
                    mButton3.SetImageResource(Global_each_platform.GetContext().Resources.GetIdentifier("fix_04", "drawable", Global_each_platform.GetContext().PackageName));
                    mButton3.Id = 3;
                    mButton3.SetBackgroundColor(Color.Black);
                    mButton3.SetScaleType(ImageView.ScaleType.CenterCrop);
                    mButton3.SetPadding(0, 0, 0, 0);
                    RelativeLayout.LayoutParams lp_Button3 = new RelativeLayout.LayoutParams(buttonlength, buttonlength);
                    lp_Button3.AddRule(LayoutRules.Below, mButton5.Id);
                    lp_Button3.AddRule(LayoutRules.AlignLeft, mButton5.Id);
                    mRelativeLayout.AddView(mButton3, lp_Button3);
                    mButton3.Click += new EventHandler(ButtonClick3);

                    mButton2 = new ImageButton(Global_each_platform.GetContext());
                    mButton2.SetImageResource(Global_each_platform.GetContext().Resources.GetIdentifier("fix_03", "drawable", Global_each_platform.GetContext().PackageName));
                    mButton2.Id = 4;
                    mButton2.SetBackgroundColor(Color.Black);
                    mButton2.SetScaleType(ImageView.ScaleType.CenterCrop);
                    mButton2.SetPadding(0, 0, 0, 0);
                    RelativeLayout.LayoutParams lp_Button2 = new RelativeLayout.LayoutParams(buttonlength, buttonlength);
                    lp_Button2.AddRule(LayoutRules.Below, mButton3.Id);
                    lp_Button2.AddRule(LayoutRules.AlignLeft, mButton3.Id);
                    mRelativeLayout.AddView(mButton2, lp_Button2);
                    mButton2.Click += new EventHandler(ButtonClick2);

                    mButton1 = new ImageButton(Global_each_platform.GetContext());
                    mButton1.SetImageResource(Global_each_platform.GetContext().Resources.GetIdentifier("fix_02", "drawable", Global_each_platform.GetContext().PackageName));
                    mButton1.Id = 5;
                    mButton1.SetBackgroundColor(Android.Graphics.Color.Black);
                    mButton1.SetScaleType(ImageView.ScaleType.CenterCrop);
                    mButton1.SetPadding(0, 0, 0, 0);
                    RelativeLayout.LayoutParams lp_Button1 = new RelativeLayout.LayoutParams(buttonlength, buttonlength);
                    lp_Button1.AddRule(LayoutRules.Below, mButton2.Id);
                    lp_Button1.AddRule(LayoutRules.AlignLeft, mButton2.Id);
                    mRelativeLayout.AddView(mButton1, lp_Button1);
                    mButton1.Click += new EventHandler(ButtonClick1);

                    // The web area sits to the right of the top button and takes the full height
                    // minus nothing, width minus one button.
                    RelativeLayout.LayoutParams lp_WebViewLayout = new RelativeLayout.LayoutParams(Global.ACTUAL_SCREEN_WIDTH - buttonlength, Global.ACTUAL_SCREEN_HEIGHT);
                    lp_WebViewLayout.AddRule(LayoutRules.RightOf, mButton4.Id);
                    mRelativeLayout.AddView(mWebViewLayout, lp_WebViewLayout);

                    mWebViewLayout.AddView(mWebView);

                    // The client adds a progress bar sized from buttonlength into mWebViewLayout,
                    // so it must be set after that layout exists.
                    mWebView.SetWebViewClient(new ElliciaWebViewClient(mWebViewLayout, buttonlength));
                    mWebView.SetWebChromeClient(new WebChromeClient());
                    mWebView.Settings.JavaScriptEnabled = true;

                    // Blog pages load without credentials; every other type appends ID, token and
                    // platform to a URL that already ends in "a=".
                    if (type == OpenURLType.BLOG)
                    {
                        mWebView.LoadUrl(Tools_common.replaceURLtoHTTPS(first_url));
                    }
                    else
                    {
                        string _first_url = Tools_common.replaceURLtoHTTPS(first_url);
                        mWebView.LoadUrl(_first_url + GarnorexID + "&s=" + GarnorexToken + "&p=android&d=googleplay");
                    }

                    // The layout is attached to the activity's main view last, after the first
                    // load has been started.
                    mWebView.RequestFocus();
                    mWebView.Settings.LoadWithOverviewMode = true;
                    mWebView.Settings.UseWideViewPort = true;
                    Global_each_platform.mActivity.mMain.AddView(mRelativeLayout);
                }
            }
            catch (System.Exception e)
            {
                // Any failure during construction is only logged, and the flag below is still set.
                Tools.trace("exception:" + e.ToString());
            }

            mButtonsInstanceFlag = true;
        }

        /// <summary>
        /// Ignored unless SetType(OpenURLType.BANNER) was called first.
        /// </summary>
        public void setBannerUrl(String url)
        {
            if (type == OpenURLType.BANNER)
            {
                bannerUrl = url;
            }
        }

        /// <summary>
        /// Loads the landing page with credentials and passes the target path, URL-encoded, as the
        /// final "l" parameter; for example "/shop.php?act=shop" becomes
        /// "l=%2Fshop.php%3Fact%3Dshop".
        /// </summary>
        private void loadWebPageUseLanding(String param)
        {
            String urlParam = URLEncoder.Encode(param, "utf-8");
            String base_url = Tools_common.replaceURLtoHTTPS(URL[URL_LANDING]);
            mWebView.LoadUrl(base_url + "&a=" + GarnorexID + "&s=" + GarnorexToken + "&p=android&d=googleplay&l=" + urlParam);
        }

        /// <summary>
        /// Bottom button: reserves the next scene and removes the views, then plays the same
        /// half-second fade-and-return animation as the other buttons.
        /// </summary>
        void ButtonClick1(object sender, EventArgs e)
        {
            if (mButton1 == null)
            {
                return;
            }
            CloseWebView();
            AlphaAnimation alphaAnim = new AlphaAnimation(1f, 0.5f);
            alphaAnim.Interpolator = new CycleInterpolator(1);
            alphaAnim.Duration = 500;
            alphaAnim.FillAfter = false;
            mButton1.StartAnimation(alphaAnim);
        }

        void ButtonClick2(object sender, EventArgs e)//コイン
        {
            if (mWebView == null)
            {
                return;
            }
            else if (mButton2 == null)
            {
                return;
            }
            else
            {
                // Loading runs on the UI thread; the fade animation below starts right away on the
                // calling thread without waiting for the load.
                Global_each_platform.mActivity.RunOnUiThread(() =>
                {
                    // The first press anywhere goes through the landing URL so the session is
                    // opened with ID and token; isLogin then sends later presses straight to the
                    // coin page.
                    if (!isLogin)
                    {
                        String loginUrl = "/shop.php?act=addPointGooglePlay";
                        loadWebPageUseLanding(loginUrl);
                        isLogin = true;
                    }
                    else {

                        mWebView.LoadUrl(Tools_common.replaceURLtoHTTPS(URL[URL_BUTTON_coin]));
                    }
                });
                // A cycle interpolator with one cycle fades from 1 to 0.5 and back within 500 ms,
                // and FillAfter false leaves the button fully opaque afterwards.
                AlphaAnimation alphaAnim = new AlphaAnimation(1f, 0.5f);
                alphaAnim.Interpolator = new CycleInterpolator(1);
                alphaAnim.Duration = 500;
                alphaAnim.FillAfter = false;
                mButton2.StartAnimation(alphaAnim);
            }
        }

        /// <summary>
        /// Same login-then-direct pattern as ButtonClick2, targeting the shop page.
        /// </summary>
        void ButtonClick3(object sender, EventArgs e)//ショップ
        {
            if (mWebView == null)
            {
                return;
            }
            else if (mButton3 == null)
            {
                return;
            }
            else
            {

                Global_each_platform.mActivity.RunOnUiThread(() =>
                {
                    if (!isLogin)
                    {
                        String loginUrl = "/shop.php?act=shop";
                        loadWebPageUseLanding(loginUrl);
                        isLogin = true;
                    }
                    else
                    {
                        mWebView.LoadUrl(Tools_common.replaceURLtoHTTPS(URL[URL_BUTTON_shop]));
                    }
                });
                AlphaAnimation alphaAnim = new AlphaAnimation(1f, 0.5f);
                alphaAnim.Interpolator = new CycleInterpolator(1);
                alphaAnim.Duration = 500;
                alphaAnim.FillAfter = false;
                mButton3.StartAnimation(alphaAnim);
            }
        }

        /// <summary>
        /// Top button; same login-then-direct pattern, targeting the index page.
        /// </summary>
        void ButtonClick4(object sender, EventArgs e)
        {
            if (mWebView == null)
            {
                return;
            }
            else if (mButton4 == null)
            {
                return;
            }
            else
            {

                Global_each_platform.mActivity.RunOnUiThread(() =>
                {
                    if (!isLogin)
                    {
                        String loginUrl = "/shop.php?act=index";
                        loadWebPageUseLanding(loginUrl);
                        isLogin = true;
                    }
                    else
                    {
                        mWebView.LoadUrl(Tools_common.replaceURLtoHTTPS(URL[URL_BUTTON_top]));
                    }
                });
                AlphaAnimation alphaAnim = new AlphaAnimation(1f, 0.5f);
                alphaAnim.Interpolator = new CycleInterpolator(1);
                alphaAnim.Duration = 500;
                alphaAnim.FillAfter = false;
                mButton4.StartAnimation(alphaAnim);
            }
        }

        /// <summary>
        /// Steps the WebView back one history entry; nothing is reloaded or closed.
        /// </summary>
        void ButtonClick5(object sender, EventArgs e)//戻る
        {
            if (mWebView == null)
            {
                return;
            }
            else if (mButton5 == null)
            {
                return;
            }
            else
            {
                Global_each_platform.mActivity.RunOnUiThread(() => mWebView.GoBack());
                AlphaAnimation alphaAnim = new AlphaAnimation(1f, 0.5f);
                alphaAnim.Interpolator = new CycleInterpolator(1);
                alphaAnim.Duration = 500;
                alphaAnim.FillAfter = false;
                mButton5.StartAnimation(alphaAnim);
            }

        }

        /// <summary>
        /// Called every game frame while the scene is active.
        /// </summary>
        public void onExecute(GameThread gt)
        {
            // The flag is cleared before starting the thread, so one request starts exactly one
            // check even though this runs every frame.
            if (mNeedCheckUntreatedTicket)
            {
                mNeedCheckUntreatedTicket = false;
                Thread Load_thread = new Thread(checkUnTreatedTicket);
                Load_thread.Start();
            }

            // Hides the game's own buttons and sprites each frame so nothing drawn by the game
            // shows over the WebView.
            GLView1.setNoWaitFrame();
            ButtonManager.setHideButtons();
            SpriteManager.setHideSprites();
            // Virtual key 7 is mapped to WebView back navigation; the null check is needed because
            // closeButtonsAndLayout may already have destroyed the view.
            if (ButtonManager.mVirtualKey.getPushState(7))
            {
                Global_each_platform.mActivity.RunOnUiThread(() => { if (mWebView != null) mWebView.GoBack(); });
            }
        }

        public static bool mNeedCheckUntreatedTicket = false;

        /// <summary>
        /// Runs on its own thread: refreshes auth, then asks the activity to process purchases.
        /// </summary>
        private void checkUnTreatedTicket()
        {
            GLView1.StartAuth(false);
            Global_each_platform.mActivity.PurchasePostDelayed();
        }

        /// <summary>
        /// Restores rendering, schedules removal of the views, shows the loading display, releases
        /// the buttons and reloads game data.
        /// </summary>
        public void onDispose()
        {
            GLView1.stoppingOnRenderFrameFlag = false;
            // closeButtonsAndLayout only posts its work to the UI thread, so the buttons below are
            // disposed before the layout is actually removed.
            if (mButtonsInstanceFlag)
            {
                closeButtonsAndLayout();
            }
            LoadDisplayThread.getInstance().setMessage(LoadDisplayThread.MES_NOW_LOADING);
            LoadDisplayThread.getInstance().start();
            if (mButton1 != null)
            {
                mButton1.Dispose();
                mButton1 = null;
            }
            if (mButton2 != null)
            {
                mButton2.Dispose();
                mButton2 = null;
            }
            if (mButton3 != null)
            {
                mButton3.Dispose();
                mButton3 = null;
            }
            if (mButton4 != null)
            {
                mButton4.Dispose();
                mButton4 = null;
            }
            if (mButton5 != null)
            {
                mButton5.Dispose();
                mButton5 = null;
            }
            // Collection runs after all references above are nulled, so the released views can be
            // reclaimed.
            Tools_common.SystemGCCollect();
            Global_each_platform.mActivity.SetPauseEnabled(false);
            InitialData.reload();

            Shadow shadow = Shadow.getInstance();
            if (shadow != null)
            {
                shadow.reload();
            }

        }

        /// <summary>
        /// Chooses the next scene before the views go: CharacterSelectScene with auto-relogin when
        /// a return to the game was requested and no purchase dialog was opened, otherwise
        /// TitleScene.
        /// </summary>
        void CloseWebView()
        {
            closeButtonsAndLayout();
            // The return flag is consumed here, so a later close goes to TitleScene unless it is
            // set again.
            if (Global.returnToGameFromShopFlag && !coinDialogOpenedFlag)
            {
                Global.returnToGameFromShopFlag = false;
                Global.autoReloginFlag = true;
                Ellicia.gameThread.reserveScene = new CharacterSelectScene();
                GLView1.mReloginCharacterSelectHeadFlag = true;
            }
            else
            {
                Ellicia.gameThread.reserveScene = new TitleScene();
            }
            // Rendering is switched back on so the reserved scene can draw.
            ButtonManager.setHideButtons();
            GLView1.stoppingOnRenderFrameFlag = false;

        }

        /// <summary>
        /// All view teardown runs on the UI thread; it removes the layout first, then stops, clears
        /// and destroys the WebView, and finally disposes the outer layout.
        /// </summary>
        void closeButtonsAndLayout()
        {
            Global_each_platform.mActivity.RunOnUiThread(delegate()
            {
                try
                {
                    Global_each_platform.mActivity.mMain.RemoveView(mRelativeLayout);

                    // After this, mWebView is null, which is why every button handler and
                    // onExecute check it before use.
                    if (mWebView != null)
                    {
                        mWebView.StopLoading();
                        mWebView.SetWebChromeClient(null);
                        mWebView.ClearCache(true);
                        mWebView.ClearView();
                        Global_each_platform.mActivity.UnregisterForContextMenu(mWebView);
                        mWebView.Destroy();
                        mWebView = null;
                    }

                    if (mRelativeLayout != null)
                    {
                        mRelativeLayout.Dispose();
                        mRelativeLayout = null;
                    }

                }
                catch (System.Exception e)
                {
                    e.printStackTrace();
                }

                // Cleared even if teardown threw, so onDispose will not try again.
                mButtonsInstanceFlag = false;
            });
        }

        public void disposeField()
        {
        }

        public void onPause()
        {
        }

        RelativeLayout mRelativeLayout;
        RelativeLayout mWebViewLayout;

        WebView mWebView;
        ImageButton mButton1;
        ImageButton mButton2;
        ImageButton mButton3;
        ImageButton mButton4;
        ImageButton mButton5;
    }

    /// <summary>
    /// Intercepts all navigation in the scene's WebView, shows a progress bar while pages load and
    /// sets the page background per URL.
    /// </summary>
    class ElliciaWebViewClient : WebViewClient
    {
        private String GarnorexID;
        private String GarnorexToken;
        private ProgressBar mProgressBar;

        /// <summary>
        /// Credentials are captured once here, so a change in Setting after construction does not
        /// reach purchase URLs.
        /// </summary>
        public ElliciaWebViewClient(RelativeLayout Parent, int size)
            : base()
        {
            GarnorexID = Setting.garnorexID;
            GarnorexToken = Setting.garnorexToken;
            this.mProgressBar = new ProgressBar(Global_each_platform.mActivity);
            this.mProgressBar.SetBackgroundColor(Color.Argb(0x80, 64, 64, 64));

            // The spinner is three quarters of a button side; with 216-pixel buttons it is 162
            // pixels square, centred in the web area.
            RelativeLayout.LayoutParams lp_mProgressBar = new RelativeLayout.LayoutParams(size * 3 / 4, size * 3 / 4);
            lp_mProgressBar.AddRule(LayoutRules.CenterInParent);
            Parent.AddView(this.mProgressBar, lp_mProgressBar);
        }

        /// <summary>
        /// Shows the spinner on every page start; OnPageFinished hides it again.
        /// </summary>
        public override void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
        {
            this.mProgressBar.Visibility = ViewStates.Visible;
            if (url.IndexOf(WebViewScene.blackBackGroundPage) != -1)
            {
                Tools.trace("ellicia page background color");
                view.SetBackgroundColor(WebViewScene.blackBackGroundColor);
            }
            else
            {
                Tools.trace("normal page background color");
                view.SetBackgroundColor(WebViewScene.defaultBackGroundColor);
            }
        }

        public override void OnPageFinished(WebView view, string url)
        {
            this.mProgressBar.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Always returns true, so the WebView never loads a URL by itself; only the http(s) branch
        /// via jumpToUrl can load a page in place, and any other scheme is silently dropped.
        /// </summary>
        public override bool ShouldOverrideUrlLoading(WebView view, String url)
        {

            try
            {

                if (url.startsWith("mailto:"))
                {

                    var uri = Android.Net.Uri.Parse(url);
                    var intent = new Android.Content.Intent(Android.Content.Intent.ActionSendto, uri);
                    Global_each_platform.mActivity.StartActivity(intent);
                    // Reload keeps the current page shown after the mail app is launched.
                    view.Reload();
                }
                else if (url.startsWith("gmoney:"))
                {

                    // Strips the seven-character "gmoney:" prefix; for example "gmoney:123" gives
                    // item "123".
                    String item_no = url.substring(7);

                    String purchase_url = "http://sp.shop.example/shop.php?act=login&l=gmoney&item_id=";
                    // The purchase URL opens in the external browser through an intent, not in
                    // this WebView.
                    purchase_url = Tools_common.replaceURLtoHTTPS(purchase_url);//このURLだけはchrome連携なのでsshにしておかないといけない。
                    purchase_url = purchase_url + item_no + "&a=" + GarnorexID + "&s=" + GarnorexToken;
                    Android.Net.Uri uri = Android.Net.Uri.Parse(purchase_url);
                    var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);
                    Global_each_platform.mActivity.StartActivity(intent);
                }
                else if (url.startsWith("garnorexpayment:"))
                {
                    Tools.trace("googleplayでgarnorexpayment:がきた");

                    // When enabled, the URL is decoded twice; for example "%2520" becomes "%20"
                    // after the first pass and a space after the second.
                    if (ImmediateEffectConfig.EnableDecodeGarnorexpaymentUrl)
                    {
                        Tools.trace("デコードします。デコード前のurl=" + url);
                        String decodedUrl = URLDecoder.Decode(url, "utf-8");
                        Tools.trace("1回目のデコード結果" + decodedUrl);
                        String decoded2Url = URLDecoder.Decode(decodedUrl, "utf-8");
                        Tools.trace("2回目のデコード結果" + decoded2Url);
                        url = decoded2Url;
                    }
                    else
                    {
                        Tools.trace("フラグによりデコードしません");
                    }

                    // Marks that the store purchase dialog is open, so CloseWebView will not jump
                    // back into the game while it is showing.
                    if (ImmediateEffectConfig.preventReturnTitleAtGooglePurchaseDialog())
                    {
                        GLView1.mResumePoint = 5;
                        WebViewScene.coinDialogOpenedFlag = true;
                    }

                    // Purchases are only started when the store reports support; otherwise the
                    // request is just logged.
                    if (BillingSou2020.getInstance().billingStoreNotSupported())
                    {
                        Tools.trace("Not Supported GooglePlayStore Version.");
                    }
                    else
                    {
                        BillingSou2020.getInstance().purchase(url);
                    }
                }
                else if (url.startsWith("subscriptioncancel:"))
                {
                    Intent goToMarket = new Intent("com.google.android.finsky.VIEW_MY_DOWNLOADS");
                    goToMarket.SetClassName("com.android.vending", "com.android.vending.AssetBrowserActivity");
                    Global_each_platform.mActivity.StartActivity(goToMarket);
                }
                else if (url.startsWith("garnorexbrowser://"))
                {

                    // Takes everything after the first 17 characters, decodes it as UTF-8, and
                    // re-escapes CRLF pairs so the URL stays on one line.
                    String tmpStr = url.Substring(17);
                    Tools.trace("tmpStr=" + tmpStr);
                    String decodedUrl = Tools.decodeUTF8(tmpStr);
                    decodedUrl = decodedUrl.Replace("\r\n", "%0D%0A");
                    Tools.trace("decodedUrl=" + decodedUrl);

                    // true marks the URL as coming from the custom browser scheme, which always
                    // opens externally.
                    jumpToUrl(view, decodedUrl, true);
                }
                else if (url.startsWith("http:") || url.startsWith("https:"))
                {
                    // Plain web links go through the whitelist check in jumpToUrl.
                    jumpToUrl(view, url, false);
                }
            }
            catch (System.Exception e)
            {
                e.printStackTrace();
            }

            return true;
        }

        /// <summary>
        /// Decides where a URL opens: custom-scheme URLs always leave the app, with a confirmation
        /// only when they match the payment list; ordinary links load in place when whitelisted and
        /// otherwise ask before opening externally.
        /// </summary>
        private void jumpToUrl(WebView view, String url, bool garnorexBrowserFlag)
        {

            bool closeWebViewFlag;
            string confirm = null;
            if (garnorexBrowserFlag)
            {
                closeWebViewFlag = true;
                if (Tools_common.checkUrlInUrlList(url, Global.paymentByBrowserUrlList))
                {
                    confirm = "決済画面に移動します。\nよろしいですか？";
                }
            }
            else
            {
                if (Tools_common.checkUrlInUrlList(url, Global.webViewWhiteList))
                {
                    closeWebViewFlag = false;
                }
                else
                {
                    closeWebViewFlag = true;
                    confirm = "この先はエリシアのウェブサイトの外です。\nアプリを終了し、ブラウザを開きますか？";
                }
            }

            if (closeWebViewFlag)
            {
                // No confirmation text means the external browser opens immediately.
                if (confirm == null)
                {
                    Global_each_platform.openWeb(url, true);
                }
                else
                {
                    // A non-cancelable dialog forces an explicit choice: the first button opens
                    // the URL in the browser, and the second dismisses without loading anything,
                    // so the WebView stays on its current page.
                    Android.App.AlertDialog.Builder Builder = new Android.App.AlertDialog.Builder(Global_each_platform.mActivity);
                    AlertDialog dialog = Builder.Create();
                    dialog.SetTitle("確認");
                    dialog.SetMessage(confirm);
                    dialog.SetCancelable(false);
                    dialog.SetButton("はい", (s, e) =>
                    {
                        Global_each_platform.openWeb(url, true);
                    });
                    dialog.SetButton2("いいえ", (s, e) =>
                    {
                    });
                    dialog.Show();
                }
            }
            else
            {
                // Only whitelisted http(s) links reach this load; everything else has already been
                // handed off or dropped.
                view.LoadUrl(url);
            }
        }

        private void authThread()
        {
            GLView1.StartAuth(false);
        }

        public override void OnReceivedError(WebView view, ClientError errorCode, string description, string url)
        {
        }
    }
}
