// Stands in for Mono.Android's Android.Accounts: the device's accounts are those of ELLICIA_ACCOUNTS (type com.google).
using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Accounts
{
	public class Account : Java.Lang.Object
	{
		public Account(string name, string type)
		{
			Name = name;
			Type = type;
		}

		public string Name { get; private set; }

		public string Type { get; private set; }
	}

	public interface IAccountManagerFuture : Android.Runtime.IJavaObject
	{
		Java.Lang.Object Result { get; }
	}

	public interface IAccountManagerCallback : Android.Runtime.IJavaObject
	{
		void Run(IAccountManagerFuture future);
	}

	public class OperationCanceledException : Android.Util.AndroidException
	{
		public OperationCanceledException() : base("operation canceled")
		{
		}
	}

	public class AccountManager : Java.Lang.Object
	{
		public const string KeyAuthtoken = "authtoken";
		public const string KeyAccountType = "accountType";
		const string GoogleType = "com.google";

		static readonly AccountManager instance = new AccountManager();

		public static AccountManager Get(Context context)
		{
			return instance;
		}

		public Account[] GetAccountsByType(string type)
		{
			if (type != GoogleType)
			{
				return new Account[0];
			}
			Account[] accounts = new Account[HostSettings.Accounts.Length];
			for (int i = 0; i < accounts.Length; i++)
			{
				accounts[i] = new Account(HostSettings.Accounts[i], GoogleType);
			}
			return accounts;
		}

		sealed class Future : Java.Lang.Object, IAccountManagerFuture
		{
			public Java.Lang.Object Result { get; set; }
		}

		/// <summary>
		/// The account's token ("token-" and the account's name) comes back in a Bundle, to the
		/// callback on the UI thread.
		/// </summary>
		public IAccountManagerFuture GetAuthToken(Account account, string authTokenType, Bundle options, Activity activity, IAccountManagerCallback callback, Handler handler)
		{
			Bundle result = new Bundle();
			result.PutString("authAccount", account.Name);
			result.PutString(KeyAccountType, account.Type);
			result.PutString(KeyAuthtoken, "token-" + account.Name);
			Future future = new Future { Result = result };
			if (callback != null)
			{
				// This stub always posts the callback to the UI thread and ignores handler;
				// Android runs it on handler's thread, or on the main thread when handler is null.
				UiThread.Post(() => callback.Run(future));
			}
			return future;
		}

		/// <summary>
		/// Does nothing here; Android removes the token from its cache.
		/// </summary>
		public void InvalidateAuthToken(string accountType, string authToken)
		{
		}
	}
}
