using System;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Net;
using System.Threading;
using Thread = System.Threading.Thread;
using Android.App;
using Android.Content;
using Android.OS;
using Com.Garnorex.Auth;
using com.garnorex.android;
using com.garnorex.android.android.Billing2020_sou;
using com.garnorex.ellicia;
using com.garnorex.ellicia.config;
using Xunit;

namespace Ellicia.Tests
{
	// Sign-in and billing go through the host's UI thread: the launcher's thread runs what the game
	// queues for it while the game's own thread does the work.
	[Collection("GameSettings")]
	public class SignInAndBillingTests
	{
		// The game's UI thread (the game run in the test process) runs what the work queues for it.
		internal static void RunWithUiThread(Action work)
		{
			GameApp.Start();
			work();
		}

		// From its start state the scene signs in through the SDK and keeps what the SDK issued.
		[Fact]
		public void AuthenticateSceneSavesIdAndTokenIssuedBySignIn()
		{
			RunWithUiThread(() =>
			{
				Setting.garnorexID = "";
				Setting.garnorexToken = "";
				AuthenticateScene.isReject = false;
				AuthenticateScene scene = new AuthenticateScene(false);
				scene.onCreate();
				Assert.True(GameApp.WaitFor(() => !scene.onExecute()));
			});

			Assert.NotEqual("", Setting.garnorexID);
			IntegrationApi sdk = new IntegrationApi();
			Assert.True(sdk.CheckIntegrationAuth(Setting.garnorexToken));
			Assert.Equal(Setting.garnorexID, sdk.GetIntegrationId(Setting.garnorexToken));
			ISharedPreferences saved = Global_each_platform.mActivity.GetSharedPreferences("Ellicia", FileCreationMode.Private);
			Assert.Equal(Setting.garnorexID, saved.GetString("AsoID", ""));
			Assert.Equal(Setting.garnorexToken, saved.GetString("garnorexToken", ""));
		}

		// The store stand-in's user cancels: no receipt reaches the coin register API, and the game's
		// listener puts up its failure dialog.
		[Fact]
		public void ShopPurchaseEndsUnpaidAndGameIsTold()
		{
			GameApp app = GameApp.Start();
			int before = Programs.Text(app.Server.Log).Length;
			Global_each_platform.Alert_Dialog_Close();
			app.Run(() => BillingSou2020.getInstance().purchase("garnorexpayment:ellicia.coin100"));

			Assert.True(GameApp.WaitFor(Global_each_platform.isAlertDialogActive));
			Assert.DoesNotContain("coinRegisterV3", Programs.Text(app.Server.Log).Substring(before));
		}
	}
}
