using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
	 * フィールドメニューの描画.
	 */
    public class FieldMenuView : Job
    {
        private FieldScene fieldScene;

        public string errorName()
        {
            return "FieldMenuView";
        }

        /**
		 * コンストラクタ.
		 * @param	fieldScene フィールドシーン
		 */
        public FieldMenuView(FieldScene fs)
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
            // Drawn every frame; the menu itself decides what is visible.
            fieldScene.fieldMenu.draw(gt.g);

            return true;
        }
    }
}
