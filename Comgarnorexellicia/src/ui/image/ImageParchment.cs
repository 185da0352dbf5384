/*
 * Renders parchment panels sized in 24-pixel tiles, either straight onto any Graphics through
 * drawParchment or baked into a reusable image through create. The panel is assembled from three
 * shared tile images (a corner, a side and a centre), with the corner and side reused for every
 * edge by switching the flip mode, plus a decorative strip at the top and bottom. Instances keep a
 * tile width and height and hand them to the static create when ImageUI first asks for the image.
 */
namespace com.garnorex.ellicia.ui.image
{
    /*
     * 羊皮紙の画像UI
     */
    public class ImageParchment : ImageUI {

        /*
         * コンストラクタ
         */
        public ImageParchment(int w, int h)
        {
            this.w = w;
            this.h = h;
        }

        /*
         * 画像の作成
         */
        protected override tordetra.ui.Image create()
        {
            return create(w, h);
        }

        /*
         * 羊皮紙を描く。
         */
        public static void drawParchment(tordetra.ui.Graphics g, int x, int y, int w, int h)
        {
            // w and h count tiles, so a 5x3 panel covers 120x72 pixels; the shadow pass runs only
            // when the Graphics draws to the screen.
            int size = PANELSIZE;
            bool drawShadow = g.mDrawToScreenF;
            if (drawShadow && w >= 1 && h >= 1)
            {
                g.setColor(tordetra.ui.Graphics.getColorOfRGB(218, 192, 164));
                // The background fill is inset by 3 px on every side, e.g. 114x66 for a 5x3 panel,
                // so it stays behind the edge tiles.
                g.fillRect(x + 3, y + 3, w * size - 6, h * size - 6);
            }
            if (drawShadow)
            {
                // Each shadow copy is drawn one pixel inward before the real tile, so the real
                // tile covers all but the copy's inner edge.
                ImageUI.parchmentCorner.draw(g, x + 1, y + 1);
            }
            ImageUI.parchmentCorner.draw(g, x, y);
            if (drawShadow)
            {
                ImageUI.parchmentSide.draw(g, x + size * (w - 2) + 1, y + 1);
            }
            for (int i = 1; i < w - 1; i++)
            {
                ImageUI.parchmentSide.draw(g, x + size * i, y);
            }
            // The same corner and side images serve every edge through flip modes; the mode is
            // reset to 0 before the centre tiles and at the end, so later drawing is unaffected.
            g.setFlipMode(5);
            if (drawShadow)
            {
                ImageUI.parchmentCorner.draw(g, x + size * (w - 1) - 1, y + 1);
            }
            ImageUI.parchmentCorner.draw(g, x + size * (w - 1), y);
            g.setFlipMode(4);
            for (int j = 1; j < h - 1; j++)
            {
                if (drawShadow)
                {
                    ImageUI.parchmentSide.draw(g, x + 1, y + size * j + 1);
                }
                ImageUI.parchmentSide.draw(g, x, y + size * j);
            }
            g.setFlipMode(0);
            // Centre tiles fill columns 1..w-2 and rows 1..h-2; when w or h is 2 or less, no
            // centre tiles and none of the looped side runs are drawn in that direction.
            for (int k = 1; k < w - 1; k++)
            {
                for (int l = 1; l < h - 1; l++)
                {
                    if (drawShadow)
                    {
                        ImageUI.parchmentCenter.draw(g, x + size * k + 1, y + size * l + 1);
                    }
                    ImageUI.parchmentCenter.draw(g, x + size * k, y + size * l);
                }
            }
            g.setFlipMode(5);
            for (int m = 1; m < h - 1; m++)
            {
                if (drawShadow)
                {
                    ImageUI.parchmentSide.draw(g, x + size * (w - 1) - 1, y + size * m + 1);
                }
                ImageUI.parchmentSide.draw(g, x + size * (w - 1), y + size * m);
            }
            g.setFlipMode(4);
            if (drawShadow)
            {
                ImageUI.parchmentCorner.draw(g, x + 1, y + size * (h - 1) - 1);
            }
            ImageUI.parchmentCorner.draw(g, x, y + size * (h - 1));
            g.setFlipMode(3);
            for (int n = 1; n < w - 1; n++)
            {
                if (drawShadow)
                {
                    ImageUI.parchmentSide.draw(g, x + size * n + 1, y + size * (h - 1) - 1);
                }
                ImageUI.parchmentSide.draw(g, x + size * n, y + size * (h - 1));
            }
            if (drawShadow)
            {
                ImageUI.parchmentCorner.draw(g, x + size * (w - 1), y + size * (h - 1) - 1);
            }
            ImageUI.parchmentCorner.draw(g, x + size * (w - 1), y + size * (h - 1));
            g.setFlipMode(0);
            // The design strip is centred horizontally, e.g. a 40 px strip on a 120 px panel
            // starts at x+40, and it is repeated flipped near the bottom edge at y+size*h-9.
            ImageUI.parchmentDesign.draw(g, x + (size * w - ImageUI.parchmentDesign.getWidth()) / 2, y + 4);
            g.setFlipMode(3);
            ImageUI.parchmentDesign.draw(g, x + (size * w - ImageUI.parchmentDesign.getWidth()) / 2, y + size * h - 9);
            g.setFlipMode(0);
		}

        /*
         * 羊皮紙の作成
         */
		public static tordetra.ui.Image create(int w, int h)
		{
			// Magenta fills the image first and is made transparent after drawing, so every pixel
			// the parchment does not paint becomes see-through.
			int transparentColor = tordetra.ui.Graphics.getColorOfRGB(255, 0, 255);tordetra.ui.Image image = tordetra.ui.Image.createImage(w * ImageParchment.PANELSIZE, h * ImageParchment.PANELSIZE);
			// Texture re-registration is off while the image is drawn into and is switched back on
			// just before the image is returned.
			image.setReregisterTexture(false);
			tordetra.ui.Graphics graphics = image.getGraphics();
			graphics.setColor(transparentColor);
			graphics.fillRect(0, 0, image.getWidth(), image.getHeight());
			ImageParchment.drawParchment(graphics, 0, 0, w, h);
			image.setTransparentColor(transparentColor);
			image.setTransparentEnabled(true);
			image.setReregisterTexture(true);
			return image;
		}

        public const int PANELSIZE = 24;

        private int w;

        private int h;
	}
}
