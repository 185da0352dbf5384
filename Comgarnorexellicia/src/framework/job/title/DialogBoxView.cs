/*
 * Per-frame title screen job that draws the title scene's dialog list with the game thread's
 * Graphics object, using only the scene it received when constructed.
 */
using com.garnorex.ellicia.framework.scene;
using com.tordetra.ui;

namespace com.garnorex.ellicia.framework.job.title
{
    /// <summary>タイトル画面のダイアログ表示クラスです。</summary>
    public class DialogBoxView : Job
    {
        #region フィールド
        private TitleScene titleScene = null;
        #endregion フィールド

        #region 定数
        #endregion 定数

        #region メソッド
        /// <summary>
        /// エラー番号を返します。
        /// </summary>
        public string errorName()
        {
            return "DialogBoxView";
        }
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="ts">タイトルシーンオブジェクト</param>
        public DialogBoxView(TitleScene ts)
        {
            titleScene = ts;
        }

        /// <summary>
        /// 機能を実行します。
        /// </summary>
        /// <param name="gt">ゲームスレッド</param>
        public bool onExecute(GameThread gt)
        {
            // Draws without checking whether any dialog is active.
            titleScene.dialog.draw(gt.g);
            return true;
        }
        #endregion メソッド
    }
}
