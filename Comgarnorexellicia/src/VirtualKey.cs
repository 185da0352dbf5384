using System;

namespace com.garnorex.ellicia
{
	/// <summary>
	/// State of the virtual keys of the on-screen pad. A virtual key is held while a finger is on
	/// one of the shown buttons that carry it; it is pushed on the first frame it is held, and
	/// long-pushed once it has been held for LONG_PUSH_FRAME frames. ButtonManager.execute updates
	/// it once a frame, and GLView1 turns the keys that have a phone key into Key bits.
	/// </summary>
	public class VirtualKey
	{
		public const int VIRTUALKEY_MAX = 54;

		/// <summary>
		/// Frames a key must be held before it counts as long-pushed (about half a second).
		/// </summary>
		public const int LONG_PUSH_FRAME = 15;

		/// <summary>
		/// The phone key (com.tordetra.ui.Display.KEY_*) of each virtual key, or -1 for the keys
		/// that only the touch version has; those are read through getPushState directly.
		/// </summary>
		private static readonly int[] DOCOMO_KEY = {
			com.tordetra.ui.Display.KEY_UP,			// 0
			com.tordetra.ui.Display.KEY_DOWN,		// 1
			com.tordetra.ui.Display.KEY_LEFT,		// 2
			com.tordetra.ui.Display.KEY_RIGHT,		// 3
			com.tordetra.ui.Display.KEY_SELECT,		// 4 決定・アクション
			com.tordetra.ui.Display.KEY_SOFT1,		// 5 メニュー
			com.tordetra.ui.Display.KEY_SOFT2,		// 6
			com.tordetra.ui.Display.KEY_CLEAR,		// 7 戻る
			com.tordetra.ui.Display.KEY_0,			// 8
			com.tordetra.ui.Display.KEY_1,			// 9
			com.tordetra.ui.Display.KEY_2,			// 10
			com.tordetra.ui.Display.KEY_3,			// 11
			com.tordetra.ui.Display.KEY_4,			// 12
			com.tordetra.ui.Display.KEY_5,			// 13
			com.tordetra.ui.Display.KEY_6,			// 14
			com.tordetra.ui.Display.KEY_7,			// 15
			com.tordetra.ui.Display.KEY_8,			// 16
			com.tordetra.ui.Display.KEY_9,			// 17
			com.tordetra.ui.Display.KEY_ASTERISK,	// 18 情報
			com.tordetra.ui.Display.KEY_POUND,		// 19
			-1, -1, -1, -1, -1, -1, -1, -1, -1, -1,	// 20-29
			-1, -1, -1, -1, -1, -1, -1, -1, -1, -1,	// 30-39
			-1, -1, -1, -1, -1, -1, -1, -1, -1, -1,	// 40-49
			-1, -1, -1, -1							// 50-53
		};

		private bool[] mPushing = new bool[VIRTUALKEY_MAX];
		private bool[] mPush = new bool[VIRTUALKEY_MAX];
		private int[] mPushingFrame = new int[VIRTUALKEY_MAX];
		// Pushes that come from outside the touch screen (hardware OK and back keys) between frames.
		private bool[] mReservedPush = new bool[VIRTUALKEY_MAX];

		/// <summary>
		/// Returns the phone key code of virtual key index, or -1 when it has none or is out of range.
		/// </summary>
		public static int convertToDocomoKey(int index)
		{
			if (index < 0 || index >= VIRTUALKEY_MAX)
			{
				return -1;
			}
			return DOCOMO_KEY[index];
		}

		public bool getPushState(int index)
		{
			return index >= 0 && index < VIRTUALKEY_MAX && mPush[index];
		}

		public bool getPushingState(int index)
		{
			return index >= 0 && index < VIRTUALKEY_MAX && mPushing[index];
		}

		public bool getLongPushingState(int index)
		{
			return index >= 0 && index < VIRTUALKEY_MAX && mPushingFrame[index] >= LONG_PUSH_FRAME;
		}

		/// <summary>
		/// Marks index as pushed on the next update, whatever the buttons say.
		/// </summary>
		public void reservePush(int index)
		{
			if (index >= 0 && index < VIRTUALKEY_MAX)
			{
				mReservedPush[index] = true;
			}
		}

		/// <summary>
		/// Takes this frame's held keys. A key is pushed on the frame it turns from not held to held,
		/// or when a push was reserved since the last update.
		/// </summary>
		public void update(bool[] pushingNow)
		{
			for (int i = 0; i < VIRTUALKEY_MAX; i++)
			{
				mPush[i] = (pushingNow[i] && !mPushing[i]) || mReservedPush[i];
				mReservedPush[i] = false;
				mPushing[i] = pushingNow[i];
				if (pushingNow[i])
				{
					mPushingFrame[i]++;
				}
				else
				{
					mPushingFrame[i] = 0;
				}
			}
		}

		public void reset()
		{
			for (int i = 0; i < VIRTUALKEY_MAX; i++)
			{
				mPush[i] = false;
				mPushing[i] = false;
				mPushingFrame[i] = 0;
				mReservedPush[i] = false;
			}
		}
	}
}
