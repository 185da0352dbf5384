
/*
 * Keeps keyboard and button state as 64-bit masks with one bit per key code, where bit n stands
 * for key n. Press, double-press and release events collect in private masks between frames. Each
 * setCurrentKey() call copies them into the current* masks and clears the collectors, so the
 * isKey* queries give the same answer until the next call. A long list of constants maps the key
 * names that different screens use onto the same Display keys. reset() clears the event masks and
 * the double-press and long-press tracking, together with the touch and stick state.
 */
namespace com.garnorex.ellicia
{
    public abstract class Key
    {
        public static long currentDownKey;
        public static long currentPushKey;
        public static long currentDoubleKey;
        private static long currentUpKey;
        private static long pushKey = 0L;
        private static long doubleKey = 0L;
        private static long upKey = 0L;
        /// <summary>
        /// Key of the last press and its time in milliseconds, used by checkDoubleKey(); -1 means
        /// no press is waiting for a second one.
        /// </summary>
        public static int lastPushKey = -1;
        public static long lastPushTime = 0L;
        /// <summary>
        /// Milliseconds allowed between two presses of the same key for them to count as a double
        /// press.
        /// </summary>
        public static int DOUBLE_INTERVAL = 400;
        /// <summary>
        /// Mask written outside this class; reset() leaves it untouched.
        /// </summary>
        public static long smartphonelongDownKey = 0L;
        /// <summary>
        /// Key being held for isKeyLongDown(), or -1 when there is none, followed by the call
        /// counter that drives its repeat.
        /// </summary>
        private static int longDownKey = -1;
        private static int longDownCount = 0;

        // Key codes under the spellings the UI files use. Each is the phone key of
        // com.tordetra.ui.Display; the pad and shoulder buttons of the touch version stand for
        // the phone keys the older screens read for the same action.
        public const int LEFT = com.tordetra.ui.Display.KEY_LEFT;
        /// <summary>
        /// These are const, so their values are copied into each caller when it is compiled;
        /// changing one here means every user must be rebuilt.
        /// </summary>
        public const int KEY_LEFT = com.tordetra.ui.Display.KEY_LEFT;
        public const int CODE_LEFT = com.tordetra.ui.Display.KEY_LEFT;
        public const int BUTTON_LEFT = com.tordetra.ui.Display.KEY_LEFT;
        public const int UP = com.tordetra.ui.Display.KEY_UP;
        public const int KEY_UP = com.tordetra.ui.Display.KEY_UP;
        public const int CODE_UP = com.tordetra.ui.Display.KEY_UP;
        public const int BUTTON_UP = com.tordetra.ui.Display.KEY_UP;
        public const int TOP = com.tordetra.ui.Display.KEY_UP;
        public const int RIGHT = com.tordetra.ui.Display.KEY_RIGHT;
        public const int KEY_RIGHT = com.tordetra.ui.Display.KEY_RIGHT;
        public const int CODE_RIGHT = com.tordetra.ui.Display.KEY_RIGHT;
        public const int BUTTON_RIGHT = com.tordetra.ui.Display.KEY_RIGHT;
        public const int DOWN = com.tordetra.ui.Display.KEY_DOWN;
        public const int DOWM = com.tordetra.ui.Display.KEY_DOWN;
        public const int KEY_DOWN = com.tordetra.ui.Display.KEY_DOWN;
        public const int CODE_DOWN = com.tordetra.ui.Display.KEY_DOWN;
        public const int BUTTON_DOWN = com.tordetra.ui.Display.KEY_DOWN;
        public const int BOTTOM = com.tordetra.ui.Display.KEY_DOWN;
        public const int NUM0 = com.tordetra.ui.Display.KEY_0;
        public const int KEY_NUM0 = com.tordetra.ui.Display.KEY_0;
        public const int BUTTON_NUMBER0 = com.tordetra.ui.Display.KEY_0;
        public const int NUM1 = com.tordetra.ui.Display.KEY_1;
        public const int KEY_NUM1 = com.tordetra.ui.Display.KEY_1;
        public const int NUM2 = com.tordetra.ui.Display.KEY_2;
        public const int KEY_NUM2 = com.tordetra.ui.Display.KEY_2;
        public const int NUM3 = com.tordetra.ui.Display.KEY_3;
        public const int KEY_NUM3 = com.tordetra.ui.Display.KEY_3;
        public const int NUM4 = com.tordetra.ui.Display.KEY_4;
        public const int KEY_NUM4 = com.tordetra.ui.Display.KEY_4;
        public const int BUTTON_NUMBER4 = com.tordetra.ui.Display.KEY_4;
        public const int NUM5 = com.tordetra.ui.Display.KEY_5;
        public const int KEY_NUM5 = com.tordetra.ui.Display.KEY_5;
        public const int NUM6 = com.tordetra.ui.Display.KEY_6;
        public const int KEY_NUM6 = com.tordetra.ui.Display.KEY_6;
        public const int BUTTON_NUMBER6 = com.tordetra.ui.Display.KEY_6;
        public const int NUM7 = com.tordetra.ui.Display.KEY_7;
        public const int KEY_NUM7 = com.tordetra.ui.Display.KEY_7;
        public const int NUM8 = com.tordetra.ui.Display.KEY_8;
        public const int KEY_NUM8 = com.tordetra.ui.Display.KEY_8;
        public const int NUM9 = com.tordetra.ui.Display.KEY_9;
        public const int KEY_NUM9 = com.tordetra.ui.Display.KEY_9;
        // 決定 (○)
        public const int CENTER = com.tordetra.ui.Display.KEY_SELECT;
        public const int ENTER = com.tordetra.ui.Display.KEY_SELECT;
        public const int KEY_ENTER = com.tordetra.ui.Display.KEY_SELECT;
        public const int KEY_CONFIRM = com.tordetra.ui.Display.KEY_SELECT;
        public const int CODE_SELECT = com.tordetra.ui.Display.KEY_SELECT;
        // The warehouse, their only reader, confirms its amount and lists on BUTTON_UR and sorts
        // on BUTTON_FIRE, the soft key it labels 鞄ｿｰﾄ.
        public const int BUTTON_UR = com.tordetra.ui.Display.KEY_SELECT;
        // The message board's post screen, its only reader, confirms on RSIDE below the 決定 it shows.
        public const int RSIDE = com.tordetra.ui.Display.KEY_SELECT;
        public const int KEY_CIRCLE = com.tordetra.ui.Display.KEY_SELECT;
        public const int BUTTON1 = com.tordetra.ui.Display.KEY_SELECT;
        public const int CODE_BUTTON1 = com.tordetra.ui.Display.KEY_SELECT;
        // 情報
        public const int BUTTON2 = com.tordetra.ui.Display.KEY_ASTERISK;
        public const int CODE_BUTTON2 = com.tordetra.ui.Display.KEY_ASTERISK;
        // 戻る・閉じる (×)
        public const int CLEAR = com.tordetra.ui.Display.KEY_CLEAR;
        public const int KEY_CLEAR = com.tordetra.ui.Display.KEY_CLEAR;
        public const int CANCEL = com.tordetra.ui.Display.KEY_CLEAR;
        public const int KEY_CANCEL = com.tordetra.ui.Display.KEY_CLEAR;
        public const int CODE_CANCEL = com.tordetra.ui.Display.KEY_CLEAR;
        public const int BACK = com.tordetra.ui.Display.KEY_CLEAR;
        public const int BUTTON_BACK = com.tordetra.ui.Display.KEY_CLEAR;
        public const int BUTTON3 = com.tordetra.ui.Display.KEY_CLEAR;
        /// <summary>
        /// BUTTON3 and BUTTON4 both read the clear key, so a screen cannot tell them apart.
        /// </summary>
        public const int BUTTON4 = com.tordetra.ui.Display.KEY_CLEAR;
        public const int KEY_TRIANGLE = com.tordetra.ui.Display.KEY_CLEAR;
        public const int ID_TRIANGLE = com.tordetra.ui.Display.KEY_CLEAR;
        // 左右ソフトキー（左上・右上のボタン）
        public const int SOFT1 = com.tordetra.ui.Display.KEY_SOFT1;
        public const int LEFT_SOFT = com.tordetra.ui.Display.KEY_SOFT1;
        public const int BUTTON_LEFT_SOFT = com.tordetra.ui.Display.KEY_SOFT1;
        public const int BUTTON_UL = com.tordetra.ui.Display.KEY_SOFT1;
        public const int LSIDE = com.tordetra.ui.Display.KEY_SOFT1;
        public const int ID_X = com.tordetra.ui.Display.KEY_SOFT1;
        public const int SOFT2 = com.tordetra.ui.Display.KEY_SOFT2;
        public const int RIGHT_SOFT = com.tordetra.ui.Display.KEY_SOFT2;
        /// <summary>
        /// BUTTON_FIRE shares the second soft key with SOFT2 and RIGHT_SOFT, while BUTTON_UR above
        /// is the select key.
        /// </summary>
        public const int BUTTON_FIRE = com.tordetra.ui.Display.KEY_SOFT2;
        // Frames before a held key repeats (the second argument of isKeyLongDown).
        public const int LONG_KEY_INTERVAL = 5;
        public const int OPERATION_CYCLE = 5;
        // IME event type of a finished input.
        public const int FINISH = com.tordetra.ui.Canvas.IME_COMMITTED;

        public static bool isLongKeyDownSmartphone(int key)
        {
            // In C# a shift of a long uses only the low six bits of the count, so key codes 0 to
            // 63 each get their own bit; the same holds for every mask test below.
            return (smartphonelongDownKey & 1L << key) != 0L;
        }

        /// <summary>
        /// Records a press for double-press detection. A second press of the same key less than
        /// DOUBLE_INTERVAL ms after the previous one sets its bit in doubleKey and clears
        /// lastPushKey, so a third quick press starts a new pair instead of doubling again.
        /// Example: presses at 1000 and 1300 ms are 300 ms apart, under 400, so they count as a
        /// double. Presses at 1000 and 1500 do not, but the time still moves to 1500, so a press at
        /// 1800 then counts.
        /// </summary>
        public static void checkDoubleKey(int param)
        {
            if (param == lastPushKey)
            {
                long t = SystemTool.currentTimeMillis();
                if (t - lastPushTime < DOUBLE_INTERVAL)
                {
                    Tools.trace("doublekey on");
                    doubleKey |= 1L << param;
                    lastPushKey = -1;
                }
                lastPushTime = t;
            }
            else
            {
                lastPushKey = param;
                lastPushTime = SystemTool.currentTimeMillis();
            }
        }

        /// <summary>
        /// Only ends long-press tracking; unlike setUpKey(), it records no release event.
        /// </summary>
        public static void checkReleaseKey(int param)
        {
            if (param == longDownKey)
            {
                longDownKey = -1;
            }
        }

        public static void setUpKey(int param)
        {
            upKey |= 1L << param;
            if (param == longDownKey)
            {
                longDownKey = -1;
            }
        }

        /// <summary>
        /// key fills the low 32 bits of the down mask and optKey the high 32, so bit n of optKey
        /// stands for key code 32 + n. The push, double and up masks gathered since the last call
        /// become the current ones and their collectors are cleared, so each event is seen until
        /// the next call only.
        /// </summary>
        public static void setCurrentKey(int key, int optKey)
        {
            currentDownKey = (key + ((long)optKey << 32));
            if (currentDownKey != 0L)
            {
                Tools.trace("Key.currentDownKey=" + currentDownKey);
            }
            currentPushKey = pushKey;
            pushKey = 0L;
            currentDoubleKey = doubleKey;
            doubleKey = 0L;
            currentUpKey = upKey;
            upKey = 0L;
        }

        public static bool isKeyDown(int key)
        {
            return (currentDownKey & 1L << key) != 0L;
        }

        public static bool isKeyPush(int key)
        {
            return (currentPushKey & 1L << key) != 0L;
        }

        public static bool isKeyDoubleClick(int key)
        {
            return (currentDoubleKey & 1L << key) != 0L;
        }

        public static bool isKeyUp(int key)
        {
            return (currentUpKey & 1L << key) != 0L;
        }

        /// <summary>
        /// Counts calls while key is the held key. Once the count reaches frame, it returns true
        /// and subtracts distanceFrame from the count, so true comes again on the distanceFrame-th
        /// call after that. Example: frame 5 with distanceFrame 1 gives false on calls 1 to 4 and
        /// true on every call from the 5th onward.
        /// </summary>
        public static bool isKeyLongDown(int key, int frame, int distanceFrame)
        {
            if (key == longDownKey)
            {
                longDownCount += 1;
                if (frame <= longDownCount)
                {
                    longDownCount -= distanceFrame;
                    return true;
                }
            }
            return false;
        }

        public static bool isKeyLongDown(int key, int frame)
        {
            return isKeyLongDown(key, frame, 1);
        }

        /// <summary>
        /// Also releases all touch pointers and the stick, so touch and stick input held when this
        /// is called is dropped along with the key masks.
        /// </summary>
        public static void reset()
        {
            Tools.trace("Key:reset()");
            TouchManager.releaseAllPointer();
            ButtonManager.releaseStick();
            currentPushKey = (currentDoubleKey = currentUpKey = pushKey = doubleKey = upKey = 0L);
            currentDownKey = 0L;
            lastPushKey = -1;
            lastPushTime = 0L;
            longDownKey = -1;
            longDownCount = 0;
        }

        /// <summary>
        /// Turns pushes of key codes 16 and 18 into -1 or +1; if both are pushed in the same frame
        /// they cancel out to 0. stickY() does the same with 17 and 19. Both read push events, not
        /// held keys, so each press gives one step.
        /// </summary>
        public static int stickX()
        {
            int x = 0;
            if (isKeyPush(16))
            {
                x--;
            }
            if (isKeyPush(18))
            {
                x++;
            }
            return x;
        }

        public static int stickY()
        {
            int y = 0;
            if (isKeyPush(17))
            {
                y--;
            }
            if (isKeyPush(19))
            {
                y++;
            }
            return y;
        }
    }
}
