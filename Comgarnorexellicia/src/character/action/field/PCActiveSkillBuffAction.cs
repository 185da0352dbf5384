/*
 * Carries out a player buff skill on a chosen target. It checks the target and whether the skill
 * can be used, then runs the shared use step and sends the player's minions after the target. It
 * writes a chat line and fills an ActionLog with the skill id, the inventory skill level and the
 * delay, then passes both to useBuffSkill. Last, it picks the body motion from the skill's motion
 * type and mount state.
 */
using com.garnorex.ellicia;
using com.garnorex.ellicia.character.action.field;
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.character.motion;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.data;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.effect.animation;
using com.garnorex.ellicia.framework;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.skill;
using com.garnorex.ellicia.mount;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.util;

namespace com.garnorex.ellicia.character.action.field
{
	/// <summary>
	/// バフスキル
	/// </summary>
	public class PCActiveSkillBuffAction : ActiveSkillAction
	{

		/// <summary>
		/// コンストラクタ </summary>
		/// <param name="fs">   フィールドシーン </param>
		/// <param name="mstSkill"> マスタスキル </param>
		/// <param name="target">   ターゲット </param>
		public PCActiveSkillBuffAction(FieldScene fs, MasterActiveSkill mstSkill, CharacterBase target) : base(fs, mstSkill, fs.pc, target)
		{
		}

		/// <summary>
		/// 攻撃が作成されます </summary>
		/// <returns> 作成が成功ならtrue </returns>
		public override bool create()
		{
			// A missing target, or one without a position, fails creation before any skill cost or
			// side effect is applied.
			if (target == null || target.position == null)
			{
				return false;
			}

			// isUseCheck comes from the base action; when it refuses, nothing further runs.
			if (!isUseCheck())
			{
				return false;
			}

			//使用処理実行
			use();

			// Minions are pointed at the buff target as well, so buffing a character also sets it
			// as their attack target.
			fieldScene.pc.setMinionAttackTarget(target);

			//スキルポイント取得
			Skill sk = FieldData.PLAYER_SKILL_INVENTORY.skills[skill.id-1];

			// ログ表示
			if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
			{
				FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, this.skill.name + ACT, ChatLog.TYPE_BATTLE_PC));
			}

			//戦闘アクションログ保存
			ActionLog actLog = new ActionLog();
			actLog.skillId = this.skill.id;
			// The level comes from the inventory entry at skill.id-1, so skill ids map 1-based
			// into the player's skill array and that entry must exist.
			actLog.skillLevel = sk.level;
			actLog.delay = this.skill.delay;

			useBuffSkill(actLog, sk.level);

			// Weapon motion is not set while mounted, so the mount motion stays; magic motion
			// switches to the mount variant instead; any other type uses normal motion.
			// checkUnmount then runs in every case.
			if (skill.motionType == MasterActiveSkill.WEAPON_MOTION)
			{
				//マウント中ならマウントモーション優先
				if (!owner.isMountingAndCreated())
				{
					((PCMotion)owner.motion).set(this, PCMotion.TYPE_WEAPON);
				}
			}
			else if (skill.motionType == MasterActiveSkill.MAGIC_MOTION)
			{
				//騎乗中は騎乗用の魔法モーション
				if (owner.isMountingAndCreated())
				{
					((PCMotion)owner.motion).set(this, PCMotion.TYPE_MOUNT);
				}
				else
				{
					((PCMotion)owner.motion).set(this, PCMotion.TYPE_MAGIC);
				}
			}
			else
			{
				((PCMotion)owner.motion).set(this, PCMotion.TYPE_NORMAL);
			}
			((PlayerCharacter)owner).checkUnmount();

			// Success is reported only after the motion has been chosen.
			return true;
		}
	}
}
