/*
 * Wraps an Android Bitmap together with a TextureManager slot number, so it can be drawn both as a
 * bitmap and as a sprite texture. Drawing through getGraphics, or changing transparency, ends with
 * reregisterTexture. That call releases the old slot and registers the bitmap again, unless
 * setReregisterTexture(false) was called. dispose frees only the bitmap; the slot is released by
 * releaseTexture, which the finalizer calls.
 */
using Android.Graphics;
using com.garnorex.ellicia;

namespace com.tordetra.ui {
    public class Image {
        public Bitmap mBitmap = null;
        public int mAlpha = 255;
        /// <summary>
        /// A value of -1 means no registered texture, and Graphics.drawImage skips sprite drawing
        /// for such images.
        /// </summary>
        public int mTextureNum = -1;
        
        public bool mBitmapReleasedFlag = false; 

        //制御変数一部実装
        private int transparentColorA = 0;
        private int transparentColorR = 0;
        private int transparentColorG = 0;
        private int transparentColorB = 0;

        private bool mReregisterTexture = true;
        
        /// <summary>
        /// A second call does nothing, since mBitmap is null by then.
        /// </summary>
        public void dispose() {
            if (mBitmap != null) {
                mBitmapReleasedFlag = true;
                mBitmap.Recycle();
                mBitmap.Dispose();
                mBitmap = null;
            }
        }

        /// <summary>
        /// The new bitmap has no texture slot until reregisterTexture runs.
        /// </summary>
        public static Image createImage(int width, int height) {
            Image img = new Image();
            img.mBitmap = Android.Graphics.Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            return img;
        }
        
        ~Image() {
            Tools.trace("finalizer Image start");
            releaseTexture();
            Tools.trace("finalizer Image end");
        }
        
        public void releaseTexture(){
            Tools.trace("this image is destroyed");
            if (mTextureNum != -1) {
                Tools.trace("texture [" + mTextureNum + "] is released. from destructor of Image class");
                Tools.trace("before TextureManager.release()");
                TextureManager.release(mTextureNum);
                Tools.trace("after TextureManager.release()");
                // Resetting the slot number stops a later call, or the finalizer, from releasing
                // the slot twice.
                mTextureNum = -1;
            }
        }
        
        /// <summary>
        /// Shifts the pixels by slideX, slideY in place: a copy is drawn back over the cleared
        /// bitmap. Pixels pushed past an edge are lost and the uncovered band stays transparent;
        /// sliding a 16-wide image by (4, 0) moves column 0 to 4 and drops columns 12–15.
        /// </summary>
        public void slideImage(int slideX, int slideY) {

            Bitmap orgBitmap = Android.Graphics.Bitmap.CreateBitmap(mBitmap);
            mBitmap.EraseColor(Color.Argb(0, 0, 0, 0));
            Android.Graphics.Canvas canvas = new Android.Graphics.Canvas(mBitmap);
            Paint p;
            p = Global_each_platform.GetPaint();
            p.SetARGB(255, 255, 255, 255);
            canvas.DrawBitmap(orgBitmap, slideX, slideY, p);
            orgBitmap.Recycle();
            orgBitmap.Dispose();
            canvas.Dispose();
        }

        public int getWidth()
        {
            return mBitmap.Width;
        }

        public int getHeight()
        {
            return mBitmap.Height;
        }

        /// <summary>
        /// Each call makes a new Canvas over the current bitmap, and draws through it re-register
        /// this image's texture.
        /// </summary>
        public Graphics getGraphics() {
            Graphics g = new Graphics();
            g.mCanvas = new Android.Graphics.Canvas(mBitmap);
            g.mDrawTargetImage = this;
            g.mDrawToScreenF = false;
            return g;
        }

        /// <summary>
        /// Only stores the key colour; pixels change when setTransparentEnabled runs.
        /// </summary>
        public void setTransparentColor(int color) {
            transparentColorA = (color >> 24) & 0xFF;
            transparentColorR = (color >> 16) & 0xFF;
            transparentColorG = (color >> 8)  & 0xFF;
            transparentColorB = color & 0xFF;
        }

        public void setUpDateUiImage(bool flag) {
            //何もしないで良いはず
        }

        /// <summary>
        /// Passing true registers the texture at once; false only stops later re-registration.
        /// </summary>
        public void setReregisterTexture(bool flag) {
            mReregisterTexture = flag;
            if (flag) {
                reregisterTexture();
            }
        }

        public void reregisterTexture() {
            if (mReregisterTexture) {
                reregisterTextureImp();
            }
        }
        
        public void reregisterTextureImp() {
            if (mTextureNum != -1) {
                TextureManager.release(mTextureNum);
            }
            mTextureNum = TextureManager.searchAndRegister(mBitmap);
            // プレビュー参照中は、GLスレッドの処理が終わるまで処理を止める必要あり
            Global_each_platform.FinishAction();
        }

        /// <summary>
        /// Scans every pixel with GetPixel. Enabling turns key-coloured pixels into transparent
        /// black. Disabling turns transparent black pixels into the key colour, including pixels
        /// that were transparent before enabling.
        /// </summary>
        public void setTransparentEnabled(bool flag) {
            Color transparentOn;
            Color transparentOff;
            
            if (flag) {
                transparentOn = Color.Argb(transparentColorA, transparentColorR, transparentColorG, transparentColorB);
                transparentOff = Color.Argb(0 , 0, 0, 0);
            } else {
                transparentOn = Color.Argb(0 , 0, 0, 0);
                transparentOff = Color.Argb(transparentColorA, transparentColorR, transparentColorG, transparentColorB);
            }

            int width = mBitmap.Width;
            int height = mBitmap.Height;
            int color;
            
            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++) {
                    color = mBitmap.GetPixel(x, y);
                    // When enabling, only RGB is compared, so pixels of any alpha matching the key
                    // colour are replaced; when disabling, only fully transparent black is replaced.
                    if (flag ? ((color & 0x00FFFFFF) == (((int)transparentOn) & 0x00FFFFFF)) : (color == (int)transparentOn)) {
                        mBitmap.SetPixel(x, y, transparentOff);
                    }
                }
            }
            reregisterTexture();
        }

        /// <summary>
        /// Graphics.drawImage uses this as the sprite alpha and as the canvas paint alpha.
        /// </summary>
        public void setAlpha(int alpha) {
            mAlpha = alpha;
        }
    }
}

/*-- End of File --*/
