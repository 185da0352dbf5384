using System;
using System.Runtime.CompilerServices;
using Android.Views;
using com.garnorex.ellicia;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.fieldwork;
using com.garnorex.ellicia.framework.job.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.macro;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.ui.field;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.ui.menu.field;
using Xunit;

namespace Ellicia.Tests
{
	// The field's menus and dialogs driven by touches alone, in GLView1's frame order: TouchManager
	// and ButtonManager turn a press on a shown button into its key, the field's jobs act on it, and
	// ButtonManager takes the flags they showed for the next frame.
	// The screen sizes, the pad and the configuration are statics that other classes of the collection set too.
	[Collection("GameSettings")]
	public class TouchTests
	{
		readonly FieldScene field;
		Action jobs;
		// The virtual keys pushed on the frame of the last Touch's press.
		readonly bool[] pushed = new bool[VirtualKey.VIRTUALKEY_MAX];

		// The player stands in the field (condition 1) with the menu closed; its model and motions,
		// made from the field's resources, play no part here.
		public TouchTests()
		{
			Global.ACTUAL_SCREEN_WIDTH = 960;
			Global.ACTUAL_SCREEN_HEIGHT = 640;
			Global.UI_LAYER_WIDTH = 960;
			Type view = typeof(ButtonManager).Assembly.GetType("com.garnorex.ellicia.GLView1");
			view.GetField("coordinateSystemGamearea").SetValue(null, new CoordinateSystem { mWidth = 960, mHeight = 640 });
			view.GetField("coordinateSystemUi").SetValue(null, new CoordinateSystem { mWidth = 960, mHeight = 640 });
			ButtonManager.init();
			ImageUI.init();
			// The game thread's clock times the dialogs' cursor animation.
			if (com.garnorex.ellicia.Ellicia.gameThread == null)
			{
				com.garnorex.ellicia.Ellicia.gameThread = new GameThread();
			}
			ChatWindow.createChatModeList(false);

			field = new FieldScene(null);
			field.pc = (MainPlayerCharacter)RuntimeHelpers.GetUninitializedObject(typeof(MainPlayerCharacter));
			field.pc.condition = 1;
			field.target = new Target();
			field.fieldFishing = new FieldFishing(field);
			field.fieldMacroBox = new FieldMacroBox(field);
			field.sePlayer = new SEPlayer();
			field.dialog = new DialogBox();
			field.fieldMenu = new FieldMenu(field);
			// The two menus on the path; the others read the master data as they are made.
			field.fieldMenu.fieldMenuMain = new FieldMenuMain();
			field.fieldMenu.fieldMenuMain.create();
			field.fieldMenu.fieldMenuCharacter = new FieldMenuCharacter();
			field.fieldMenu.fieldMenuCharacter.create();
			ChatControl chat = new ChatControl(field);
			jobs = () =>
			{
				SmartphoneUIFlag.show(0);
				new FieldMenuControl(field).onExecute(null);
				chat.onExecute(null);
				field.dialog.control();
			};
		}

		// A touch on メニュー opens the top menu, and a touch on the 決定 it shows opens キャラクター's
		// sub-menu without pushing the macro button beside it.
		[Fact]
		public void TopFieldMenuOpensCharacterMenuByTouch()
		{
			Frame();
			Touch(ButtonManager.touchButton[2]);
			Assert.Same(field.fieldMenu.fieldMenuMain, field.fieldMenu.currentMenu);

			TouchButton ok = ButtonManager.touchButton[96];
			Assert.True(ok.checkEnable());
			Touch(ok);
			Assert.False(pushed[ButtonManager.VIRTUALKEY_INDEX_MACRO + 2]);
			Assert.Same(field.fieldMenu.fieldMenuCharacter, field.fieldMenu.currentMenu);
		}

		// A yes/no box of the field (the configuration's preset question) shows 決定 and 戻る: 戻る
		// declines, and 決定 on はい, moved to with the stick, sets the preset.
		[Fact]
		public void YesNoDialogIsAnsweredBothWaysByTouch()
		{
			ConfigurationSet preset = (ConfigurationSet)Array.Find(Configuration.getMenu().menus, m => m.name == "お勧め設定（高・負荷大）");
			// Its first value is the view limit 広い (1); the field starts at 通常 (2).
			ConfigurationParameter view = preset.setParameters[0];
			Configuration.set(view.id, view.value + 1, false);

			Ask(preset);
			Touch(ButtonManager.touchButton[1]);
			Assert.False(field.dialog.isActive());
			Assert.Equal(view.value + 1, Configuration.getValue(view.id));

			Ask(preset);
			TouchButton stick = ButtonManager.touchButton[ButtonManager.TOUCH_BUTTON_ID_STICK];
			TouchManager.onTouchEvent(MotionEvent.Obtain(0L, 0L, MotionEventActions.Down, stick.getCenterX(), stick.getCenterY(), 0));
			Frame();
			TouchManager.onTouchEvent(MotionEvent.Obtain(0L, 0L, MotionEventActions.Move, stick.getCenterX() - 60, stick.getCenterY(), 0));
			Frame();
			TouchManager.onTouchEvent(MotionEvent.Obtain(0L, 0L, MotionEventActions.Up, stick.getCenterX() - 60, stick.getCenterY(), 0));
			Frame();
			Touch(ButtonManager.touchButton[93]);
			Assert.False(field.dialog.isActive());
			Assert.Equal(view.value, Configuration.getValue(view.id));
		}

		// In the field the chat-mode button lies over the minimap: a touch on it steps ChatControl's
		// mode and is not also a tap on the map.
		[Fact]
		public void ChatModeButtonStepsTheChatModeByTouch()
		{
			ChatWindow.chatMode = 0;
			jobs += () =>
			{
				// Where MiniMap.control puts the map's area: the top right corner, 200x160 UI points.
				ButtonManager.setMinimapButton(860, 80, 200, 160);
				SmartphoneUIFlag.show(73);
			};
			Frame();
			TouchButton mode = ButtonManager.touchButton[31];
			Assert.True(mode.checkEnable());
			Touch(mode);
			Assert.False(pushed[ButtonManager.VIRTUALKEY_INDEX_MINIMAP]);
			Assert.Equal(1, ChatWindow.chatMode);
		}

		// Opens the question, as FieldMenuConfiguration does on a preset, and runs a frame to show it.
		void Ask(ConfigurationSet preset)
		{
			ConfigSetDialog dialog = new ConfigSetDialog();
			dialog.create(preset.setParameters, preset.name);
			dialog.createImage();
			field.dialog.add(dialog);
			Frame();
		}

		// Presses the button's centre for one frame and lifts it on the next.
		void Touch(TouchButton button)
		{
			TouchManager.onTouchEvent(MotionEvent.Obtain(0L, 0L, MotionEventActions.Down, button.getCenterX(), button.getCenterY(), 0));
			Frame();
			for (int j = 0; j < VirtualKey.VIRTUALKEY_MAX; j++)
			{
				pushed[j] = ButtonManager.mVirtualKey.getPushState(j);
			}
			TouchManager.onTouchEvent(MotionEvent.Obtain(0L, 0L, MotionEventActions.Up, button.getCenterX(), button.getCenterY(), 0));
			Frame();
		}

		// One frame as GLView1.OnRenderFrame runs it, with the field's jobs that take input.
		void Frame()
		{
			Key.setCurrentKey(0, 0);
			TouchManager.execute();
			ButtonManager.execute();
			for (int j = 0; j < VirtualKey.VIRTUALKEY_MAX; j++)
			{
				int docomoKey = VirtualKey.convertToDocomoKey(j);
				if (docomoKey != -1 && ButtonManager.mVirtualKey.getPushState(j))
				{
					Key.currentPushKey |= 1L << docomoKey;
				}
			}
			jobs();
			ButtonManager.drawButtons();
		}
	}
}
