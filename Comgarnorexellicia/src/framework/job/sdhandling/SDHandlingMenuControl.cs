/*
 * Per-frame job that hands SD card screen input to the menu, but does nothing while a dialog is
 * active, so that key presses go only to the dialog.
 */
using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.framework.job.sdhandling
{
    /// <summary> SDｶｰﾄﾞ操作メニュー操作クラスです。</summary>
    public class SDHandlingMenuControl : Job
    {
        #region フィールド
        private SDHandlingScene scene = null;
        #endregion フィールド

        #region メソッド
        /// <summary>
        /// エラー番号を返します。
        /// </summary>
        public string errorName()
        {
            return "SDHandlingMenuControl";
        }
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="sdhs">SDｶｰﾄﾞ操作シーン</param>
        public SDHandlingMenuControl(SDHandlingScene sdhs)
        {
            this.scene = sdhs;
        }

        /// <summary> 機能を実行します。</summary>
        /// <param name="gt">ゲームスレッド</param>
        public bool onExecute(GameThread gt)
        {
            // Skipping the menu here means one key press cannot act on both an open dialog and the
            // menu underneath.
            if (scene.dialog.isActive())
            {
                // ダイアログがある時は、ダイアログだけ
                return true;
            }

            // The menu itself passes input to its running job when it has one.
            scene.menu.control(scene);
            return true;
        }
        #endregion メソッド
    }
}
