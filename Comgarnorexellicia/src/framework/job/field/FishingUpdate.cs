using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
	 * 釣り処理の更新.
	 */
    public class FishingUpdate : Job
    {
        private FieldScene fieldScene;

        public string errorName()
        {
            return "FishingUpdate";
        }

        /**
		 * コンストラクタ.
		 * @param	fieldScene フィールドシーン
		 */
        public FishingUpdate(FieldScene fs)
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
            // Advances fishing state every frame, separate from input.
            fieldScene.fieldFishing.update();

            return true;
        }
    }
}
