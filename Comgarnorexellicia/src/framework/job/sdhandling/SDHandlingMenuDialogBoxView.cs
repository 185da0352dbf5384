/*
 * Per-frame job that draws the SD card scene's dialog list with the game thread's Graphics object,
 * using only the scene it receives when constructed.
 */
using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.framework.job.sdhandling
{
    /// <summary>
    /// SDｶｰﾄﾞ操作メニュー ﾀﾞｲｱﾛｸﾞ描画クラスです。
    /// </summary>
    public class SDHandlingMenuDialogBoxView : Job
    {
        #region フィールド

        private SDHandlingScene scene = null;

        #endregion フィールド

        #region 定数
        #endregion 定数

        #region メソッド
        /// <summary>エラー番号を返します。</summary>
        public string errorName()
        {
            return "SDHandlingMenuDialogBoxView";
        }
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="sdhs">SDｶｰﾄﾞ操作シーン</param>
        public SDHandlingMenuDialogBoxView(SDHandlingScene sdhs)
        {
            this.scene = sdhs;
        }

        /// <summary>機能を実行します。</summary>
        /// <param name="gt">ゲームスレッド</param>
        public bool onExecute(GameThread gt)
        {
            // Draws whatever the dialog list holds, without checking whether a dialog is active.
            scene.dialog.draw(gt.g);
            return true;
        }
        #endregion メソッド
    }
}
