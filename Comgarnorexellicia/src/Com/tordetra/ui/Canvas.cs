/*
 * Represents the screen surface. getGraphics returns a sprite-drawing Graphics3D, keypad state
 * comes from the 64-bit mKeyState, IME requests go to InputManager, and the width is derived from
 * coordinateSystemDocomo.
 */
using Android.Graphics;
using com.garnorex.android;
using com.garnorex.ellicia;
using com.tordetra.ui.graphics3d;

namespace com.tordetra.ui {
    public class Canvas {

        public const int SOFT_KEY_1           = 1;
        public const int SOFT_KEY_2           = 2;
        public const int IME_COMMITTED        = 3;
        public const int SOFT1                = SOFT_KEY_1;
        public const int SELECT               = SOFT_KEY_2;
        public const int JAVA_IME_ON          = IME_COMMITTED;

        public long         mKeyState = 0;
        public void setSoftLabel(int key,object o) {}

        public void imeOn( string mes, int disp, int type, int len) {
            InputManager.ShowKeyboard(mes, len / 2);
        }

        public void imeOn( string mes, int disp, int type) {
            InputManager.ShowKeyboard(mes, -1);
        }

        public Graphics getGraphics() {
            // With no Android canvas and mDrawToScreenF set, Graphics takes its sprite branches.
            Graphics graphics = new Graphics3D();
            graphics.mCanvas = null;
            graphics.mDrawToScreenF = true;
            graphics.mDrawTargetImage = null;
            return graphics;
        }

        public int getKeypadState() {
            return getKeypadState(0);
        }
        
        /// <summary>
        /// i = 0 reads the low 32 bits and i = 1 the high 32 bits; for example, 0x0000000500000003
        /// gives 3 and 5.
        /// </summary>
        public int getKeypadState(int i) {
            return (int)((mKeyState >> i * 32) & 0x0000FFFFFFFFFFFF);
        }

        public int getWidth() {
            // This uses integer arithmetic: mWidth 960 and mOffsetX 80 give (480 - 80) * 2 = 800.
            return (GLView1.coordinateSystemDocomo.mWidth / 2 - GLView1.coordinateSystemDocomo.mOffsetX) * 2;
        }

        public int getHeight() {
            return (320);
        }
    }
}

/* End of File */
