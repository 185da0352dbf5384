using Android.Views;
using System;
using com.garnorex.ellicia;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.ui.field;
using Xunit;

namespace Ellicia.Tests
{
	// The field's menus and dialogs driven by touches alone, in the game run in the test process: a press
	// on a shown button (ButtonManager's table) becomes its key, and the field's jobs act on it.
	[Collection("GameSettings")]
	public class TouchTests
	{
		readonly GameApp app = GameApp.Start();

		// A touch on メニュー opens the top menu, and a touch on the 決定 it shows opens キャラクター's
		// sub-menu (not the macro button beside it).
		[Fact]
		public void TopFieldMenuOpensCharacterMenuByTouch()
		{
			FieldScene fs = app.EnterField("Toucher" + app.Server.Http);
			app.Touch(2);
			Assert.True(GameApp.WaitFor(() => fs.fieldMenu.currentMenu == fs.fieldMenu.fieldMenuMain));
			Assert.True(app.Run(() => ButtonManager.touchButton[96].checkEnable()));

			app.Touch(96);
			Assert.True(GameApp.WaitFor(() => fs.fieldMenu.currentMenu == fs.fieldMenu.fieldMenuCharacter));
			Assert.False(fs.fieldMacroBox.isActive);
		}

		// A yes/no box of the field (the configuration's preset question) shows 決定 and 戻る: 戻る
		// declines, and 決定 on はい, moved to with the stick, sets the preset.
		[Fact]
		public void YesNoDialogIsAnsweredBothWaysByTouch()
		{
			FieldScene fs = app.EnterField("Answerer" + app.Server.Http);
			ConfigurationSet preset = (ConfigurationSet)Array.Find(Configuration.getMenu().menus, m => m.name == "お勧め設定（高・負荷大）");
			// Its first value is the view limit 広い (1); the field starts at 通常 (2).
			ConfigurationParameter view = preset.setParameters[0];
			app.Run(() => Configuration.set(view.id, view.value + 1, false));

			Ask(fs, preset);
			app.Touch(1);
			Assert.True(GameApp.WaitFor(() => !app.Run(() => fs.dialog.isActive())));
			Assert.Equal(view.value + 1, Configuration.getValue(view.id));

			Ask(fs, preset);
			app.Stick(-30, 0);
			app.Touch(93);
			Assert.True(GameApp.WaitFor(() => !app.Run(() => fs.dialog.isActive())));
			Assert.Equal(view.value, Configuration.getValue(view.id));
		}

		// In the field the chat-mode button lies over the minimap: a touch on it steps ChatControl's mode.
		[Fact]
		public void ChatModeButtonStepsTheChatModeByTouch()
		{
			app.EnterField("Chatter" + app.Server.Http);
			app.Run(() => ChatWindow.chatMode = 0);
			Assert.True(GameApp.WaitFor(() => app.Run(() => ButtonManager.touchButton[31].checkEnable())));
			app.Touch(31);
			Assert.True(GameApp.WaitFor(() => ChatWindow.chatMode == 1));
		}

		// A slow swipe over the field, 1 px a frame, turns the camera: each frame's move counts, not only whole steps of 4.
		[Fact]
		public void SlowSwipeTurnsTheCamera()
		{
			FieldScene fs = app.EnterField("Swiper" + app.Server.Http);
			float x = GameApp.Window(240), y = GameApp.Window(150);
			float before = app.Run(() => fs.fieldCamera.heading + fs.fieldCamera.addHeading);
			app.Run(() => app.Activity.OnTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, x, y, 0)));
			for (int i = 1; i <= 10; i++)
			{
				app.Run(() => app.Activity.OnTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Move, x + i, y, 0)));
				app.Frames(1);
			}
			app.Run(() => app.Activity.OnTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, x + 10, y, 0)));
			app.Frames(3);
			Assert.NotEqual(before, app.Run(() => fs.fieldCamera.heading + fs.fieldCamera.addHeading));
		}

		// 強化 (FieldItemUpgradeDialog) by touch alone: 決定 on the item row and the first sword, the stick down to
		// 決定, 決定; on "本当に強化しますか？" the stick to はい and 決定 send the upgrade (+1 at 100%), and 決定 on
		// the result closes the box.
		[Fact]
		public void UpgradeQuestionIsAnsweredByTouch()
		{
			FieldScene fs = app.EnterField("Forger" + app.Server.Http);
			FieldItemUpgradeDialog upgrade = app.Open(fs, () =>
			{
				FieldItemUpgradeDialog d = new FieldItemUpgradeDialog(fs);
				d.create();
				return d;
			});
			Assert.True(GameApp.WaitFor(() => app.Run(() => ButtonManager.touchButton[93].checkEnable())));
			app.Touch(93);
			app.Touch(93);
			for (int i = 0; i < 3; i++)
			{
				app.Stick(0, 40);
			}
			app.Touch(93);
			app.Stick(-40, 0);
			app.Touch(93);
			Assert.True(GameApp.WaitFor(() => app.Run(() => upgrade.playerItemUpgrade != null && upgrade.playerItemUpgrade.isReflect)));
			Assert.Equal(1, upgrade.playerItemUpgrade.upgradeNum);
			app.Touch(93);
			Assert.True(GameApp.WaitFor(() => !app.Run(() => fs.dialog.isActive())));
		}

		// A device's keys each hold a bit of the canvas's key state: D (10) stays down while F (11) is pressed and let go.
		[Fact]
		public void ReleasedKeyLeavesTheHeldOneDown()
		{
			long held = app.Run(() =>
			{
				app.Activity.OnKeyDown(Keycode.D, new KeyEvent(KeyEventActions.Down, Keycode.D));
				app.Activity.OnKeyDown(Keycode.F, new KeyEvent(KeyEventActions.Down, Keycode.F));
				app.Activity.OnKeyUp(Keycode.F, new KeyEvent(KeyEventActions.Up, Keycode.F));
				long state = com.garnorex.ellicia.Ellicia.gameThread.canvas.mKeyState;
				app.Activity.OnKeyUp(Keycode.D, new KeyEvent(KeyEventActions.Up, Keycode.D));
				return state;
			});
			Assert.Equal(1L << 10, held & (3L << 10));
		}

		// Opens the question, as FieldMenuConfiguration does on a preset.
		void Ask(FieldScene fs, ConfigurationSet preset)
		{
			app.Run(() =>
			{
				ConfigSetDialog dialog = new ConfigSetDialog();
				dialog.create(preset.setParameters, preset.name);
				fs.dialog.add(dialog);
			});
			Assert.True(GameApp.WaitFor(() => app.Run(() => fs.dialog.isActive() && ButtonManager.touchButton[1].checkEnable())));
		}
	}
}
