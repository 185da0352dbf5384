/*
 * Holds per-platform build constants and the static Android glue the rest of the game calls into.
 * init must run first with the game's activity: it stores the context and activity that every
 * dialog, UI-thread post, resource lookup and web intent later reads, picks the cache directory,
 * and records the screen size in Global. StartAction and FinishAction form a handshake that blocks
 * the calling thread until work posted to the UI thread reports back. Most alert dialogs set one
 * shared active flag that the game polls, and a single loading spinner is kept in a static field
 * so repeated starts show it only once.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Telephony;

using com.garnorex.ellicia.network;

namespace com.garnorex.ellicia
{
    public class Global_each_platform
    {
        //suffix
        public const string DEBUG_VERSION = "241030a";

        //constant
        public const int VERSION = 171;
        public const int GAME_SERVER_NUMBER = 0;
        public const bool ENABLE_INVALID_TOKEN_TEST_BY_APPLICATIONKEY = false;
        //operation system
        public const bool ANDROID = true;
        public const bool IPHONE = false;
        public const bool IS_GOOGLEPLAY = true;
        //platform
        public const String PLATFORM_CODE = "android";
        public const String DISTRIBUTION_CODE = "googleplay";
        public const String SCHEME = "appcall://sp.game.example/gp_jp";
        public const String SCHEME_APP_TYPE = "gp_jp";
        public const String NEWS_FILE = "news.csv";
        public const bool ENABLE_ACCOUNT_MIGRATION = false;
        public const bool ENABLE_CHECK_REVIEW_INFO = false;
        public const bool ENABLE_GPU_RENDERING_DIALOG = false;
        public const bool ENABLE_BILLING2020_SOU = true;

        //new auth setting
        public static bool ENABLE_NEW_AUTH = false;
        //autologin
        public const int AUTOLOGIN_CHARACTER = 0;
        public const int AUTOLOGIN_SERVER = 3;//sousei
        //url
        public const String ANDROID_URL = "market://details?id=com.example.game_g";
        public const String APP_UPDATE_URL = "market://details?id=com.example.game_g";
        public const String VERSION_FILE = "version_a";
        public const String OFFICIAL_URL = "http://sp.game.example/index?from=googleplay";
        public const String CONTACT_URL = "http://sp.game.example/contact?from=googleplay";
        public const String CROSS_PROMOTION_URL = "http://corp.example/m/promotion/jp/android_googleplay";

        //each platform global variable
        public static Android.Content.Context mContext;
        /// <summary>
        /// The same object as mContext, cast to the game's activity type; both stay null until init
        /// runs, so any member below that uses them throws NullReferenceException if called
        /// earlier.
        /// </summary>
        public static com.garnorex.android.Activity1 mActivity;
        /// <summary>
        /// Handshake flag shared by StartAction and FinishAction: StartAction sets it and spins
        /// until FinishAction clears it.
        /// </summary>
        private static bool isWait = false;
        /// <summary>
        /// Base directory for cached files, chosen by init and handed out by GetCachePath; null
        /// before init.
        /// </summary>
        public static string SD_PATH;

        public static Android.Content.Context GetContext()
        {
            return mContext;
        }

        /// <summary>
        /// Posts the connector's request delegate to the UI thread and returns at once without
        /// waiting for it to run.
        /// </summary>
        public static void RunOnUiThread(NetworkResouceConnector obj)
        {
			mActivity.RunOnUiThread(obj.request);
        }

        public static void RunOnUiThread(System.Action action)
        {
            mActivity.RunOnUiThread(action);
        }

        /// <summary>
        /// The flag is set before posting so that a quick UI thread cannot clear it before it is
        /// set, which would leave the loop spinning forever. The posted action, or work it starts,
        /// must call FinishAction or this method never returns. Each pass sleeps 10 ms, so a trace
        /// of sleepCount=5 means about 50 ms of waiting; nothing is logged when the action finished
        /// before the first check.
        /// </summary>
        public static void StartAction(System.Action action)//need to call from OpenGLThread@EllGL
        {
            isWait = true;
            mActivity.RunOnUiThread(action);
            int sleepCount = 0;
            while (isWait)
            {
                Thread.sleep(10);
                sleepCount++;
            }
            if (sleepCount > 0)
            {
                Tools.trace("StartAction:sleepCount=" + sleepCount);
            }
        }

        public static void FinishAction()
        {
            isWait = false;
        }

        public Global_each_platform()
        {

        }

        /// <summary>
        /// The argument must be the game's activity, since the cast throws InvalidCastException for
        /// any other context, and this must run before any member that reads mContext or mActivity.
        /// </summary>
        public static void init(Context context)
        {
            mContext = context;
            mActivity = (com.garnorex.android.Activity1)context;


            Tools.trace("android sdk version = " + Build.VERSION.SdkInt);

            // On Android 11 (API level R) and later the app's internal files directory is used;
            // older versions build the path under external storage's Android/data folder named
            // after the package.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.R)
            {
                Java.IO.File path = Global_each_platform.mContext.FilesDir;
                SD_PATH = path.Path;
            }
            else
            {
                SD_PATH = Android.OS.Environment.ExternalStorageDirectory.Path + "/Android/data/" + mActivity.PackageName;
            }

            // Runs last because it reads mContext, which is only valid after the assignment above.
            getActualScreenSize();
        }

        /// <summary>
        /// Reads the default display's size in pixels into Global.ACTUAL_SCREEN_WIDTH and
        /// ACTUAL_SCREEN_HEIGHT; multiplying the width by 1f and casting back to int leaves it
        /// unchanged, e.g. 1080 stays 1080.
        /// </summary>
        public static void getActualScreenSize()
        {
            Context activity = mContext;
            Android.Views.IWindowManager wm = activity.GetSystemService(Context.WindowService).JavaCast<Android.Views.IWindowManager>();
            Android.Views.Display display = wm.DefaultDisplay;
            Global.ACTUAL_SCREEN_WIDTH = (int)(display.Width * 1f);
            Global.ACTUAL_SCREEN_HEIGHT = display.Height;
            Tools.trace("actual screen width=" + Global.ACTUAL_SCREEN_WIDTH);
            Tools.trace("actual screen height=" + Global.ACTUAL_SCREEN_HEIGHT);
        }

        /// <summary>
        /// Looks up a drawable by resource name in this app's own package; Android's GetIdentifier
        /// returns 0 when no such drawable exists, so callers get 0 for an unknown name.
        /// </summary>
        public static int getResourceId(String filename)
        {
            int iResID = Global_each_platform.GetContext().Resources.GetIdentifier(filename, "drawable", mActivity.PackageName);
            return iResID;
        }

        //text
        private static Android.Graphics.Typeface mTypeface;
        public static Android.Graphics.Typeface getTypeface()
        {
            return mTypeface;
        }

        //---------------

        private static Canvas canvas;
        /// <summary>
        /// Canvas, Paint and Rect are each created lazily on first request and the same instance is
        /// returned afterwards, so state one caller leaves on them carries over to the next;
        /// Sprite.setText, for example, overwrites the shared Paint's text size and colour.
        /// </summary>
        private static Paint paint;
        private static Rect rect;

        public static Android.Graphics.Canvas GetCanvas()
        {
            if (Global_each_platform.canvas == null)
            {
                Global_each_platform.canvas = new Android.Graphics.Canvas();
            }

            return Global_each_platform.canvas;
        }

        public static Android.Graphics.Paint GetPaint()
        {
            if (Global_each_platform.paint == null)
            {
                Global_each_platform.paint = new Android.Graphics.Paint();
            }

            return Global_each_platform.paint;
        }

        public static Android.Graphics.Rect GetRect()
        {
            if (Global_each_platform.rect == null)
            {
                Global_each_platform.rect = new Android.Graphics.Rect();
            }

            return Global_each_platform.rect;
        }

        /// <summary>
        /// The spinner currently on screen; null means no loading dialog is showing.
        /// </summary>
        static ProgressDialog m_loading = null;
        /// <summary>
        /// Does nothing while a spinner is already showing, so nested calls display only one. The
        /// dialog cannot be cancelled by the user, so it stays until FinishLoading dismisses it;
        /// creating and showing it needs a looper thread, normally the UI thread.
        /// </summary>
        public static void StartLoading()
        {
            if (m_loading == null)
            {
                m_loading = new ProgressDialog(mActivity);
                m_loading.SetMessage("Loading...");
                m_loading.SetProgressStyle(ProgressDialogStyle.Spinner);
                m_loading.SetCancelable(false);
                m_loading.Show();
                Tools.trace("StartLoading");
            }
        }

        /// <summary>
        /// Dismisses the dialog, releases its Java peer and clears the field so the next
        /// StartLoading builds a fresh one; with no spinner showing it does nothing.
        /// </summary>
        public static void FinishLoading()
        {
            if ((m_loading != null))
            {
                m_loading.Dismiss();
                m_loading.Dispose();
                m_loading = null;
                Tools.trace("FinishLoading");
            }
        }

        /// <summary>
        /// True exactly while StartLoading's dialog exists, i.e. between StartLoading and
        /// FinishLoading.
        /// </summary>
        public static bool IsLoading()
        {
            return m_loading == null? false : true;
        }

        //
		//alert dialog
		//
		
        public static void Alert_Dialog(string title_str, string content_str)
        {
			// Closes the loading screen first, when one exists, so this alert is not left behind
			// it. The OK button finishes the activity, and unlike the dialogs below this one does
			// not set m_IsAlertDialogActive.
			if(LoadingScreen.Instance!=null)
			{
				LoadingScreen.Instance.Finish();
			}
			
            AlertDialog.Builder builder = new AlertDialog.Builder(mContext);

            AlertDialog customDialog = builder.Create();
            customDialog.SetCancelable(false);
            customDialog.SetTitle(title_str);
			customDialog.SetIcon(Android.Resource.Drawable.IcDialogAlert);
			customDialog.SetMessage(content_str);
            customDialog.SetButton("OK", (s, e) =>
                {
                    mActivity.Finish();
                });//comment is only for sourcecode navigation
            
            customDialog.Show();
        }
		
        /// <summary>
        /// Set by every dialog below, cleared only by Alert_Dialog_Close, which
        /// Alert_Dialog_OnGame's OK button calls; the buttons of the other dialogs do not clear it
        /// themselves.
        /// </summary>
        static bool m_IsAlertDialogActive = false;
		
		/// <summary>
		/// Non-blocking in-game alert: pressing OK lets Android dismiss the dialog and clears the
		/// active flag, so the game sees isAlertDialogActive go back to false.
		/// </summary>
		public static void Alert_Dialog_OnGame(string title_str, string content_str)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(mContext);

            AlertDialog customDialog = builder.Create();
            customDialog.SetCancelable(false);
            customDialog.SetTitle(title_str);
			customDialog.SetIcon(Android.Resource.Drawable.IcDialogAlert);
			customDialog.SetMessage(content_str);
			customDialog.SetButton("OK", (s, e) =>
			{
				Alert_Dialog_Close();
			});//comment is only for sourcecode navigation
			
			customDialog.Show();
			m_IsAlertDialogActive = true;
        }

        /// <summary>
        /// Opens the URL in whatever installed app handles ACTION_VIEW, in a new task. Android
        /// throws ActivityNotFoundException when no app can handle it, and nothing here catches
        /// that. With isFinish true, the default used by every dialog button here, the activity's
        /// SetPauseEnabled is called with false; pass false to skip that call.
        /// </summary>
        public static void openWeb(string url, bool isFinish = true)
        {
            Tools.trace("openWeb:url=" + url);
            Intent intent = new Intent();
            intent.SetAction(Intent.ActionView);
            intent.SetData(Android.Net.Uri.Parse(url));
            intent.AddFlags(ActivityFlags.NewTask);
            mActivity.StartActivityForResult(intent, 0);
            if (isFinish == true)
            {
                mActivity.SetPauseEnabled(false);
            }
        }

        /// <summary>
        /// The user cannot cancel this dialog and must pick a button: the first opens ANDROID_URL
        /// through openWeb, the second, placed with SetButton2 in the other button slot, finishes
        /// the activity.
        /// </summary>
        public static void Alert_Dialog_WebCancel(string title_str, string content_str)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(mContext);

            AlertDialog customDialog = builder.Create();
            customDialog.SetCancelable(false);
            customDialog.SetTitle(title_str);
			customDialog.SetIcon(Android.Resource.Drawable.IcDialogAlert);
			customDialog.SetMessage(content_str);
            customDialog.SetButton("WEBサイトへ", (s, e) =>
            {
				openWeb(Global_each_platform.ANDROID_URL);
			});//comment is only for sourcecode navigation
            customDialog.SetButton2("終了"    , (s, e) =>

            {
				mActivity.Finish();
			});//comment is only for sourcecode navigation

			customDialog.Show();
			m_IsAlertDialogActive = true;
		}

        /// <summary>
        /// Builds the same two-button dialog as Alert_Dialog_WebCancel: store page or finish the
        /// activity.
        /// </summary>
        public static void Alert_Dialog_NewApp(string title_str, string content_str)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(mContext);

            AlertDialog customDialog = builder.Create();
            customDialog.SetCancelable(false);
            customDialog.SetTitle(title_str);
			customDialog.SetIcon(Android.Resource.Drawable.IcDialogAlert);
			customDialog.SetMessage(content_str);
            customDialog.SetButton("WEBサイトへ", (s, e) =>
            {
                openWeb(Global_each_platform.ANDROID_URL);
            });//comment is only for sourcecode navigation
            customDialog.SetButton2("終了"    , (s, e) =>
            {
                mActivity.Finish();
            });//comment is only for sourcecode navigation

            customDialog.Show();
            m_IsAlertDialogActive = true;
        }

        /// <summary>
        /// The first button opens OFFICIAL_URL; the second runs reconnectAction from the dialog's
        /// click handler, which Android calls on the UI thread.
        /// </summary>
        public static void Alert_Dialog_Reconnect(string title_str, string content_str, Action reconnectAction)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(mContext);

            AlertDialog customDialog = builder.Create();
            customDialog.SetCancelable(false);
            customDialog.SetTitle(title_str);
            customDialog.SetIcon(Android.Resource.Drawable.IcDialogAlert);
            customDialog.SetMessage(content_str);
            customDialog.SetButton("公式サイトへ", (s, e) =>
            {
                openWeb(OFFICIAL_URL);
            });//comment is only for sourcecode navigation
            customDialog.SetButton2("再接続", (s, e) =>

            {
                reconnectAction();
            });//comment is only for sourcecode navigation

            customDialog.Show();
            m_IsAlertDialogActive = true;
        }

		public static void Alert_Dialog_Close()
		{
			m_IsAlertDialogActive = false;
		}
		
		public static bool isAlertDialogActive()
		{
			return m_IsAlertDialogActive;
		}

        /// <summary>
        /// Checks mobile, then Wi-Fi, then WiMAX and returns true at the first one reporting
        /// connected; a type the device lacks comes back null and is skipped. Other network types,
        /// such as Ethernet, are not checked and so count as not connected.
        /// </summary>
        static bool isConnected(Context context)
        {
            ConnectivityManager connMgr = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);

            // 携帯
            NetworkInfo networkInfo = connMgr.GetNetworkInfo(ConnectivityType.Mobile);
            if (networkInfo != null && networkInfo.IsConnected)
                return true;
            // WIFI
            networkInfo = connMgr.GetNetworkInfo(ConnectivityType.Wifi);
            if (networkInfo != null && networkInfo.IsConnected)
                return true;
            // WIMAX
            networkInfo = connMgr.GetNetworkInfo(ConnectivityType.Wimax);
            if (networkInfo != null && networkInfo.IsConnected)
                return true;

            return false;
        }

        /// <summary>
        /// Runs the check against the context stored by init, so init must have run first.
        /// </summary>
        public static bool ConnectCheck()
        {
            if (isConnected(mContext) == true)
            {
                return true;
            }
            return false;
        }
		
		/// <summary>
		/// True only when the external storage state is exactly "mounted"; a read-only mount
		/// reports a different state and gives false.
		/// </summary>
		public static bool SDCardCheck()
        {
			string status = Android.OS.Environment.ExternalStorageState;
			return status.Equals(Android.OS.Environment.MediaMounted);
        }

		
		public static void InitPurchase()// need to use in OpenGLThread
		{
		}
		
		public static bool ExecPurchase()// need to use in OpenGLThread
		{
			return true;
		}

        public static void FinishActivity()
        {
            mActivity.Finish();
        }

        /// <summary>
        /// Returns the directory chosen by init, or null if init has not run.
        /// </summary>
        public static string GetCachePath()
        {
            return SD_PATH;
        }

		public const bool ENABLE_EVERYTIME_LOADED_CONFIG_FILE = true;
		public const string EVERYTIME_LOADED_CONFIG_FILE = "overwrite_network_a.txt";
		public const string IMMEDIATE_EFFECT_CONFIG_FILE = "immediate_effect_config_file_a.txt";

		public const bool ENABLE_AUCTION_BG_FILE = true;
		public const bool SKIP_CHARACTERSELECT_3D = false;
		public const bool SKIP_SDCARD = false;

		public const bool ENABLE_LOADINGSCREEN = true;

		public const bool ENABLE_TRACKVIEW = false;

		/// <summary>
		/// A mutable static like ENABLE_NEW_AUTH, so it can be changed at run time, unlike the
		/// consts around it.
		/// </summary>
		public static bool ENABLE_CROSS_PROMOTION = false;
		public const bool ENABLE_PURCHASE = true;
    }
}
