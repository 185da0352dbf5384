using System;

using Android.App;
using Android.Content;

using Com.Garnorex.Auth;

using com.garnorex.android;

namespace com.garnorex.ellicia
{
	/// <summary>
	/// Signs in through the Garnorex sign-in SDK. AuthenticateScene calls init and then login on the
	/// UI thread, and polls isFinished; the SDK answers through this listener, and the ID and token
	/// are the ones its account data holds after a successful sign-in.
	/// </summary>
	public class AuthenticateByGarnorexAuth : Java.Lang.Object, IGarnorexAuthListener
	{
		private static AuthenticateByGarnorexAuth instance = null;

		private bool mDebugFlag = false;

		private GarnorexAccountData mAccountData = null;

		private volatile bool mFinished = false;
		// INTENT_ACCESS_PERMISSION: the SDK waits for the user's answer, which comes back through
		// Activity1.OnActivityResult.
		private volatile bool mWaitPermission = false;

		private string mGarnorexID = "";
		private string mGarnorexToken = "";

		private AuthenticateByGarnorexAuth()
		{
		}

		public static AuthenticateByGarnorexAuth getInstance()
		{
			if (instance == null)
			{
				instance = new AuthenticateByGarnorexAuth();
			}
			return instance;
		}

		/// <summary>
		/// Prepares a new sign-in; what an earlier one got is dropped. debugFlag turns on the trace.
		/// </summary>
		public void init(Activity1 activity, bool debugFlag)
		{
			mDebugFlag = debugFlag;
			mFinished = false;
			mWaitPermission = false;
			mGarnorexID = "";
			mGarnorexToken = "";

			if (mAccountData == null)
			{
				mAccountData = new GarnorexAccountData();
			}
			debugLog("AuthenticateByGarnorexAuth.init() authState=" + mAccountData.AuthState);
		}

		/// <summary>
		/// Signs in with this device's account (the SDK's mobile sign-in), giving it the ID and token
		/// it issued last time, if any. Must run on the UI thread.
		/// </summary>
		public void login()
		{
			debugLog("AuthenticateByGarnorexAuth.login()");
			mAccountData.LoginWithMobile(Setting.garnorexID, Setting.garnorexToken);
		}

		public bool isFinished()
		{
			return mFinished;
		}

		public string getGarnorexID()
		{
			return mGarnorexID;
		}

		public string getGarnorexToken()
		{
			return mGarnorexToken;
		}

		/// <summary>
		/// The answer to the SDK's access request: granted signs in again, anything else ends the
		/// sign-in without an ID and token.
		/// </summary>
		public void fromOnActivityResult(int requestCode, int resultCode, Intent data)
		{
			debugLog("AuthenticateByGarnorexAuth.fromOnActivityResult() requestCode=" + requestCode + " resultCode=" + resultCode);
			if (!mWaitPermission)
			{
				return;
			}
			mWaitPermission = false;
			if (resultCode == (int)Result.Ok)
			{
				login();
			}
			else
			{
				mFinished = true;
			}
		}

		#region IGarnorexAuthListener

		public void OnAuthFinish(ResultCode p0)
		{
			debugLog("AuthenticateByGarnorexAuth.OnAuthFinish() " + p0);
			if (p0 == ResultCode.Success)
			{
				mGarnorexID = mAccountData.GarnorexId;
				mGarnorexToken = mAccountData.GarnorexToken;
				mFinished = true;
			}
			else if (p0 == ResultCode.IntentAccessPermission)
			{
				mWaitPermission = true;
			}
			else
			{
				// The scene saves what it is given, so a failed sign-in leaves the ID and token empty.
				mFinished = true;
			}
		}

		public void OnCheckToken(bool p0)
		{
			debugLog("AuthenticateByGarnorexAuth.OnCheckToken() " + p0);
		}

		public void OnCloseMenu()
		{
			debugLog("AuthenticateByGarnorexAuth.OnCloseMenu()");
		}

		public void OnLoginFinish()
		{
			debugLog("AuthenticateByGarnorexAuth.OnLoginFinish()");
		}

		public void OnOtherEvent(string p0)
		{
			debugLog("AuthenticateByGarnorexAuth.OnOtherEvent() " + p0);
		}

		public void OnRefreshToken(bool p0)
		{
			debugLog("AuthenticateByGarnorexAuth.OnRefreshToken() " + p0);
		}

		#endregion

		private void debugLog(string log)
		{
			if (mDebugFlag)
			{
				Tools.trace(log);
			}
		}
	}
}
