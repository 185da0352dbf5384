/*
 * Counts passes per second into the scene's FPS record: each pass adds one to count, and once at
 * least 1000 ms have passed since baseTime the count is copied to framerate and restarted.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.debug;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
	 * FPSの更新.
	 */
    public class FPSUpdate : Job
    {
        private FieldScene fieldScene;

        public string errorName()
        {
            return "FPSUpdate";
        }

        /**
		 * コンストラクタ.
		 * @param	fieldScene フィールドシーン
		 */
        public FPSUpdate(FieldScene fs)
        {
            fieldScene = fs;
        }

        /**
		 * メイン処理.
		 * @param	gt ゲームスレッド
		 * @return	継続するなら true / 継続しないなら false
		 */
        public bool onExecute(GameThread gt)
        {
            FPS fps = fieldScene.fps;
            long nowTime = SystemTool.currentTimeMillis();

            long diffTime = nowTime - fps.baseTime;
            // The check runs before the increment, so the pass that closes a second starts the new
            // count at 1; 60 passes since the last reset give framerate 60.
            if (diffTime >= 1000)
            {
                fps.framerate = fps.count;
                fps.baseTime = nowTime;
                fps.count = 0;
            }

            // count stops at ushort.MaxValue, 65535, instead of growing further.
            if (fps.count < ushort.MaxValue)
            {
                fps.count++;
            }
            fps.oldTime = nowTime;

            return true;
        }
    }
}
