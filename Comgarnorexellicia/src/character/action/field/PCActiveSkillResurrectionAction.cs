/*
 * Carries out a player resurrection skill. After the target and usability checks and use(), it
 * writes a chat line and builds an ActionLog with the skill id, the inventory level and the delay.
 * It creates one zero-amount DamageLog for each character returned by getCharacters, each
 * recording the chosen target's type and id, and shows a popup at the target. The log is always
 * sent through periodicConnect, and the motion is then chosen from the skill's motion type and
 * mount state. No HP is changed here.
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
	/// 蘇生スキル
	/// </summary>
	public class PCActiveSkillResurrectionAction : ActiveSkillAction
	{

		/// <summary>
		/// コンストラクタ </summary>
		/// <param name="fs">   フィールドシーン </param>
		/// <param name="mstSkill"> マスタスキル </param>
		/// <param name="target">   ターゲット </param>
		public PCActiveSkillResurrectionAction(FieldScene fs, MasterActiveSkill mstSkill, CharacterBase target) : base(fs, mstSkill, fs.pc, target)
		{
		}

		/// <summary>
		/// 攻撃が作成されます </summary>
		/// <returns> 作成が成功ならtrue </returns>
		public override bool create()
		{
			// Fails before use() when there is no target or the target has no position.
			if (target == null || target.position == null)
			{
				return false;
			}

			// The base usability check must pass before any cost or log is produced.
			if (!isUseCheck())
			{
				return false;
			}

			//使用処理実行
			use();

			// ログ表示
			if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
			{
				FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, this.skill.name + ACT, ChatLog.TYPE_BATTLE_PC));
			}

			//戦闘アクションログ保存
			ActionLog actLog = new ActionLog();
			actLog.skillId = this.skill.id;
			// The inventory entry at skill.id-1 must exist, because its level is read directly.
			actLog.skillLevel = FieldData.PLAYER_SKILL_INVENTORY.skills[this.skill.id-1].level;
			actLog.delay = this.skill.delay;

			//マルチヒット情報取得
			MasterMultiHit mmh = skill.getMasterMultiHit();

			//HITターゲット
			CharacterDistance[] hitTargets = getCharacters(mmh);
			// Tracks the last DamageLog so the entries form a linked list headed by
			// actLog.damageLog.
			DamageLog dlPrev = null;
			// The number of entries follows the number of characters getCharacters returns; with
			// none, no entry is made.
			for (int j = 0; j < hitTargets.Length; j++)
			{
				//戦闘ログ保存
				DamageLog dl = new DamageLog();

				// Each entry uses the chosen target's type and id, not those of hitTargets[j].
				dl.targetType = target.type;
				dl.targetId = target.id;
				// Resurrection carries no amount; the entry only marks a hit.
				dl.damage = 0;
				dl.isHit = true;
				// Colour arguments are the packed values 0xFFFF00FF and 0xFFFFFFFF. unchecked lets
				// the 255 << 24 overflow pass through the cast to uint.
				DamageView.addDamageList(target.position, unchecked((uint)(255 << 24 | 255 << 16 | 255 << 0)), uint.MaxValue, fieldScene.fieldCamera.viewTransform, dl, 0);
				// The head is set once; later entries are appended after dlPrev.
				if (actLog.damageLog == null)
				{
					actLog.damageLog = dl;
				}
				else
				{
					dlPrev.next = dl;
				}
				// The ActionLog is then sent whatever the target is, unlike the heal action, which
				// skips summons.
				dlPrev = dl;
			}

			// 戦闘ログ通知
			fieldScene.periodicConnect.playerAttackLogSet.set(actLog);

			// The weapon motion is set even while mounted; only the magic branch switches to the
			// mount variant.
			if (skill.motionType == MasterActiveSkill.WEAPON_MOTION)
			{
				((PCMotion)owner.motion).set(this, PCMotion.TYPE_WEAPON);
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

			//魔法弾が無くなるので瞬間は騎乗モーションなしにしておく
			if (owner.isMounting())
			{
				// The condition is changed only while mounted, and before checkUnmount runs.
				owner.condition = 1;
			}

			((PlayerCharacter)owner).checkUnmount();

			// Returns true after the log has been queued and the motion set.
			return true;
		}
	}
}
