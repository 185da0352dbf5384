using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui.dialog.field;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
	 * フィールドUIの行動.
	 */
    public class FieldUIControl : Job
    {
        private FieldScene fieldScene;

        public string errorName()
        {
            return "FieldUIControl";
        }

        /**
		 * コンストラクタ.
		 * @param	fieldScene フィールドシーン
		 */
        public FieldUIControl(FieldScene fs)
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
            // Runs UI input every frame, with no check for dialogs.
            fieldScene.fieldUI.control(fieldScene);

            return true;
        }
    }
}
