/*
 * Runs over the field scene's summoned monsters on each execution. For each one it requests the
 * model and motion, marks it dead at zero HP or expired when its time runs out, takes the player's
 * minion attack target, moves or idles it, reports its position, advances or picks its action and
 * updates its emotion icon. A second pass then dismisses monsters that have been dead long enough
 * or have expired. Targets are looked up with allCharacterList.findId using kind 2.
 */
using System.Collections.Generic;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.util;
using com.garnorex.ellicia.character.action.field;
using com.tordetra.ui.util3d;

namespace com.garnorex.ellicia.framework.job.field
{
	/// <summary>
	/// 召喚モンスター更新ジョブ。
	/// </summary>
	public class SummonedMonsterUpdate : Job
	{
		public string errorName()
		{
			return "SummonedMonsterUpdate";
		}
		
		private com.garnorex.ellicia.framework.scene.FieldScene fieldScene;
		
		private int frameCount;
		
		public SummonedMonsterUpdate(com.garnorex.ellicia.framework.scene.FieldScene fs)
		{
		    fieldScene = fs;
		    frameCount = 0;
		}

		public bool onExecute(GameThread gt)
		{
			List<SummonedMonster> minions = fieldScene.listSummonedMonster;
			foreach(SummonedMonster mons in minions)
			{
				// Model and motion are requested at PC priority on every call, before any
				// condition check, so this also happens in condition 3.
				mons.model.create(com.garnorex.ellicia.media.reference.RefBase.PRIORITY_PC);
			    mons.motion.create(com.garnorex.ellicia.media.reference.RefBase.PRIORITY_PC);
			    
			    // Condition 3 skips the death and lifetime checks and the targeting and motion
			    // block, but not the position report, action handling or emotion update.
			    if (3 != mons.condition)
			    {
					// deadFlag guards this branch so it runs once: the logs are cleared and
					// dropped, a DeadAction replaces any current action, a system chat line is
					// added if that filter passes, and deadTime starts the 4000 ms removal delay.
					if (false == mons.deadFlag && 0 >= mons.statusNow.hp)
					{
					    com.garnorex.ellicia.character.log.ActionLog.clear(mons.actionLog);
					    com.garnorex.ellicia.character.log.Footstep.clear(mons.footstep);
						
					    mons.footstep = null;
					    mons.actionLog = null;
						mons.action = new com.garnorex.ellicia.character.action.DeadAction(mons);
						mons.action.create();
					    
					    if(com.garnorex.ellicia.chat.Chat.isFilter(com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM))
						{
							com.garnorex.ellicia.data.field.FieldData.CHAT.addLog(fieldScene, com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, mons.name + "は消えてしまった。", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM));
						}
					    
					    mons.deadFlag = true;
					    mons.deadTime = SystemTool.currentTimeMillis();
					}

					// lifeTimeEndedFlag lets the expiry message fire once; the deletion pass then
					// removes the monster with no delay unless deadFlag is also set.
					if (false == mons.lifeTimeEndedFlag && 0 >= mons.getRemainedTime())
					{
						if(com.garnorex.ellicia.chat.Chat.isFilter(com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM))
						{
							com.garnorex.ellicia.data.field.FieldData.CHAT.addLog(fieldScene, com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, mons.name + "のﾚﾝﾀﾙ時間が終了しました。", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM));
						}
					    mons.lifeTimeEndedFlag = true;
					}
			    }

			    if (3 != mons.condition)
			    {
			    	// Only a monster with no action takes the player's minionAttackTargetId, and
			    	// only if that character exists, is not in condition 3, and has type 2 and
			    	// subType 3.
			    	if (mons.action == null)
			        {
				        string targetId = fieldScene.pc.minionAttackTargetId;
				
				        if (targetId != null)
				        {
				            CharacterBase target = fieldScene.allCharacterList.findId(2, targetId);
				            if (target != null && 3 != target.condition && 2 == target.type && 3 == target.subType)
				            {
				                // Re-choosing the current target sets isRepulse again, and a new
				                // target replaces targetId and sets isRepulse, so either way a
				                // valid player target puts the monster into battle.
				                if (false == mons.isRepulse && null != mons.targetId && mons.targetId.Equals(targetId))
				                {
				                    mons.isRepulse = true;
				                }
				                if (null == mons.targetId || false == mons.targetId.Equals(targetId))
				                {
				                    mons.targetId = targetId;
				                    mons.isRepulse = true;
				                }
				            }
				        }
			        }

			        // With isRepulse set, the monster enters condition 2 and moves toward its
			        // target if that target is found; otherwise notActiveMove runs with the
			        // field's height map.
			        if (true == mons.isRepulse)
			        {
						mons.condition = 2;
					    if (mons.targetId != null)
					    {
						    CharacterBase target = fieldScene.allCharacterList.findId(2, mons.targetId);
						    if (target != null)
						    {
						        moveBattle(mons,target);
						    }
					    }
					}
					else
					{
						mons.notActiveMove(fieldScene, fieldScene.field.hmap);
					}
				    
				    // Condition 2 selects battleRun or battleWait from the master's motion table
				    // according to isMove; any other condition selects walk or wait.
				    if (2 == mons.condition)
				    {
				        if (true == mons.isMove)
				        {
				            mons.motion.setActiveActionIndex(mons.master.motionTable.battleRun);
				        }
				        else
				        {
				            mons.motion.setActiveActionIndex(mons.master.motionTable.battleWait);
				        }
				    }
				    else
				    {
				        if (true == mons.isMove)
				        {
				            mons.motion.setActiveActionIndex(mons.master.motionTable.walk);
				        }
				        else
				        {
				            mons.motion.setActiveActionIndex(mons.master.motionTable.wait);
				        }
				    }
			    }
				// A fresh Footstep, never marked as a warp, carries the current position and
				// degree to periodicConnect with summonIndex and condition on every call.
				com.garnorex.ellicia.character.log.Footstep formerStep = new com.garnorex.ellicia.character.log.Footstep();
			    formerStep.x = mons.position.getX();
			    formerStep.y = mons.position.getY();
			    formerStep.z = mons.position.getZ();
			    formerStep.degree = mons.degree;
			    formerStep.isWarp = false;
		        this.fieldScene.periodicConnect.playerSummonPositionSet.set(formerStep, mons.summonIndex, mons.condition);
			    // アクション更新
			    if (null != mons.action)
			    {
			        // An action whose update returns true is finished and dropped, so the block
			        // below can pick a new one in the same call.
			        if(true == mons.action.update())
			        {
				        mons.action = null;
			        }
			    }
				
				if (null == mons.action)
			    {
			        if (null == mons.action && null != mons.targetId)
			        {
			            CharacterBase target = fieldScene.allCharacterList.findId(2, mons.targetId);

				        // A target that is gone or in condition 3 ends the battle: isRepulse is
				        // cleared, condition becomes 1, the destination is cleared and
				        // afterBattleCreateNewDistinationFlag is set.
				        if (null == target || 3 == target.condition)
			            {
			                if (true == mons.isRepulse)
			                {
					            mons.isRepulse = false;
					            mons.condition = 1;
			                    mons.clearDestinationPos();
					            mons.afterBattleCreateNewDistinationFlag = true;
			                }
			            }
			            else
			            {
			                // diff points from the monster to the target; VectorUtil.vector3D is a
			                // static vector, so its contents are overwritten here rather than a
			                // new vector being made.
			                Vector3D diff = VectorUtil.vector3D;
			                VectorUtil.sub(diff, target.position, mons.position);
			                if (null != target)
			                {
			                	//スキル使用抽選
			                    bool useSkillFlag = false;//! スキル使用フラグ
			                    int useSkillId = 0;       //! 使用するアクティブスキルのID

			                	//前回使用スキル判定チェック
			                    long judgeTime = SystemTool.currentTimeMillis() - mons.skillUseLastCheckTime;
			                    // Skills are considered at most once every 2000 ms per monster,
			                    // measured from skillUseLastCheckTime; between checks only a plain
			                    // attack can be chosen.
			                    if(judgeTime >= 2000)
			                    {
			                        //前回使用スキル判定チェック時間
			                        mons.skillUseLastCheckTime = SystemTool.currentTimeMillis();

			                        //確率でスキルを使うメソッド

			                        //モンスターマスターデータ取得
				                    com.garnorex.ellicia.network.model.MasterMonster master = mons.master;
				
				                    //召喚モンスターのアクティブスキルが設定されているかどうか
					                if (master.minionAdditionalData != null && master.minionAdditionalData.skillNum >= 1)
					                {
						                //使用出来るアクティブスキルの数だけループ
						                for (int j = 0; j < master.minionAdditionalData.skillNum; j++)
						                {
                                            //召喚モンスターのHP残量パーセント
							                int hpPercentage = 0;
							                // Integer division truncates, and the value stays 0
							                // when statusMax.hp is below 1; for example, 45 of 120
							                // HP gives 4500 / 120 = 37.
							                if (mons.statusMax.hp >= 1)
							                {
								                hpPercentage = (mons.statusNow.hp * 100 / mons.statusMax.hp);
							                }
                                            Tools.trace("hpPercentage=" + hpPercentage);

                                            //使用可能レベルに達しているかどうか
							                if (hpPercentage <= master.minionAdditionalData.skillHPRate[j])
							                {
								                //乱数取得
								                int ran = GameThread.random.nextInt(100000);
								                // A skill entry is rolled only when its skillHPRate
								                // is at or above the HP percentage; entries are
								                // tried in order, and the first whose
								                // nextInt(100000) roll falls below
								                // skillProbability[j] is used, ending the loop.
								                if (ran < master.minionAdditionalData.skillProbability[j])
								                {
									                //スキル使用フラグをTRUEにする
									                useSkillFlag = true;

									                //使用するスキルIDを上書き
									                useSkillId = master.minionAdditionalData.skillId[j];
									                break;
								                }
							                }
						                }
					                }
			                    }
			                    
			                    //スキルを使うかどうかの判定
			                    if (!useSkillFlag)
			                    {
			                    	//攻撃範囲チェック
				                    if (mons.master.attackRange >= VectorUtil.get3DLength(diff))
				                    {
				                    	//AT生成
				                        //モンスター攻撃
				                        mons.action = new MonsterAttackAction(fieldScene, (mons));
				                    }
			                    }
			                    else
			                    {
			                    	//アクティブマスタ取得
			                        com.garnorex.ellicia.master.skill.MasterActiveSkill skill = (com.garnorex.ellicia.master.skill.MasterActiveSkill)com.garnorex.ellicia.master.MasterData.MASTER_SKILLS[useSkillId - 1];

			                        //スキルタイプで対処
			                        if (com.garnorex.ellicia.master.skill.MasterSkill.TYPE_ATTACK == skill.type)
			                        {
				                        //攻撃系スキル召喚モンスター共通
				                        mons.action = new MyMinionSkillAttackAction(fieldScene, skill, (mons),target);
			                        }
			                        else if (com.garnorex.ellicia.master.skill.MasterSkill.TYPE_BUFF == skill.type)
			                        {
				                        //バフ系スキル
				                        mons.action = new MyMinionSkillBuffAction(fieldScene, skill, (mons), target);
			                        }
			                        else if (com.garnorex.ellicia.master.skill.MasterSkill.TYPE_RECOVERY == skill.type)
			                        {
				                        //回復系スキル
				                        mons.action = new MyMinionSkillHealAction(fieldScene, skill, (mons), fieldScene.pc);
			                        }
			                        else
			                        {
				                        //召喚モンスターから使用出来ないスキルが流れて来たのでエラー（ログDLしてもらう）
				                        Tools.trace("the summoned monster try to use the skill that is not attack and buff");
			                        }
                                }
			                }
			            }
			        }
	                // Without a skill, a MonsterAttackAction is made when diff's length is within
	                // master.attackRange. With a skill, MASTER_SKILLS is read at useSkillId - 1
	                // and the skill type gives an attack, buff or heal action, the heal aimed at
	                // the player. An action whose create fails is discarded.
	                if (null != mons.action)
	                {
	                    if (true == mons.action.create())
	                    {
	                    	//控え目配置
	                        if(fieldScene.pc == mons.actionTarget)
	                        {
	                            // When the new action targets the player and nothing is targeted
	                            // yet, this monster becomes the target with monster fog and manual
	                            // targeting; if it is already the target, targeting just switches
	                            // to manual.
	                            if(fieldScene.target.character == null)
	                            {
	                                fieldScene.target.character = mons;
	                                fieldScene.target.setFogColor(Target.MONSTER_FOG_COLOR);
	                                fieldScene.target.isAuto = false;
	                            }
	                            //既にターゲット対象なのでマニュアルターゲットにする
	                            else if(mons == fieldScene.target.character)
	                            {
	                                fieldScene.target.isAuto = false;
	                            }
	                        }
	                    }
	                    else
	                    {
	                        mons.action = null;
	                    }
	                }
			    }

			    // IconEffect対応
			    if (null != mons.scriptData && null != mons.scriptData.emotion)
			    {
			        // An emotion icon whose update returns true is finished and cleared.
			        if (true == mons.scriptData.emotion.update())
			        {
			            mons.scriptData.emotion = null;
			        }
			    }
			}
			
			// Up to valMinionMaxMonthlyCourse times, the list is scanned for the first monster
			// that has been dead for at least 4000 ms or has expired, and dismmonMinion is called
			// on it outside the foreach; the passes stop as soon as none qualifies.
			for (int counter = 0; counter < com.garnorex.ellicia.ImmediateEffectConfig.valMinionMaxMonthlyCourse; counter++)
		    {
		        SummonedMonster tempMinion = null;

		        foreach (SummonedMonster mons in minions)
		        {
		            bool deleteFlag = false;
		            if (true == mons.deadFlag)
		            {
		                // For example, with deadTime 10000 the monster stays at 13999 and is
		                // removed from 14000.
		                if (SystemTool.currentTimeMillis() - mons.deadTime >= 4000)
		                {
		                    deleteFlag = true;
		                }
		            }
		            else if(true == mons.lifeTimeEndedFlag)
		            {
		                deleteFlag = true;
		            }

		            if(true == deleteFlag)
		            {
		                tempMinion = mons;
		                break;
		            }
		        }

		        if (null == tempMinion)
		        {
		            break;
		        }
		        else
		        {
		            fieldScene.pc.dismmonMinion(fieldScene, tempMinion);
		        }
		    }
			return true;
		}

		private void  moveBattle(Monster mons, CharacterBase target)
		{
		    // The monster moves only when changeStatus.isMove allows it; its footstep log is
		    // cleared and dropped before move heads it toward the target over the height map.
		    if (true == mons.changeStatus.isMove())
		    {
			    Footstep.clear(mons.footstep);
			
			    mons.footstep = null;
			    mons.move(target, fieldScene.field.hmap);
		    }
		}
	}
}
