/*
 * Writes the framerate computed by FPSUpdate in green at (5, 16) when the scene's fps.isView flag
 * is on.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.debug;

using com.tordetra.ui;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
	 * FPS値をを描画.
     * スレッドから処理を分離.
	 */
    public class FPSView : Job
    {
        private FieldScene fieldScene;

        public string errorName()
        {
            return "FPSView";
        }

        /**
		 * コンストラクタ.
		 * @param	fieldScene フィールドシーン
		 */
        public FPSView(FieldScene fs)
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
            if (fieldScene.fps.isView)
            {
                gt.g.setColor(Graphics.getColorOfRGB(0, 255, 0));
                // framerate changes only when FPSUpdate closes a second, so the shown value
                // changes at most about once per second.
                gt.g.drawString("FPS :" + SystemTool.valueOf(fieldScene.fps.framerate), 5, 16);
            }

            return true;
        }
    }
}
