/*
 * Resolves a monster's active skill whose outcome is already settled in an ActionLog. Each entry
 * of the DamageLog chain is matched to a character in the scene. When that character is the main
 * player, the damage or healing is applied locally, along with screen shake, skill and special
 * buffs, and waking from sleep. Any other target only affects which chat channel the messages go
 * to. A one-time skill-use line is written before the first per-target message, and if no target
 * produced it, a fallback picks the channel from the monster's own targetId.
 */
using System;
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.skill;


namespace com.garnorex.ellicia.character.action.field
{
	public class MonsterActiveSkillAction : ActiveSkillAction
	{
		/// <summary>
		/// Skill ids in the log are 1-based, so skillId 5 reads MASTER_SKILLS[4]; the entry is cast
		/// to MasterActiveSkill, so the id must name an active skill.
		/// </summary>
		public MonsterActiveSkillAction(FieldScene fs, CharacterBase own, CharacterBase tar, ActionLog actLog) : base(fs, (MasterActiveSkill)MasterData.MASTER_SKILLS[actLog.skillId - 1], own, tar)
		{
			this.actionLog = actLog;
		}

		public override bool create()
		{
			// Returns false without touching any state when the target is gone, has no position,
			// or is in condition 3.
			if (this.target == null || this.target.position == null || this.target.condition == 3)
			{
				return false;
			}
			// Set once the skill-use line has been written, so it appears at most once per create
			// call and the fallback after the loop can tell whether it ran.
			bool flag = false;
			DamageLog damageLog = this.actionLog.damageLog;
			// Walks the singly linked chain of results; each entry is one affected character.
			while (damageLog != null)
			{
				// The main player is matched by id against fieldScene.pc; anything else is looked
				// up by type and id in allCharacterList, and a null result skips the entry.
				if (this.fieldScene.pc.id.Equals(damageLog.targetId))
				{
					damageLog.target = this.fieldScene.pc;
				}
				else
				{
					damageLog.target = this.fieldScene.allCharacterList.findId(damageLog.targetType, damageLog.targetId);
				}
				if (damageLog.target != null)
				{
					bool flag2 = false;
					int logType = ChatLog.TYPE_NON;
					// Signed HP change: negative values are damage and positive values healing; on
					// a hit to the main player it is replaced by the share left after minions take
					// part.
					int num = damageLog.damage;
					if (damageLog.target.subType == 1)
					{
						if (damageLog.isHit)
						{
							// Everything below uses this shared value rather than the raw log
							// damage.
							num = this.fieldScene.pc.getSharedDamageWithMinions(this.fieldScene, damageLog.damage);
							if (num < 0)
							{
								// Shake is added only when no dialog is open, or the open one is
								// neither scripted nor full screen, and only if the shake option
								// is on.
								if (this.fieldScene.dialog == null || (!this.fieldScene.dialog.isScript() && !this.fieldScene.dialog.isFullScreen()))
								{
									if (Configuration.ON == Configuration.getValue(Configuration.ID_EFFECT_SHAKE_DAMAGE))
									{
										// Percent of this.target's max HP lost. E.g. num -30 with
										// max 200 gives 15, so num3 is 2 and a converging mini
										// shock of strength 4 is queued. Below 1.5 percent num3 is
										// clamped to 0.2 (strength 0.4); at 25 percent or more a
										// big shock of percent/50 is used, so 50 percent gives
										// 1.0.
										float num2 = num * -1f * 100f / target.statusMax.hp;
										if (num2 < 25f)
										{
											float num3 = num2 / 7.5f;
											if (num3 < 0.2f)
											{
												num3 = 0.2f;
											}
											com.garnorex.ellicia.effect.Shake.ShakeManager.Add(new com.garnorex.ellicia.effect.Shake.Shake_MiniShock_Converge(num3 * 2f));
										}
										else
										{
											com.garnorex.ellicia.effect.Shake.ShakeManager.Add(new com.garnorex.ellicia.effect.Shake.Shake_BigShock(num2 / 50f));
										}
									}
								}
							}
							this.fieldScene.pc.statusNow.hp += num;
							// The skill's own buff is sent only when the skill has one and this
							// hit carries isBuff; its scale comes from the 1-based skill level.
							if (this.skill.buffId != 0 && damageLog.isBuff)
							{
								com.garnorex.ellicia.buff.Buff buff = new com.garnorex.ellicia.buff.Buff();
								buff.id = this.skill.buffId;
								buff.scale = this.skill.levels[this.actionLog.skillLevel - 1].buffScale;
								buff.isDelete = false;
								this.fieldScene.periodicConnect.playerBuffSet.set(buff);
							}
							// Special buffs from the log are sent at scale 1.
							for (int i = 0; i < damageLog.specialBuffIds.Length; i++)
							{
								com.garnorex.ellicia.buff.Buff buff2 = new com.garnorex.ellicia.buff.Buff();
								buff2.id = damageLog.specialBuffIds[i];
								buff2.scale = 1f;
								buff2.isDelete = false;
								this.fieldScene.periodicConnect.playerBuffSet.set(buff2);
							}
							// Taking a hit wakes the player: sleep buffs are marked deleted,
							// reported through playerBuffSet and nulled, while the others are
							// counted.
							if (this.fieldScene.pc.changeStatus.isSleep)
							{
								this.fieldScene.pc.changeStatus.isSleep = false;
								int num4 = 0;
								for (int j = 0; j < this.fieldScene.pc.buffs.Length; j++)
								{
									if (this.fieldScene.pc.buffs[j].getMstBuff().type == MasterBuff.TYPE_SLEEP)
									{
										this.fieldScene.pc.buffs[j].isDelete = true;
										this.fieldScene.pc.buffs[j].next = null;
										this.fieldScene.periodicConnect.playerBuffSet.set(this.fieldScene.pc.buffs[j]);
										this.fieldScene.pc.buffs[j] = null;
									}
									else
									{
										num4++;
									}
								}
								// The second pass copies the survivors into an array of exactly
								// the counted size, keeping their order; e.g. three buffs with one
								// sleep leave an array of two.
								com.garnorex.ellicia.buff.Buff[] array = new com.garnorex.ellicia.buff.Buff[num4];
								num4 = 0;
								for (int k = 0; k < this.fieldScene.pc.buffs.Length; k++)
								{
									if (this.fieldScene.pc.buffs[k] != null)
									{
										array[num4] = this.fieldScene.pc.buffs[k];
										num4++;
									}
								}
								this.fieldScene.pc.buffs = array;
							}
							damageLog.target.deadMotionWaitFrame = this.skill.deadMotionWait;
							if (1 == this.target.subType)
							{
								DamageLog damageLog2 = new DamageLog();
								damageLog2.damage = num;
								damageLog2.isHit = damageLog.isHit;
								damageLog2.isCritical = damageLog.isCritical;
								// The popup over the player is built from a fresh log so it shows
								// the shared amount num instead of the raw damage.
								DamageView.addDamageList(damageLog.target.position, 4294902015u, 4294967295u, this.fieldScene.fieldCamera.viewTransform, damageLog2, 0);
							}
							if (this.owner.type == 2 && this.owner.subType == 4)
							{
								// These colors depend on whether the first damage log of the chain
								// was a critical hit, and the popup is drawn at the action target.
								uint col = (!this.actionLog.damageLog.isCritical || !this.actionLog.damageLog.isHit) ? 4294901760u : 4294967040u;
								uint col2 = (!this.actionLog.damageLog.isCritical || !this.actionLog.damageLog.isHit) ? 4294934528u : 4294934528u;
								DamageView.addDamageList(this.target.position, col, col2, this.fieldScene.fieldCamera.viewTransform, this.actionLog.damageLog, 0);
							}
						}
						// Player targets log to the PC battle channel only when that channel's
						// filter is on; misses also reach this point.
						if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
						{
							flag2 = true;
							logType = ChatLog.TYPE_BATTLE_PC;
						}
					}
					else if (2 == damageLog.target.subType)
					{
						if (((OtherPlayerCharacter)damageLog.target).isParty)
						{
							if (Chat.isFilter(ChatLog.TYPE_BATTLE_PARTY))
							{
								flag2 = true;
								logType = ChatLog.TYPE_BATTLE_PARTY;
							}
						}
						else if (Chat.isFilter(ChatLog.TYPE_BATTLE_OPC))
						{
							flag2 = true;
							logType = ChatLog.TYPE_BATTLE_OPC;
						}
					}
					// When the caster is another player's minion, only messages about the main
					// player are kept.
					if (this.owner.isOtherMinion() && flag2 && logType != ChatLog.TYPE_BATTLE_PC)
					{
						flag2 = false;
					}
					if (flag2 && Chat.isFilter(logType))
					{
						// The use line takes the channel of the first target that qualifies.
						if (!flag)
						{
							this.addUseLog(logType);
							flag = true;
						}
						if (MasterSkill.TYPE_ATTACK == this.skill.type || MasterSkill.TYPE_RECOVERY == this.skill.type)
						{
							string str;
							if (damageLog.isHit)
							{
								// A num above zero is reported as recovery, with a popup only on
								// the main player; zero or below is reported as damage using the
								// absolute value.
								if (num > 0)
								{
									str = damageLog.target.name + "は" + num.ToString() + "の回復";
									if (damageLog.targetId.Equals(this.fieldScene.pc.id))
									{
										DamageView.addDamageList(damageLog.target.position, 4278255360u, 4278255615u, this.fieldScene.fieldCamera.viewTransform, damageLog, 0);
									}
								}
								else
								{
									str = damageLog.target.name + "は" + (-1 * num).ToString() + "のﾀﾞﾒｰｼﾞ";
								}
							}
							else
							{
								str = this.owner.name + "は" + damageLog.target.name + "への攻撃ﾐｽ";
							}
							FieldData.CHAT.addLog(this.fieldScene, ChatLog.createMessageLog(null, str, logType));
						}
					}
				}
				damageLog = damageLog.next;
			}
			// No target produced a message, so the channel comes from whom the monster is
			// targeting: the main player, a party member or another player. An unknown id leaves
			// TYPE_NON.
			if (!flag)
			{
				bool flag3 = true;
				int num5 = ChatLog.TYPE_NON;
				if (this.fieldScene.pc.id.Equals(((Monster)this.owner).targetId))
				{
					num5 = ChatLog.TYPE_BATTLE_PC;
				}
				else if (((Monster)this.owner).targetId != null)
				{
					// The findId result for type 1 is cast to OtherPlayerCharacter.
					OtherPlayerCharacter otherPlayerCharacter = (OtherPlayerCharacter)this.fieldScene.allCharacterList.findId(1, ((Monster)this.owner).targetId);
					if (otherPlayerCharacter != null)
					{
						if (otherPlayerCharacter.isParty)
						{
							num5 = ChatLog.TYPE_BATTLE_PARTY;
						}
						else
						{
							num5 = ChatLog.TYPE_BATTLE_OPC;
						}
					}
				}
				// flag3 starts true and is cleared only for another player's minion, so the
				// fallback line is skipped for those casters.
				if (this.owner.isOtherMinion() && flag3)
				{
					flag3 = false;
				}
				if (flag3 && Chat.isFilter(num5))
				{
					this.addUseLog(num5);
				}
			}
			return true;
		}

		private void addUseLog(int logType)
		{
			FieldData.CHAT.addLog(this.fieldScene, ChatLog.createMessageLog(null, this.owner.name + "は" + this.skill.name + Action.ACT, logType));
		}

		private ActionLog actionLog;
	}
}
