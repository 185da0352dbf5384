/*
 * Supplies palette-indexed UI images read from the "ui/" resource folder, loaded only when ImageUI
 * first needs them, with palette index 0 optionally made transparent.
 */
using System;
using java.io;
using com.garnorex.ellicia.media;

namespace com.garnorex.ellicia.ui.image
{
    public class ImageSinglePalette : ImageUI
    {
        
        public ImageSinglePalette(string path, bool isTransparent)
        {
            this.path = path;
            this.isTransparent = isTransparent;
        }

        /*
         * パレット画像をリソースから読み込む。
         */
        protected override tordetra.ui.Image create()
        {
            InputStream inputStream = null;
            tordetra.ui.PalettedImage result = null;
            try
            {
                inputStream = LocalResourceManager.getInstance().open("ui/" + path);
            
                result = tordetra.ui.PalettedImage.createPalettedImage(inputStream);
                inputStream.close();
                // The stream is nulled after a successful close, so the finally block closes it
                // only when reading failed part-way.
                inputStream = null;
            }
            catch (Exception exception)
            {
                // A load failure is only logged, leaving result null.
                ExMethod.printStackTrace(exception);
            }
            finally
            {
                if (inputStream != null)
                {
                    try
                    {
                        inputStream.close();
                    }
                    catch (Exception exception)
                    {
                        ExMethod.printStackTrace(exception);
                    }
                    inputStream = null;
                }
                Tools_common.SystemGCCollect();
            }
            if (isTransparent)
            {
                // Palette index 0 becomes transparent; opaque images keep every index visible.
                result.setTransparentIndex(0);
                result.setTransparentEnabled(true);
            }
            return result;
        }

        /*
         * 拡大描画は行わない。
         */
        public override void drawScaled(tordetra.ui.Graphics g, int dx, int dy, int width, int height, 
            int sx, int sy, int swidth, int sheight){}

        /// <summary>
        /// File name relative to the "ui/" folder of the local resources.
        /// </summary>
        private string path;
        private bool isTransparent;
    }
}
