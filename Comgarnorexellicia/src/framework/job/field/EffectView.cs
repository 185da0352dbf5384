/*
 * Renders the scene's effects through the 3D graphics on each pass, skipping them while the field
 * menu or a dialog covers the full screen.
 */
using com.garnorex.ellicia.framework.scene;

using com.tordetra.ui.graphics3d;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
	 * エフェクトの描画.
	 */
    public class EffectView : Job
    {
        private FieldScene fieldScene;

        public string errorName()
        {
            return "EffectView";
        }

        /**
		 * コンストラクタ.
		 * @param	fieldScene フィールドシーン
		 */
        public EffectView(FieldScene fs)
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
            // Returning true here skips only this pass's drawing; the job stays scheduled.
            if (fieldScene.fieldMenu.IsFullScreen() || fieldScene.dialog.isFullScreen())
            {
                return true;
            }

            // エフェクトの描画.
            fieldScene.effectPlayer.render((Graphics3D)gt.g);

            return true;
        }
    }
}
