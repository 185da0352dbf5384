/*
 * Loads an image by reading the whole stream, decoding it into a bitmap and registering its
 * texture at once, adding the load time to Global.spentTimePalettedImage. getPalette returns a new
 * empty Palette on each call. setTransparentIndex ignores its index and sets one fixed key colour,
 * which only setTransparentEnabled applies.
 */
using System.Diagnostics;
using Android.Graphics;
using com.garnorex.ellicia;
using com.tordetra.media;
using java.io;

namespace com.tordetra.ui {
    public class PalettedImage : Image {

        public Palette getPalette() {
            Palette palette = new Palette();

            return palette;
        }

        public static PalettedImage createPalettedImage(InputStream stream) {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            byte[] buf = stream.readBytes();
            PalettedImage img = new PalettedImage();
            img.mBitmap = Tools.createBitmapFromByteArray(buf);
            img.mTextureNum = TextureManager.searchAndRegister(img.mBitmap);
            sw.Stop();
            Global.spentTimePalettedImage += sw.ElapsedMilliseconds;

            return img;
        }

        public void setTransparentIndex(int index) {
            Tools.trace("PalettedImage:setTransparentIndex() is called. the method does not work yet");
            //rgb
            setTransparentColor(0x00ff00ff);
        }
    }
}

/*-- End of File --*/
