using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
     * フィールドUIの描画.
     */
    public class FieldUIView :  Job
    {
        private FieldScene fieldScene;

        public string errorName()
        {
            return "FieldUIView";
        }

        /**
         * コンストラクタ.
         * @param	fieldScene フィールドシーン
         */
        public FieldUIView(FieldScene fs)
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
            // Draws the field UI every frame.
            fieldScene.fieldUI.draw(gt.g);

            return true;
        }
    }
}
