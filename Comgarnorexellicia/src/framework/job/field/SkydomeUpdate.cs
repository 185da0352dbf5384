/*
 * Advances every skydome of the current field by one animation step on each frame and moves those
 * flagged isFollowUp to the PC's position. With the field effect option on, every follow-up
 * skydome is moved. With it off, only skydomes whose entry in FieldConfig.SKYD_LEVELS equals
 * NORMAL_LEVEL are moved, while animation still steps for all of them.
 */
namespace com.garnorex.ellicia.framework.job.field
{

    using Configuration = com.garnorex.ellicia.configuration.Configuration;
    using FieldConfig = com.garnorex.ellicia.config.FieldConfig;
    using FieldGeo = com.garnorex.ellicia.field.FieldGeo;
    using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;

    /// <summary>
    /// 空の更新
    /// </summary>
    public class SkydomeUpdate : Job
    {
        /// <summary>
    /// 画面情報
    /// </summary>
        private FieldScene fieldScene;

        public virtual string errorName()
        {
            return "SkydomeUpdate";
        }

        /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="fs"> 画面情報 </param>
        public SkydomeUpdate(FieldScene fs)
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
            // The index i is also used on FieldConfig.SKYD_LEVELS, so that table needs at least as
            // many entries as the field has skydome slots.
            for (int i = 0; i < fieldScene.field.skydomes.Length; i++)
            {
                FieldGeo skydome = fieldScene.field.skydomes[i];
                // Empty slots in the skydome array are allowed and are skipped.
                if (skydome != null)
                {
                    // 1フレーム分の動作（目玉の動きなど）を行います。
                    // (UVアニメーションを動かします）
                    skydome.stepAnimation();
                    if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_FIELDEFFECT - 1].value)
                    {
                        // クエスト、パーティバトルターゲット用エフェクトが空が割れるエフェクトの為

                        if (skydome.isFollowUp)
                        {
                            // 追跡フラグがオンの場合に、指定の座標や、PC位置などを
                            // 設定された項目を、現在位置に設定します。
                            skydome.syncPC(fieldScene.pc.position);
                        }
                    }
                    else
                    {
                        // 空が割れるスキルでの、オプション低い時の処理速度が速くなることが目的
                        if (FieldConfig.NORMAL_LEVEL == FieldConfig.SKYD_LEVELS[i])
                        {
                            if (skydome.isFollowUp)
                            {
                                // 追跡フラグがオンの場合に、指定の座標や、PC位置などを
                                // 設定された項目を、現在位置に設定します。
                                skydome.syncPC(fieldScene.pc.position);
                            }
                        }
                    }
                }
            }
            return true;
        }
    }
}
