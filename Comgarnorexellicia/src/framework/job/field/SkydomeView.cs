namespace com.garnorex.ellicia.framework.job.field
{

    using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
    using Graphics3D = com.tordetra.ui.graphics3d.Graphics3D;

    /// <summary>
    /// 空の描画処理
    /// </summary>
    public class SkydomeView : Job
    {
        /// <summary>
    /// 画面情報
    /// </summary>
        private FieldScene fieldScene;

        public virtual string errorName()
        {
            return "SkydomeView";
        }

        /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="fs"> 画面情報 </param>
        public SkydomeView(FieldScene fs)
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

            Graphics3D g3d = (Graphics3D) gt.g;
            fieldScene.field.renderSkydome(g3d, fieldScene.pc.position, fieldScene.fieldCamera.viewTransform);
            return true;
        }
    }
}
