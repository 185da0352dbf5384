namespace com.garnorex.ellicia.framework.job.field
{

    using Configuration = com.garnorex.ellicia.configuration.Configuration;
    using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
    using Display = com.tordetra.ui.Display;

    /// <summary>
    /// ターゲットモードの表示
    /// </summary>
    public class TargetModeView : Job
    {
        /// <summary>
    /// 画面情報
    /// </summary>
        private FieldScene fieldScene;

        /// <summary>
    /// 非表示フラグ
    /// </summary>
        private bool hideFlag = false;

        public virtual string errorName()
        {
            return "TargetModeView";
        }

        /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="fs"> 画面情報 </param>
        public TargetModeView(FieldScene fs)
        {
            fieldScene = fs;
        }

        /// <summary>
    /// 実行
    /// </summary>
    /// <param name="gt"> スレッド  </param>
    /// <returns> true: 連続実行  /  false: 終了 </returns>
        public virtual bool onExecute(GameThread gt)
        {
            if (fieldScene.fieldMenu.IsFullScreen() || fieldScene.dialog.isFullScreen())
            {
                return true;
            }

            if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_UI_NODRAW - 1].value)
            {
                return true;
            }

            if (hideFlag)
            {
                return true;
            }

            int screenHeight = Display.getHeight();

            fieldScene.target.drawMode(gt.g, screenHeight);
            return true;
        }

        /// <summary>
    /// ターゲットモード非表示
    /// </summary>
        public virtual void startHide()
        {
            hideFlag = true;
        }

        /// <summary>
    /// ターゲットモード再表示
    /// </summary>
        public virtual void endHide()
        {
            hideFlag = false;
        }
    }
}
