using com.tordetra.ui;

namespace com.garnorex.ellicia.framework.job.sdhandling
{
    /// <summary>
    /// SDカードハンドリングメニュジョブクラスの抽象クラスです。
    /// </summary>
    public abstract class SDHandlingMenuJob
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SDHandlingMenuJob()
        {
            // isCompleted starts false. SDHandlingMenu shows its completion dialog only if the job
            // sets it to true before update returns false.
            isCompleted = false;
        }

        #endregion コンストラクタ
        #region フィールド

        /// <summary>
        /// タスク完了フラグ
        /// </summary>
        public bool isCompleted;

        #endregion フィールド
        #region メソッド

        /// <summary>
        /// 作成をオーバーライドして実装してください。
        /// </summary>
        public abstract bool create();
        /// <summary>
        /// 解放処理をオーバーライドして実装してください。
        /// </summary>
        public abstract void dispose();
        /// <summary>
        /// 操作処理をオーバーライドして実装してください。
        /// </summary>
        public abstract void control();
        /// <summary>
        /// 更新処理をオーバーライドして実装してください。
        /// </summary>
        public abstract bool update();
        /// <summary>
        /// 描画処理をオーバーライドして実装してください。
        /// </summary>
        /// <param name="g">Graphicsオブジェクト</param>
        public abstract void draw(Graphics g);

        #endregion メソッド
    }
}
