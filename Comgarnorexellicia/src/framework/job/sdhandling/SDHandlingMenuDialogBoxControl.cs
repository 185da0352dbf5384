/*
 * Per-frame job that passes control to the SD card scene's dialog list. Unlike the menu's control
 * job, it makes no check of its own and leaves any checks to the dialog list.
 */
using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.framework.job.sdhandling
{
    /// <summary> SDｶｰﾄﾞ操作メニュー ﾀﾞｲｱﾛｸﾞ操作クラスです。</summary>
    public class SDHandlingMenuDialogBoxControl : Job
    {
        #region フィールド

        private SDHandlingScene scene = null;

        #endregion フィールド

        #region 定数
        #endregion 定数

        #region メソッド
        /// <summary>
        /// エラー番号を返します。
        /// </summary>
        public string errorName()
        {
            return "SDHandlingMenuDialogBoxControl";
        }
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="sdhs">SDｶｰﾄﾞ操作シーン</param>
        public SDHandlingMenuDialogBoxControl(SDHandlingScene sdhs)
        {
            this.scene = sdhs;
        }

        /// <summary> 機能を実行します。</summary>
        /// <param name="gt">ゲームスレッド</param>
        public bool onExecute(GameThread gt)
        {
            // Called every frame whether or not a dialog is showing; always returns true.
            scene.dialog.control();
            return true;
        }
        #endregion メソッド
    }
}
