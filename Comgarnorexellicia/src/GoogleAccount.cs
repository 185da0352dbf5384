/*
 * Reads the device's accounts of type "com.google" once and keeps one selected account, which
 * AuthenticateScene polls. The selection is set either at once by an exact name match or later by
 * a tap in a picker dialog on the UI thread.
 */
using Android.App;
using Android.Accounts;
namespace com.garnorex.ellicia{
	// Google Accountへ接続し、認証トークンを取得するクラス
	// 内部的な処理は同期処理だが、UIスレッドで実行されるので、アプリは処理が返るまで待つ必要はない
	internal class GoogleAccount {
		
		// 利用者にGoogle Accountを選択してもらう
		private const string SELECT_GOOGLE_ACCOUNT = "アカウントを選択して下さい";

		private Account[] accounts;
		
		private Account selectAccount;

		public GoogleAccount(AccountManager accountManager)
		{
			// Accounts added or removed later are not seen by this object.
			accounts = accountManager.GetAccountsByType("com.google");
		}
		
		// Google Accountが見つかったか
		// param none
		// return true or false
		public bool isFound()
		{
			return (accounts.Length != 0);
		}
		
		
		// 特定Google Accountの実在チェック
		// param Google Account
		// return true or false
		public bool isCheck(string googleAccount)
		{
			for (int i = 0; i < accounts.Length; ++i)
			{
				if(accounts[i].Name == googleAccount)
				{
					// The first exact, case-sensitive match wins.
					selectAccount = accounts[i];
					return true;
				}
			}
			return false;
		}
		
		public Android.Accounts.Account getSelectAccount()
		{
			return selectAccount;
		}
		
		// Google Accountの選択
		// param none
		// return none
		public void selectGoogleAccount()
		{
			// Cleared first so the poller sees null until a tap; e.Which indexes the same array
			// the names were built from.
			selectAccount = null;
			Global_each_platform.mActivity.RunOnUiThread(()=>
			{
				AlertDialog.Builder builder = new AlertDialog.Builder(Global_each_platform.mActivity);
					builder.SetTitle(SELECT_GOOGLE_ACCOUNT);
				builder.SetCancelable(false);
				string[] accountNames = new string[accounts.Length];
				for (int i = 0; i < accountNames.Length; ++i)
				{
					accountNames[i] = accounts[i].Name;
				}
				builder.SetItems(accountNames, (s, e) => 
				{
					selectAccount = accounts[e.Which];
				});
				builder.Show();
			});
		}
	}
}
