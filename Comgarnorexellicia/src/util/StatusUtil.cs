/*
 * Formulas that turn a character's base stats and level into derived values such as attack speed,
 * hit, HP and SP, plus status-point accounting and scaling by bonus multipliers. Most results are
 * cast to int, dropping fractions. calcAtk and calcStatusPoint read MasterData tables, and
 * calcStatusPoint calls ErrorCode.setErrorPoint before each step.
 */
namespace com.garnorex.ellicia.util {
    using System;
    using com.garnorex.ellicia.character;
    using com.garnorex.ellicia.character.status;
    using com.garnorex.ellicia.master;
    using com.tordetra.ui.util3d;

    public abstract class StatusUtil {
        protected StatusUtil() {
        }

        /// <summary>
        /// ＡＳＰＤ（攻撃スピード）の計算
        /// </summary>
        public static int calcASPD(BaseStatus bs, int level) {
            int ret = 50; // 補正値
            // agi 10, dex 10 and level 10 give 20 + 5 + 8 = 33, for a total of 83; calcSSPD swaps
            // the agi and dex weights.
            ret += (int)(bs.agi * 2 + bs.dex * 0.5f + level * 0.8f);
            return ret;
        }

        /// <summary>
        /// ＳＳＰＤ（詠唱スピード）の計算
        /// </summary>
        public static int calcSSPD(BaseStatus bs, int level) {
            int ret = 50; // 補正値
            ret += (int)(bs.agi * 0.5f + bs.dex * 2 + level * 0.8f);
            return ret;
        }

        /// <summary>
        /// 命中率の計算
        /// </summary>
        public static int calcHit(BaseStatus bs, int level) {
            int ret = (int)(level * 0.5f + bs.dex * 1.5f);
            return ret;
        }

        /// <summary>
        /// 回避率の計算
        /// </summary>
        public static int calcAvoid(BaseStatus bs, int level) {
            int ret = (int)((level * 0.5f) + (bs.agi * 1.5f));
            return ret;
        }

        /// <summary>
        /// クリティカル率の計算
        /// </summary>
        public static int calcCritical(BaseStatus bs, int level) {
            // The fraction is dropped after scaling: level 10 and luk 5 give 4.5, returned as 4.
            int ret = (int)((level + bs.luk) * 0.3f);
            return ret;
        }

        /// <summary>
        /// 状態異常への耐性の計算
        /// </summary>
        public static int calcResistState(BaseStatus bs, int level) {
            int ret = (int)(bs.vit + bs.luk * 0.5f);
            return ret;
        }

        /// <summary>
        /// 物理攻撃力の計算
        /// </summary>
        public static int calcAtk(BaseStatus bs, int level, int weaponId) {
            int ret = 0;
            // weaponId is 1-based, so weapon 1 is entry 0. Non-long-range weapons add the square
            // of str/10 in integer division, so str 25 gives 25 + 2*2 = 29.
            if (MasterData.MASTER_WEAPONS[weaponId - 1].isLongRange == true) {
                // 遠距離物理攻撃
                ret += bs.dex;
            } else {
                // 近距離物理攻撃
                ret += bs.str + (bs.str / 10) * (bs.str / 10);
            }
            ret += level / 10;
            return ret;
        }

        /// <summary>
        /// 魔法攻撃力の計算
        /// </summary>
        public static int calcMAtk(BaseStatus bs) {
            // Same shape in steps of 7: inte 20 gives 20 + 2*2 = 24.
            int ret = bs.inte + (bs.inte / 7) * (bs.inte / 7);
            return ret;
        }

        /// <summary>
        /// 最大ＨＰの計算
        /// </summary>
        public static int calcMaxHP(BaseStatus bs, int level) {
            // vit 5 at level 10 gives 50 + 200 + 30 = 280; a result below 1, which needs negative
            // inputs, is raised to 1.
            int ret = ((bs.vit * level) + (level * 20)) + 30;
            if (ret >= 1)
                return ret;
            else
                return 1;
        }

        /// <summary>
        /// 最大ＳＰの計算
        /// </summary>

        //最大ＳＰ ＝（知×ＬｖｌＸ ０．５） ＋ 知＋ ６０
        public static int calcMaxSP(BaseStatus bs, int level) {
            int ret = (int)(bs.inte * level * 0.5f) + bs.inte + 60;
            if (ret >= 1)
                return ret;
            else
                return 1;
        }

        /// <summary>
        /// ステータスポイントの計算
        /// </summary>
        public static int calcStatusPoint(BaseStatus bs, int level, int transmigration) {
            /** エラーポイントセッタ コード行番号 */
            ErrorCode.setErrorPoint(100);
            // 合計値
            int cnt = MasterData.MASTER_BASE_TRANSMIGRATIONS[transmigration].statusPoint;

            ErrorCode.setErrorPoint(200);
            // レベルに応じて 
            for (int lv = 0; lv < level; lv++) {
                /** エラーポイントセッタ コード行番号 */
                ErrorCode.setErrorPoint(300 + lv);
                // Points for every level below the given one are added, so MASTER_BASELEVELS needs
                // at least level entries.
                cnt += MasterData.MASTER_BASELEVELS[lv].statusPoint;
            }

            ErrorCode.setErrorPoint(400);
            // Each stat starts at 1, so only points spent above 1 are subtracted; all six stats at
            // 1 keep the full total.
            cnt -= (bs.str - 1);
            cnt -= (bs.agi - 1);
            cnt -= (bs.vit - 1);
            cnt -= (bs.inte - 1);
            cnt -= (bs.dex - 1);
            cnt -= (bs.luk - 1);

            /** エラーポイントセッタ コード行番号 */
            ErrorCode.setErrorPoint(500);
            return cnt;
        }

        public static int calcRecoveryHp(BaseStatus bs, Status s) {
            // hp 100 and vit 16 give 12 + 2*2 = 16.
            return s.hp / 8 + (bs.vit / 8) * (bs.vit / 8);
        }

        public static int calcRecoverySp(BaseStatus bs, Status s) {
            return s.sp / 8 + bs.inte / 15;
        }

        /// <summary>
        /// 指定された値を指定された倍率値に従って返します
        /// </summary>

        // CharacterState
        // Math.ceil()だと instanceMapの経験値が1や2になる。
        public static int multi(long num, int multi) {
            // The product is formed in long before dividing and the quotient is truncated; a multi
            // equal to MULTI_BASE returns num unchanged.
            return (int)(num * multi / MasterBonusStatus.MULTI_BASE);
        }

        /// <summary>
        /// 指定された値を指定された倍率値に従って返します（端数は切り上げ）
        /// ※ CharacterState
        /// ※ Math.ceil()だと instanceMapの経験値が1や2になる。
        /// </summary>
        public static long multiExperience(long num, int multi) {
            long tmp = num * multi;
            // Any remainder rounds the quotient up, so a product of 3 * MULTI_BASE + 1 gives 4,
            // while an exact multiple is divided as is.
            if (tmp % MasterBonusStatus.MULTI_BASE != 0)
                tmp = tmp / MasterBonusStatus.MULTI_BASE + 1;
            else
                tmp /= MasterBonusStatus.MULTI_BASE;

            return tmp;
        }
    }
}
