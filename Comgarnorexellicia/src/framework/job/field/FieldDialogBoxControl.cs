using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
	 * ダイアログの更新.
	 */
    public class FieldDialogBoxControl : Job
    {
        private FieldScene fieldScene;

        public string errorName()
        {
            return "FieldDialogBoxControl";
        }

        /**
		 * コンストラクタ.
		 * @param	fieldScene フィールドシーン
		 */
        public FieldDialogBoxControl(FieldScene fs)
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
            // Runs dialog input and state every frame; drawing happens in FieldDialogBoxView.
            fieldScene.dialog.control();

            return true;
        }
    }
}
