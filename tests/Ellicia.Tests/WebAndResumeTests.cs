using System.Reflection;
using Android.App;
using Android.Views;
using com.garnorex.android;
using com.garnorex.ellicia;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui.dialog;
using Xunit;
using Game = com.garnorex.ellicia.Ellicia;

namespace Ellicia.Tests
{
	// The shop's native buttons and the activity's pause and resume, in the game run in the test process.
	[Collection("GameSettings")]
	public class WebAndResumeTests
	{
		readonly GameApp app = GameApp.Start();

		// What the host does when the app leaves the screen and comes back (PerformPause, PerformResume).
		void Lifecycle(string step)
		{
			app.Run(() => typeof(Activity).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(app.Activity, null));
		}

		// The field menu's shop answer opens WebViewScene; its close button (id 5), tapped, leaves the
		// page for the character list with a relogin, as the shop was entered from the field.
		[Fact]
		public void ShopFromFieldMenuClosesToCharacterSelect()
		{
			app.EnterField("Shopper" + app.Server.Http);
			app.Run(() =>
			{
				ShopConfirmDialog answer = new ShopConfirmDialog();
				answer.create("エリシアショップに移動しますか？");
				answer.yes();
			});
			View close = null;
			Assert.True(GameApp.WaitFor(() => GameApp.Scene is WebViewScene && (close = app.Run(() => app.Activity.mMain.FindViewById(5))) != null));

			int before = Programs.Text(app.Server.Log).Length;
			Assert.True(app.Run(() => close.PerformClick()));

			Assert.True(GameApp.WaitFor(() => GameApp.Scene is CharacterSelectScene));
			// The relogin: the account certified again and its settings read.
			Assert.True(GameApp.WaitFor(() => Programs.Text(app.Server.Log).Substring(before).Contains("[4/7 AccountConfigRequest]")));
			Assert.True(Global.autoReloginFlag);
			Assert.Null(app.Run(() => app.Activity.mMain.FindViewById(5)));
			Global.autoReloginFlag = false;
		}

		// Paused and resumed in the field (resume point 3), the game logs the character out (LogOutScene).
		[Fact]
		public void PauseAndResumeInFieldLogsOut()
		{
			app.EnterField("Sleeper" + app.Server.Http);
			Lifecycle("PerformPause");
			Assert.True(Activity1.mSuspendFlag);
			Lifecycle("PerformResume");
			Assert.False(Activity1.mSuspendFlag);

			Assert.True(GameApp.WaitFor(() => GameApp.Scene is CharacterSelectScene), Programs.Text(app.Server.Log));
			Assert.Contains(" -> logged out", Programs.Text(app.Server.Log));
		}
	}
}
