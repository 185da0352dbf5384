using System.Reflection;
using Android.Views;
using com.garnorex.ellicia;
using Xunit;

namespace Ellicia.Tests
{
	// The pad and the screen sizes are statics that TouchTests sets too.
	[Collection("GameSettings")]
	public class VirtualPadTests
	{
		// A finger on the shown back button reaches the menus as the back key (Display.KEY_CLEAR),
		// through TouchManager and ButtonManager in GLView1's frame order.
		[Fact]
		public void TouchOnBackButtonIsReadAsBackKey()
		{
			Global.ACTUAL_SCREEN_WIDTH = 960;
			Global.ACTUAL_SCREEN_HEIGHT = 640;
			Global.UI_LAYER_WIDTH = 960;
			// The game area and the UI layer are the same size, so screen and UI points match.
			System.Type view = typeof(ButtonManager).Assembly.GetType("com.garnorex.ellicia.GLView1");
			view.GetField("coordinateSystemGamearea").SetValue(null, new CoordinateSystem { mWidth = 960, mHeight = 640 });
			view.GetField("coordinateSystemUi").SetValue(null, new CoordinateSystem { mWidth = 960, mHeight = 640 });
			ButtonManager.init();

			// Frame 1: the menu shows its back button.
			SmartphoneUIFlag.show(SmartphoneUIStrings.IMAGE_BACK);
			ButtonManager.drawButtons();

			TouchButton back = ButtonManager.touchButton[1];
			TouchManager.onTouchEvent(MotionEvent.Obtain(0L, 0L, MotionEventActions.Down, back.getCenterX(), back.getCenterY(), 0));

			// Frame 2, as GLView1.OnRenderFrame runs it.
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

			Assert.True(Key.isKeyPush(Key.BACK));
			Assert.False(Key.isKeyPush(Key.CENTER));
		}
	}
}
