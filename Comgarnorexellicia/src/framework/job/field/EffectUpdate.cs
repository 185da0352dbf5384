/*
 * Each pass updates the scene's effect player and passes the elapsed seconds to Effect.InitEffect;
 * the heavier effectPlayer.refresh runs only once per 51 passes.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.effect;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
	 * エフェクトの更新.
	 */
    public class EffectUpdate : Job
    {
        private FieldScene fieldScene;

        private int count;

        public string errorName()
        {
            return "EffectUpdate";
        }

        /**
		 * コンストラクタ.
		 * @param	fieldScene フィールドシーン
		 */
        public EffectUpdate(FieldScene fs)
        {
            fieldScene = fs;

            // 1回目はすぐに実行する.
            count = 0;
        }

        /**
		 * メイン処理.
         * @param	gt ゲームスレッド
         * @return	継続するなら true / 継続しないなら false
        */
        public bool onExecute(GameThread gt)
        {
            // エフェクトの更新.
            fieldScene.effectPlayer.update();

            // エフェクトの更新.
            Effect.InitEffect(gt.elapseTimeBySec);

            // 通常は毎フレ参照削除処理が発生することによる動作遅延も考え 50 フレーム毎に行う.
            count++;
            // count goes 1, 2, ... and refresh fires when it reaches 51, after which it restarts
            // at 0.
            if (count > 50)
            {
                fieldScene.effectPlayer.refresh();
                count = 0;
            }

            return true;
        }
    }
}
