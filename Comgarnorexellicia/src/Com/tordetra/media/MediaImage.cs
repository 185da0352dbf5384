using com.garnorex.ellicia;
using com.tordetra.ui;

namespace com.tordetra.media {

    /// <summary>
    /// Encoded image data (JPEG, PNG, BMP...). use() decodes it into an Image the way
    /// ImageManager.createImage does; unuse() and dispose() only let go of it, so an Image taken
    /// with getImage() stays valid for its holder.
    /// </summary>
    public class MediaImage {

        private byte[] mData;
        private Image mImage = null;

        public MediaImage(byte[] data) {
            mData = data;
        }

        public void use() {
            if (mImage == null) {
                Image image = new Image();
                image.mBitmap = Tools.createBitmapFromByteArray(mData);
                image.reregisterTexture();
                mImage = image;
            }
        }

        public void unuse() {
            mImage = null;
        }

        public void dispose() {
            mImage = null;
            mData = null;
        }

        /// <summary>
        /// Null until use() is called.
        /// </summary>
        public Image getImage() {
            return mImage;
        }
    }
}

/* End of File */
