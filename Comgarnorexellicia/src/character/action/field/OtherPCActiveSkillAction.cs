/*
 * Replays another player's active skill whose results arrive in an ActionLog. The caster's party
 * status picks the default channel, and if that channel is shown, the use line is written first.
 * Each DamageLog in the chain is then matched to a character. When the main player is hit, a
 * resurrection skill revives it if dead; otherwise the skill's buff may be applied by chance.
 * Every target sets its dead-motion wait on a hit and gets an attack or recovery line in the
 * channel chosen for it.
 */
using System;
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.skill;

namespace com.garnorex.ellicia.character.action.field
{
	public class OtherPCActiveSkillAction : ActiveSkillAction
	{
		public OtherPCActiveSkillAction(FieldScene fs, CharacterBase own, CharacterBase tar, MasterActiveSkill mstSkill, ActionLog actLog) : base(fs, mstSkill, own, tar)
		{
			this.actionLog = actLog;
		}

		public override bool create()
		{
			if (this.target == null)
			{
				return false;
			}
			if (this.target.position == null)
			{
				return false;
			}
			bool flag = false;
			bool flag2 = false;
			// Party members use the party channel; everyone else uses the other-player channel.
			int num = ChatLog.TYPE_BATTLE_OPC;
			if (((OtherPlayerCharacter)this.owner).isParty)
			{
				num = ChatLog.TYPE_BATTLE_PARTY;
			}
			if (Chat.isFilter(num))
			{
				this.addUseLog(num);
				flag = true;
				flag2 = true;
			}
			DamageLog damageLog = this.actionLog.damageLog;
			while (damageLog != null)
			{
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
					// Each target starts with the caster's channel and visibility and may override
					// them.
					bool flag3 = flag2;
					int logType = num;
					if (damageLog.target.subType == 1)
					{
						if (MasterSkill.TYPE_RESURRECTION == this.skill.type)
						{
							// Only a player in condition 3 is revived, using the 1-based skill
							// level, the buff id and that level's scale.
							if (damageLog.target.condition == 3)
							{
								((MainPlayerCharacter)damageLog.target).setResurrection(this.actionLog.skillLevel, this.skill.buffId, this.skill.levels[this.actionLog.skillLevel - 1].scale);
							}
						}
						else if (this.skill.buffId != 0)
						{
							MasterBuff masterBuff = MasterData.MASTER_BUFFS[this.skill.buffId - 1];
							// nextInt(100) is compared with the buff's odds, so odds of 30 apply
							// the buff when the roll is below 30.
							if (GameThread.random.nextInt(100) < masterBuff.odds)
							{
								com.garnorex.ellicia.buff.Buff buff = new com.garnorex.ellicia.buff.Buff();
								buff.id = this.skill.buffId;
								buff.scale = this.skill.levels[this.actionLog.skillLevel - 1].buffScale;
								buff.isDelete = false;
								this.fieldScene.periodicConnect.playerBuffSet.set(buff);
							}
						}
						if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
						{
							flag3 = true;
							logType = ChatLog.TYPE_BATTLE_PC;
						}
					}
					else if (damageLog.target.subType == 2)
					{
						if (((OtherPlayerCharacter)damageLog.target).isParty)
						{
							if (Chat.isFilter(ChatLog.TYPE_BATTLE_PARTY))
							{
								flag3 = true;
								logType = ChatLog.TYPE_BATTLE_PARTY;
							}
						}
						else if (Chat.isFilter(ChatLog.TYPE_BATTLE_OPC))
						{
							flag3 = true;
							logType = ChatLog.TYPE_BATTLE_OPC;
						}
					}
					if (damageLog.isHit)
					{
						damageLog.target.deadMotionWaitFrame = this.skill.deadMotionWait;
					}
					// Writes the use line with the first qualifying channel when the caster's own
					// channel was filtered out.
					if (flag3 && Chat.isFilter(logType) && !flag)
					{
						this.addUseLog(logType);
						flag = true;
					}
					string text = null;
					if (MasterSkill.TYPE_ATTACK == this.skill.type)
					{
						if (damageLog.isHit)
						{
							// Attack skills report a positive value as recovery and anything else
							// as damage, shown as the absolute amount.
							if (damageLog.damage > 0)
							{
								text = damageLog.target.name + "は" + damageLog.damage.ToString() + "の回復";
							}
							else
							{
								text = damageLog.target.name + "は" + (-1 * damageLog.damage).ToString() + "のﾀﾞﾒｰｼﾞ";
							}
						}
						else
						{
							text = this.owner.name + "は" + damageLog.target.name + "への攻撃ﾐｽ";
						}
					}
					else if (MasterSkill.TYPE_RECOVERY == this.skill.type)
					{
						if (damageLog.isHit)
						{
							// Recovery skills treat zero as recovery, and only the main player
							// gets a popup.
							if (damageLog.damage >= 0)
							{
								if (damageLog.target == this.fieldScene.pc)
								{
									DamageView.addDamageList(damageLog.target.position, 4278255360u, 4278255615u, this.fieldScene.fieldCamera.viewTransform, damageLog, 0);
								}
								text = damageLog.target.name + "は" + damageLog.damage.ToString() + "の回復";
							}
							else
							{
								text = damageLog.target.name + "は" + (-1 * damageLog.damage).ToString() + "のﾀﾞﾒｰｼﾞ";
							}
						}
						else
						{
							text = this.owner.name + "は" + damageLog.target.name + "への回復ﾐｽ";
						}
					}
					// text stays null for skill types other than attack and recovery, so no line
					// is written for them.
					if (flag3 && Chat.isFilter(logType) && text != null)
					{
						MessageLog data = ChatLog.createMessageLog(null, text, logType);
						FieldData.CHAT.addLog(this.fieldScene, data);
					}
				}
				damageLog = damageLog.next;
			}
			return true;
		}

		private void addUseLog(int logType)
		{
			// With a single result, the line names the target; with several, it uses the generic
			// ACT wording.
			if (this.actionLog.damageLog.next == null)
			{
				FieldData.CHAT.addLog(this.fieldScene, ChatLog.createMessageLog(null, string.Concat(new string[]
				{
					this.owner.name,
					"は",
					this.target.name,
					"に",
					this.skill.name,
					"を実行"
				}), logType));
			}
			else
			{
				FieldData.CHAT.addLog(this.fieldScene, ChatLog.createMessageLog(null, this.owner.name + "は" + this.skill.name + Action.ACT, logType));
			}
		}

		private ActionLog actionLog;
	}
}
