/*
 * Each pass updates the field menu and then calls FieldMenuGuildInfo.CheckCountDown with the
 * scene; both calls are made on every pass with no check of menu or dialog state, and the job
 * always returns true.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui.menu.field;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
	 * フィールドメニュー表示の更新.
	 */
    public class FieldMenuUpdate : Job
    {
        private FieldScene fieldScene;

        public string errorName()
        {
            return "FieldMenuUpdate";
        }

        /**
		 * コンストラクタ.
		 * @param	fieldScene フィールドシーン
		 */
        public FieldMenuUpdate(FieldScene fs)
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
            fieldScene.fieldMenu.update(fieldScene);

            FieldMenuGuildInfo.CheckCountDown( fieldScene );

            return true;
        }
    }
}
