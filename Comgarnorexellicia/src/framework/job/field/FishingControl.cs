using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
	 * 釣り処理の行動.
	 */
    public class FishingControl : Job
    {
        private FieldScene fieldScene;

        public string errorName()
        {
            return "FishingControl";
        }

        /**
		 * コンストラクタ.
		 * @param	fieldScene フィールドシーン
		 */
        public FishingControl(FieldScene fs)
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
            // Runs fishing input every frame; fishing starts through FieldEventPlace.startFishing.
            fieldScene.fieldFishing.control();

            return true;
        }
    }
}
