using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
	 * 釣り処理の描画.
	 */
    public class FishingView : Job
    {
        private FieldScene fieldScene;

        public string errorName()
        {
            return "FishingView";
        }

        /**
		 * コンストラクタ.
		 * @param	fieldScene フィールドシーン
		 */
        public FishingView(FieldScene fs)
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
            // Draws the fishing display every frame.
            fieldScene.fieldFishing.draw(gt.g);

            return true;
        }
    }
}
