/*
 * Clamps the main player's current HP and SP into the range 0 to their maximum on every pass,
 * leaving the maximums unchanged.
 */
using com.garnorex.ellicia.framework.scene;

using com.garnorex.ellicia.character;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
	 * ステータスを本来の初期化範囲に収める.
	 */
    public class CleanStatus : Job
    {
        private FieldScene fieldScene;

        public string errorName()
        {
            return "CleanStatus";
        }

        /**
		 * コンストラクタ.
		 * @param	fieldScene フィールドシーン
		 */
        public CleanStatus(FieldScene fs)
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
            MainPlayerCharacter pc = fieldScene.pc;

            // Negative values are raised to 0 first and the upper clamp follows: hp -5 with max
            // 100 becomes 0, and hp 130 becomes 100.
            if (pc.statusNow.hp < 0)
            {
                pc.statusNow.hp = 0;
            }
            if (pc.statusNow.sp < 0)
            {
                pc.statusNow.sp = 0;
            }
            if (pc.statusNow.hp > pc.statusMax.hp)
            {
                pc.statusNow.hp = pc.statusMax.hp;
            }
            if (pc.statusNow.sp > pc.statusMax.sp)
            {
                pc.statusNow.sp = pc.statusMax.sp;
            }

            return true;
        }
    }
}
