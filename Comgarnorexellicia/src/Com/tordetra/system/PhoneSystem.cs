using System.Collections.Generic;

namespace com.tordetra.system {

    /// <summary>
    /// Device attributes (backlight, vibrator...) set by the application. This host has no such
    /// devices, so the values are kept as the device state; the screen itself is kept on by the
    /// activity (Activity1 sets KeepScreenOn).
    /// </summary>
    public class PhoneSystem {

        private static Dictionary<int, int> mAttributes = new Dictionary<int, int>();

        public static void setAttribute(int attribute, int value) {
            mAttributes[attribute] = value;
        }
    }
}

/* End of File */
