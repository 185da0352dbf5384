namespace com.garnorex.ellicia.framework.job.field
{

    using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;

    /// <summary>
    /// SE制御
    /// </summary>
    public class SEControl : Job
    {
        /// <summary>
    /// 画面情報
    /// </summary>
        private FieldScene fieldScene;

        public virtual string errorName()
        {
            return "SEControl";
        }

        /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="fs"> 画面情報 </param>
        public SEControl(FieldScene fs)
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
            fieldScene.sePlayer.refresh();
            return true;
        }
    }
}
