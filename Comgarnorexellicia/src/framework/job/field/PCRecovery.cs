/*
 * Periodic regeneration job for the main player character. A shared timer applies natural HP and
 * SP recovery every RECOVERY_TIME seconds. Each regeneration-type buff keeps its own millisecond
 * timer and applies the buff's bonus status when that timer passes the buff's master delay. Both
 * paths skip the gain while the player's condition is 3 and clamp HP and SP only at their maximum.
 */
using System;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
namespace com.garnorex.ellicia.framework.job.field
{
    using Job = com.garnorex.ellicia.framework.job.Job;
	
	public class PCRecovery : Job
	{
		private FieldScene fieldScene;

		private float time;

		public System.String errorName()
		{
			return "PCRecovery";
		}
		
		public PCRecovery(FieldScene fs)
		{
			fieldScene = fs;
			time = 0;
		}
		
		public  bool onExecute(GameThread gt)
		{
            com.garnorex.ellicia.character.MainPlayerCharacter pc = fieldScene.pc;
            time += (Ellicia.gameThread.elapseTimeBySec);
            // The timer is reset to 0 rather than reduced, so time past the threshold is dropped.
            // It fires on the first frame where the total exceeds 10 seconds, not at exactly 10.
            if (time > RECOVERY_TIME)
            {
                time = 0;
                if (3 != pc.condition)
                {
                    // Condition 4 recovers the full hpr and spr; any other condition except 3
                    // recovers only a fifth of spr and no HP.
                    if (4 == pc.condition)
                    {
                        pc.statusNow.hp += pc.actionStatus.battleStatus.hpr;
                        if (pc.statusNow.hp > pc.statusMax.hp)
                        {
                            pc.statusNow.hp = pc.statusMax.hp;
                        }
                        pc.statusNow.sp += pc.actionStatus.battleStatus.spr;
                        if (pc.statusNow.sp > pc.statusMax.sp)
                        {
                            pc.statusNow.sp = pc.statusMax.sp;
                        }

                    }
                    else
                    {
                        pc.statusNow.sp += pc.actionStatus.battleStatus.spr / 5;
                        if (pc.statusNow.sp > pc.statusMax.sp)
                        {
                            pc.statusNow.sp = pc.statusMax.sp;
                        }

                    }
                }
            }
            if (pc.buffs != null)
            {
                for (int i = 0; i < pc.buffs.Length; i++)
                {
                    if (isRegenerationBuff(pc.buffs[i].getMstBuff().type))
                    {
                        // Buff time is kept in milliseconds; a frame of 0.0167 seconds adds 16,
                        // because the cast truncates 16.7.
                        pc.buffs[i].time += (int)(Ellicia.gameThread.elapseTimeBySec * 1000);
                        // Buff ids are one-based indexes into MASTER_BUFFS. The timer keeps
                        // running in condition 3, but the gain is applied only outside it.
                        if (pc.buffs[i].time > MasterData.MASTER_BUFFS[pc.buffs[i].id - 1].delay)
                        {
                            pc.buffs[i].time = 0;
                            if (3 != fieldScene.pc.condition)
                            {
                                MasterBonusStatus mbs = pc.buffs[i].getMstBuff().getMstBonusStatus();
                                // Each amount is scaled by the buff's scale and truncated to int
                                // before it is added.
                                pc.statusNow.hp += (int)(mbs.addStatus.hp * pc.buffs[i].scale);
                                if (pc.statusNow.hp > pc.statusMax.hp)
                                {
                                    pc.statusNow.hp = pc.statusMax.hp;
                                }
                                pc.statusNow.sp += (int)(mbs.addStatus.sp * pc.buffs[i].scale);
                                if (pc.statusNow.sp > pc.statusMax.sp)
                                {
                                    pc.statusNow.sp = pc.statusMax.sp;
                                }

                            }
                        }
                    }
                }
            }
            return true;
		}

        /// <summary>
        /// Returns true for the regeneration, poison, burn and mind attack types, the four buff
        /// types ticked above.
        /// </summary>
        private bool isRegenerationBuff(sbyte type)
        {
            if (MasterBuff.TYPE_REGENERATION == type)
            {
                return true;
            }
            if (MasterBuff.TYPE_POISON == type)
            {
                return true;
            }
            if (MasterBuff.TYPE_BURN == type)
            {
                return true;
            }
            if (MasterBuff.TYPE_MIND_ATTACK == type)
            {
                return true;
            }
            return false;
        }

        private static float RECOVERY_TIME = 10f;
	}
}
