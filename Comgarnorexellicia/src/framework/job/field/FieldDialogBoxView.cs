using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
	 * ダイアログの描画.
	 */
    public class FieldDialogBoxView : Job
    {
        private FieldScene fieldScene;

        public string errorName()
        {
            return "FieldDialogBoxView";
        }

        /**
		 * コンストラクタ.
		 * @param	fieldScene フィールドシーン
		 */
        public FieldDialogBoxView(FieldScene fs)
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
            // Draws dialogs every frame; their state is advanced in FieldDialogBoxControl.
            fieldScene.dialog.draw(gt.g);
            return true;
        }
    }
}
