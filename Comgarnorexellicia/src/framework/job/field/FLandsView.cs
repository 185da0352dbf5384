/*
 * Draws the field-only lands (Field.TYPE_FLAND) through the 3D graphics, passing the player
 * position and camera view transform to renderLands, and skips drawing while the field menu or a
 * dialog covers the full screen.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.@field;

using com.tordetra.ui.graphics3d;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
	 * フィールドのみに存在する地表の描画.
	 */
    public class FLandsView : Job
    {
        private FieldScene fieldScene;

        public string errorName()
        {
            return "FlandsView";
        }

        /**
		 * コンストラクタ.
		 * @param	fieldScene フィールドシーン
		 */
        public FLandsView(FieldScene fs)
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
            if (fieldScene.fieldMenu.IsFullScreen() || fieldScene.dialog.isFullScreen())
            {
                return true;
            }

            fieldScene.field.renderLands((Graphics3D)gt.g, Field.TYPE_FLAND, fieldScene.pc.position, fieldScene.fieldCamera.viewTransform);

            return true;
        }
    }
}
