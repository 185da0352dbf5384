/*
 * Draws a one-row cursor frame: drawBack fills its inner area with a solid color, and draw adds
 * the top and bottom frame lines, the side piece on the left and the same piece rotated on the
 * right, and leaves the flip mode at FLIP_NONE.
 */
using com.tordetra.ui;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.media;


namespace com.garnorex.ellicia.ui.image
{
    /**
    * カーソル枠描画クラス
    */
    public class ImageFrameCursor
    {
        public static void drawBack(Graphics g, int x, int y, int w, int color)
        {
            // The fill is w - 10 pixels wide, so a width of 10 or less draws nothing.
            if (w > 10)
            {
                g.setColor(color);
                g.fillRect(x + 5, y + 4, w - 10, 18);
            }
        }

        public static void draw(Graphics g, int x, int y, int w)
        {
            // 描画モード

            g.setFlipMode(Graphics.FLIP_NONE);

            // 上下の線
            if (w > 16)
            {
                ImagePanel.drawLine(g, x + 8, y + 2, w - 16, false, false);
                ImagePanel.drawLine(g, x + 8, y + 21, w - 16, false, true);
            }

            // 左の側面
            ImageUI.panelSide.draw(g, x, y);

            // 描画モード

            g.setFlipMode(Graphics.FLIP_ROTATE);

            // 右の側面
            ImageUI.panelSide.draw(g, x + w - 10, y);

            //描画モードを標準に戻す
            g.setFlipMode(Graphics.FLIP_NONE);
        }
    }

}
