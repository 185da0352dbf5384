/*
 * Drives login as a polled state machine: onCreate picks a start state from the stored Setting
 * values, and Execute then calls onExecute again and again until it returns false at
 * STATE_NEXT_SCENE. Each state either starts work on the UI thread through the activity, or polls
 * for a result. That result is set later by a UI callback, the account picker in GoogleAccount,
 * the auth SDK object or a call to GotoNext. States with no case, such as STATE_ERROR_DIALOG and
 * STATE_GET_GARNOREX_ID_RETRY, do nothing until a dialog button changes state. Token, ID and
 * account name live in Setting and are saved after each change.
 */
using System;

using Android.Accounts;
using Android.App;
using Android.Content;
using Android.OS;

using System.IO;
using System.Net;

using com.garnorex.android;
using com.garnorex.ellicia.util;
using com.garnorex.ellicia.config;
namespace com.garnorex.ellicia
{
	public class AuthenticateScene
	{
		/// <summary>
		/// Current state, one of the STATE_ constants; written by onExecute on the loop thread and
		/// also by dialog buttons and GotoNext.
		/// </summary>
		public int state = 0;
		public const int STATE_SELECT_GOOGLE_ACCOUNT_WAIT = 1;// Googleアカウント選択待ち
		public const int STATE_GET_GARNOREX_TOKEN = 2;// GoogleAccountのトークン取得開始
		public const int STATE_GET_GARNOREX_TOKEN_WAIT = 3;// GoogleAccountのトークン取得終了待ち
		public const int STATE_NEXT_SCENE = 4;// ゲーム開始へ
		public const int STATE_ERROR = 5;// 接続エラー
		public const int STATE_ERROR_NOT_FOUONT_GOOGLE_ACCOUNT = 6;// Googleアカウント無しエラー
		public const int STATE_ERROR_DIALOG = 7;// エラーダイアログ表示中
		public const int STATE_GET_GARNOREX_ID = 8;// GARNOREX ID取得開始
		public const int STATE_GET_GARNOREX_ID_RETRY = 9;// GARNOREX ID取得リトライ待ち
		
		public const int STATE_GARNOREXAUTHSDK_START = 20;// Garnorex認証SDK使用時の認証開始
		public const int STATE_GARNOREXAUTHSDK_RUNNING = 21;// Garnorex認証SDK使用時の認証実行中
		
		private AuthenticateByGarnorexAuth authByGarnorexAuth = null;
		public AccountManager accountManager;
		
		private GoogleAccount googleAccount;
		/// <summary>
		/// Static, so it carries over to a new AuthenticateScene; when set and the stored account
		/// still exists on the device, onCreate goes straight to STATE_ERROR. Both error states
		/// clear it.
		/// </summary>
		public static bool isReject = false;
		/// <summary>
		/// Read with firstCheckFlag in STATE_GET_GARNOREX_TOKEN_WAIT; this class only ever clears
		/// it.
		/// </summary>
		public static bool suspendResumeFlag;
		public static bool firstCheckFlag;
		
		private const string ERROR_AUTHENTICATE = "認証エラー";
		private const string ERROR_GOOGLE_ACCOUNT = "Googleアカウントのエラーです";
		private const string ERROR_NOT_FOUND_GOOGLE_ACCOUNT = "Googleアカウントが見つかりません";
		private const string ERROR_GET_GARNOREX_ID = "通信エラーが発生しました";

		public bool isFinish = false;
		/// <summary>
		/// Counts automatic retries made from STATE_ERROR; after three it resets to 0 and the error
		/// dialog is shown instead.
		/// </summary>
		private int mGoogleAccountErrorCount = 0;
		
		/// <summary>
		/// When true, onCreate discards the stored account name so the picker is shown.
		/// </summary>
		private bool mSelectableGoogleAccountFlag;
		
		public AuthenticateScene(bool selectableGoogleAccountFlag)
		{
			mSelectableGoogleAccountFlag = selectableGoogleAccountFlag;
		}

		/// <summary>
		/// Splits the OS version string on '.' and needs both major and minor to parse as 4:
		/// "4.4.2" gives true, "4.3" gives false, and "5" has fewer than two parts so gives false.
		/// </summary>
		public static bool isAndroid4_4()
		{
			bool retVal = false;
			
			string sdkVersion = Tools.getPhoneOsVersion();
			Tools.trace("sdkVersion=" + sdkVersion);

			String[] parts = StringUtil.split(sdkVersion, '.');
			if(parts != null && parts.Length >= 2 && parts[0].Length >= 1 && parts[1].Length >= 1)
			{
				int numberSdkMajorVersion = Int32.Parse(parts[0]);
				int sdkMinorVersion = Int32.Parse(parts[1]);
				if(numberSdkMajorVersion == 4 && sdkMinorVersion == 4)
				{
					Tools.trace("the sdk version android 4.4.*");
					retVal = true;
				}
			}
			
			return retVal;
		}
		
		/// <summary>
		/// Order matters: a pending reject with a stored account goes straight to STATE_ERROR, then the SDK path, then a
		/// stored token, then a stored account, and only then the account picker.
		/// </summary>
		public void onCreate()
		{
			// Reset on each onCreate so an earlier suspend cannot end the new token wait.
			suspendResumeFlag = false;
			Global_each_platform.mActivity.scene = this;
			Tools.trace("AuthenticateScene.onCreate()");
			if (isReject == true)
			{
				accountManager = AccountManager.Get(Global_each_platform.mActivity);
				googleAccount = new GoogleAccount(accountManager);
				if (Setting.googleAccount != "" && googleAccount.isCheck(Setting.googleAccount) == true)
				{
					state = STATE_ERROR;
					return ;
				}
				// Reached only when no stored account matches a device account, so the normal flow
				// below runs.
				isReject = false;
			}
			// The SDK path skips the stored token and account checks entirely.
			if (ImmediateEffectConfig.EnableGarnorexAuthSDK == true)
			{
				state = STATE_GARNOREXAUTHSDK_START;
			}
			else
			{
				// A stored token is checked with the server first. If the check fails, the token
				// and ID are cleared together so that GetGarnorexID cannot reuse a stale ID.
				if (Setting.garnorexToken != "")
				{
					if (isCheckGarnorexToken(Setting.garnorexToken))
					{
						state = STATE_GET_GARNOREX_ID;
						return ;
					}
					else
					{
						Setting.garnorexToken = "";
						Setting.garnorexID = "";
						Setting.save();
					}
				}
				accountManager = AccountManager.Get(Global_each_platform.mActivity);
				googleAccount = new GoogleAccount(accountManager);
				// With no device account of that type, only the dialog that exits the app follows.
				if (!googleAccount.isFound())
				{
					state = STATE_ERROR_NOT_FOUONT_GOOGLE_ACCOUNT;
				}
				else
				{
					if(mSelectableGoogleAccountFlag)
					{
						Setting.googleAccount = "";
					}
					if (Setting.googleAccount != "")
					{
						// isCheck also sets the selected account, which STATE_GET_GARNOREX_TOKEN
						// passes to GetAuthToken.
						if (googleAccount.isCheck(Setting.googleAccount) == true)
						{
							state = STATE_GET_GARNOREX_TOKEN;
							return ;
						}
						// The stored name matches no device account any more, so it is dropped
						// before the picker is shown.
						Setting.googleAccount = "";
						Setting.save();
					}
					// This only opens the dialog; STATE_SELECT_GOOGLE_ACCOUNT_WAIT then polls for
					// the tapped account.
					googleAccount.selectGoogleAccount();
					state = STATE_SELECT_GOOGLE_ACCOUNT_WAIT;
				}
			}
		}
		
		public void onDispose()
		{
		}
		
		/// <summary>
		/// Calls onExecute back to back with no delay until it returns false, so the calling thread
		/// is blocked; isFinish is set only after that.
		/// </summary>
		public void Execute()
		{
			onCreate();
			while (onExecute() != false) ;
			{
				// ゲーム
			}
			isFinish = true;
		}
		
		/// <summary>
		/// Handles one step of the current state and returns true, except at STATE_NEXT_SCENE,
		/// where false ends the loop in Execute.
		/// </summary>
		public bool onExecute()
		{
			switch (state)
			{
				case STATE_SELECT_GOOGLE_ACCOUNT_WAIT:
					// Stays null until the user taps an entry in the picker, so this state polls
					// until then.
					Android.Accounts.Account selectAccount = googleAccount.getSelectAccount();
					
					if(selectAccount != null)
					{
						Setting.googleAccount = selectAccount.Name;
						Setting.save();
						state = STATE_GET_GARNOREX_TOKEN;
					}
					
					break;

				case STATE_GET_GARNOREX_TOKEN:
					// Activityの使用を有効にしてもらう
					Global_each_platform.mActivity.SetPauseEnabled(true);
					
					// Raised while the account request runs; STATE_NEXT_SCENE clears it and turns
					// pause off again.
					Activity1.mAccessRequestSceneFlag = true;

					Tools.trace("AuthenticateScene.STATE_GET_GARNOREX_TOKEN before RunOnUiThread");
					Global_each_platform.mActivity.RunOnUiThread(()=>
					{
						Tools.trace("before accountManager.GetAuthToken");
						// Only starts the request. This state machine does not receive the result;
						// it leaves STATE_GET_GARNOREX_TOKEN_WAIT only when GotoNext or the suspend
						// check below sets a new state.
						accountManager.GetAuthToken(googleAccount.getSelectAccount(), "ah", null, Global_each_platform.mActivity,Global_each_platform.mActivity,null);
						Tools.trace("after accountManager.GetAuthToken");
					});
					// Set right after posting, so the request may still be starting on the UI
					// thread when the wait begins.
					state = STATE_GET_GARNOREX_TOKEN_WAIT;
					break;

				case STATE_GET_GARNOREX_TOKEN_WAIT:
					// The wait ends here only when both static flags are set; on Android 4.4 it
					// becomes STATE_ERROR, and otherwise suspendResumeFlag is just cleared and
					// waiting goes on.
					if(firstCheckFlag)
					{
						if (suspendResumeFlag)
						{
							suspendResumeFlag = false;
							if(isAndroid4_4())
							{
								Tools.trace("this android version is 4.4.*");
								Tools.trace("suspendResumeFlag is true. AuthenticateScene.state changes STATE_ERROR");
								state = STATE_ERROR;
							}
							else
							{
								Tools.trace("this android version is not 4.4.*");
							}
						}
					}
					break;

				case STATE_NEXT_SCENE:
					// go to next scnene.
					Global_each_platform.mActivity.SetPauseEnabled(false);
					Activity1.mAccessRequestSceneFlag = false;
					return false;

				case STATE_ERROR:
					isReject = false;

					bool flag = false;

					// Example: counts 0, 1 and 2 become 1, 2 and 3, each with an automatic
					// Reconnect; at 3 the count goes back to 0 and the dialog is shown, so every
					// fourth error needs the user.
					if(mGoogleAccountErrorCount < 3)
					{
						mGoogleAccountErrorCount++;
						Tools.trace("mGoogleAccountErrorCount is added. it became " + mGoogleAccountErrorCount);
						flag = true;
					}
					else
					{
						mGoogleAccountErrorCount = 0;
						Tools.trace("mGoogleAccountErrorCount is resetted");
					}

					if(flag)
					{
						Tools.trace("the dialog(failed to connection googleaccount) is not shown.");
						Tools.trace("retry the connection automatically");
						Reconnect();
					}
					else

					{
						// The stored account name is cleared, so a later onCreate cannot reuse it;
						// 再接続 retries the token request with the account already selected in
						// googleAccount.
						Global_each_platform.mActivity.RunOnUiThread(()=>
						{
							Setting.googleAccount = "";
							Setting.save();
							Android.App.AlertDialog.Builder buider = new Android.App.AlertDialog.Builder(Global_each_platform.mActivity);
							AlertDialog alert = buider.Create();
							alert.SetTitle(ERROR_AUTHENTICATE);
							alert.SetMessage(ERROR_GOOGLE_ACCOUNT);
							alert.SetCancelable(false);
							alert.SetButton("公式サイトへ", (s, e) =>
							{
								OpenWeb();
							});
							alert.SetButton2("再接続", (s, e) =>
							{
								Reconnect();
							});
							alert.Show();
						});
						state = STATE_ERROR_DIALOG;
					}

					break;

				case STATE_ERROR_NOT_FOUONT_GOOGLE_ACCOUNT:
					isReject = false;
					// OK finishes the activity, so this dialog ends the flow.
					Global_each_platform.mActivity.RunOnUiThread(()=>
					{
						Setting.googleAccount = "";
						Setting.save();
						Android.App.AlertDialog.Builder buider = new Android.App.AlertDialog.Builder(Global_each_platform.mActivity);
						buider.SetTitle(ERROR_AUTHENTICATE);
						buider.SetMessage(ERROR_NOT_FOUND_GOOGLE_ACCOUNT);
						buider.SetCancelable(false);
						buider.SetPositiveButton("OK", (s, e) =>
						{
							Exit();
						});
						buider.Show();
					});
					state = STATE_ERROR_DIALOG;
					break;

				case STATE_GET_GARNOREX_ID:
					if (GetGarnorexID() == true)
					{
						state = STATE_NEXT_SCENE;
					}
					else
					{
						// The retry state has no case of its own, so it idles until the "再接続"
						// button sets STATE_GET_GARNOREX_ID.
						state = STATE_GET_GARNOREX_ID_RETRY;
						Global_each_platform.mActivity.RunOnUiThread(()=>
						{
							Android.App.AlertDialog.Builder buider = new Android.App.AlertDialog.Builder(Global_each_platform.mActivity);
							AlertDialog alert = buider.Create();
							alert.SetTitle(ERROR_AUTHENTICATE);
							alert.SetMessage(ERROR_GET_GARNOREX_ID);
							alert.SetCancelable(false);
							alert.SetButton("公式サイトへ", (s, e) =>
							{
								OpenWeb();
							});
							alert.SetButton2("再接続", (s, e) =>
							{
								state = STATE_GET_GARNOREX_ID;
							});
							alert.Show();
						});
					}
					break;
					
				case STATE_GARNOREXAUTHSDK_START:
					// Activityの使用を有効にしてもらう
					Global_each_platform.mActivity.SetPauseEnabled(true);
					
					// init runs on this thread and login on the UI thread; the RUNNING state then
					// polls isFinished.
					authByGarnorexAuth = AuthenticateByGarnorexAuth.getInstance();
					authByGarnorexAuth.init(Global_each_platform.mActivity, false);
					Global_each_platform.RunOnUiThread(()=>
					                           		{
					   	authByGarnorexAuth.login();
					                           		});
					state = STATE_GARNOREXAUTHSDK_RUNNING;
					break;
					
				case STATE_GARNOREXAUTHSDK_RUNNING:
					// Copies ID and token from the SDK into Setting, so a later onCreate finds
					// them stored.
					if (authByGarnorexAuth.isFinished())
					{
						// Activityの使用を無効にしてもらう
						Global_each_platform.mActivity.SetPauseEnabled(false);
						Setting.garnorexID = authByGarnorexAuth.getGarnorexID();
						Setting.garnorexToken = authByGarnorexAuth.getGarnorexToken();
						Setting.save();
						state = STATE_NEXT_SCENE;
					}
					break;
			}
			return true;
		}
		
		public void onTouchEvent() {}
		public void onKeyUp(int keyCode) {}
		
		/// <summary>
		/// Only an exact first line of "true" counts as valid; a failed request returns "" and so
		/// also counts as invalid, and onCreate then clears the stored token and ID.
		/// </summary>
		private bool isCheckGarnorexToken(string token)
		{
			Tools.trace("checking garnorexToken.");
			string url = NetworkConfig.AUTH_CHECK_URL + token;
			string res = GetHttpResponse(url);
			if (res == "true")
			{
				Tools.trace("the garnorexToken is still enabled");
				return true;
			}
			Tools.trace("the garnorexToken is already disabled");
			Tools.trace("need to get new garnorexToken from the server");
			return false;
		}
		/// <summary>
		/// Tries up to three times, each with a 15 second timeout, and any exception counts as one
		/// failed try. Returns the first line of the body, or "" when all three fail.
		/// </summary>
		private string GetHttpResponse(string url)
		{
			string retVal = "";
			for(int i=0;i<3;++i)
			{
				try
				{
					HttpWebRequest httpReq = (HttpWebRequest)HttpWebRequest.Create(url);	// リクエスト作成
					
					httpReq.Method="GET";									// メソッド GET
					Tools.addUserAgent(httpReq);
					httpReq.Timeout = 15000;// ミリ秒 15秒
					
					WebResponse res = httpReq.GetResponse();						// レスポンスの取得
					
					Stream resSt = res.GetResponseStream();						// 文字列取得用
					
					StreamReader reader = new StreamReader(resSt);				// 1行読む
					retVal = reader.ReadLine();
				}
				catch (Exception)
				{
					Tools.trace("GetHttpResponse:TimeOut");
					continue;
				}
				// Reached only after a successful read, which ends the retries.
				break;
			}
			return retVal;
		}
		
		public void surfaceCreatedBefore()
		{
		}
		
		public void surfaceCreatedAfter()
		{
		
		}
		
		/// <summary>
		/// Sets only the state; the ID lookup that follows reads whatever token is already in
		/// Setting.garnorexToken.
		/// </summary>
		public void GotoNext()
		{
			state = STATE_GET_GARNOREX_ID;
		}
		private void Exit()
		{
			Global_each_platform.mActivity.Finish();
		}
		private void OpenWeb()
		{
			Global_each_platform.openWeb("http://sp.game.example/index?from=googleplay",true);
		}
		/// <summary>
		/// Restarts from the token request and reuses the account already selected in
		/// googleAccount; both the automatic retry and the 再接続 button use it.
		/// </summary>
		private void Reconnect()
		{
			state = STATE_GET_GARNOREX_TOKEN;
		}
		/// <summary>
		/// Returns true at once when an ID is already stored. Otherwise it asks the server with the
		/// stored token and stores a non-empty reply. It returns false when there is no token or
		/// the request fails, and the retry dialog follows.
		/// </summary>
		private bool GetGarnorexID()
		{
			Tools.trace("AuthenticateScene:GetGarnorexId()");
			
			if (Setting.garnorexID != "")
			{
				Tools.trace("garnorexId is already setted.no need to get garnorexId from the server");
				return true;
			}

			Tools.trace("garnorexToken is " + (Setting.garnorexToken != "" ? "setted" : "not setted"));
			if (Setting.garnorexToken != "")
			{
				Tools.trace("start connection to get garnorexId by garnorexToken");
				string strURL = "http://auth.publisher.example/getAsoid?at=";
				strURL = Tools_common.replaceURLtoHTTPS(strURL);
				string garnorexId = GetHttpResponse(strURL + Setting.garnorexToken);
				// A null first line (empty body) fails this check as well.
				if (!string.IsNullOrEmpty(garnorexId))
				{
					Setting.garnorexID = garnorexId;
					Setting.save();
					return true;
				}
			}
			else
			{
				Tools.trace("garnorex token is not setted, need to get garnorexToken before getting garnorex ID");
			}
			return false;
		}
	}
}
