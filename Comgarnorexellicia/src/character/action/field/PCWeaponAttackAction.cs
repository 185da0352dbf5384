/*
 * Resolves one normal weapon attack by the main player on a monster. create() rolls critical and
 * hit, works out damage as a negative HP change and applies it to the target, then records an
 * ActionLog for the periodic connection, shows a damage popup and an optional chat line, turns the
 * player toward the monster and starts the motion and attack delay. checkRange is a separate
 * static test of whether the monster is close enough to attack.
 */
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.util;
namespace com.garnorex.ellicia.character.action.field
{
	public class PCWeaponAttackAction : WeaponAttackAction
	{
		public PCWeaponAttackAction(FieldScene fs, MainPlayerCharacter pc, Monster mons)
			: base(fs, pc, mons)
		{
		}
		public override bool create()
		{
			// A target without a position cannot be attacked, so create() reports failure and
			// nothing is logged.
			if (this.target.position == null)
			{
				return false;
			}
			this.fieldScene.pc.setMinionAttackTarget(this.target);
			MainPlayerCharacter mainPlayerCharacter = (MainPlayerCharacter)this.owner;
			Monster monster = (Monster)this.target;
			// A monster with no current target is marked isRepulse before it is hit.
			if (monster.targetId == null)
			{
				monster.isRepulse = true;
			}
			// Delay in milliseconds falls as attack speed rises, e.g. weapon delay 150 and aspd
			// 200 give 750, never below PHYSICALMIN_DELAY.
			int num = 1000 * this.masterWeapon.delay / mainPlayerCharacter.actionStatus.battleStatus.aspd;
			if (num < FieldAction.PHYSICALMIN_DELAY)
			{
				num = FieldAction.PHYSICALMIN_DELAY;
			}
			bool flag = BattleUtil.isCritical(mainPlayerCharacter.actionStatus.battleStatus.cri);
			// The hit roll is given the critical result, so the two rolls are not independent.
			bool flag2 = BattleUtil.isHit(mainPlayerCharacter.actionStatus.battleStatus.hit, monster.changeStatus.avoid, flag);
			int num2 = 0;
			if (flag2)
			{
				if (this.masterWeapon.isMagicAttack)
				{
					// Magic weapons use 70% of matk against mdef instead of atk against def.
					num2 = BattleUtil.calcMagicalDamage(mainPlayerCharacter.actionStatus.battleStatus.matk * 7 / 10, monster.changeStatus.mdef, 1, flag);
				}
				else
				{
					num2 = BattleUtil.calcPhysicalDamage(mainPlayerCharacter.actionStatus.battleStatus.atk, monster.changeStatus.def, 1, flag);
				}
				num2 = BattleUtil.dexCurrection(mainPlayerCharacter.actionStatus.baseStatus.dex, num2);
				// Damage is negative, so this clamp makes every hit remove at least 1 HP.
				if (num2 > -1)
				{
					num2 = -1;
				}
				// Race and attribute bonuses are percentages of the negative damage, e.g. -100
				// with a 20 bonus becomes -120; ids start at 1, hence the -1 index.
				if (mainPlayerCharacter.actionStatus.raceAtks[monster.master.raceId - 1] != 0)
				{
					int num3 = num2 * mainPlayerCharacter.actionStatus.raceAtks[monster.master.raceId - 1] / 100;
					num2 += num3;
				}
				if (mainPlayerCharacter.actionStatus.attrAtks[monster.master.attributeId - 1] != 0)
				{
					int num4 = num2 * mainPlayerCharacter.actionStatus.attrAtks[monster.master.attributeId - 1] / 100;
					num2 += num4;
				}
				int attrId = MasterAttribute.ID_NON;
				// The right-hand equipment supplies the attack attribute, or the non-attribute id
				// when that slot is empty.
				Item item = ((PCModel)mainPlayerCharacter.model).getEquipments()[PCModel.EQUIPMENT_SLOT_RIGHT_HAND - 1];
				if (item != null)
				{
					attrId = item.getAttributeId();
				}
				num2 = BattleUtil.calcAttributeDamage(num2, attrId, monster.master.attributeId);
				this.target.statusNow.hp += num2;
				if (this.target.statusNow.hp <= 0)
				{
					GuideArrow.CountUpMonster(monster.master.id);
				}
				if (this.target.m_DamagedInfo == null)
				{
					this.target.m_DamagedInfo = new DamagedInfo();
				}
				this.target.m_DamagedInfo.SetDamagedFlg(num);
				this.fieldScene.pc.setSpecialBuff(this.fieldScene, 1);
			}
			// The log is built on a miss too, carrying 0 damage.
			DamageLog damageLog = new DamageLog();
			damageLog.targetType = 2;
			damageLog.targetId = this.target.id;
			damageLog.damage = num2;
			damageLog.isHit = flag2;
			damageLog.isCritical = flag;
			this.actionLog = new ActionLog();
			this.actionLog.skillId = 0;
			this.actionLog.skillLevel = 0;
			this.actionLog.delay = num;
			this.actionLog.damageLog = damageLog;
			this.fieldScene.periodicConnect.playerAttackLogSet.set(this.actionLog);
			uint num5 = (damageLog.isCritical && damageLog.isHit) ? 4294967040u : 4294901760u;
			uint num6 = (damageLog.isCritical && damageLog.isHit) ? 4294934528u : 4294934528u;
			DamageView.addDamageList(this.target.position, num5, num6, this.fieldScene.fieldCamera.viewTransform, damageLog, 0);
			if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
			{
				string data = null;
				if (!flag2)
				{
					data = this.owner.name + "は" + this.target.name + "への攻撃ﾐｽ";
				}
				else if (flag)
				{
					data = this.target.name + "に" + (-1 * num2).ToString() + "のｸﾘﾃｨｶﾙ攻撃";
				}
				else
				{
					data = this.owner.name + "は" + this.target.name + "に" + (-1 * num2).ToString() + "の攻撃";
				}
				FieldData.CHAT.addLog(this.fieldScene, ChatLog.createMessageLog(null, data, ChatLog.TYPE_BATTLE_PC));
			}
			mainPlayerCharacter.degree = VectorUtil.get2DDegree(mainPlayerCharacter.position, monster.position);
			this.createMotion();
			// The field delay takes seconds, so the millisecond value is divided by 1000.
			FieldData.DELAY.setAttack(num / 1000f);
			return true;
		}
		public static bool checkRange(MainPlayerCharacter pc, Monster mons)
		{
			// Reach is the weapon range plus the monster radius, compared against the full 3D
			// distance.
			float num = MasterData.MASTER_WEAPONS[pc.model.getWeaponId() - 1].range;
			num += mons.master.radius;
			float num2 = VectorUtil.get3DLength(pc.position, mons.position);
			return num2 <= num;
		}
	}
}
