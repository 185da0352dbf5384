using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Threading;
using Android.App;
using Android.Views;
using com.garnorex.android;
using com.garnorex.ellicia;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.script;
using com.garnorex.ellicia.ui.dialog;
using Xunit;
using Thread = System.Threading.Thread;
using Game = com.garnorex.ellicia.Ellicia;

namespace Ellicia.Tests
{
	// The game itself in the test process, as the example runs it (Launcher.Run with Activity1, its window
	// under Xvfb) on a UI thread of its own, against a server stand-in of its own. Activity1 ends the process
	// when it finishes, so there is one for the test run, started by the first test class that asks for it
	// (in the "GameSettings" collection). EnterField brings a new character into the field as the character
	// screens do.
	public sealed class GameApp
	{
		static GameApp shared;

		// The running game, pointed at its server again (a ServerFixture test class points the game's
		// network settings at its own).
		public static GameApp Start()
		{
			if (shared == null)
			{
				shared = new GameApp(new ServerFixture());
				AppDomain.CurrentDomain.ProcessExit += (s, e) => shared.Server.Dispose();
			}
			shared.Server.PointGame();
			return shared;
		}

		// The app's package and data folder for the whole test run: the host reads their settings once.
		static readonly string Package = Path.Combine(Path.GetTempPath(), "ellicia-tests-" + Environment.ProcessId, "Ellicia.apk");

		[ModuleInitializer]
		internal static void Setup()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Package));
			Environment.SetEnvironmentVariable("ELLICIA_PACKAGE", Package);
			Environment.SetEnvironmentVariable("ELLICIA_DATA_DIR", Path.Combine(Path.GetDirectoryName(Package), "data"));
		}

		public readonly ServerFixture Server;
		public readonly Activity1 Activity = new Activity1();
		readonly Thread ui;

		GameApp(ServerFixture server)
		{
			Server = server;
			// The package as built, with network.txt pointing at this server.
			File.Copy(Path.Combine(AppContext.BaseDirectory, "Ellicia.apk"), Package, true);
			using (ZipArchive zip = ZipFile.Open(Package, ZipArchiveMode.Update))
			{
				ZipArchiveEntry entry = zip.GetEntry("res/config/network.txt");
				string text;
				using (StreamReader r = new StreamReader(entry.Open()))
				{
					text = r.ReadToEnd();
				}
				entry.Delete();
				using (StreamWriter w = new StreamWriter(zip.CreateEntry("res/config/network.txt").Open()))
				{
					w.Write(text.Replace("127.0.0.1:18081", "127.0.0.1:" + server.Tcp).Replace("127.0.0.1:18080", "127.0.0.1:" + server.Http));
				}
			}
			ui = new Thread(() => Launcher.Run(Activity, null));
			ui.IsBackground = true;
			ui.Start();
			Assert.True(WaitFor(() => Scene is TitleScene && Loaded), Programs.Text(server.Log));
		}

		public static Scene Scene
		{
			get { return Game.gameThread != null ? Game.gameThread.currentScene : null; }
		}

		// No scene switch reserved or running.
		static bool Loaded
		{
			get
			{
				GameThread gt = Game.gameThread;
				return gt.reserveScene == null && !(bool)typeof(GameThread).GetField("isLoading", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(gt);
			}
		}

		public static bool WaitFor(Func<bool> done, int milliseconds = 30000)
		{
			System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
			while (!done())
			{
				if (watch.ElapsedMilliseconds >= milliseconds)
				{
					return false;
				}
				Thread.Sleep(20);
			}
			return true;
		}

		// Runs on the UI thread between two frames, as the host runs what the game posts to it.
		public T Run<T>(Func<T> work)
		{
			T result = default(T);
			Exception failure = null;
			ManualResetEventSlim done = new ManualResetEventSlim();
			Activity.RunOnUiThread(() =>
			{
				try { result = work(); }
				catch (Exception e) { failure = e; }
				finally { done.Set(); }
			});
			Assert.True(done.Wait(30000), "the UI thread did not run");
			if (failure != null)
			{
				throw new Exception("on the UI thread", failure);
			}
			return result;
		}

		public void Run(Action work)
		{
			Run(() => { work(); return true; });
		}

		// A finger down at a window point for a few frames, then up.
		public void Touch(float x, float y)
		{
			Run(() => Activity.OnTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, x, y, 0)));
			Frames(3);
			Run(() => Activity.OnTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, x, y, 0)));
			Frames(3);
		}

		// A press at the centre of a button of the table, as a finger on the window.
		public void Touch(int id)
		{
			TouchButton button = ButtonManager.touchButton[id];
			Touch(Window(button.getCenterX()), Window(button.getCenterY()));
		}

		// A window point of a UI layer point, which the buttons are placed on.
		public static float Window(int ui)
		{
			return ui * (float)Global.ACTUAL_SCREEN_WIDTH / Global.UI_LAYER_WIDTH;
		}

		// The stick pushed one way and let go: one press of that direction key.
		public void Stick(float dx, float dy)
		{
			TouchButton stick = ButtonManager.touchButton[ButtonManager.TOUCH_BUTTON_ID_STICK];
			float x = Window(stick.getCenterX()), y = Window(stick.getCenterY());
			Run(() => Activity.OnTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, x, y, 0)));
			Run(() => Activity.OnTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Move, x + dx, y + dy, 0)));
			Frames(2);
			Run(() => Activity.OnTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, x + dx, y + dy, 0)));
			Frames(2);
		}

		// A key pressed for a few frames (Space = 決定, Escape = 戻る).
		public void Key(Keycode code)
		{
			Run(() => Activity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, code)));
			Frames(3);
			Run(() => Activity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, code)));
			Frames(3);
		}

		public void Frames(int n)
		{
			for (int i = 0; i < n; i++)
			{
				Run(() => { });
			}
		}

		// Out of the field, as ﾛｸﾞｱｳﾄ goes (LogOutScene, then the character list): the field reads the
		// player data statics that a test without the game loads for its own characters.
		public static void Park()
		{
			if (shared != null && Scene is FieldScene)
			{
				shared.Run(() => Game.gameThread.reserveScene = new LogOutScene());
				Assert.True(WaitFor(() => Scene is CharacterSelectScene && Loaded), Programs.Text(shared.Server.Log));
			}
		}

		// The masters loaded as the title's start loads them (LoadMasterDataScene, then the character list).
		public GameApp LoadMasters()
		{
			if (MasterData.MASTER_FIELDS == null)
			{
				Run(() => Game.gameThread.reserveScene = new LoadMasterDataScene());
				Assert.True(WaitFor(() => Scene is CharacterSelectScene && Loaded), Programs.Text(Server.Log));
			}
			return this;
		}

		// The field's dialog, opened in front as its script command does.
		public T Open<T>(FieldScene fs, Func<T> make) where T : DialogBoxJob
		{
			T dialog = Run(() =>
			{
				T d = make();
				fs.dialog.addFront(d);
				return d;
			});
			Assert.True(WaitFor(() => Run(() => fs.dialog.isActive())));
			Frames(2);
			return dialog;
		}

		// The script of the field's script dialog once it is in a state (1 a line shown, 2 a menu).
		public Script ScriptShown(FieldScene fs, int state)
		{
			Script script = null;
			Assert.True(WaitFor(() => (script = Run(() => fs.dialog.getScriptDialogInstance() != null ? fs.dialog.getScriptDialogInstance().getCurrentScript() : null)) != null && Run(() => script.state) == state), Programs.Text(Server.Log));
			return script;
		}

		// 案内人 talked to as PCControl does, once the field has measured that it stands by it: its first line.
		public Script TalkToGuide(FieldScene fs)
		{
			NonPlayerCharacter guide = null;
			Assert.True(WaitFor(() => (guide = Run(() => (NonPlayerCharacter)fs.allCharacterList.findName(CharacterType.NPC, "案内人"))) != null && guide.distance <= 12f));
			Run(() =>
			{
				fs.target.character = guide;
				fs.pcControl.actionStart(0);
			});
			return ScriptShown(fs, 1);
		}

		// A new account certified (tests share the game's statics), a character made, chosen and logged in on
		// channel 1 (CharacterSelectMenu.login), and the field scene up with its TCP pushes.
		public FieldScene EnterField(string name)
		{
			LoadMasters();
			Park();
			return Enter(Server.Create(Server.Certify(), name));
		}

		// A character of the account the game certified last, logged in from the character list.
		public FieldScene Enter(AccountPlayer player)
		{
			Park();
			Server.LogIn(player);
			// A scene switch the game was still making (a relogin after the shop) may come after this one.
			Scene before = Scene;
			for (int i = 0; i < 3 && (Scene == before || !(Scene is FieldScene)); i++)
			{
				Assert.True(WaitFor(() => Loaded));
				Run(() => Game.gameThread.reserveScene = new FieldScene(MasterData.MASTER_FIELDS[FieldData.PLAYER_POSITION.mstFieldId - 1]));
				WaitFor(() => Scene != before && Scene is FieldScene && Loaded && ((FieldScene)Scene).allCharacterList != null, 10000);
			}
			Assert.True(Scene != before && Scene is FieldScene, Programs.Text(Server.Log));
			FieldScene fs = (FieldScene)Scene;
			CloseLoginBonus(fs);
			return fs;
		}

		// The day's first login gives a login bonus point, whose script (sc_loginbonus.bin) opens once the field is
		// idle: 決定 closes it, as a player does.
		void CloseLoginBonus(FieldScene fs)
		{
			Assert.True(WaitFor(() => Run(() => fs.playerLoginBonusJob.playerLoginBonus != null && fs.playerLoginBonusJob.playerLoginBonus.currentPoint > 0)), Programs.Text(Server.Log));
			if (fs.playerLoginBonusJob.playerLoginBonus.lastGivenPoint == 0)
			{
				return;
			}
			ScriptShown(fs, 1);
			Key(Keycode.Space);
			Assert.True(WaitFor(() => Run(() => !fs.dialog.isActive())));
		}
	}
}
