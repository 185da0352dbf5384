/*
 * Uses the player's summon skill. After isUseCheck passes and use() runs, it reads the level scale
 * from the player's skill inventory at index skill id − 1. It then asks the player to summon the
 * skill's monster for the skill's duration with that scale, and returns true.
 */
namespace com.garnorex.ellicia.character.action.@field
{
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using MasterActiveSkill = com.garnorex.ellicia.master.skill.MasterActiveSkill;
	using Skill = com.garnorex.ellicia.skill.Skill;
	using FieldData = com.garnorex.ellicia.data.field.FieldData;

	public class PCActiveSkillSummonAction : ActiveSkillAction
	{
		public PCActiveSkillSummonAction(FieldScene fs, MasterActiveSkill mstSkill, CharacterBase target) : base(fs, mstSkill, fs.pc, target)
		{
		}

		public override bool create()
		{
			// A failed usability check returns false before any cost or summon is applied.
			if (!isUseCheck())
			{
				return false;
			}
			use();

			// スキルレベルのスケールを取得
			Skill s = FieldData.PLAYER_SKILL_INVENTORY.skills[this.skill.id - 1];
			float skillLvScale = s.getLevelData().scale;
			Tools.trace("pc use summonSkill, skillLvScale=" + skillLvScale);
			fieldScene.pc.summonMinion(fieldScene, this.skill.summonedMonsterId, skillLvScale, this.skill.summonedMonsterTime, false);

			return true;
		}
	}
}
