/*
 * Buff reads one active buff from a stream as id, scale and remaining seconds, and next holds
 * another Buff. Its time label scales seconds by 1000 for StringUtil.timeLimit, so 90 becomes
 * 90000, and it shows a placeholder at zero or below. Buff and SpecialBuff both look up master
 * data by a 1-based id, so id 1 reads index 0. SpecialBuff takes its id and odds from its master
 * entry.
 */
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.util;
using java.io;

namespace com.garnorex.ellicia.buff
{
    public class Buff
    {
        public int id;                // buff id
        public float scale;             // X率
        public int remainingTime;     // 残り時間（秒）
        public bool isDelete;

        public int time;              // message display timing
        public Buff next;

        public Buff()
        {
            time = 0;
            next = null;
        }

        public void read(DataInputStream dis)
        {
            id = dis.readInt();
            scale = dis.readFloat();
            remainingTime = dis.readInt();
        }

        public string getRemainingTimeString()
        {
            if (0 >= remainingTime)
            {
                return "--  ";
            }
            return StringUtil.timeLimit(remainingTime * 1000);
        }

        /// <returns>Masterデータ：バフ</returns>
        public MasterBuff getMstBuff()
        {
            return MasterData.MASTER_BUFFS[id - 1];
        }
    }
    public class SpecialBuff
    {
        public int id;              // buff id
        public int odds;            // 発動確率
        public SpecialBuff(MasterSpecialBuff mst)
        {
            id = mst.id;
            odds = mst.odds;
        }

        /// <returns>Masterデータ：バフ</returns>
        public MasterSpecialBuff getMst()
        {
            return MasterData.MASTER_SPECIAL_BUFFS[id - 1];
        }
    }
}
