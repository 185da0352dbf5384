/*
 * Places an Android WebView over the game view at a rectangle given in UI coordinates, and exposes
 * flags that the game loop polls. MyWebViewClient sets urlChangedFlag and currentUrl when a link
 * is followed and errorFlag when a load fails. The constructor builds and attaches the views
 * directly, so it must run on the UI thread, while dispose posts its teardown there.
 * checkChangedPage reads and clears the change flag, so each navigation is reported once.
 */
using System;
using OpenTK.Graphics.ES11;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Webkit;
using Android.Net;
using Android.Graphics;
using Android.Telephony;

using Bitmap = Android.Graphics.Bitmap;

namespace com.garnorex.ellicia
{
    public class WebViewWindow
    {
        /// <summary>
        /// Wrapper holding the WebView; it is added to the activity's mMain layout and removed
        /// again in dispose.
        /// </summary>
        private LinearLayout frameLayout;
        private WebView webView;
        private RelativeLayout relativeLayout;

        /// <summary>
        /// Set by MyWebViewClient on navigation; checkChangedPage reads and resets it.
        /// </summary>
        public bool urlChangedFlag;
        public String currentUrl;

        /// <summary>
        /// When true, links followed after the first page load inside the WebView; when false the
        /// client cancels them, and the game sees the target only through currentUrl.
        /// </summary>
        private bool openLinkAutomaticallyFlag;

        private bool openedFlag;

        public bool errorFlag;

        public WebViewWindow(String url, int width, int height, int drawOriginY)
        {
            Tools.trace("WebViewWindow");
            Tools.trace("url=" + url);

            relativeLayout = new RelativeLayout(Global_each_platform.GetContext());
            webView = new WebView(Global_each_platform.mActivity);
            webView.Settings.JavaScriptEnabled = true;

            // Exceptions from client setup or loading are swallowed; currentUrl stays null when
            // LoadUrl throws, because it is assigned afterwards.
            try
            {
                webView.SetWebViewClient(new MyWebViewClient(this));
                webView.SetWebChromeClient(new WebChromeClient());
                webView.LoadUrl(url);
                this.currentUrl = url;
            }
            catch (System.Exception)
            {
            }

            this.frameLayout = new LinearLayout(Global_each_platform.GetContext());
            // Converts the UI-coordinate rectangle into the game-area coordinate system, whose
            // size is also used for the horizontal centring below.
            int convertedWidth = GLView1.coordinateSystemGamearea.convertFromOtherCoordinateSystemWidth(GLView1.coordinateSystemUi, width);
            int convertedHeight = GLView1.coordinateSystemGamearea.convertFromOtherCoordinateSystemHeight(GLView1.coordinateSystemUi, height);
            int convertedY = GLView1.coordinateSystemGamearea.convertFromOtherCoordinateSystemY(GLView1.coordinateSystemUi, drawOriginY);

            //shield layer is not contain offsetY
            convertedY += GLView1.coordinateSystemGamearea.mOffsetY;

            // layout params of linear layout
            LinearLayout.LayoutParams layout = new LinearLayout.LayoutParams(
                convertedWidth
                , convertedHeight
            );

            // set position
            layout.LeftMargin = (GLView1.coordinateSystemGamearea.mWidth - convertedWidth)/2;
            // convertedY counts from the top of the game area; the margin counts from the top of the
            // screen, so the band above the game area (mOffsetY) is added here.
            layout.TopMargin = convertedY + GLView1.coordinateSystemGamearea.mOffsetY;

            // The params centre the view horizontally, e.g. a game area 720 wide and a view 600
            // wide give a left margin of 60, and they are applied to the WebView inside the
            // LinearLayout wrapper.
            this.webView.LayoutParameters = (layout);

            // add webView
            this.frameLayout.AddView(webView);
            // Gives the page focus, so key input goes to it.
            this.webView.RequestFocus();
            // Adding the wrapper to the activity's main layout makes it draw above the game view.
            Global_each_platform.mActivity.mMain.AddView(this.frameLayout);

            // Set even when loading threw above, so it shows that the views were attached, not
            // that the page loaded.
            this.openedFlag = true;
        }

        public void clearCache()
        {
        }

        /// <summary>
        /// Each channel is 0..255 and alpha is not set here.
        /// </summary>
        public void setBackGroundColor(int red, int green, int blue)
        {
            this.webView.SetBackgroundColor(new Android.Graphics.Color(red, green, blue));
        }

        public void setOpenLinkAutomaticallyFlag(bool flag)
        {
            openLinkAutomaticallyFlag = flag;
        }

        public bool getOpenLinkAutomaticallyFlag()
        {
            return openLinkAutomaticallyFlag;
        }

        public void execute()
        {
            return;
        }

        /// <summary>
        /// Reports each navigation once: after a link is followed the first call returns true and
        /// the next returns false until another navigation happens.
        /// </summary>
        public bool checkChangedPage()
        {
            bool flag = urlChangedFlag;
            urlChangedFlag = false;

            return flag;
        }

        public String getCurrentUrl()
        {
            return currentUrl;
        }

        public bool getOpenedFlag()
        {
            return this.openedFlag;
        }

        public bool getErrorFlag()
        {
            return this.errorFlag;
        }

        /// <summary>
        /// The view teardown is posted to the UI thread, so this method returns before it runs,
        /// while relativeLayout is released at once on the calling thread. Loading stops and the
        /// clients are detached before Destroy, so no more callbacks reach this window.
        /// </summary>
        public void dispose()
        {
            try
            {
                Global_each_platform.RunOnUiThread(() =>
                    {
                        Global_each_platform.mActivity.mMain.RemoveView(this.frameLayout);
                        // webView is nulled after destruction, so a second posted teardown only
                        // removes the view again.
                        if (null != webView)
                        {
                            webView.StopLoading();
                            webView.SetWebChromeClient(null);
                            webView.SetWebViewClient(null);
                            webView.ClearCache(true);
                            webView.ClearView();
                            Global_each_platform.mActivity.UnregisterForContextMenu(webView);
                            webView.Destroy();
                            webView = null;
                        }
                    }
                );

                if (null != relativeLayout)
                {
                    relativeLayout.Dispose();
                    relativeLayout = null;
                }
            }
            catch (System.Exception ex)
            {
                // Catches only exceptions from posting and from releasing relativeLayout; the
                // posted lambda runs later and its exceptions are not caught here.
                ExMethod.printStackTrace(ex);
            }

        }
    }




    /// <summary>
    /// Reports navigations and load errors from the WebView back to its WebViewWindow.
    /// </summary>
    public class MyWebViewClient : WebViewClient
    {
        private WebViewWindow mWebViewWindow;
        /// <summary>
        /// True until the first ShouldOverrideUrlLoading call, which is treated as part of opening
        /// the initial page.
        /// </summary>
        bool firstPageFlag;

        public MyWebViewClient(WebViewWindow webView)
        {
            mWebViewWindow = webView;
            firstPageFlag = true;
        }

        // this method will be called when the webveiw wants to open a new url.(a link was clicked)
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            // Returning true cancels the WebView's own navigation; returning false lets it load
            // the URL.
            bool returnFlag;

            // The hit-test type is only written to the trace and does not affect the decision.
            Android.Webkit.HitTestResult hitTestResult = Android.Webkit.HitTestResult.UnknownType;
            WebView.HitTestResult result = view.GetHitTestResult();
            if (result != null)
            {
                hitTestResult = result.Type;
            }

            Tools.trace("hitTestResult.type=" + hitTestResult.ToString());


            // Only the first call is taken as automatic and let through without a report; any
            // later redirect counts as a followed link.
            if (firstPageFlag)
            {
                firstPageFlag = false;
                Tools.trace("hitTestResult.type is UnknownType.");
                Tools.trace("this page is seems opened automatically");
                returnFlag = false;
            }
            else
            {
                Tools.trace("MyWebVewClient:url=" + url);

                mWebViewWindow.currentUrl = url;
                mWebViewWindow.urlChangedFlag = true;

                // The URL and change flag are recorded in every case. With
                // openLinkAutomaticallyFlag true this returns false and the WebView loads the
                // page; with it false this returns true and the load is cancelled.
                returnFlag = !mWebViewWindow.getOpenLinkAutomaticallyFlag();
            }

            return returnFlag;
        }

        public override void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl)
        {
            Tools.trace("onReceivedError");
            Tools.trace("errorCode=" + errorCode.ToString());
            Tools.trace("description=" + description);

            // Sets errorFlag, which getErrorFlag reports to the game.
            mWebViewWindow.errorFlag = true;
        }
    }
}
