using System;

namespace com.garnorex.ellicia
{
	/// <summary>
	/// The on-screen pad of the touch version: the stick and the buttons drawn over the GL view.
	/// Each frame GLView1 calls execute() after TouchManager.execute(): the buttons that were shown
	/// on the previous frame are tested against the touches and their virtual keys are updated in
	/// mVirtualKey. drawButtons() then takes the SmartphoneUIFlag flags the game logic set during
	/// the frame, enables and draws those buttons, and they answer touches on the next frame.
	/// Button positions are in GLView1.coordinateSystemUi (640 high).
	/// </summary>
	public class ButtonManager
	{
		public const int TOUCH_BUTTON_MAX = 100;

		public const int TOUCH_BUTTON_ID_STICK = 0;
		public const int TOUCH_BUTTON_ID_CHAT_WINDOW = 38;
		public const int TOUCH_BUTTON_ID_MINIMAP = 79;

		public const int VIRTUALKEY_INDEX_UP = 0;
		public const int VIRTUALKEY_INDEX_DOWN = 1;
		public const int VIRTUALKEY_INDEX_LEFT = 2;
		public const int VIRTUALKEY_INDEX_RIGHT = 3;
		public const int VIRTUALKEY_INDEX_SELECT = 4;
		public const int VIRTUALKEY_INDEX_SOFT1 = 5;
		public const int VIRTUALKEY_INDEX_SOFT2 = 6;
		public const int VIRTUALKEY_INDEX_BACK = 7;
		public const int VIRTUALKEY_INDEX_NUM0 = 8;
		public const int VIRTUALKEY_INDEX_ASTERISK = 18;
		public const int VIRTUALKEY_INDEX_POUND = 19;
		public const int VIRTUALKEY_INDEX_SKILL = 21;
		public const int VIRTUALKEY_INDEX_PC = 22;
		public const int VIRTUALKEY_INDEX_PARTY = 23;
		// The chat-mode buttons push the phone key ChatControl cycles the mode on (Configuration.KEY_CHAT_MODE).
		public const int VIRTUALKEY_INDEX_CHAT_MODE = VIRTUALKEY_INDEX_NUM0 + 2;
		public const int VIRTUALKEY_INDEX_CROSS_PROMOTION = 29;
		public const int VIRTUALKEY_INDEX_MINIMAP = 33;
		public const int VIRTUALKEY_INDEX_MACRO = 34;
		public const int VIRTUALKEY_INDEX_MAINTENANCE = 37;
		public const int VIRTUALKEY_INDEX_AMENITY = 38;
		public const int VIRTUALKEY_INDEX_SHOP = 39;
		public const int VIRTUALKEY_INDEX_OFFICIAL = 40;
		public const int VIRTUALKEY_INDEX_NEWS = 41;
		public const int VIRTUALKEY_INDEX_OFFICIAL_BLOG = 42;
		public const int VIRTUALKEY_INDEX_FAQ = 43;
		public const int VIRTUALKEY_INDEX_CONTACT_SITE = 44;
		public const int VIRTUALKEY_INDEX_CAMPAIGN_SITE = 45;
		public const int VIRTUALKEY_INDEX_BANNER = 46;
		public const int VIRTUALKEY_INDEX_CLOSE = 52;
		public const int VIRTUALKEY_INDEX_NEW_AUTH = 53;

		private const int KIND_NORMAL = 0;
		private const int KIND_DIRECTION = 1;
		private const int KIND_STICK = 2;
		private const int KIND_AREA = 3;

		/// <summary>
		/// One row per button: touch button id, SmartphoneUIFlag flag it answers to (-1: shown while
		/// its area is set this frame), virtual key (-1: none), x, y, width, height, kind. A negative
		/// x is measured from the right edge of the UI layer.
		/// </summary>
		private static readonly int[][] BUTTON_TABLE = {
			new int[] { 0, 0, -1, 40, 420, 180, 180, KIND_STICK },
			new int[] { 1, 1, VIRTUALKEY_INDEX_BACK, -130, 10, 120, 64, KIND_NORMAL },			// 戻る
			new int[] { 2, 2, VIRTUALKEY_INDEX_SOFT1, 10, 10, 120, 64, KIND_NORMAL },			// メニュー
			new int[] { 3, 3, VIRTUALKEY_INDEX_SOFT1, 10, 10, 120, 64, KIND_NORMAL },			// メニューを閉じる
			new int[] { 4, 4, 9, 140, 10, 120, 64, KIND_NORMAL },								// ターゲット解除(KEY_1)
			new int[] { 5, 5, VIRTUALKEY_INDEX_MACRO, -430, 540, 90, 90, KIND_NORMAL },		// マクロ1
			new int[] { 6, 6, VIRTUALKEY_INDEX_MACRO + 1, -330, 540, 90, 90, KIND_NORMAL },	// マクロ2
			new int[] { 7, 7, VIRTUALKEY_INDEX_MACRO + 2, -230, 540, 90, 90, KIND_NORMAL },	// マクロ3
			new int[] { 8, 8, VIRTUALKEY_INDEX_SOFT2, -130, 84, 120, 64, KIND_NORMAL },		// チャット
			new int[] { 9, 9, VIRTUALKEY_INDEX_SELECT, -130, 560, 120, 72, KIND_NORMAL },		// 決定
			new int[] { 10, SmartphoneUIFlag.MASK_KEY_AXIS, VIRTUALKEY_INDEX_UP, 100, 380, 80, 80, KIND_DIRECTION },
			new int[] { 11, SmartphoneUIFlag.MASK_KEY_AXIS, VIRTUALKEY_INDEX_DOWN, 100, 540, 80, 80, KIND_DIRECTION },
			new int[] { 12, SmartphoneUIFlag.MASK_KEY_AXIS, VIRTUALKEY_INDEX_LEFT, 20, 460, 80, 80, KIND_DIRECTION },
			new int[] { 13, SmartphoneUIFlag.MASK_KEY_AXIS, VIRTUALKEY_INDEX_RIGHT, 180, 460, 80, 80, KIND_DIRECTION },
			new int[] { 14, SmartphoneUIFlag.BLIND_SHOW_VERTICALARROW, VIRTUALKEY_INDEX_UP, -100, 200, 80, 80, KIND_DIRECTION },
			new int[] { 15, SmartphoneUIFlag.BLIND_SHOW_VERTICALARROW, VIRTUALKEY_INDEX_DOWN, -100, 360, 80, 80, KIND_DIRECTION },
			new int[] { 16, SmartphoneUIFlag.CONTEXT_SCROLL, VIRTUALKEY_INDEX_UP, -100, 200, 80, 80, KIND_DIRECTION },
			new int[] { 17, SmartphoneUIFlag.CONTEXT_SCROLL, VIRTUALKEY_INDEX_DOWN, -100, 360, 80, 80, KIND_DIRECTION },
			new int[] { 18, SmartphoneUIFlag.CONTEXT_SCROLL, VIRTUALKEY_INDEX_SELECT, -130, 560, 120, 72, KIND_NORMAL },
			new int[] { 19, SmartphoneUIFlag.CONTEXT_SCROLL_CANCEL, VIRTUALKEY_INDEX_UP, -100, 200, 80, 80, KIND_DIRECTION },
			new int[] { 20, SmartphoneUIFlag.CONTEXT_SCROLL_CANCEL, VIRTUALKEY_INDEX_DOWN, -100, 360, 80, 80, KIND_DIRECTION },
			new int[] { 21, SmartphoneUIFlag.CONTEXT_SCROLL_CANCEL, VIRTUALKEY_INDEX_SOFT1, -130, 10, 120, 64, KIND_NORMAL },	// × (closes a list's menu)
			new int[] { 22, SmartphoneUIFlag.CONTEXT_SCROLL_CHAT, VIRTUALKEY_INDEX_BACK, -130, 84, 120, 64, KIND_NORMAL },		// △ (chat in the room)
			new int[] { 23, SmartphoneUIFlag.SOFT_KEY_LABEL, VIRTUALKEY_INDEX_SOFT1, 10, 10, 120, 64, KIND_NORMAL },
			new int[] { 24, SmartphoneUIFlag.KEY_DIGIT_0_UP, VIRTUALKEY_INDEX_SELECT, -130, 560, 120, 72, KIND_NORMAL },	// 決定 (the warehouse search form reads no digit)
			// ターゲットモード 0-5 (KEY_3 で切り替え)
			new int[] { 25, 20, 11, -130, 160, 120, 64, KIND_NORMAL },
			new int[] { 26, 21, 11, -130, 160, 120, 64, KIND_NORMAL },
			new int[] { 27, 22, 11, -130, 160, 120, 64, KIND_NORMAL },
			new int[] { 28, 23, 11, -130, 160, 120, 64, KIND_NORMAL },
			new int[] { 29, 24, 11, -130, 160, 120, 64, KIND_NORMAL },
			new int[] { 30, 25, 11, -130, 160, 120, 64, KIND_NORMAL },
			// チャットモード
			new int[] { 31, 26, VIRTUALKEY_INDEX_CHAT_MODE, -260, 84, 120, 64, KIND_NORMAL },
			new int[] { 32, 27, VIRTUALKEY_INDEX_CHAT_MODE, -260, 84, 120, 64, KIND_NORMAL },
			new int[] { 33, 28, VIRTUALKEY_INDEX_CHAT_MODE, -260, 84, 120, 64, KIND_NORMAL },
			new int[] { 34, 29, VIRTUALKEY_INDEX_CHAT_MODE, -260, 84, 120, 64, KIND_NORMAL },
			new int[] { 35, 30, VIRTUALKEY_INDEX_CHAT_MODE, -260, 84, 120, 64, KIND_NORMAL },
			new int[] { 36, 31, VIRTUALKEY_INDEX_CHAT_MODE, -260, 84, 120, 64, KIND_NORMAL },
			new int[] { 37, 89, VIRTUALKEY_INDEX_CHAT_MODE, -260, 84, 120, 64, KIND_NORMAL },
			new int[] { TOUCH_BUTTON_ID_CHAT_WINDOW, -1, -1, 0, 0, 0, 0, KIND_AREA },
			new int[] { 39, 32, VIRTUALKEY_INDEX_ASTERISK, -390, 84, 120, 64, KIND_NORMAL },		// 情報
			new int[] { 40, 33, VIRTUALKEY_INDEX_POUND, -390, 10, 120, 64, KIND_NORMAL },
			// アクション（釣り・攻撃・会話・拾う）とスキル
			new int[] { 41, 34, VIRTUALKEY_INDEX_SELECT, -160, 400, 140, 140, KIND_NORMAL },
			new int[] { 42, 36, VIRTUALKEY_INDEX_SELECT, -160, 400, 140, 140, KIND_NORMAL },
			new int[] { 43, 37, VIRTUALKEY_INDEX_SELECT, -160, 400, 140, 140, KIND_NORMAL },
			new int[] { 44, 38, VIRTUALKEY_INDEX_SELECT, -160, 400, 140, 140, KIND_NORMAL },
			new int[] { 45, 39, VIRTUALKEY_INDEX_SKILL, -300, 430, 110, 110, KIND_NORMAL },
			new int[] { 46, 40, VIRTUALKEY_INDEX_SOFT2, -260, 560, 120, 64, KIND_NORMAL },
			new int[] { 47, 41, VIRTUALKEY_INDEX_SOFT2, -260, 560, 120, 64, KIND_NORMAL },
			new int[] { 48, 42, VIRTUALKEY_INDEX_SOFT2, -260, 10, 120, 64, KIND_NORMAL },
			new int[] { 49, 43, VIRTUALKEY_INDEX_SOFT2, -260, 10, 120, 64, KIND_NORMAL },
			new int[] { 50, 44, VIRTUALKEY_INDEX_SOFT2, -260, 10, 120, 64, KIND_NORMAL },
			new int[] { 51, 45, VIRTUALKEY_INDEX_SOFT2, -260, 10, 120, 64, KIND_NORMAL },
			new int[] { 52, 46, VIRTUALKEY_INDEX_SOFT2, -260, 10, 120, 64, KIND_NORMAL },		// アバター
			new int[] { 53, 47, VIRTUALKEY_INDEX_SOFT2, -260, 10, 120, 64, KIND_NORMAL },		// 装備
			new int[] { 54, 48, VIRTUALKEY_INDEX_SOFT2, -260, 10, 120, 64, KIND_NORMAL },
			new int[] { 55, 49, VIRTUALKEY_INDEX_SELECT, -130, 560, 120, 72, KIND_NORMAL },
			new int[] { 56, 50, VIRTUALKEY_INDEX_SOFT2, -260, 10, 120, 64, KIND_NORMAL },
			// 自キャラとパーティメンバーのパネル
			new int[] { 57, 51, VIRTUALKEY_INDEX_PC, 10, 90, 240, 56, KIND_NORMAL },
			new int[] { 58, 52, VIRTUALKEY_INDEX_PARTY, 10, 150, 240, 56, KIND_NORMAL },
			new int[] { 59, 53, VIRTUALKEY_INDEX_PARTY + 1, 10, 210, 240, 56, KIND_NORMAL },
			new int[] { 60, 54, VIRTUALKEY_INDEX_PARTY + 2, 10, 270, 240, 56, KIND_NORMAL },
			new int[] { 61, 55, VIRTUALKEY_INDEX_PARTY + 3, 10, 330, 240, 56, KIND_NORMAL },
			new int[] { 62, 56, VIRTUALKEY_INDEX_PARTY + 4, 10, 390, 240, 56, KIND_NORMAL },
			// 数字パッド
			new int[] { 63, SmartphoneUIFlag.FLAG_NUM_PAD, VIRTUALKEY_INDEX_NUM0, -230, 320, 70, 70, KIND_NORMAL },
			new int[] { 64, SmartphoneUIFlag.FLAG_NUM_PAD, VIRTUALKEY_INDEX_NUM0 + 1, -230, 80, 70, 70, KIND_NORMAL },
			new int[] { 65, SmartphoneUIFlag.FLAG_NUM_PAD, VIRTUALKEY_INDEX_NUM0 + 2, -155, 80, 70, 70, KIND_NORMAL },
			new int[] { 66, SmartphoneUIFlag.FLAG_NUM_PAD, VIRTUALKEY_INDEX_NUM0 + 3, -80, 80, 70, 70, KIND_NORMAL },
			new int[] { 67, SmartphoneUIFlag.FLAG_NUM_PAD, VIRTUALKEY_INDEX_NUM0 + 4, -230, 160, 70, 70, KIND_NORMAL },
			new int[] { 68, SmartphoneUIFlag.FLAG_NUM_PAD, VIRTUALKEY_INDEX_NUM0 + 5, -155, 160, 70, 70, KIND_NORMAL },
			new int[] { 69, SmartphoneUIFlag.FLAG_NUM_PAD, VIRTUALKEY_INDEX_NUM0 + 6, -80, 160, 70, 70, KIND_NORMAL },
			new int[] { 70, SmartphoneUIFlag.FLAG_NUM_PAD, VIRTUALKEY_INDEX_NUM0 + 7, -230, 240, 70, 70, KIND_NORMAL },
			new int[] { 71, SmartphoneUIFlag.FLAG_NUM_PAD, VIRTUALKEY_INDEX_NUM0 + 8, -155, 240, 70, 70, KIND_NORMAL },
			new int[] { 72, SmartphoneUIFlag.FLAG_NUM_PAD, VIRTUALKEY_INDEX_NUM0 + 9, -80, 240, 70, 70, KIND_NORMAL },
			new int[] { 73, SmartphoneUIFlag.FLAG_NUM_PAD, VIRTUALKEY_INDEX_BACK, -155, 320, 145, 70, KIND_NORMAL },
			new int[] { 74, 58, -1, 270, 10, 120, 64, KIND_NORMAL },
			new int[] { 75, 59, VIRTUALKEY_INDEX_CROSS_PROMOTION, 10, 500, 200, 120, KIND_NORMAL },
			new int[] { 76, SmartphoneUIFlag.FLAG_BUTTON_L_SOFT, VIRTUALKEY_INDEX_SOFT1, 10, 10, 120, 64, KIND_NORMAL },
			new int[] { 77, 61, VIRTUALKEY_INDEX_SOFT2, -260, 10, 120, 64, KIND_NORMAL },
			new int[] { 78, SmartphoneUIFlag.COLLABORATION, VIRTUALKEY_INDEX_SELECT, -130, 560, 120, 72, KIND_NORMAL },
			new int[] { TOUCH_BUTTON_ID_MINIMAP, 73, VIRTUALKEY_INDEX_MINIMAP, 0, 0, 0, 0, KIND_AREA },
			// タイトル画面
			new int[] { 80, 74, VIRTUALKEY_INDEX_MAINTENANCE, -220, 140, 200, 80, KIND_NORMAL },
			new int[] { 81, 75, VIRTUALKEY_INDEX_AMENITY, -220, 230, 200, 80, KIND_NORMAL },
			new int[] { 82, 76, VIRTUALKEY_INDEX_SHOP, -220, 320, 200, 80, KIND_NORMAL },
			new int[] { 83, 77, VIRTUALKEY_INDEX_OFFICIAL, -220, 410, 200, 80, KIND_NORMAL },
			new int[] { 84, SmartphoneUIFlag.TITLE_MENU_NEWS, VIRTUALKEY_INDEX_NEWS, 300, 100, 360, 70, KIND_NORMAL },
			new int[] { 85, SmartphoneUIFlag.TITLE_MENU_OFFICIAL_BLOG, VIRTUALKEY_INDEX_OFFICIAL_BLOG, 300, 180, 360, 70, KIND_NORMAL },
			new int[] { 86, SmartphoneUIFlag.TITLE_MENU_FAQ, VIRTUALKEY_INDEX_FAQ, 300, 260, 360, 70, KIND_NORMAL },
			new int[] { 87, SmartphoneUIFlag.TITLE_MENU_CONTACT_TEST, VIRTUALKEY_INDEX_CONTACT_SITE, 300, 340, 360, 70, KIND_NORMAL },
			new int[] { 88, SmartphoneUIFlag.TITLE_MENU_CAMPAIGN, VIRTUALKEY_INDEX_CAMPAIGN_SITE, 300, 420, 360, 70, KIND_NORMAL },
			new int[] { 89, SmartphoneUIFlag.TITLE_MENU_CLOSE, VIRTUALKEY_INDEX_CLOSE, 300, 500, 360, 70, KIND_NORMAL },
			new int[] { 90, 83, VIRTUALKEY_INDEX_BANNER, 10, 480, 300, 120, KIND_NORMAL },
			new int[] { 91, 88, VIRTUALKEY_INDEX_CLOSE, -130, 10, 120, 64, KIND_NORMAL },
			new int[] { 92, 91, VIRTUALKEY_INDEX_NEW_AUTH, -220, 500, 200, 80, KIND_NORMAL },
			new int[] { 93, 1, VIRTUALKEY_INDEX_SELECT, -130, 560, 120, 72, KIND_NORMAL },		// 決定 (with 戻る: dialogs and menus)
			new int[] { 94, 2, VIRTUALKEY_INDEX_SELECT, -130, 560, 120, 72, KIND_NORMAL },		// 決定 (with 戻る and メニュー: lists with a menu)
			new int[] { 95, 2, VIRTUALKEY_INDEX_BACK, -130, 10, 120, 64, KIND_NORMAL },			// 戻る
			new int[] { 96, 3, VIRTUALKEY_INDEX_SELECT, -130, 560, 120, 72, KIND_NORMAL },		// 決定 (with メニューを閉じる: the top field menu)
			new int[] { 97, 9, VIRTUALKEY_INDEX_BACK, -130, 10, 120, 64, KIND_NORMAL },			// 戻る (with 決定)
			new int[] { 98, SmartphoneUIFlag.CONTEXT_SCROLL, VIRTUALKEY_INDEX_SOFT1, 10, 10, 120, 64, KIND_NORMAL },	// × (opens a list's menu)
			new int[] { 99, SmartphoneUIFlag.CONTEXT_SCROLL_CANCEL, VIRTUALKEY_INDEX_SELECT, -130, 560, 120, 72, KIND_NORMAL },	// 決定 (picks from a list's menu)
		};

		/// <summary>
		/// Stick knob travel, in UI pixels, that stickMoveX/Y report at most.
		/// </summary>
		private const int STICK_MAX_DISTANCE = 72;

		public static TouchButton[] touchButton;

		public static VirtualKey mVirtualKey = new VirtualKey();

		// The flag and kind of each touch button; -1 flag for area buttons, which answer while set.
		private static int[] mButtonFlag = new int[TOUCH_BUTTON_MAX];
		private static int[] mButtonKind = new int[TOUCH_BUTTON_MAX];
		private static bool[] mUsed = new bool[TOUCH_BUTTON_MAX];

		// Flags taken at the last drawButtons; they decide what answers touches in execute.
		private static bool[] mShownFlag = new bool[SmartphoneUIFlag.FLAG_MAX];
		private static bool mHideButtonsFlag;
		private static bool mChatWindowButtonSetFlag;
		private static bool mMinimapButtonSetFlag;

		private static bool[] mPushingNow = new bool[VirtualKey.VIRTUALKEY_MAX];

		/// <summary>
		/// Builds the buttons and reads their images. Title-only images are read by TitleScene
		/// through readButtonImage.
		/// </summary>
		public static void init()
		{
			TouchButton[] buttons = new TouchButton[TOUCH_BUTTON_MAX];
			for (int i = 0; i < TOUCH_BUTTON_MAX; i++)
			{
				mUsed[i] = false;
				mButtonFlag[i] = -1;
				mButtonKind[i] = KIND_NORMAL;
			}
			foreach (int[] row in BUTTON_TABLE)
			{
				int id = row[0];
				TouchButton button = new TouchButton();
				button.setKeyNum(row[2]);
				button.set_directionkey(row[7] == KIND_DIRECTION);
				button.set_stick(row[7] == KIND_STICK);
				if (row[7] == KIND_STICK)
				{
					button.set_stick_max_distance(STICK_MAX_DISTANCE);
				}
				if (row[7] == KIND_AREA)
				{
					button.mDrawRect = false;
				}
				button.setEnable(false);
				buttons[id] = button;
				mUsed[id] = true;
				mButtonFlag[id] = row[1];
				mButtonKind[id] = row[7];
			}
			touchButton = buttons;
			layoutButtons();
			mVirtualKey.reset();
			for (int i = 0; i < TOUCH_BUTTON_MAX; i++)
			{
				if (mUsed[i] && mButtonKind[i] != KIND_AREA && !isTitleFlag(mButtonFlag[i]))
				{
					readImage(i);
				}
			}
		}

		private static bool isTitleFlag(int flag)
		{
			return (flag >= 74 && flag <= 84) || flag == 88 || flag == 91 || flag == 59;
		}

		/// <summary>
		/// Places the buttons on the UI layer; right-anchored rows follow the layer width.
		/// </summary>
		private static void layoutButtons()
		{
			foreach (int[] row in BUTTON_TABLE)
			{
				if (row[7] == KIND_AREA)
				{
					continue;
				}
				int x = row[3];
				if (x < 0)
				{
					x = Global.UI_LAYER_WIDTH + x;
				}
				TouchButton button = touchButton[row[0]];
				button.set_position(x, row[4]);
				button.set_size(row[5], row[6]);
			}
		}

		/// <summary>
		/// Reads the image of every button that answers to flag.
		/// </summary>
		public static void readButtonImage(int flag)
		{
			if (touchButton == null)
			{
				return;
			}
			for (int i = 0; i < TOUCH_BUTTON_MAX; i++)
			{
				if (mUsed[i] && mButtonFlag[i] == flag && mButtonKind[i] != KIND_AREA)
				{
					readImage(i);
				}
			}
		}

		private static void readImage(int id)
		{
			try
			{
				Android.Graphics.Bitmap bitmap = Tools.createBitmapFromByteArray(Tools.ReadByteArray("smartphone/button" + id + ".png"));
				if (bitmap != null)
				{
					touchButton[id].set_image(bitmap);
				}
			}
			catch (Exception)
			{
				Tools.trace("ButtonManager:readImage() can't read the image of button " + id);
			}
		}

		/// <summary>
		/// Called when the GL surface is made again: lays the buttons out for the new layer size and
		/// forgets what they were pushing. The images stay; TextureManager rebinds them.
		/// </summary>
		public static void reloadButtons()
		{
			if (touchButton == null)
			{
				return;
			}
			layoutButtons();
			releaseStick();
			for (int i = 0; i < TOUCH_BUTTON_MAX; i++)
			{
				if (mUsed[i])
				{
					touchButton[i].pushing_f = false;
				}
			}
		}

		/// <summary>
		/// Once a frame, after TouchManager.execute: tests this frame's touches against the buttons
		/// shown last frame and updates the stick and mVirtualKey.
		/// </summary>
		public static void execute()
		{
			for (int k = 0; k < VirtualKey.VIRTUALKEY_MAX; k++)
			{
				mPushingNow[k] = false;
			}
			if (touchButton == null)
			{
				mVirtualKey.update(mPushingNow);
				return;
			}
			for (int i = 0; i < TOUCH_BUTTON_MAX; i++)
			{
				if (!mUsed[i])
				{
					continue;
				}
				TouchButton button = touchButton[i];
				if (mButtonKind[i] == KIND_STICK)
				{
					executeStick(button);
					// A gripped stick also holds the direction key it points to, so menus move
					// their cursors and the field sees the flicks (double push up) of the pad.
					mPushingNow[VIRTUALKEY_INDEX_UP] = stickY() > 0;
					mPushingNow[VIRTUALKEY_INDEX_DOWN] = stickY() < 0;
					mPushingNow[VIRTUALKEY_INDEX_LEFT] = stickX() < 0;
					mPushingNow[VIRTUALKEY_INDEX_RIGHT] = stickX() > 0;
					continue;
				}
				bool held = button.pushing_f;
				button.pushing_f = false;
				int key = button.getKeyNum();
				if (!button.checkEnable() || key < 0)
				{
					continue;
				}
				for (int p = 0; p < TouchManager.TOUCHPOINTER_MAX; p++)
				{
					TouchPointer pointer = TouchManager.mTouchPointer[p];
					if (pointer == null)
					{
						continue;
					}
					// A press and release inside one frame still counts as held for that frame.
					if (pointer.mReleased && !pointer.mPushed)
					{
						continue;
					}
					// A button takes a finger that pressed on it or held it last frame, not one left down
					// when the button under it went away (a tap on a box's OK would push the next screen's).
					if (!pointer.mPushed && !held && !button.is_directionkey())
					{
						continue;
					}
					int x = TouchManager.convert_to_buffer_point_x(pointer.mX);
					int y = TouchManager.convert_to_buffer_point_y(pointer.mY);
					// An area (the minimap) lies under the buttons: it takes only a press that starts on
					// it and on no shown button, not one on a button or left there by a closed screen.
					if (button.check_point(x, y) && (mButtonKind[i] != KIND_AREA || (pointer.mPushed && !isOnButton(x, y))))
					{
						button.pushing_f = true;
						if (button.is_directionkey())
						{
							button.push_effect_f = true;
						}
						mPushingNow[key] = true;
						break;
					}
				}
			}
			mVirtualKey.update(mPushingNow);
		}

		/// <summary>
		/// True when the UI point (x, y) is on a shown button other than an area.
		/// </summary>
		private static bool isOnButton(int x, int y)
		{
			for (int i = 0; i < TOUCH_BUTTON_MAX; i++)
			{
				if (mUsed[i] && mButtonKind[i] != KIND_AREA && touchButton[i].check_point(x, y))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A finger pressed on the shown stick grips it; the knob follows that finger until it is
		/// lifted or the stick is no longer shown.
		/// </summary>
		private static void executeStick(TouchButton stick)
		{
			if (stick.is_stick_gripped())
			{
				TouchPointer gripping = null;
				for (int p = 0; p < TouchManager.TOUCHPOINTER_MAX; p++)
				{
					TouchPointer pointer = TouchManager.mTouchPointer[p];
					if (pointer != null && pointer.mId == stick.get_stick_pointer())
					{
						gripping = pointer;
						break;
					}
				}
				if (gripping == null || gripping.mReleased || !stick.checkEnable())
				{
					releaseStick();
					return;
				}
				stick.moved_x = TouchManager.convert_to_buffer_point_x(gripping.mX) - stick.getCenterX();
				stick.moved_y = TouchManager.convert_to_buffer_point_y(gripping.mY) - stick.getCenterY();
				return;
			}
			if (!stick.checkEnable())
			{
				return;
			}
			for (int p = 0; p < TouchManager.TOUCHPOINTER_MAX; p++)
			{
				TouchPointer pointer = TouchManager.mTouchPointer[p];
				if (pointer == null || !pointer.mPushed || pointer.mReleased)
				{
					continue;
				}
				int x = TouchManager.convert_to_buffer_point_x(pointer.mX);
				int y = TouchManager.convert_to_buffer_point_y(pointer.mY);
				if (stick.check_point(x, y))
				{
					stick.set_stick_gripped(true);
					stick.set_stick_pointer(pointer.mId);
					stick.moved_x = x - stick.getCenterX();
					stick.moved_y = y - stick.getCenterY();
					break;
				}
			}
		}

		/// <summary>
		/// Takes the flags the game logic set this frame, enables the buttons they name and draws
		/// them. After setHideButtons nothing is shown or answers for a frame.
		/// </summary>
		public static void drawButtons()
		{
			SmartphoneUIFlag.takeFlags(mShownFlag);
			bool hide = mHideButtonsFlag;
			mHideButtonsFlag = false;
			bool chatWindowSet = mChatWindowButtonSetFlag;
			mChatWindowButtonSetFlag = false;
			bool minimapSet = mMinimapButtonSetFlag;
			mMinimapButtonSetFlag = false;
			if (touchButton == null)
			{
				return;
			}
			for (int i = 0; i < TOUCH_BUTTON_MAX; i++)
			{
				if (!mUsed[i])
				{
					continue;
				}
				bool enable;
				if (hide)
				{
					enable = false;
				}
				else if (i == TOUCH_BUTTON_ID_CHAT_WINDOW)
				{
					enable = chatWindowSet;
				}
				else if (i == TOUCH_BUTTON_ID_MINIMAP)
				{
					enable = minimapSet && mShownFlag[mButtonFlag[i]];
				}
				else
				{
					enable = mShownFlag[mButtonFlag[i]];
				}
				touchButton[i].setEnable(enable);
				if (enable && mButtonKind[i] != KIND_AREA)
				{
					touchButton[i].draw();
				}
			}
		}

		public static void setHideButtons()
		{
			mHideButtonsFlag = true;
		}

		/// <summary>
		/// The chat window's area this frame (centre and size); a swipe that starts there scrolls the
		/// log instead of the camera.
		/// </summary>
		public static void setChatWindowButton(int centerX, int centerY, int width, int height)
		{
			if (touchButton == null)
			{
				return;
			}
			touchButton[TOUCH_BUTTON_ID_CHAT_WINDOW].set_center_sizepos(centerX, centerY, width, height);
			mChatWindowButtonSetFlag = true;
		}

		/// <summary>
		/// The minimap's area this frame (centre and size); a tap there pushes VIRTUALKEY_INDEX_MINIMAP.
		/// </summary>
		public static void setMinimapButton(int centerX, int centerY, int width, int height)
		{
			if (touchButton == null)
			{
				return;
			}
			touchButton[TOUCH_BUTTON_ID_MINIMAP].set_center_sizepos(centerX, centerY, width, height);
			mMinimapButtonSetFlag = true;
		}

		/// <summary>
		/// True when the screen point (x, y) is on a shown button that has a key or on the stick.
		/// </summary>
		public static bool check_push_any_button(int x, int y)
		{
			if (touchButton == null)
			{
				return false;
			}
			int bx = TouchManager.convert_to_buffer_point_x(x);
			int by = TouchManager.convert_to_buffer_point_y(y);
			for (int i = 0; i < TOUCH_BUTTON_MAX; i++)
			{
				if (mUsed[i] && (touchButton[i].getKeyNum() >= 0 || mButtonKind[i] == KIND_STICK) && touchButton[i].check_point(bx, by))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same test for the pointer in slot pointIndex of TouchManager.mUnsyncTouchPointer, made
		/// when it is pressed: a press on a button starts no swipe. The chat window has no key, so a
		/// swipe may start on it.
		/// </summary>
		public static bool check_push_any_button_for_swipe(int pointIndex)
		{
			TouchPointer pointer = TouchManager.mUnsyncTouchPointer[pointIndex];
			if (pointer == null)
			{
				return false;
			}
			return check_push_any_button(pointer.mX, pointer.mY);
		}

		public static bool isStickgripped()
		{
			return touchButton != null && touchButton[TOUCH_BUTTON_ID_STICK].is_stick_gripped();
		}

		/// <summary>
		/// -1 left, 1 right, 0 neither.
		/// </summary>
		public static int stickX()
		{
			if (!isStickgripped())
			{
				return 0;
			}
			return touchButton[TOUCH_BUTTON_ID_STICK].getStickDirectionX();
		}

		/// <summary>
		/// 1 forward (up the screen), -1 back, 0 neither.
		/// </summary>
		public static int stickY()
		{
			if (!isStickgripped())
			{
				return 0;
			}
			return touchButton[TOUCH_BUTTON_ID_STICK].getStickDirectionY();
		}

		/// <summary>
		/// Knob offset to the right, limited to the stick's travel.
		/// </summary>
		public static int stickMoveX()
		{
			if (!isStickgripped())
			{
				return 0;
			}
			TouchButton stick = touchButton[TOUCH_BUTTON_ID_STICK];
			return Math.Max(-stick.get_stick_max_distance(), Math.Min(stick.get_stick_max_distance(), stick.moved_x));
		}

		/// <summary>
		/// Knob offset up the screen, limited to the stick's travel.
		/// </summary>
		public static int stickMoveY()
		{
			if (!isStickgripped())
			{
				return 0;
			}
			TouchButton stick = touchButton[TOUCH_BUTTON_ID_STICK];
			return Math.Max(-stick.get_stick_max_distance(), Math.Min(stick.get_stick_max_distance(), -stick.moved_y));
		}

		public static void releaseStick()
		{
			if (touchButton == null)
			{
				return;
			}
			TouchButton stick = touchButton[TOUCH_BUTTON_ID_STICK];
			stick.set_stick_gripped(false);
			stick.set_stick_pointer(-1);
			stick.moved_x = 0;
			stick.moved_y = 0;
		}

		/// <summary>
		/// The device's OK key: a push of the select key on the next frame.
		/// </summary>
		public static void OkButtonPushed()
		{
			mVirtualKey.reservePush(VIRTUALKEY_INDEX_SELECT);
		}

		/// <summary>
		/// The device's back key: a push of the back key on the next frame.
		/// </summary>
		public static void nativeBackButtonPushed()
		{
			mVirtualKey.reservePush(VIRTUALKEY_INDEX_BACK);
		}
	}
}
