/*
 * Runs an attack skill for a summoned minion. create returns false when the target or its position
 * is missing. Otherwise it may post the skill name to the battle chat, then builds an ActionLog
 * from the master skill at level 1. It passes the minion's master monster base and battle stats to
 * useAttackSkill, with no action status.
 */
namespace com.garnorex.ellicia.character.action.@field
{
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using MasterActiveSkill = com.garnorex.ellicia.master.skill.MasterActiveSkill;
	using MasterMultiHit = com.garnorex.ellicia.master.skill.MasterMultiHit;
	using DamageLog = com.garnorex.ellicia.character.log.DamageLog;
	using ActionLog = com.garnorex.ellicia.character.log.ActionLog;
	using BaseStatus = com.garnorex.ellicia.character.status.BaseStatus;
	using BattleStatus = com.garnorex.ellicia.character.status.BattleStatus;
	using Chat = com.garnorex.ellicia.chat.Chat;
	using ChatLog = com.garnorex.ellicia.chat.ChatLog;
	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using MasterMonster = com.garnorex.ellicia.network.model.MasterMonster;
	using MasterBuff = com.garnorex.ellicia.master.MasterBuff;
	using Buff = com.garnorex.ellicia.buff.Buff;

	public class MyMinionSkillAttackAction : ActiveSkillAction
	{
		private MasterActiveSkill masterSkill;

		public MyMinionSkillAttackAction(FieldScene fs, MasterActiveSkill mstSkill, CharacterBase own, CharacterBase target) : base(fs, mstSkill, own, target)
		{

			masterSkill = mstSkill;
		}

		public override bool create()
		{
			if (target == null || target.position == null)
			{
				return false;
			}

			if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
			{
				FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, this.skill.name + Action.ACT, ChatLog.TYPE_BATTLE_PC));
			}

			com.garnorex.ellicia.character.log.ActionLog actionLog = new com.garnorex.ellicia.character.log.ActionLog();

			actionLog.skillId = masterSkill.id;
			// Minion skills always log level 1, whatever the skill's level table holds.
			actionLog.skillLevel = 1;
			actionLog.delay = masterSkill.delay;

			// owner must be a SummonedMonster; any other owner makes the cast throw.
			SummonedMonster summoned = (SummonedMonster) owner;

			MasterMonster master = summoned.master;
			BaseStatus baseStatus = master.baseStatus;
			BattleStatus battleStatus = master.battleStatus;
			// No action status is available for a minion, so null is passed on.
			com.garnorex.ellicia.character.status.ActionStatus actionStatus = null;

			// Records which summon slot acted, so the log can be tied to this minion.
			actionLog.summonIndex = summoned.summonIndex;

			useAttackSkill(baseStatus, battleStatus, actionStatus, actionLog, false, 1);

			return true;
		}
	}
}
