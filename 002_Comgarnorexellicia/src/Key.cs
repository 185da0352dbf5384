using com.garnorex.ellicia.ui.key;

namespace com.garnorex.ellicia
{
    /// <summary>
    /// Key state is held as 64-bit masks with one bit per key code. Down keys come from the caller
    /// each frame. Push, double and up events collect between frames and are latched by
    /// setCurrentKey.
    /// </summary>
    public abstract class Key
    {
        public static long currentDownKey;
        public static long currentPushKey;
        public static long currentDoubleKey;
        private static long currentUpKey;
        private static long pushKey = 0L;
        private static long doubleKey = 0L;
        private static long upKey = 0L;
        public static int lastPushKey = -1;
        public static long lastPushTime = 0L;
        public static int DOUBLE_INTERVAL = 400;
        public static long smartphonelongDownKey = 0L;
        private static int longDownKey = -1;
        private static int longDownCount = 0;

        public static bool isLongKeyDownSmartphone(int key)
        {
            // Key codes must stay within 0..63. The shift count of a long uses only its low 6
            // bits, so a larger code would alias a lower bit.
            return (smartphonelongDownKey & 1L << key) != 0L;
        }

        /// <summary>
        /// A second press of the same key within DOUBLE_INTERVAL ms marks a double tap. lastPushKey
        /// is then reset so a third press begins a new pair.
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

        public static void setCurrentKey(int key, int optKey)
        {
            // The low 32 bits come from key and optKey fills the high 32. A negative key would
            // sign-extend and set high bits.
            currentDownKey = (key + ((long)optKey << 32));
            if (currentDownKey != 0L)
            {
                Tools.trace("Key.currentDownKey=" + currentDownKey);
            }
            // Each latched mask is read and then cleared, so an event is seen for exactly one
            // frame.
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
        /// Every call counts one frame. It returns true once the count reaches frame, then
        /// subtracts distanceFrame so it repeats every distanceFrame calls. With frame 10 and
        /// distance 3, it fires on calls 10, 13, 16 and so on.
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
