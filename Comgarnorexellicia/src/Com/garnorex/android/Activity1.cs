/*
 * Hosts the game as its launcher activity: it builds a full-screen landscape frame around the GL
 * view and ties the Android lifecycle to the game's shared static state. Pausing records when the
 * suspend began, unregisters receivers, pauses music and the current scene, then either finishes
 * or marks the suspend by resume point. Resuming re-registers the receivers and, once the keyguard
 * is gone, checks how long the suspend lasted. Key, touch and back events go to the game's
 * managers and a key bitmask, and account sign-in runs on a worker thread that trades an account
 * token for a session cookie and then an app token.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Text;
using Android.Accounts;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;

using com.garnorex.ellicia;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.media.reference;

using Debug = System.Diagnostics.Debug;
using String = System.String;
using Process = System.Diagnostics.Process;
using AudioManager = com.garnorex.ellicia.AudioManager;
using Stream = System.IO.Stream;
using Thread = System.Threading.Thread;

namespace com.garnorex.android
{
	// Reference : http://docs.xamarin.com/guides/android/activity_fundamentals
	// Reference : http://stackoverflow.com/questions/15172511/android-monodroid-equivalent-first-chance-exception-handler-in-c-sharp
	// Reference : https://bugzilla.xamarin.com/show_bug.cgi?id=12297
	[Activity(MainLauncher = true, ScreenOrientation = ScreenOrientation.Landscape, ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class Activity1 : Activity, IAccountManagerCallback
	{
		/// <summary>
		/// Created once in OnCreate and resumed in OnResume, so OnResume relies on OnCreate having
		/// run first.
		/// </summary>
		private GLView1 view = null;
		public FrameLayout mMain;
		private WebView mWebView = null;

		/// <summary>
		/// Static flag cleared by SetPauseEnabled(true); while it is true and the resume point is
		/// 0, OnPause finishes the activity.
		/// </summary>
		public static bool IsFinish = true;
		/// <summary>
		/// When set, OnPause finishes the activity whatever the resume point is.
		/// </summary>
		public static bool isAbsolutelyFinish = false;

		// onPauseされたフラグを立てて、onResumeされたら解除するためのフラグ
		public static bool mSuspendFlag = false;

		public static bool mAccessRequestSceneFlag = false;

		/// <summary>
		/// -1 means no suspend is being timed; OnPause writes it only while it is -1, so repeated
		/// pauses keep the earliest time, and CheckLongTimeSuspend puts it back to -1.
		/// </summary>
		public static long mSuspendStartTime = -1;

		/// <summary>
		/// Guarded by lockObject so the teardown in Finish runs at most once even if called from
		/// several threads.
		/// </summary>
		private bool isFinished = false;
		private Handler mHandler = new Handler();

		private Handler m_Handler = null;

		/// <summary>
		/// Registered in OnResume and unregistered in OnPause; it fills the static battery fields
		/// below.
		/// </summary>
		private TestReceiver mBroadcastReceiver = new TestReceiver();

		private object lockObject = new object();

		const int REQUESTCODE_ASK_ACCESS_GOOGLE_ACOUNT = 1;
		/// <summary>
		/// Static and registered only when OnResume finds the keyguard active, so OnPause may try
		/// to unregister it while it is not registered.
		/// </summary>
		private static UnLockReceive mUnLockReceive = new UnLockReceive();

		/// <summary>
		/// Raw extras of the last battery-changed broadcast, 0 when an extra is missing; the charge
		/// fraction is level over scale, e.g. 45 of 100.
		/// </summary>
		public static int mBatteryLevel;
		public static int mBatteryScale;
		public static int mBatteryStatus;


		protected override void OnCreate(Bundle bundle)
		{
			Tools.trace("Activity1:OnCreate()");

			base.OnCreate(bundle);

			// Logs the stack trace of any unhandled exception from any thread in the domain.
			AppDomain.CurrentDomain.UnhandledException += ( sender,  args ) =>
        	{
				Exception ex = (Exception)args.ExceptionObject;

				com.garnorex.ellicia.ExMethod.printStackTrace(ex);
			};

			// ツールバーなどを表示しない.
			RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);

			Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);

			// http://stackoverflow.com/questions/6886193/does-setting-flag-keep-screen-on-require-wake-lock
			Window.AddFlags(WindowManagerFlags.KeepScreenOn);

			VolumeControlStream = Android.Media.Stream.Music;

			// Must run before GetContext is used below to build the frame.
			Global_each_platform.init(this);

			// QueryParameterの値を取得する
			string queryPamameter;
			// A launch with no data URI records the literal "null" for the trace; a URI without an
			// "l" parameter gives a real null, and only "index" sets the shop flag.
			if (Intent.Data == null)
			{
				queryPamameter = "null";
			}
			else
			{
				queryPamameter = Intent.Data.GetQueryParameter("l");
			}

			// ショップに飛ばす場合
			if (queryPamameter != null && queryPamameter.Equals("index"))
			{
				Global.gotoShopDirectlyFlag = true;
			}

			Tools.trace("queryPamameter=" + queryPamameter);
			Tools.trace("---------");

			if (view == null)
			{
				view = new GLView1(this);

				mMain = new FrameLayout(Global_each_platform.GetContext());

				// view が mMainに追加されます。
				mMain.AddView(view);

				//アプリにContentViewとしてmMainを設定します。
				//アプリはmMainを中心に構成されます。
				SetContentView(mMain);
			}

			// サウンドキャッシュを削除する
			AudioManager.ClearSoundCache(false);

			// Looks for two root-manager packages; when found it only shows an alert and startup
			// goes on.
			if( CheckSuperuser() )
			{
				//	端末がroot化されている可能性があります。
				//	http://developer.android.com/training/articles/security-tips.html
				Global_each_platform.Alert_Dialog("エラー", "root化されている可能性があります。");
			}

			// The dialog reference is static and can outlive an earlier activity instance, so it
			// is cleared here.
			if (GLView1.mDialog != null)
			{
				GLView1.mDialog = null;
			}
		}

		protected override void OnStart()
		{
			Tools.trace("onStart() is called");

			base.OnStart();
		}

		protected override void OnStop()
		{
			Tools.trace("onStop() is called");

			base.OnStop();
		}

		protected override void OnPause()
		{
			Tools.trace("Activity1:OnPause");

			base.OnPause();

			//　中断時間の記録を開始する
			if (mSuspendStartTime == -1)
			{
				mSuspendStartTime = SystemTool.currentTimeMillis();
			}

			// Unregistering a receiver that is not registered throws, e.g. before the first
			// OnResume, so the failure is only traced.
			try
			{
				UnregisterReceiver(mBroadcastReceiver);
			}
			catch (Exception)
			{
				Tools.trace("exception in UnregisterReceiver");
			}

			try
			{
				UnregisterReceiver(mUnLockReceive);
			}
			catch (Exception)
			{
			}

			//--------
			AudioManager.PauseBGM();

			InputManager.CloseKeyboard();

			//　現在のアプリの状態を取得する
			if (Ellicia.gameThread != null && Ellicia.gameThread.currentScene != null)
			{
				// The scene is told to pause before its fields are disposed; the order keeps
				// onPause from working on disposed fields.
				Ellicia.gameThread.currentScene.onPause();
			}

			//　privateフィールドを破棄する
			if (Ellicia.gameThread != null && Ellicia.gameThread.currentScene != null)
			{
				Ellicia.gameThread.currentScene.disposeField();
			}

            //絶対に終了していいのなら終了する
            if ( isAbsolutelyFinish )
            {
                Finish();
            }
            // resumePointの設定位置で終了してよいか
            else if (GLView1.mResumePoint == 0 && IsFinish)
			{
				Finish();
			}
			//ロード画面の場合は中止、その後マスタデータ読み込み中の場合は復帰できるようにする
			//　復帰できるようにフラグを立てる
			else
			{
				if (LoadingScreen.Instance != null)
				{
					LoadingScreen.Instance.Suspend();
				}
				// Example: after SetPauseEnabled(true) IsFinish is false, so no suspend flag is
				// set; resume point 5 also never sets it.
				if (GLView1.mResumePoint != 5 && IsFinish)
				{
					mSuspendFlag = true;
				}
				else
				{
					mSuspendFlag = false;
				}
			}
			
			//--------
			// java.lang.IllegalStateException: Previous operation none not finished!
			TextureManager.onPause();
			
			// Textures are cleared after TextureManager.onPause and reloaded by the game after
			// resume.
			RefBaseContainer.texture.ClearAllTexture();
			RefBaseContainer.EffectTexture.ClearAllEffectTexture();
		}

		protected override void OnResume()
		{
			Tools.trace("Activity1:OnResume()");

            // The GL view is resumed before base.OnResume.
            view.Resume();
			base.OnResume();

			AuthenticateScene.suspendResumeFlag = true;

			//--------
			//　LockがかかっているかがtrueかをisInKeyguardRestrictedInputModeで取得する
			KeyguardManager mKeyguardManager = (KeyguardManager)GetSystemService(KeyguardService);
			// While the screen is locked the suspend check is deferred to the user-present
			// broadcast, so music does not restart behind the lock screen.
			bool lock_flag = mKeyguardManager.InKeyguardRestrictedInputMode();

			if (lock_flag)
			{
				//　スリープ時間内だったらBGMを非再生にする機能追加のため、android.intent.action.USER_PRESENT が再開されたら
				//　スリープ時間内かを確認して、スリープ時間内だったらBGMを非再生にする
				IntentFilter filter_flag = new IntentFilter();
				filter_flag.AddAction(Intent.ActionUserPresent);
				RegisterReceiver(mUnLockReceive, filter_flag);
			}
			else
			{
				//Locked画面を解除して他アプリから帰ってきたとき

				checkResumeBGMandLongTimeSuspendDialog();
			}

			//--------
			IntentFilter filterBattery = new IntentFilter();
			filterBattery.AddAction(Intent.ActionBatteryChanged);
			// The battery-changed broadcast is sticky, so the receiver gets the current values
			// soon after registering.
			RegisterReceiver(mBroadcastReceiver, filterBattery);

			// Consumes the flag set in OnPause and hands it to the GL view as an after-resume
			// signal.
			if (mSuspendFlag)
			{
				mSuspendFlag = false;
				GLView1.mAfterResumeFlag = true;
			}
			
			//--------
			TextureManager.onResume();
		}
		
		/// <summary>
		/// A long suspend shows an error alert instead of resuming the music.
		/// </summary>
		static private void checkResumeBGMandLongTimeSuspendDialog()
		{
			// 中断時間チェック用のメソッド
			if (CheckLongTimeSuspend())
			{
				Global_each_platform.Alert_Dialog("エラー", "長時間アプリが中断されたため、\nアプリを終了いたします。");
			}
			else
			{
				//　BGM再開
				AudioManager.ResumeBGM();
			}
		}

		/// <summary>
		/// アプリケーションが中断されてからの時間をチェックする
		/// </summary>
		/// <returns></returns>
		private static bool CheckLongTimeSuspend()
		{
			bool flag = false;

			long currentTime = 0;

			if (mSuspendStartTime != -1)
			{
				if (GLView1.mResumePoint == 2 || GLView1.mResumePoint == 1 || GLView1.mResumePoint == 3 || GLView1.mResumePoint == 4)
				{
					//　中断時間を算出する
					currentTime = SystemTool.currentTimeMillis() - mSuspendStartTime;

					//　ResumePointによって設定していた中断時間を取得する
					int suspendTimeToCloseApplicationAbsolutely = ImmediateEffectConfig.getSuspendTimeToCloseApplicationAbsolutely();

					if (suspendTimeToCloseApplicationAbsolutely != -1 && currentTime >= suspendTimeToCloseApplicationAbsolutely * 60 * 1000)
					{
						flag = true;
					}

					//　コメントの説明
					// 【GLView1.mResume = 2】の場合は、中断時間が設定値（suspend_time_to_delete_masterdata、既定は5分）以上だったら、マスタデータを削除する
					// 【GLView1.mResume = 1,3,4】の場合は、中断時間が設定値（suspend_time_to_delete_masterdata、既定は5分）以上だったら、マスタデータを削除する
					int suspendTimeToDeleteMasterData = ImmediateEffectConfig.getSuspendTimeToDeleteMasterData();
					Tools.trace("if the suspend time is over " + suspendTimeToDeleteMasterData + " minutes , all master data be deleted");

					if (suspendTimeToDeleteMasterData != -1 && currentTime >= suspendTimeToDeleteMasterData * 60 * 1000)
					{
						Tools.trace("delete all masterData");
						MasterData.clearAllMasterData();
					}
				}

				// Resetting here means each suspend is judged once, whether the check came from
				// OnResume or from the unlock receiver.
				mSuspendStartTime = -1;
			}

			return flag;
		}

		public void setAbosolutelyFinish(bool flag)
		{
		}

		/// <summary>
		/// Passing true disables finish-on-pause by clearing IsFinish; false restores it.
		/// </summary>
		public void SetPauseEnabled(bool flag)
		{
			if (flag == true)
			{
				IsFinish = false;
			}
			else
			{
				IsFinish = true;
			}
		}

		/// <summary>
		/// Releases textures and audio, then ends the whole process, so a later launch starts fresh
		/// instead of resuming stale static state.
		/// </summary>
		public override void Finish()
		{
			// 一度だけしか実行されないようにする
			lock (lockObject)
			{
				if (isFinished)
				{
					return;
				}

				isFinished = true;
			}

			TextureManager.releaseAllTexture();
			AudioManager.Dispose();

			base.Finish();

			//終了処理を走らせておく。プロセスを残しておくとresumeされたときにアプリが復活するため。
			Java.Lang.Runtime.RunFinalizersOnExit(true);
			Java.Lang.JavaSystem.Exit(0);
		}

		//onKeyUponはbackButtonしかみてくれない
		public override bool OnKeyDown(Android.Views.Keycode keyCode, Android.Views.KeyEvent keyEvent)
		{
			if (Ellicia.gameThread == null)
			{
				return base.OnKeyUp(keyCode, keyEvent);
			}
			Tools.trace("keycode=" + keyCode);

			switch (keyCode)
			{
				case Android.Views.Keycode.Menu:
					break;
			}

			// OKボタン検出
			if (keyCode == Keycode.Space)
			{
				ButtonManager.OkButtonPushed();
			}

			int docomoKeyCode = Tools.convertKeyCodeAndroidToDocomo(keyCode);

			uint buf = 1;
			buf <<= docomoKeyCode;
			Ellicia.gameThread.canvas.mKeyState |= buf;

			return base.OnKeyDown(keyCode, keyEvent);
		}

		public override bool OnKeyUp(Android.Views.Keycode keyCode, Android.Views.KeyEvent keyEvent)
		{
			if (Ellicia.gameThread == null)
			{
				return base.OnKeyUp(keyCode, keyEvent);
			}
			int docomoKeyCode = Tools.convertKeyCodeAndroidToDocomo(keyCode);

			// Clears only the key's bit: code 3 gives 0xFFFFFFF7, so other held keys stay down.
			uint buf = 1;
			buf <<= docomoKeyCode;
			Ellicia.gameThread.canvas.mKeyState &= ~buf;

			return base.OnKeyUp(keyCode, keyEvent);
		}

		//-------- (略)
		// タッチイベントの移譲
		public override bool OnTouchEvent(MotionEvent touchevent)
		{
			// TouchManager gets the event first; only events it does not consume reach the base
			// handler.
			if (TouchManager.onTouchEvent(touchevent))
			{
				return true;
			}

			return base.OnTouchEvent(touchevent);
		}

		/// <summary>
		/// BackKeyが効かないときがあると報告があった。
		/// その対処のためKeyDownで書いてみるテスト。
		/// </summary>
		/// <param name="keyEvent"></param>
		/// <returns></returns>
		public override bool DispatchKeyEvent(KeyEvent keyEvent)
		{
			// Back key presses are consumed here, so they never reach OnKeyDown or the default
			// back handling that would close the activity.
			if (keyEvent.Action == KeyEventActions.Down)
			{
			
				Keycode keyCode = keyEvent.KeyCode;
				switch (keyCode)
				{
					case Keycode.Back:
						ButtonManager.nativeBackButtonPushed();
						return true;
				}
			}

			return base.DispatchKeyEvent(keyEvent);
		}

		//-------- (略)
		String mOpenUrlStr = null;

		/// <summary>
		/// The URL is kept in a field and read later on the UI thread, so a second call before the
		/// first one runs replaces it.
		/// </summary>
		public void openWeb(String str)
		{
			this.mOpenUrlStr = str;

			Action openWeb_action = this.openWebUIThread;
			this.RunOnUiThread(openWeb_action);
		}

		/// <summary>
		/// Downloads the page with a 15-second timeout, shows the body in the web view, adds the
		/// view to the frame at screen width minus 128, then loads the URL itself; any failure is
		/// only traced.
		/// </summary>
		public void openWebUIThread()
		{
			try
			{
				WebRequest request = WebRequest.Create(mOpenUrlStr);
				request.Timeout = 15000;
				WebResponse response = request.GetResponse();
				Stream stream = response.GetResponseStream();
				StreamReader reader = new StreamReader(stream);
				String result = reader.ReadToEnd();
				reader.Close();

				mWebView.LoadData(result, "", "UTF-8");
				mWebView.SetWebViewClient(new WebViewClient());

				var r3 = new RelativeLayout.LayoutParams(Global.ACTUAL_SCREEN_WIDTH - 128, Global.ACTUAL_SCREEN_HEIGHT);
				r3.AddRule(LayoutRules.RightOf, 1);
				mMain.AddView(mWebView, r3);

				mWebView.LoadUrl(mOpenUrlStr);
			}
			catch ( Exception e)
			{
				Tools.trace("exception:" + e.ToString());
			}
		}

		public void addView(String str)
		{
			Tools.trace("UiEvent:addView() is called. str=" + str);
			// Adds the web view at a fixed 320 by 200 size; the string is only traced.
			mMain.AddView(mWebView, 320, 200);
		}

		public void SetContentViewWrapper(View view)
		{
			SetContentView(view);
		}

		/** Purchaseを終了してよいスレッドへ移行するよう試みる */

		public void PurchasePostDelayed()
		{
			//** なにもしなくてよくなった
		}

		/// <summary>
		/// Account callback; the work moves to a new thread because reading the future's result
		/// blocks. The scene field must be set before this runs. A non-empty token is saved and the
		/// scene advances, while cancellation marks a rejection and any other failure sets state 5.
		/// </summary>
		public void Run(IAccountManagerFuture future)
		{
			Tools.trace("Activity1.Run()");

			ThreadStart method = () =>
			{
			try
			{
				string token = getGarnorexToken(future);

				if (0 < token.Length)
				{
					Setting.garnorexToken = token;
					Setting.save();
					scene.GotoNext();
				}
				else
				{
					scene.state = 5;
				}
			}
			catch (Android.Accounts.OperationCanceledException)
			{
				AuthenticateScene.isReject = true;
				scene.state = 5;
			}
			catch (Exception e)
			{
				com.garnorex.ellicia.ExMethod.printStackTrace(e);

				scene.state = 5;
			}
			};
            

			Thread mThread = new Thread(method);
			mThread.Start();
		}

		/// <summary>
		/// Rethrows cancellation so Run can mark the rejection; other failures and a missing
		/// session cookie give an empty string.
		/// </summary>
		private string getGarnorexToken(IAccountManagerFuture future)
		{
			Tools.trace("Activity1:getGarnorexToken()");

			string ret_token = "";

			try
			{
				Bundle bundle = (Bundle)future.Result;
				string acsid = getACSID(bundle);
				if (acsid != null && acsid.Length != 0)
				{
					ret_token = createGarnorexToken(acsid);
				}
			}
			catch (Android.Accounts.OperationCanceledException)
			{
				throw new Android.Accounts.OperationCanceledException();
			}
			catch (Exception e)
			{
				com.garnorex.ellicia.ExMethod.printStackTrace(e);
			}

			return ret_token;
		}

		/// <summary>
		/// Makes up to five attempts with a one-second pause after each failure, e.g. two failures
		/// then success cost about two seconds. It returns the first response line, or "" after
		/// five failures; an empty body gives null from ReadLine.
		/// </summary>
		private string createGarnorexToken(string acsid)
		{
			Tools.trace("Activity1:createGarnorexToken()");

			string token = "";

			// cc3133ネットワーク接続失敗のエラー。5回までリトライを行い、5回やってだめなら失敗とする。
			for (int i = 0; i < 5; i++)
			{
				try
				{
					string url = NetworkConfig.AUTH_CREATE_URL;
					// The query string is appended as returned, with no further encoding.
					url += "?" + Tools_common.getMgicString();

					System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)WebRequest.Create(url);
					request.Method = "GET";
					Tools.addUserAgent(request);
					// Sends the "name=value" cookie built by getACSID.
					request.Headers.Add("Cookie", acsid);
					request.Timeout = 15000;
					
					WebResponse response = request.GetResponse();
					Stream stream = response.GetResponseStream();
					StreamReader reader = new StreamReader(stream);
					token = reader.ReadLine();
					reader.Close();
					stream.Close();

				}
				catch (Exception)
				{
					Tools.trace("createGarnorexToken:TimeOut");
					Tools_common.ThreadSleep(1000);
					continue;
				}

				break;
			}

			return token;
		}

		/// <summary>
		/// Appends the account token to the login URL and collects the reply's cookies in a
		/// container, returning the first SACSID or ACSID cookie as "name=value". If none is found
		/// or the request fails, it waits a second, invalidates the account token so a later
		/// request fetches a new one, and returns null.
		/// </summary>
		private string getACSID(Bundle bundle)
		{
			Tools.trace("Activity1:getACSID()");

			try
			{
				string googleAccountToken = bundle.GetString(AccountManager.KeyAuthtoken);
				string requestUrl = NetworkConfig.AUTH_LOGIN_URL + googleAccountToken;

				CookieContainer container = new CookieContainer();

				System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)WebRequest.Create(requestUrl);
				request.Method = "GET";
				Tools.addUserAgent(request);
				request.CookieContainer = container;
				request.Timeout = 15000;

				WebResponse response = request.GetResponse();
				// The cookies are already in the container once the response arrives, so aborting
				// the request does not lose them.
				request.Abort();

				//SSLのエラーが出たときはクッキーのセット自体はできている様子
				if (response != null)
				{
					CookieCollection collection = container.GetCookies(request.RequestUri);
					var enumerator = collection.GetEnumerator();

					while (enumerator.MoveNext())
					{
						Cookie cookie = (Cookie)enumerator.Current;

						if ("SACSID" == cookie.Name || "ACSID" == cookie.Name)
						{
							string acsid = cookie.Name + "=" + cookie.Value;
							return acsid;
						}
					}
				}
			}
			catch (Exception)
			{
				Tools.trace("getACSID failed");
			}

			//-----------
			Tools_common.ThreadSleep(1000);

			string account_type = bundle.GetString(AccountManager.KeyAccountType);
			string token = bundle.GetString(AccountManager.KeyAuthtoken);
			scene.accountManager.InvalidateAuthToken(account_type, token);

			return null;
		}

		/// <summary>
		/// Stops at the first installed package of the list.
		/// </summary>
		public bool CheckSuperuser()
		{
			bool appRooting = false;
			String[] app =
			{
				"com.noshufou.android.su",
				"eu.chainfire.supersu",
			};
			
			for (int i = 0; i < app.Length; i++)
			{
				// アプリケーションインストールチェック
				if (checkAppInstalled(app[i]))
				{
					Tools.trace("rooting application is found");
					Tools.trace("applicationName=" + app[i]);

					appRooting = true;
					
					break;
				}
			}

			return appRooting;
		}
		
		/// <summary>
		/// GetApplicationInfo throws NameNotFoundException for a package that is not installed,
		/// which is the only case mapped to false.
		/// </summary>
		public bool checkAppInstalled(String applicationName)
		{
			ApplicationInfo info;
			
			Android.Content.PM.PackageManager pm = Global_each_platform.mContext.PackageManager;

			try
			{
				//	失敗するとは思えないが一応
				info = pm.GetApplicationInfo(applicationName, 0);
			}
			catch (Android.Content.PM.PackageManager.NameNotFoundException)
			{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Request code 0 finishes the app; the result is still passed to the auth SDK when enabled
		/// and to the base class.
		/// </summary>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			// 端末の戻るボタンが押された時
			if (requestCode == 0)
			{
				Finish();
			}
			//----
			if (ImmediateEffectConfig.EnableGarnorexAuthSDK)
			{
				AuthenticateByGarnorexAuth.getInstance().fromOnActivityResult(requestCode, (int)resultCode, data);
			}

			base.OnActivityResult(requestCode, resultCode, data);
		}

        public override void OnConfigurationChanged(Configuration newConfig)
		{
			Tools.trace("config chenged");

			base.OnConfigurationChanged(newConfig);
		}
		
		/// <summary>
		/// API 33 and above is treated as granted without asking. Otherwise a denied permission
		/// sets resume point 5, which keeps OnPause from finishing or flagging a suspend while the
		/// system dialog covers the app, and requests it with code 1.
		/// </summary>
		public void CheckPermissionNecessary()
		{
			var sdkVersion = Build.VERSION.SdkInt;
			if((int)sdkVersion >= 33)
			{
				Tools.trace("端末が33(android13)以上なのでパーミッション取得しない");
				permission_ok = true;
				return;
			}

			const string permission = Android.Manifest.Permission.WriteExternalStorage;
			
			if (ContextCompat.CheckSelfPermission(this, permission) == Android.Content.PM.Permission.Denied)
			{
				GLView1.mResumePoint = 5;
				
				ActivityCompat.RequestPermissions(this, new String[] { permission}, 1);
			}
			else
			{
				permission_ok =true;
			}
		}
		
		/// <summary>
		/// Only request code 1 is handled; the first result decides. On refusal a dialog offers the
		/// app settings or quitting, and both buttons finish the app.
		/// </summary>
		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
		{
			//req code が自分のアプリが送信したものであるかどうか
			if (requestCode == 1)
			{
				//許可を得た場合
				if (grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted)
				{
					permission_ok = true;
				}
				//拒否した場合
				else
				{
					
// アプリ終了のダイアログを出す。
					
				RunOnUiThread(()=>{
						Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
         	 			builder.SetTitle("エラー");
         				builder.SetMessage("アプリの動作に必要な権限を取得できませんでした。");

						builder.SetNegativeButton("設定を開く", delegate(object s, DialogClickEventArgs e) 
						{
							StartActivity(new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings, global::Android.Net.Uri.Parse("package:" + Android.App.Application.Context.PackageName)));
							Finish();
						});
                       						
						builder.SetPositiveButton("終了",delegate(object s, DialogClickEventArgs e)
						{
							Finish();
						});
						
						builder.Show();
					});	
				}
			}
		}
		
		
		// アプリのessential権限のチェック
		public bool couldGetPermission()
		{
			// Stays false until a grant, or until API 33 or above is detected.
			return permission_ok;
		}
        
        /// <summary>
        /// Copies level, scale and status from battery-changed broadcasts into the static battery
        /// fields.
        /// </summary>
        public class TestReceiver : BroadcastReceiver
		{
            IntentFilter mIntentFilter = new IntentFilter();

            public TestReceiver()
			{
                mIntentFilter.AddAction("");
			}
			
			public override void OnReceive(Context context, Intent intent)
			{
                String act = intent.Action;
                
                
                if ( act.Equals(Intent.ActionBatteryChanged) )
                {
                    Activity1.mBatteryLevel = intent.GetIntExtra("level", 0);
                    Activity1.mBatteryScale = intent.GetIntExtra("scale", 0);
                    Activity1.mBatteryStatus = intent.GetIntExtra("status", 0);
                }
			}
		}
		
		/// <summary>
		/// Runs the suspend check once the user unlocks, and stays registered until OnPause.
		/// </summary>
		private class UnLockReceive : BroadcastReceiver
		{
			public UnLockReceive()
			{

			}
			
			public override void OnReceive(Context context, Intent intent)
			{
				checkResumeBGMandLongTimeSuspendDialog();
			}
		}
		
		/// <summary>
		/// Must be assigned before sign-in runs; Run and getACSID dereference it without a null
		/// check.
		/// </summary>
		public AuthenticateScene scene;
		
		public bool permission_ok = false;
	}
}
