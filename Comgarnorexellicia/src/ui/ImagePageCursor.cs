/*
 * Draws a pair of small chevron cursors on either side of an anchor point and makes them bob
 * outward and back. create paints a 9x8 image whose background color is made transparent. draw
 * places that image to the right of the anchor and, under flip mode 3, to the left, and setRight
 * and setLeft choose which copies appear. next moves the shared offset x back and forth between 0
 * and 2 pixels, paced by the game thread's elapsed time, and draw adds its whole-pixel part to
 * both copies. create has to run before draw, and dispose drops the image, so create is needed
 * again after it.
 */
namespace com.garnorex.ellicia.ui {
    using com.tordetra.ui;

    /// <summary>
    /// それ共通で使用するカーソルイメージです。
    /// </summary>
    public class ImagePageCursor {
        private Image img;
        private bool isRight;
        private bool isLeft;
        /// <summary>
        /// Extra distance added to both copies; next keeps it within 0 to 2 and draw truncates it,
        /// so the copies sit 0, 1 or 2 pixels further out.
        /// </summary>
        private float x;
        /// <summary>
        /// Direction of travel for x: true grows it, false shrinks it, and it flips at each end of
        /// the 0 to 2 range.
        /// </summary>
        private bool isPlus;
        private bool isAdd; // numに使用するtrueならnum+=決められた数　falseなら数の変更はない

        // ===========================
        // コンストラクタ
        // ===========================
        public ImagePageCursor() {
            isRight = true;
            isLeft = true;
            x = 0;
            isPlus = true;
            isAdd = true;
        }

        /// <summary>
        /// カーソルイメージを作成します。
        /// </summary>
        /// <param name="color">int</param>
        public void create(int color) {
            // Imageの生成
            img = Image.createImage(9, 8);
            Graphics g = img.getGraphics();
            // マゼンタの背景
            g.setColor(Graphics.getColorOfRGB(255, 0, 255));
            // The whole image is first painted in the color that is later made transparent, so
            // only the chevron pixels drawn next stay visible.
            g.fillRect(00, 0, img.getWidth(), img.getHeight());

            g.setColor(color);
            // Row i and its mirror row 7 - i get pixels at columns i, i+1, i+4 and i+5, giving two
            // '>' chevrons two pixels thick; at i = 3 the last pixel lands in column 8, which is
            // why the image is 9 wide.
            for (int i = 0; i < 4; i++) {
                g.setPixel(0 + i, 0 + i);
                g.setPixel(0 + i, 7 - i);
                g.setPixel(1 + i, 0 + i);
                g.setPixel(1 + i, 7 - i);
                g.setPixel(4 + i, 0 + i);
                g.setPixel(4 + i, 7 - i);
                g.setPixel(5 + i, 0 + i);
                g.setPixel(5 + i, 7 - i);
            }
            // 透明色の設定
            img.setTransparentColor(Graphics.getColorOfRGB(255, 0, 255));
            img.setTransparentEnabled(true);
        }

        /// <summary>
        /// 解放処理を行います。
        /// </summary>
        public void dispose() {
            // img is null from here on, so create must run again before draw.
            img.dispose();
            img = null;
            Tools_common.SystemGCCollect(); // GC対策
        }

        /// <summary>
        /// 右カーソルの表示・非表示をセットします。
        /// </summary>
        /// <param name="isDrawRight">bool</param>
        public void setRight(bool isDrawRight) {
            isRight = isDrawRight;
        }

        /// <summary>
        /// 左カーソルの表示・非表示をセットします。
        /// </summary>
        /// <param name="isDrawLeft">bool</param>
        public void setLeft(bool isDrawLeft) {
            isLeft = isDrawLeft;
        }

        /// <summary>
        /// 移動させます。
        /// </summary>
        public void next() {
            // Movement happens only on every other call: a moving call clears isAdd, and the next
            // call just sets it back and returns.
            if (isAdd == false) {
                isAdd = true;
                return;
            }
            if (isPlus) {
                // The step is ten times the elapsed seconds, capped at 1; for example, 0.05 s
                // gives 0.5, so x goes from 0 to 2 in four moving calls.
                if (Ellicia.gameThread.elapseTimeBySec * 10 > 1) {
                    x += 1;
                } else {
                    x += Ellicia.gameThread.elapseTimeBySec * 10;
                }
            } else {
                if (Ellicia.gameThread.elapseTimeBySec * 10 > 1) {
                    x -= 1;
                } else {
                    x -= Ellicia.gameThread.elapseTimeBySec * 10;
                }
            }

            // Clamping at either end also reverses direction, so x bounces between 0 and 2.
            if (0 >= x) {
                isPlus = true;
                x = 0;
            } else if (2 <= x) {
                isPlus = false;
                x = 2;
            }
            isAdd = false;
        }

        /// <summary>
        /// 描画します。
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="x">int</param>
        /// <param name="y">int</param>
        /// <param name="dx">int</param>
        public void draw(Graphics g, int x, int y, int dx) {
            // 右
            if (isRight) {
                g.drawImage(img, x + dx + (int) this.x, y);
            }
            // 左
            if (isLeft) {
                g.setFlipMode(3);
                // The left copy's right edge sits dx plus the offset to the left of x, mirroring
                // the right copy; the mode is set back to 0 afterwards so later drawing on g
                // doesn't inherit mode 3.
                g.drawImage(img, x - (dx + (int) this.x + img.getWidth()), y);
                g.setFlipMode(0);
            }
        }
    }
}
