namespace com.garnorex.ellicia.framework.job.field
{

    using SDThread = com.garnorex.ellicia.SDThread;
    using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;

    /// <summary>
    /// スレッドマネージャ
    /// </summary>
    public class SDThreadManager : Job
    {
        /// <summary>
    /// 画面情報
    /// </summary>
        private FieldScene fieldScene;

        public virtual string errorName()
        {
            return "SDThreadManager";
        }

        /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="fs"> 画面情報 </param>
        public SDThreadManager(FieldScene fs)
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
            if (fieldScene.sdThread == null)
            {
                if (SDThread.sdResConnector.isUpdate)
                {
                    fieldScene.sdThread = new SDThread();
                    fieldScene.sdThread.start();
                }
            }
            else if (fieldScene.sdThread.isTerminated)
            {
                fieldScene.sdThread = null;
            }
            return true;
        }
    }
}
