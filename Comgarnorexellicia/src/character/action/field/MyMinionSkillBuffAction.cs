/*
 * Runs a buff skill for a summoned minion. create returns false without a target position. It may
 * post the skill name to the battle chat, then logs the inherited skill's id and delay at level 1
 * with the minion's summon index. It hands the log to useBuffSkill and returns true.
 */
namespace com.garnorex.ellicia.character.action.@field
{
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using MasterActiveSkill = com.garnorex.ellicia.master.skill.MasterActiveSkill;
	using MasterMultiHit = com.garnorex.ellicia.master.skill.MasterMultiHit;
	using DamageLog = com.garnorex.ellicia.character.log.DamageLog;
	using ActionLog = com.garnorex.ellicia.character.log.ActionLog;
	using Chat = com.garnorex.ellicia.chat.Chat;
	using ChatLog = com.garnorex.ellicia.chat.ChatLog;
	using FieldData = com.garnorex.ellicia.data.field.FieldData;


	public class MyMinionSkillBuffAction : ActiveSkillAction
	{
		private MasterActiveSkill masterSkill;

		public MyMinionSkillBuffAction(FieldScene fs, MasterActiveSkill mstSkill, CharacterBase own, CharacterBase target) : base(fs, mstSkill, own, target)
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

			// Id and delay come from the inherited skill field, not from the stored masterSkill.
			actionLog.skillId = this.skill.id;
			actionLog.skillLevel = 1;
			actionLog.delay = this.skill.delay;

			// owner must be a SummonedMonster, or the cast throws.
			SummonedMonster summoned = (SummonedMonster) owner;
			actionLog.summonIndex = summoned.summonIndex;
			useBuffSkill(actionLog, 1);

			return true;
		}
	}

}
