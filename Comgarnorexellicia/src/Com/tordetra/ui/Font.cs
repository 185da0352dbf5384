using System;
using System.Globalization;
using Android.Graphics;
using com.garnorex.ellicia;

namespace com.tordetra.ui {

    /// <summary>
    /// Text metrics of a font size. They are taken from the same Paint that Graphics.drawString
    /// draws with (the shared paint, the game's typeface, mSize as text size), so what is measured
    /// is what is drawn.
    /// </summary>
    public class Font {

        // 入力モード（英字）
        public const int ALPHA_SINGLE = TextBox.ALPHA;

        // docomo座標系の文字サイズ（GLView1で12を設定）
        private const int DEFAULT_SIZE = 12;

        public int mSize = DEFAULT_SIZE;

        private static Font mDefaultFont = new Font();

        public Font() {
        }

        public static Font getDefaultFont() {
            return mDefaultFont;
        }

        public static void setDefaultFont(Font font) {
            mDefaultFont = font;
        }

        /// <summary>
        /// All faces are drawn with the one game typeface, so only the size is kept.
        /// </summary>
        public static Font getFont(int face, int size) {
            Font font = new Font();
            font.mSize = size;
            return font;
        }

        /// <summary>
        /// Same settings as drawString: Tools.draw_text sets the typeface, drawString the size.
        /// </summary>
        private Paint getPaint() {
            Paint p = Global_each_platform.GetPaint();
            p.TextSize = mSize;
            p.SetTypeface(Global_each_platform.getTypeface());
            return p;
        }

        /// <summary>
        /// Distance from the baseline up to the top of the text; drawString moves y by the same
        /// truncated Paint ascent.
        /// </summary>
        public int getAscent() {
            return -(int)getPaint().Ascent();
        }

        public int getHeight() {
            Paint p = getPaint();
            return (int)Math.Ceiling(p.Descent() - p.Ascent());
        }

        public int getBBoxWidth(string str) {
            return (int)Math.Ceiling(getPaint().MeasureText(str));
        }

        public int stringWidth(string str) {
            return getBBoxWidth(str);
        }

        /// <summary>
        /// Width as drawFixedWidthString draws it: half- and full-width cells (Tools.getFixedTextWidth).
        /// </summary>
        public int getBBoxWidthFixed(string str) {
            return Tools.getFixedTextWidth(str, getPaint());
        }

        public int getBBoxHeight(string str) {
            return getHeight();
        }

        /// <summary>
        /// Width as drawStringWithTag draws it: an emoji tag takes one full-width cell, a return
        /// tag starts a new line, and the widest line counts.
        /// </summary>
        public int getBBoxWidthWithTag(string str) {
            int maxWidth = 0;
            int start = 0;
            while (start < str.Length) {
                float width;
                int end = measureWithTag(str, start, str.Length, float.MaxValue, out width);
                maxWidth = Math.Max(maxWidth, (int)Math.Ceiling(width));
                if (end == start) {
                    break;
                }
                start = end;
            }
            return maxWidth;
        }

        /// <summary>
        /// Returns the index where the line that starts at offset ends so that it fits in width.
        /// Offset, length and the result count chars, as the callers cut the text with them; a text
        /// element (a surrogate pair, a kana with its half-width sound mark) is never split, and the
        /// result never passes offset + length. A line feed ends the line after itself. When not
        /// even the first element fits, offset itself is returned.
        /// </summary>
        public int getLineBreak(string text, int offset, int length, int width) {
            int end = Math.Min(offset + length, text.Length);
            Paint p = getPaint();
            int index = offset;
            while (index < end) {
                string element = StringInfo.GetNextTextElement(text, index);
                if (index + element.Length > end) {
                    break;
                }
                if (element[element.Length - 1] == '\n') {
                    return index + element.Length;
                }
                if (p.MeasureText(text.Substring(offset, index + element.Length - offset)) > width) {
                    break;
                }
                index += element.Length;
            }
            return index;
        }

        /// <summary>
        /// getLineBreak for text with text tags (char indices): a tag is never split, an emoji tag
        /// takes one full-width cell and a return tag ends the line after itself.
        /// </summary>
        public int getLineBreakTag(string text, int offset, int length, int width) {
            float lineWidth;
            return measureWithTag(text, offset, Math.Min(offset + length, text.Length), width, out lineWidth);
        }

        /// <summary>
        /// Walks one line from start, measuring plain runs with MeasureText and emoji tags as one
        /// full-width cell, as drawStringWithTag advances; stops before the element that passes
        /// maxWidth, after a return tag or line feed, or at end.
        /// </summary>
        private int measureWithTag(string text, int start, int end, float maxWidth, out float lineWidth) {
            Paint p = getPaint();
            float doneWidth = 0.0f;
            int runStart = start;
            int index = start;
            lineWidth = 0.0f;
            while (index < end) {
                TextTag tag = TextTag.checkTag(text.Substring(index));
                if (tag != null) {
                    if (tag.mKind.Equals(TextTag.TAG_RETURN)) {
                        return index + tag.mText.Length;
                    }
                    float width = doneWidth + p.MeasureText(text.Substring(runStart, index - runStart)) + Tools.get2BytesFontWidth(p);
                    if (width > maxWidth) {
                        break;
                    }
                    doneWidth = width;
                    lineWidth = width;
                    index += tag.mText.Length;
                    runStart = index;
                } else {
                    string element = StringInfo.GetNextTextElement(text, index);
                    if (element[element.Length - 1] == '\n') {
                        return index + element.Length;
                    }
                    float width = doneWidth + p.MeasureText(text.Substring(runStart, index + element.Length - runStart));
                    if (width > maxWidth) {
                        break;
                    }
                    lineWidth = width;
                    index += element.Length;
                }
            }
            return index;
        }
    }
}

/* End of File */
