using System;

namespace com.garnorex.ellicia
{
	/// <summary>
	/// Which on-screen controls the touch version shows. Game logic calls show() for each control it
	/// wants during its frame; ButtonManager.drawButtons takes the set, draws those buttons, and
	/// they answer touches on the next frame. The set is emptied every frame, so a control that is
	/// no longer shown stops answering.
	/// </summary>
	public class SmartphoneUIFlag
	{
		public const int FLAG_MAX = 100;

		// 方向キー（上下左右）
		public const int MASK_KEY_AXIS = 10;
		// 上下矢印のみ
		public const int BLIND_SHOW_VERTICALARROW = 14;
		// 上下矢印と決定
		public const int CONTEXT_SCROLL = 15;
		// 上下矢印と戻る
		public const int CONTEXT_SCROLL_CANCEL = 16;
		// チャット
		public const int CONTEXT_SCROLL_CHAT = 17;
		// ソフトキー1
		public const int SOFT_KEY_LABEL = 18;
		// 数字キー0
		public const int KEY_DIGIT_0_UP = 19;
		// 数字パッド
		public const int FLAG_NUM_PAD = 57;
		// 左ソフトキー
		public const int FLAG_BUTTON_L_SOFT = 60;
		// コラボレーション
		public const int COLLABORATION = 62;

		public const int TITLE_MENU_NEWS = 78;
		public const int TITLE_MENU_OFFICIAL_BLOG = 79;
		public const int TITLE_MENU_FAQ = 80;
		public const int TITLE_MENU_CONTACT_TEST = 81;
		public const int TITLE_MENU_CAMPAIGN = 82;
		public const int TITLE_MENU_CLOSE = 84;

		private static bool[] mFlag = new bool[FLAG_MAX];

		public static void show(int flag)
		{
			if (flag >= 0 && flag < FLAG_MAX)
			{
				mFlag[flag] = true;
			}
		}

		public static void hide(int flag)
		{
			if (flag >= 0 && flag < FLAG_MAX)
			{
				mFlag[flag] = false;
			}
		}

		public static bool isShow(int flag)
		{
			return flag >= 0 && flag < FLAG_MAX && mFlag[flag];
		}

		/// <summary>
		/// Copies this frame's flags into dest and empties them for the next frame.
		/// </summary>
		public static void takeFlags(bool[] dest)
		{
			for (int i = 0; i < FLAG_MAX; i++)
			{
				dest[i] = mFlag[i];
				mFlag[i] = false;
			}
		}

		public static void clear()
		{
			for (int i = 0; i < FLAG_MAX; i++)
			{
				mFlag[i] = false;
			}
		}
	}

	/// <summary>
	/// Flags of the labelled buttons, named by the image they show.
	/// </summary>
	public class SmartphoneUIStrings
	{
		// 「戻る」
		public const int IMAGE_BACK = 1;
		// 「メニュー」
		public const int IMAGE_MENU = 2;
	}
}
