/*
 * Describes a texture: an image plus wrap, filter and blend settings chosen from Field, and a
 * blend color. It extends Transformable, so its own translation, orientation and scale can be
 * animated, after which animate forwards the time to the image.
 */
namespace com.garnorex.ellicia.m3g
{
    public class Texture2D : Transformable
    {

        public enum Field
        {
            FILTER_BASE_LEVEL = 208,
            FILTER_LINEAR = 209,
            FILTER_NEAREST = 210,
            FUNC_ADD = 224,
            FUNC_BLEND = 225,
            FUNC_DECAL = 226,
            FUNC_MODULATE = 227,
            FUNC_REPLACE = 228,
            WRAP_CLAMP = 240,
            WRAP_REPEAT = 241
        };

        public Texture2D(Image2D image)
        {
            // Starts repeating in both directions, with base level, nearest filtering, modulate
            // blending and blend color 0.
            mImage = image;
            mWrappingS = Field.WRAP_REPEAT;
            mWrappingT = Field.WRAP_REPEAT;
            mLevelFilter = Field.FILTER_BASE_LEVEL;
            mImageFilter = Field.FILTER_NEAREST;
            mBlendingMode = Field.FUNC_MODULATE;
            mBlendColor = 0x00000000;
        }

        /// <summary>
        /// Nothing ties this property to the WRAP_ values; any Field value is stored.
        /// </summary>
        public Field WrappingS
        {
            get { return mWrappingS; }
            set { mWrappingS = value; }
        }

        public Field WrappingT
        {
            get { return mWrappingT; }
            set { mWrappingT = value; }
        }

        public Field LevelFilter
        {
            get { return mLevelFilter; }
            set { mLevelFilter = value; }
        }

        public Field ImageFilter
        {
            get { return mImageFilter; }
            set { mImageFilter = value; }
        }

        public Field BlendingMode
        {
            get { return mBlendingMode; }
            set { mBlendingMode = value; }
        }

        public int BlendColor
        {
            get { return mBlendColor; }
            // The top byte is dropped: setting 0x7F123456 stores 0x00123456.
            set { mBlendColor = value & 0x00FFFFFF; }
        }

        public Image2D image
        {
            get { return mImage; }
            set { mImage = value; }
        }

        public override int animate(int time)
        {
            // The inherited animate applies this texture's translation, orientation and scale
            // tracks before the image is animated.
            base.animate(time);

            if (mImage != null)
            {
                mImage.animate(time);
            }

            return 0;
        }

        // メンバ変数;
        private Image2D mImage;
        private Field mWrappingS;
        private Field mWrappingT;
        private Field mLevelFilter;
        private Field mImageFilter;
        private Field mBlendingMode;
        private int mBlendColor;
    }
}
