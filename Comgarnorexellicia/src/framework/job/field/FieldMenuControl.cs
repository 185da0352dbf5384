/*
 * Lets the field menu handle input on each pass through fieldMenu.control, except while a dialog
 * or the macro box is active, when the menu is left untouched for that pass; the job always
 * returns true and keeps running.
 */
using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
	 * フィールドメニューの行動.
	 */
    public class FieldMenuControl : Job
    {
        private FieldScene fieldScene;

        public string errorName()
        {
            return "FieldMenuControl";
        }

        /**
		 * コンストラクタ.
		 * @param	fieldScene フィールドシーン
		 */
        public FieldMenuControl(FieldScene fs)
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
            if (fieldScene.dialog.isActive() || fieldScene.fieldMacroBox.isActive)
            {
                return true;
            }

            fieldScene.fieldMenu.control(fieldScene);

            return true;
        }
    }
}
