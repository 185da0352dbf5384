using System;
using System.Threading;
using Stopwatch = System.Diagnostics.Stopwatch;
using Thread = System.Threading.Thread;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using com.garnorex.android;
using com.garnorex.ellicia;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui.dialog;
using Xunit;
using Game = com.garnorex.ellicia.Ellicia;

namespace Ellicia.Tests
{
	// Activity1's OnCreate sets the screen size and other game statics that classes outside the
	// GameSettings collection read too, so these run alone, after the others.
	[CollectionDefinition("Activity", DisableParallelization = true)]
	public class ActivityCollection
	{
	}

	// The shop's native buttons and the activity's pause and resume, with Activity1 created on the
	// host's UI thread (the launcher's thread) while the game's own thread does the steps.
	[Collection("Activity")]
	public class WebAndResumeTests : IClassFixture<ServerFixture>
	{
		readonly ServerFixture server;

		public WebAndResumeTests(ServerFixture server)
		{
			this.server = server;
		}

		sealed class Host : Activity
		{
			readonly Action work;
			public Exception failure;

			public Host(Action work)
			{
				this.work = work;
			}

			protected override void OnCreate(Bundle savedInstanceState)
			{
				new Thread(() =>
				{
					try { work(); }
					catch (Exception e) { failure = e; }
					finally { Finish(); }
				}).Start();
			}
		}

		static readonly Instrumentation system = new Instrumentation();

		static void RunWithGame(Action<Activity1> work)
		{
			Host host = new Host(() =>
			{
				Activity1 game = new Activity1();
				game.Intent = new Intent("android.intent.action.MAIN");
				OnUi(game, () => system.CallActivityOnCreate(game, null));
				OnUi(game, () => system.CallActivityOnResume(game));
				Game.gameThread = new GameThread();
				try { work(game); }
				finally { Game.gameThread = null; }
			});
			Launcher.Run(host, null);
			if (host.failure != null)
			{
				throw new Exception("game thread failed", host.failure);
			}
		}

		static void OnUi(Activity game, Action action)
		{
			Exception failure = null;
			using ManualResetEventSlim done = new ManualResetEventSlim();
			game.RunOnUiThread(() =>
			{
				try { action(); }
				catch (Exception e) { failure = e; }
				finally { done.Set(); }
			});
			Assert.True(done.Wait(10000));
			if (failure != null)
			{
				throw new Exception("UI thread failed", failure);
			}
		}

		static bool WaitFor(Func<bool> done)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!done() && watch.ElapsedMilliseconds < 10000)
			{
				Thread.Sleep(20);
			}
			return done();
		}

		// The field menu's shop answer opens WebViewScene; its close button (id 5), tapped, leaves the
		// page for the character list with a relogin, as the shop was entered from the field.
		[Fact]
		public void ShopFromFieldMenuClosesToCharacterSelect()
		{
			RunWithGame(game =>
			{
				ShopConfirmDialog answer = new ShopConfirmDialog();
				answer.create("エリシアショップに移動しますか？");
				answer.yes();
				WebViewScene shop = Assert.IsType<WebViewScene>(Game.gameThread.reserveScene);
				// As GameThread.ChangeScene runs it: signs in, then lays the page out on the UI thread.
				shop.onCreate();
				View close = null;
				Assert.True(WaitFor(() => (close = game.mMain.FindViewById(5)) != null));

				OnUi(game, () => Assert.True(close.PerformClick()));

				Assert.IsType<CharacterSelectScene>(Game.gameThread.reserveScene);
				Assert.True(Global.autoReloginFlag);
				Assert.False(Global.returnToGameFromShopFlag);
				Assert.Null(game.mMain.FindViewById(5));
				Global.autoReloginFlag = false;
			});
		}

		// Paused and resumed in the field (resume point 3, as FieldScene.onCreate sets it), the next
		// frame's GameThread.SingleRun reserves LogOutScene.
		[Fact]
		public void PauseAndResumeInFieldLogsOut()
		{
			RunWithGame(game =>
			{
				// The suspend limits the resume reads, from the config the start loads (CommonInitialize).
				server.PointGame();
				typeof(GameThread).Assembly.GetType("com.garnorex.ellicia.ImmediateEffectConfig").GetMethod("loadConfigFile").Invoke(null, new object[] { "immediate_effect_config_file_a.txt" });
				typeof(GameThread).Assembly.GetType("com.garnorex.ellicia.GLView1").GetField("mResumePoint").SetValue(null, 3);

				OnUi(game, () => system.CallActivityOnPause(game));
				Assert.True(Activity1.mSuspendFlag);
				OnUi(game, () => system.CallActivityOnResume(game));
				Assert.False(Activity1.mSuspendFlag);
				OnUi(game, () => Game.gameThread.SingleRun());

				Assert.IsType<LogOutScene>(Game.gameThread.reserveScene);
			});
		}
	}
}
