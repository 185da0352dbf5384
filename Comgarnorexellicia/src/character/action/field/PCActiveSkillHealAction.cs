/*
 * Carries out a player heal skill. After the target and usability checks and use(), it builds an
 * ActionStatus from equipment, avatar, riding, active skill, job, passive skill and buff
 * corrections, then uses the computed matk as the base heal amount. Each character from
 * getCharacters gets a DamageLog with that amount, which multi-hit data can split across targets
 * and shrink with distance. HP is raised locally for the player case and for the caster's own
 * summons, capped at the maximum. The DamageLogs are chained into one ActionLog, which is sent
 * unless the chosen target is the caster's summon, and the motion is chosen last.
 */
using com.garnorex.ellicia;
using com.garnorex.ellicia.buff;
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
	/// ヒールスキル
	/// </summary>
	public class PCActiveSkillHealAction : ActiveSkillAction
	{

		/// <summary>
		/// コンストラクタ </summary>
		/// <param name="fs">   フィールドシーン </param>
		/// <param name="mstSkill"> マスタスキル </param>
		/// <param name="target">   ターゲット </param>
		public PCActiveSkillHealAction(FieldScene fs, MasterActiveSkill mstSkill, CharacterBase target) : base(fs, mstSkill, fs.pc, target)
		{
		}

		/// <summary>
		/// 攻撃が作成されます </summary>
		/// <returns> 作成が成功ならtrue </returns>
		public override bool create()
		{
			// Fails with no side effects when the target or its position is missing.
			if (target == null || target.position == null)
			{
				return false;
			}

			// Nothing is used or logged when the base usability check refuses.
			if (!isUseCheck())
			{
				return false;
			}

			//使用処理実行
			use();

			// The owner is always fs.pc from the constructor and is cast to MainPlayerCharacter,
			// whose model must be a PCModel.
			MainPlayerCharacter mpc = (MainPlayerCharacter)owner;
			PCModel model = ((PCModel)mpc.model);

			//スキルポイント取得
			Skill sk = FieldData.PLAYER_SKILL_INVENTORY.skills[skill.id-1];

			//ダメージ計算
			ActionStatus rs = new ActionStatus();
			// All corrections are loaded into the status object first; calcStatus then reads them,
			// so every setter has to run before it.
			rs.clear();
			rs.setEquipmentCorrection(model.getEquipments());
			rs.setAvatarCorrection(model.getAvatars());
			rs.setRidingCorrection(fieldScene);
			rs.setActiveSkillCorrection(sk);
			rs.setJobCorrection(FieldData.PLAYER_JOBLEVEL.getCurrent().getMasterJob());
			rs.setPassiveSkillCorrection(FieldData.PLAYER_SKILL_INVENTORY.skills, mpc.model.getWeaponId());
			rs.setBuffCorrection(mpc.buffs);

			// calcStatus merges the corrections with the player's base status, real level and
			// weapon id; battleStatus.matk is then read as the heal amount.
			rs.calcStatus(FieldData.PLAYER_BASE_STATUS, FieldData.PLAYER_BASELEVEL.realLevel, mpc.model.getWeaponId());

			// ログ表示
			if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
			{
				// The skill-name line is written once, before the per-target lines.
				FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, this.skill.name + ACT, ChatLog.TYPE_BATTLE_PC));
			}

			//戦闘アクションログ保存
			ActionLog actLog = new ActionLog();
			// The skill id and delay come from the master skill; the level comes from the player's
			// inventory entry.
			actLog.skillId = skill.id;
			actLog.skillLevel = sk.level;
			actLog.delay = this.skill.delay;

			//マルチヒット情報取得
			MasterMultiHit mmh = skill.getMasterMultiHit();

			// HITターゲット
			CharacterDistance[] hitTargets = getCharacters(mmh);
			// dlPrev holds the last DamageLog so each new one can be linked after it, building a
			// singly linked list that starts at actLog.damageLog.
			DamageLog dlPrev = null;
			// When getCharacters returns no characters, the loop does not run and the ActionLog
			// carries no damageLog.
			for (int j = 0; j < hitTargets.Length; j++)
			{
				//戦闘ログ保存
				DamageLog dl = new DamageLog();

				//ダメージ計算
				dl.damage = rs.battleStatus.matk;
				// Without multi-hit data, every target receives the full matk.
				if (mmh != null)
				{
					// マルチヒット計算
					if (mmh.isSplit)
					{
						// Integer division: matk 300 split over 4 targets gives 75 each, and 300
						// over 7 gives 42.
						dl.damage /= hitTargets.Length;
					}
					// 距離計算
					if (0.0f < hitTargets[j].distance)
					{
						// Linear falloff from the full amount at distance 0 down to magnification
						// times the amount at range. Example: 100 heal, magnification 0.5, range
						// 10, distance 4 gives 100 * (1 - 0.5 * 0.4) = 80. The int cast drops any
						// fraction.
						dl.damage = (int)(dl.damage * (1.0f - (1.0f - mmh.magnification) * hitTargets[j].distance / mmh.range));
					}
				}

				// プレイヤーならステータスも変更しておく。ダメージが演算なのでスキルタイミングでも同じ値が出ない
				if (1 == hitTargets[j].character.subType)
				{
					// Type 1 is treated as the local player; HP is raised here and capped at
					// the maximum.
					mpc.statusNow.hp += dl.damage;
					// The amount is added to mpc, the caster, and then clamped so HP never exceeds
					// statusMax.hp.
					if (mpc.statusNow.hp > mpc.statusMax.hp)
					{
						mpc.statusNow.hp = mpc.statusMax.hp;
					}

					//回復は成功すればバフ
					if (this.skill.buffId != 0)
					{
						// Buff masters are looked up at buffId-1; a buffId of 0 means the skill
						// grants no buff.
						MasterBuff buff = MasterData.MASTER_BUFFS[this.skill.buffId - 1];
						// The roll is compared with buff.odds, and a roll below it grants the
						// buff.
						int odds = GameThread.random.nextInt(100);
						if (odds < buff.odds)
						{
							Buff recoveryBuff = new Buff();
							recoveryBuff.id = this.skill.buffId;
							// The buff scale comes from the skill's level table at level-1, the
							// same 1-based mapping used for ids.
							recoveryBuff.scale = this.skill.levels[sk.level - 1].buffScale;
							recoveryBuff.isDelete = false;

							// The buff is not applied here; it is queued in periodicConnect's
							// playerBuffSet.
							fieldScene.periodicConnect.playerBuffSet.set(recoveryBuff);
						}
					}
				}

				// 召喚モンスターならステータスも変更しておく。
				if (hitTargets[j].character.isMySummonedMonster())
				{
					// The caster's own summoned monster has its HP raised and clamped the same
					// way.
					hitTargets[j].character.statusNow.hp += dl.damage;
					if (hitTargets[j].character.statusNow.hp > hitTargets[j].character.statusMax.hp)
					{
						hitTargets[j].character.statusNow.hp = hitTargets[j].character.statusMax.hp;
					}
				}

				// ログ表示
				if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
				{
					// One chat line is written per healed character, showing the amount after any
					// split and falloff.
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, owner.name + "は" + hitTargets[j].character.name + "に" + dl.damage.ToString() + "の回復", ChatLog.TYPE_BATTLE_PC));
				}

				// 戦闘ログ保存
				dl.targetType = hitTargets[j].character.type;
				dl.targetId = hitTargets[j].character.id;
				dl.isHit = true;
				// The two colour arguments are packed 32-bit values, 0xFF00FF00 and 0xFF00FFFF.
				// The shifts overflow int, so unchecked is needed for the cast to uint.
				DamageView.addDamageList(hitTargets[j].character.position, unchecked((uint)(255 << 24 | 255 << 8)), unchecked((uint)(255 << 24 | 255 << 8 | 255)), fieldScene.fieldCamera.viewTransform, dl, 0);
				// The first DamageLog becomes the list head; each later one is linked after the
				// previous one.
				if (actLog.damageLog == null)
				{
					actLog.damageLog = dl;
				}
				else
				{
					dlPrev.next = dl;
				}
				dlPrev = dl;
			}

			// In that case the ActionLog is simply dropped after the local HP changes have been
			// applied.
			if (!target.isMySummonedMonster()) // ターゲットが召喚モンスターの場合は送らない
			{
				fieldScene.periodicConnect.playerAttackLogSet.set(actLog);
			}

			// Unlike the magic branch, weapon motion here does not check the mount state.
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
				// This is set only while mounted and before checkUnmount runs.
				owner.condition = 1;
			}

			((PlayerCharacter)owner).checkUnmount();

			// Creation succeeds even when no characters were hit.
			return true;
		}
	}
}
