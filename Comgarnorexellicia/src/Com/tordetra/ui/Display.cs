/*
 * Supplies key code numbers, event type values and a screen size that never changes with the
 * device; everything here is a constant or a static method, so no instance is needed.
 */
using Android.Graphics;
using com.tordetra.media;

namespace com.tordetra.ui {
	/// <summary>
	/// Key codes and a fixed 240x320 display size from the feature-phone interface.
	/// </summary>
	public class Display {
		public const int KEY_0  = 0;
		public const int KEY_1  = 1;
		public const int KEY_2  = 2;
		public const int KEY_3  = 3;
		public const int KEY_4  = 4;
		public const int KEY_5  = 5;
		public const int KEY_6  = 6;
		public const int KEY_7  = 7;
		public const int KEY_8  = 8;
		public const int KEY_9  = 9;
		
		public const int KEY_ASTERISK = 10;
		public const int KEY_POUND    = 11;
		
		public const int KEY_LEFT  = 16;
		public const int KEY_UP    = 17;
		public const int KEY_RIGHT = 18;
		public const int KEY_DOWN  = 19;

		public const int KEY_SELECT = 20;
		
		public const int KEY_SOFT1  = 21;
		public const int KEY_SOFT2  = 22;
		public const int KEY_CLEAR  = 32;

		/// <summary>
		/// These event types are a separate set from key codes, so 0 can mean either KEY_0 or a
		/// press depending on context.
		/// </summary>
		public const int KEY_PRESSED_EVENT  = 0;
		public const int KEY_RELEASED_EVENT = 1;
		
		/// <summary>
		/// Canvas.getWidth instead derives its width from the docomo coordinate system, so the two
		/// widths can differ while both heights are 320.
		/// </summary>
		public static int getWidth () { return (240); }
		public static int getHeight () { return (320); }
		
		public static void setCurrent(Canvas canvas) {}
	}

}

/*-- End of File --*/
