using com.garnorex.ellicia.data.field;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
     * フィールドの遅延の更新.
     */
    public class DelayUpdate: Job
    {
        public string errorName()
        {
            return "DelayUpdate";
        }

        /**
         * メイン処理.
         * @param	gt ゲームスレッド
         * @return	継続するなら true / 継続しないなら false
         */
        public bool onExecute(GameThread gt)
        {
            // Advances casting and delay timers by the real elapsed seconds of the frame, so they
            // do not depend on the frame rate.
            FieldData.DELAY.update(Ellicia.gameThread.elapseTimeBySec);
            return true;
        }
    }
}
