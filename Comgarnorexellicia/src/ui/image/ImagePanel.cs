using com.tordetra.ui;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.media;

namespace com.garnorex.ellicia.ui.image
{
/**
 * パネル描画用の画像管理クラス
 */
    public class ImagePanel : ImageUI
    {
        private int w;

        private int h;

        private ImageUI corner;

        private static Image imgLine;

	/**
	 * コンストラクタ
	 * @param w 幅
	 * @param h 高さ
	 * @param corner 角画像
	 */
        public ImagePanel(int w, int h, ImageUI corner)
        {
            this.w = w;
            this.h = h;
            this.corner = corner;
        }

	/**
	 * 変えます
	 * @param w 幅
	 * @param h 高さ
	 * @param corner 角画像
	 */
        public void set(int w, int h, ImageUI corner)
        {
            // A change of size or corner discards the cached image so that create builds it again
            // with the new values.
            if (this.w != w || this.h != h || this.corner != corner)
            {
                dispose();
            }
            this.w = w;
            this.h = h;
            this.corner = corner;
        }

        protected override Image create()
        {
            return create(w, h, corner);
        }

	/**
	 * 画像を生成して返す
	 * @param w 幅
	 * @param h 高さ
	 * @param corner 角画像
	 * @return 作成した画像
	 */
        public static Image create(int w, int h, ImageUI corner)
        {
            return create(w, h, corner, Graphics.getColorOfRGB(0, 0, 0));
        }

	/**
	 * 横線の描画
	 * @param g
	 * @param x
	 * @param y
	 * @param length
	 * @param isRotateRight 右回転
	 * @param isDrawRotate 描画の回転
	 */
        public static void drawLine(Graphics g, int x, int y, int length,
                                bool isRotateRight, bool isDrawRotate)
        {
            // The line image is loaded on first use and shared by every panel.
            if (imgLine == null)
            {
                createLine();
            }
            if (isRotateRight)
            {
                if (isDrawRotate)
                {
                    g.setFlipMode(Graphics.FLIP_ROTATE_LEFT);
                }
                else
                {
                    g.setFlipMode(Graphics.FLIP_ROTATE_RIGHT);
                }
                // The line is cut from the left of one shared image, so length cannot go past that
                // image's width.
                g.drawImage(imgLine, x, y, 0, 0, length, imgLine.getHeight());
                g.setFlipMode(Graphics.FLIP_NONE);
            }
            else
            {
                if (isDrawRotate)
                {
                    g.setFlipMode(Graphics.FLIP_ROTATE);
                }
                g.drawImage(imgLine, x, y, 0, 0, length, imgLine.getHeight());
                g.setFlipMode(Graphics.FLIP_NONE);
            }
        }

	/**
	 * 四隅の画像描画
	 * @param g
	 * @param x
	 * @param y
	 * @param corner
	 */
        public static void drawCorner(Graphics g, int x, int y, int w, int h,
                ImageUI corner)
        {
            corner.draw(g, x, y);
            g.setFlipMode(Graphics.FLIP_ROTATE_RIGHT);
            // The corner offsets use getWidth for both axes, so the corner image is treated as
            // square.
            corner.draw(g, x + w - corner.getWidth(), y);
            g.setFlipMode(Graphics.FLIP_ROTATE_LEFT);
            corner.draw(g, x, y + h - corner.getWidth());
            g.setFlipMode(Graphics.FLIP_ROTATE);
            corner.draw(g, x + w - corner.getWidth(), y + h - corner.getWidth());
            g.setFlipMode(Graphics.FLIP_NONE);
        }

	/**
	 * 枠線の満遍なく描画
	 * @param g
	 * @param x
	 * @param y
	 * @param w
	 * @param h
	 * @param corner
	 */
        public static void drawFrame(Graphics g, int x, int y, int w, int h, ImageUI corner)
        {
            drawLine(g, x, y, w, false, true);
            drawLine(g, x, y + h - ImageUI.panelLines[0].getHeight(), w, false, false);
            drawLine(g, x, y, h, true, true);
            drawLine(g, x + w - ImageUI.panelLines[0].getHeight(), y, h, true, false);
            drawCorner(g, x, y, w, h, corner);
        }

        /// <summary>
        /// iPhoneDEV　背景パネルは描画しない
        /// ImageUI.panelCornerOriginalで指定
        /// </summary>
        /// <param name="g"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <param name="corner"></param>
        public static void drawPanel(Graphics g, int x, int y, int w, int h, ImageUI corner, int backColor)
        {
            // The panelCornerOriginal corner draws only its corners, with no fill and no edge
            // lines.
            if (corner == ImageUI.panelCornerOriginal)
            {
                drawCorner(g, x, y, w, h, corner);
            }
            else
            {
                g.setColor(backColor);
                g.fillRect(x, y, w, h);
                drawFrame(g, x, y, w, h, corner);
            }

        }
        
	/**
	 * 画像の作成
	 * @param w 幅
	 * @param h 高さ
	 * @param corner 角画像
	 * @param backColor 背景色
	 * @return 作成した画像
	 */
        public static Image create(int w, int h, ImageUI corner, int backColor)
        {
            Image img = Image.createImage(w, h);
            Graphics g = img.getGraphics();
            // Texture reregistration is turned off while the image is drawn into and turned back
            // on before it is returned.
            img.setReregisterTexture(false);
            if (corner == ImageUI.panelCornerOriginal)
            {
                // 角加工用画像は透過色で加工
                backColor = Graphics.getColorOfRGB(255, 0, 255);
                g.setColor(backColor);
                g.fillRect(0, 0, w, h);
                // 描画
                drawPanel(g, 0, 0, w, h, corner, backColor);
                // 透過色設定
                img.setTransparentColor(backColor);
                //   この時点(半透明画像として作った場合)で透過色を有効にした画像は後で文字を描いたときに
                //   透過色のある部分にも文字が描かれてしまう。
                img.setTransparentEnabled(true);
 
            }
            else
            {
                drawPanel(g, 0, 0, w, h, corner, backColor);
            }

            img.setReregisterTexture(true);
            return img;
        }

	/**
	 * 横線生成
	 */
        public static void createLine()
        {
            imgLine = ImageManager.createImage("ui/frame_line320.bmp");
        }
    }
}
