/*
 * Draws a small bar over the player while FieldData.DELAY reports casting or delay. Nothing is
 * drawn when the UI no-draw option is on, when the delay bar option is off, or during a script
 * dialog. The bar is centred on the screen point projected from the player position and clamped to
 * a 240 by 320 area. Its fill is yellow for casting and orange for delay, with a length taken from
 * DELAY.getBar.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.util;
using com.garnorex.ellicia.configuration;

using com.tordetra.ui;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
     * フィールドの遅延の描画.
     */
    public class DelayView: Job
    {
        private FieldScene fieldScene;

        public string errorName()
        {
            return "DelayView";
        }

        /**
         * コンストラクタ.
         * @param	fieldScene フィールドシーン
         */
        public DelayView(FieldScene fs)
        {
            fieldScene = fs;
        }

        /**
         * メイン処理.
         * @param	gt ゲームスレッド
         * @return	継続するなら true / 継続しないなら false
         */
        public bool onExecute(GameThread gt)
        {
            if (Configuration.ON == Configuration.getValue(Configuration.ID_UI_NODRAW))
            {
                return true;
            }
            if (Configuration.ON != Configuration.getValue(Configuration.ID_UI_DELAYBAR))
            {
                return true;
            }
            if (fieldScene.dialog.isScript())
            {
                // ｽｸﾘﾌﾟﾄの時は表示しない。
                return true;
            }
            if (FieldData.DELAY.isCasting() || FieldData.DELAY.isDelay())
            {
                int x = 40;
                int y = 4;

                // transScreenCoord gets the player position, the camera view transform and 1.8; a
                // null result means no screen point, and nothing is drawn.
                int[] pos = GameThread.screenTransform.transScreenCoord(fieldScene.pc.position, fieldScene.fieldCamera.viewTransform, 1.8f); 
                if (pos == null)
                {
                    return true;
                }
                // Shifts by half the bar size so the bar is centred: a projected (100, 50) becomes
                // (80, 48).
                pos[0] = pos[0] - x / 2;
                pos[1] = pos[1] - y / 2;
                // Keeps the 40 by 4 bar inside 0..240 and 0..320: an x of 215 is pulled back to
                // 200.
                if (0 > pos[0])
                {
                    pos[0] = 0;
                }
                else if (240 - x < pos[0])
                {
                    pos[0] = 240 - x;
                }
                if (0 > pos[1])
                {
                    pos[1] = 0;
                }
                else if (320 - y < pos[1])
                {
                    pos[1] = 320 - y;
                }

                // 枠.
                gt.g.setColor(Graphics.getColorOfRGB(0, 0, 0));
                // The black rectangle is the frame; the fills below are inset one pixel from its
                // left and top, 2 pixels high.
                gt.g.fillRect(pos[0], pos[1], x, y);

                // 中身.
                if (FieldData.DELAY.isCasting())
                {
                    gt.g.setColor(Graphics.getColorOfRGB(255, 255, 0));
                }
                else if (FieldData.DELAY.isDelay())
                {
                    gt.g.setColor(Graphics.getColorOfRGB(255, 178, 0));
                }
                // This one-pixel fill leaves a visible sliver even when getBar returns 0.
                gt.g.fillRect(pos[0] + 1, pos[1] + 1, 1, y - 2);
                // getBar receives the inner width 38, and its result is used directly as the fill
                // width.
                gt.g.fillRect(pos[0] + 1, pos[1] + 1, FieldData.DELAY.getBar(x - 2), y - 2);
            }

            return true;
        }
    }
}
