/*
 * Per-frame title screen job that passes control to the title scene's dialog list without any
 * check of its own; TitleControl skips the menu while that list is active.
 */
using com.garnorex.ellicia.framework.scene;
using com.tordetra.ui;

namespace com.garnorex.ellicia.framework.job.title
{
    /// <summary>タイトル画面のダイアログ操作クラスです。</summary>
    public class DialogBoxControl : Job
    {
        #region フィールド

        private TitleScene titleScene = null;

        #endregion フィールド

        #region 定数
        #endregion 定数

        #region メソッド
        /// <summary>エラー番号を返します。</summary>
        public string errorName()
        {
            return "DialogBoxControl";
        }
        /// <summary>コンストラクタです。</summary>
        /// <param name="ts">タイトルシーン</param>
        public DialogBoxControl(TitleScene ts)
        {
            titleScene = ts;
        }

        /// <summary>機能を実行します。</summary>
        /// <param name="gt">ゲームスレッド</param>
        public bool onExecute(GameThread gt)
        {
            // Always returns true, whatever the dialog list does.
            titleScene.dialog.control();
            return true;
        }
        #endregion メソッド
    }
}
