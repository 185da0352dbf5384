/*
 * Describes a display area by its size and offsets, and converts widths, heights and positions
 * from another CoordinateSystem by proportional scaling. It also holds font metrics that
 * setFontSize derives from a font size through Tools.
 */
using OpenTK.Graphics.ES11;

namespace com.garnorex.ellicia
{
    public class CoordinateSystem
    {
        public int mWidth;
        public int mHeight;
        /// <summary>
        /// The offsets act as margins: conversions add or subtract them, and getZoomRatioY counts
        /// mOffsetY on both sides.
        /// </summary>
        public int mOffsetX;
        public int mOffsetY;

        int mFontSize = 0;
        int mFontSizeForAscentDescent = 0;
        int mFontAscent = 0;
        int mFontDescent = 0;

        /**
         * 画面全体における、現在の表示領域の比率を取得
         */
        public float getZoomRatioY()
        {
            float width;
            // Example: mHeight 960 and mOffsetY 60 give 1080, and ACTUAL_SCREEN_HEIGHT 1920 then
            // yields about 1.78. A zero on either side returns 0 instead of dividing.
            int tempHeight = this.mHeight + (this.mOffsetY * 2);
            if (Global.ACTUAL_SCREEN_HEIGHT != 0 && tempHeight != 0)
            {
                width = Global.ACTUAL_SCREEN_HEIGHT / (float)tempHeight;
            }
            else
            {
                width = 0;
            }
            return width;
        }

        /**
         * 他の座標系から変換し、widthを取得
         */
        public int convertFromOtherCoordinateSystemWidth(CoordinateSystem otherCoords, int width)
        {
            double convertedWidth;
            double otherWidth = width;
            // Example: width 100 in an area 640 wide becomes 200 in an area 1280 wide; the cast
            // truncates fractions.
            convertedWidth = (otherWidth / otherCoords.mWidth);
            convertedWidth = convertedWidth * mWidth;
            return (int)convertedWidth;
        }

        /**
         * 他の座標系から変換し、heightを取得
         */
        public int convertFromOtherCoordinateSystemHeight(CoordinateSystem otherCoords, int height)
        {
            double convertedHeight;
            double otherHeight = height;
            convertedHeight = (otherHeight / otherCoords.mHeight);
            convertedHeight = convertedHeight * mHeight;
            return (int)convertedHeight;
        }

        /**
         * 他の座標系から変換し、座標を取得取得。mOffsetを加味した位置として算出。
         */
        public int convertFromOtherCoordinateSystemX(CoordinateSystem otherCoords, int otherX)
        {
            // The other area's offset is added before scaling and this area's offset is subtracted
            // after. Example: otherX 100, other offset 20, other width 480, this width 960 and
            // offset 40 give 120/480*960 - 40 = 200.
            double convertedX = ((otherX + (double)otherCoords.mOffsetX) / otherCoords.mWidth);
            convertedX = this.mWidth * convertedX;
            convertedX -= this.mOffsetX;
            return (int)convertedX;
        }

        public int convertFromOtherCoordinateSystemY(CoordinateSystem otherCoords, int otherY)
        {
            double convertedY = ((otherY + (double)otherCoords.mOffsetY) / otherCoords.mHeight);
            convertedY = this.mHeight * convertedY;
            convertedY -= this.mOffsetY;
            return (int)convertedY;
        }

        /**
         * 中央座標を取得
         */
        public int getCenterX()
        {
            // Half of width plus offset, not offset plus half width.
            return (this.mWidth + this.mOffsetX) / 2;
        }
        public int getCenterY()
        {
            return (this.mHeight + this.mOffsetY) / 2;
        }

        public int getFontAscent()
        {
            return this.mFontAscent;
        }

        public int getFontDescent()
        {
            return this.mFontDescent;
        }

        public int getFontSize()
        {
            return this.mFontSize;
        }

        public int getFontSizeForPaint()
        {
            return this.mFontSizeForAscentDescent;
        }

        /// <summary>
        /// The ascent here is negative, so -ascent + descent is the text height. If that height
        /// falls short of the font size, the ascent is lowered once; for example, size 24 with
        /// ascent -18 and descent 5 gives 23, and the ascent becomes -19.
        /// </summary>
        public void setFontSize(int fontSize)
        {
            mFontSize = fontSize;
            mFontSizeForAscentDescent = fontSize;
            mFontAscent = (int)Tools.getAscent(mFontSizeForAscentDescent);
            mFontDescent = (int)Tools.getDescent(mFontSizeForAscentDescent);
            Tools.trace("mFontSize=" + mFontSize);
            Tools.trace("mFontAscent=" + mFontAscent);
            Tools.trace("mFontDescent=" + mFontDescent);
            Tools.trace("mFontSizeForAscentDescent=" + mFontSizeForAscentDescent);
            if (-mFontAscent + mFontDescent < mFontSizeForAscentDescent)
            {
                mFontAscent--;
            }
        }
    }
}
