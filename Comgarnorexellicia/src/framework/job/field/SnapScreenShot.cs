namespace com.garnorex.ellicia.framework.job.field
{

    using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;

    /// <summary>
    /// スクリーンショットを撮る予約(マクロ用.サーバ通知を行わない等多少の差異あり)
    /// </summary>
    public class SnapScreenShot : Job
    {
        /// <summary>
    /// 予約フラグ。実行したらfalseに戻す
    /// </summary>
        public bool isSnap = false;

        /// <summary>
    /// 画面情報
    /// </summary>
        private FieldScene fs;

        public virtual string errorName()
        {
            return "SnapScreenShot";
        }

        /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="fs"> 画面情報 </param>
        public SnapScreenShot(FieldScene fs)
        {
            this.fs = fs;
        }

        /// <summary>
    /// 実行
    /// </summary>
    /// <param name="gt"> スレッド  </param>
    /// <returns> true: 連続実行  /  false: 終了 </returns>
        public virtual bool onExecute(GameThread gt)
        {
            if (isSnap)
            {
                Tools.setScreenShot(fs);
                isSnap = false;
            }
            return true;
        }
    }
}
