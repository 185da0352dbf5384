/*
 * Runs the main player's own active attack skill. Once the usage check passes, the skill is used
 * and minions are pointed at the target. A fresh ActionStatus is then built from equipment,
 * avatars, riding, the skill, job, passive skills and buffs, and calcStatus combines them with
 * base status and level. The computed stats and a new ActionLog carrying skill id, level and delay
 * go to useAttackSkill, and checkUnmount runs last.
 */
using System;
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master.skill;
using com.garnorex.ellicia.skill;

namespace com.garnorex.ellicia.character.action.field
{
	public class PCActiveSkillAttackAction : ActiveSkillAction
	{
		public PCActiveSkillAttackAction(FieldScene fs, MasterActiveSkill mstSkill, CharacterBase target) : base(fs, mstSkill, fs.pc, target)
		{
		}

		public override bool create()
		{
			if (this.target == null || this.target.position == null)
			{
				return false;
			}
			// Returning false here leaves use and minion targeting undone.
			if (!this.isUseCheck())
			{
				return false;
			}
			this.use();
			this.fieldScene.pc.setMinionAttackTarget(this.target);
			MainPlayerCharacter mainPlayerCharacter = (MainPlayerCharacter)this.owner;
			PCModel pcmodel = (PCModel)mainPlayerCharacter.model;
			// The inventory is indexed by 1-based skill id, and the learned level comes from it
			// rather than from the master.
			Skill skill = FieldData.PLAYER_SKILL_INVENTORY.skills[this.skill.id - 1];
			ActionStatus actionStatus = new ActionStatus();
			// Cleared first; every correction is then set before calcStatus is called last.
			actionStatus.clear();
			actionStatus.setEquipmentCorrection(pcmodel.getEquipments());
			actionStatus.setAvatarCorrection(pcmodel.getAvatars());
			actionStatus.setRidingCorrection(this.fieldScene);
			actionStatus.setActiveSkillCorrection(skill);
			actionStatus.setJobCorrection(FieldData.PLAYER_JOBLEVEL.getCurrent().getMasterJob());
			actionStatus.setPassiveSkillCorrection(FieldData.PLAYER_SKILL_INVENTORY.skills, mainPlayerCharacter.model.getWeaponId());
			actionStatus.setBuffCorrection(mainPlayerCharacter.buffs);
			actionStatus.calcStatus(FieldData.PLAYER_BASE_STATUS, FieldData.PLAYER_BASELEVEL.realLevel, mainPlayerCharacter.model.getWeaponId());
			if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
			{
				FieldData.CHAT.addLog(this.fieldScene, ChatLog.createMessageLog(null, this.skill.name + Action.ACT, ChatLog.TYPE_BATTLE_PC));
			}
			ActionLog actionLog = new ActionLog();
			actionLog.skillId = this.skill.id;
			actionLog.skillLevel = skill.level;
			actionLog.delay = this.skill.delay;
			this.useAttackSkill(actionStatus.baseStatus, actionStatus.battleStatus, actionStatus, actionLog, true, actionLog.skillLevel);
			((PlayerCharacter)this.owner).checkUnmount();
			return true;
		}
	}
}
