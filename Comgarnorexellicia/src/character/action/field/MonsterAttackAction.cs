/*
 * Builds and plays a monster's basic physical attack. Two constructors compute the outcome on the
 * client: a field monster swinging at the main player, or a summoned monster swinging at another
 * monster by targetId. They roll hit, damage, race defence and an attack delay; a third
 * constructor takes an ActionLog already decided. create applies the result: for the main player,
 * the HP change, shake, waking from sleep and special buffs; for the player's own summon, a
 * locally applied hit plus a queued log. Popups and a chat line follow. update advances by elapsed
 * time, driving the attack, battle-wait and run motions and firing hit effects, and returns true
 * when finished.
 */
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.effect.animation;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.util;


namespace com.garnorex.ellicia.character.action.field
{
	public class MonsterAttackAction : FieldAction
	{
		/// <summary>
		/// The target starts as the main player; calledFromConstructor with a null targetId keeps
		/// it that way.
		/// </summary>
		public MonsterAttackAction(FieldScene fs, Monster mons) : base(fs, mons, fs.pc)
		{
			this.init(mons);
			this.calledFromConstructor(fs, mons, null, -1);
		}

		public MonsterAttackAction(FieldScene fs, SummonedMonster mons) : base(fs, mons, fs.pc)
		{
			this.init(mons);
			// A summoned monster passes its own targetId and summonIndex, so the result is aimed
			// at another monster and tagged with the summon slot.
			this.calledFromConstructor(fs, mons, mons.targetId, mons.summonIndex);
		}

		/// <summary>
		/// Fills actionLog from live stats; init must run first because the delay reads
		/// masterMonster.
		/// </summary>
		private void calledFromConstructor(FieldScene fs, Monster mons, string targetId, int summonIndex)
		{
			// The default hit roll uses the monster's current hit against the main player's avoid;
			// it is replaced below when another monster is found as the target.
			bool hit = BattleUtil.isHit(mons.changeStatus.hit, fs.pc.actionStatus.battleStatus.avoid, false);
			DamageLog damageLog = new DamageLog();
			// targetType 1 marks the main player and 2 a monster, matching the type passed to
			// findId.
			if (targetId == null)
			{
				damageLog.targetType = 1;
				damageLog.targetId = this.fieldScene.pc.id;
			}
			else
			{
				damageLog.targetType = 2;
				damageLog.targetId = targetId;
				if (targetId != null)
				{
					this.target = fs.allCharacterList.findId(2, targetId);
				}
				else
				{
					Tools.trace("targetId is null");
				}
				if (this.target != null)
				{
					// Against a monster, the attacker's master hit is used rather than its changed
					// status.
					hit = BattleUtil.isHit(mons.master.battleStatus.hit, this.target.changeStatus.avoid, false);
				}
			}
			int num = 0;
			if (targetId == null)
			{
				// Against the player, current atk is set against the player's def and vit.
				num = BattleUtil.calcPhysicalDamage(mons.changeStatus.atk, fs.pc.actionStatus.battleStatus.def, fs.pc.actionStatus.baseStatus.vit, false);
			}
			else if (targetId != null)
			{
				if (mons == null)
				{
					Tools.trace("mons==null");
				}
				if (mons.changeStatus == null)
				{
					Tools.trace("mons.changeStatus==null");
				}
				if (this.target == null)
				{
					Tools.trace("target==null");
				}
				if (this.target.changeStatus == null)
				{
					Tools.trace("target.changeStatus==null");
				}
				// A summoned monster supplies its own atk through getAtk; other monsters use their
				// master stats.
				int atk;
				if (mons is SummonedMonster)
				{
					SummonedMonster summonedMonster = (SummonedMonster)mons;
					atk = summonedMonster.getAtk();
				}
				else
				{
					atk = mons.master.battleStatus.atk;
				}
				// Monster targets are given a vit of 1.
				num = BattleUtil.calcPhysicalDamage(atk, this.target.changeStatus.def, 1, false);
			}
			damageLog.damage = BattleUtil.dexCurrection(1, num);
			// raceDefs is indexed by the attacker's 1-based raceId and holds a percentage removed
			// from the damage. E.g. damage -200 with 25 gives -50, leaving -150; integer division
			// truncates toward zero.
			if (fs.pc.actionStatus.raceDefs[mons.master.raceId - 1] != 0)
			{
				int num2 = damageLog.damage * fs.pc.actionStatus.raceDefs[mons.master.raceId - 1] / 100;
				damageLog.damage -= num2;
			}
			damageLog.isHit = hit;
			// Any result above -1 becomes -1, so the stored damage is at most -1, a loss of at
			// least one point.
			if (damageLog.damage > -1)
			{
				damageLog.damage = -1;
			}
			this.actionLog = new ActionLog();
			this.actionLog.summonIndex = summonIndex;
			// A skillId of 0 marks a plain attack.
			this.actionLog.skillId = 0;
			this.actionLog.skillLevel = 0;
			this.actionLog.damageLog = damageLog;
			// Integer delay from the knuckle weapon delay scaled by the monster's aspd; e.g. 150
			// and 120 give 1250. update divides it by 1000 and ends the action once frame reaches
			// 1.25 seconds. It is never left below PHYSICALMIN_DELAY.
			this.actionLog.delay = 1000 * MasterData.MASTER_WEAPONS[MasterWeapon.KNUCKLE - 1].delay / this.masterMonster.battleStatus.aspd;
			if (this.actionLog.delay < FieldAction.PHYSICALMIN_DELAY)
			{
				this.actionLog.delay = FieldAction.PHYSICALMIN_DELAY;
			}
		}

		/// <summary>
		/// Used when the outcome is already in an ActionLog; no rolls are made.
		/// </summary>
		public MonsterAttackAction(FieldScene fs, Monster mons, CharacterBase target, ActionLog actLog) : base(fs, mons, target)
		{
			this.init(mons);
			this.actionLog = actLog;
		}

		/// <summary>
		/// Registers this action as the monster's motion, starts on the attack1 motion, and
		/// allocates one started flag per hit effect so each effect fires once.
		/// </summary>
		private void init(Monster mons)
		{
			// Reads the master through this.owner, so the base constructor must already have set
			// the owner.
			this.masterMonster = MasterData.masterMonster(((Monster)this.owner).master.id);
			mons.motion.set(this);
			this.activeActionIndex = this.masterMonster.motionTable.attack1;
			this.isEffectStarts = new bool[this.masterMonster.hitEffects.Length][];
			for (int i = 0; i < this.isEffectStarts.Length; i++)
			{
				this.isEffectStarts[i] = new bool[1];
			}
			this.isAttackMotion = true;
		}

		public override bool create()
		{
			// Returning false means nothing was applied.
			if (this.target == null || this.target.position == null || this.target.condition == 3)
			{
				return false;
			}
			int logType = ChatLog.TYPE_NON;
			bool flag = false;
			int num = this.actionLog.damageLog.damage;
			// The player's own summon hitting a monster: HP is reduced locally, and a copy of the
			// result is set into playerAttackLogSet with isCritical false and the same
			// summonIndex.
			if (this.owner.isMySummonedMonster() && 2 == this.target.type)
			{
				Tools.trace("the monster attacking to other monster");
				if (this.actionLog.damageLog.isHit)
				{
					this.target.statusNow.hp += num;
					int damage = num;
					bool isHit = this.actionLog.damageLog.isHit;
					bool isCritical = false;
					int delay = this.actionLog.delay;
					DamageLog damageLog = new DamageLog();
					damageLog.targetType = 2;
					damageLog.targetId = this.target.id;
					damageLog.damage = damage;
					damageLog.isHit = isHit;
					damageLog.isCritical = isCritical;
					ActionLog actionLog = new ActionLog();
					actionLog.skillId = 0;
					actionLog.skillLevel = 0;
					actionLog.delay = delay;
					actionLog.damageLog = damageLog;
					actionLog.summonIndex = this.actionLog.summonIndex;
					this.fieldScene.periodicConnect.playerAttackLogSet.set(actionLog);
				}
				logType = ChatLog.TYPE_BATTLE_PC;
			}
			else if (this.target.subType == 1)
			{
				if (this.actionLog.damageLog.isHit)
				{
					// Player damage is reduced by the part minions share; num keeps the player's
					// part for HP, the popup and the chat line.
					num = this.fieldScene.pc.getSharedDamageWithMinions(this.fieldScene, this.actionLog.damageLog.damage);
					if (this.fieldScene.dialog == null || (!this.fieldScene.dialog.isScript() && !this.fieldScene.dialog.isFullScreen()))
					{
						if (Configuration.ON == Configuration.getValue(Configuration.ID_EFFECT_SHAKE_DAMAGE))
						{
							// Same scale as skill damage: the percent of max HP lost picks a mini
							// shock (percent/7.5, at least 0.2, doubled) below 25 percent and a
							// big shock (percent/50) from 25 up.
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
					this.target.statusNow.hp += num;
					// A hit wakes a sleeping player: each sleep buff is removed and the buff array
					// is compacted to the survivors.
					if (this.fieldScene.pc.changeStatus.isSleep)
					{
						this.fieldScene.pc.changeStatus.isSleep = false;
						int num4 = 0;
						for (int i = 0; i < this.fieldScene.pc.buffs.Length; i++)
						{
							if (this.fieldScene.pc.buffs[i].getMstBuff().type == MasterBuff.TYPE_SLEEP)
							{
								this.fieldScene.pc.buffs[i].isDelete = true;
								this.fieldScene.pc.buffs[i].next = null;
								this.fieldScene.periodicConnect.playerBuffSet.set(this.fieldScene.pc.buffs[i]);
								this.fieldScene.pc.buffs[i] = null;
							}
							else
							{
								num4++;
							}
						}
						com.garnorex.ellicia.buff.Buff[] array = new com.garnorex.ellicia.buff.Buff[num4];
						num4 = 0;
						for (int j = 0; j < this.fieldScene.pc.buffs.Length; j++)
						{
							if (this.fieldScene.pc.buffs[j] != null)
							{
								array[num4] = this.fieldScene.pc.buffs[j];
								num4++;
							}
						}
						this.fieldScene.pc.buffs = array;
					}
					// Special buffs are applied only when the list is present.
					if (this.actionLog.damageLog.specialBuffIds != null)
					{
						for (int k = 0; k < this.actionLog.damageLog.specialBuffIds.Length; k++)
						{
							com.garnorex.ellicia.buff.Buff buff = new com.garnorex.ellicia.buff.Buff();
							buff.id = this.actionLog.damageLog.specialBuffIds[k];
							buff.scale = 1f;
							buff.isDelete = false;
							this.fieldScene.periodicConnect.playerBuffSet.set(buff);
						}
					}
				}
				logType = ChatLog.TYPE_BATTLE_PC;
			}
			else if (this.target.subType == 2)
			{
				if (((OtherPlayerCharacter)this.target).isParty)
				{
					logType = ChatLog.TYPE_BATTLE_PARTY;
				}
				else
				{
					logType = ChatLog.TYPE_BATTLE_OPC;
				}
			}
			// deadMotionWaitFrame is set only on a hit, from the attacking monster's master.
			if (this.actionLog.damageLog.isHit)
			{
				this.target.deadMotionWaitFrame = this.masterMonster.deadMotionWait;
			}
			// The player's popup uses num, the amount after sharing.
			if (1 == this.target.subType)
			{
				DamageLog damageLog2 = new DamageLog();
				damageLog2.damage = num;
				damageLog2.isHit = this.actionLog.damageLog.isHit;
				damageLog2.isCritical = this.actionLog.damageLog.isCritical;
				DamageView.addDamageList(this.target.position, 4294902015u, 4294967295u, this.fieldScene.fieldCamera.viewTransform, damageLog2, 0);
			}
			if (this.owner.type == 2 && this.owner.subType == 4)
			{
				uint col = (!this.actionLog.damageLog.isCritical || !this.actionLog.damageLog.isHit) ? 4294901760u : 4294967040u;
				uint col2 = (!this.actionLog.damageLog.isCritical || !this.actionLog.damageLog.isHit) ? 4294934528u : 4294934528u;
				DamageView.addDamageList(this.target.position, col, col2, this.fieldScene.fieldCamera.viewTransform, this.actionLog.damageLog, 0);
			}
			// Chat is written only when the owner is an enemy or the player's own summon, and the
			// channel filter is on.
			if (this.owner.isEnemy() || this.owner.isMySummonedMonster())
			{
				flag = true;
			}
			if (flag && Chat.isFilter(logType))
			{
				string str;
				if (this.actionLog.damageLog.isHit)
				{
					// num is negative for damage, so it is negated for display.
					str = this.owner.name + "は" + this.target.name + "に" + (-1 * num).ToString() + "の攻撃";
				}
				else
				{
					str = this.owner.name + "は" + this.target.name + "への攻撃ﾐｽ";
				}
				FieldData.CHAT.addLog(this.fieldScene, ChatLog.createMessageLog(null, str, logType));
			}
			return true;
		}

		public override bool update()
		{
			// Returning true ends the action at once when the target has vanished.
			if (this.target == null || this.target.position == null)
			{
				return true;
			}
			this.frame += Ellicia.gameThread.elapseTimeBySec;
			// frame always advances, but motionFrame advances only while the attack motion plays
			// or the monster's status is attacking.
			if (this.isAttackMotion || this.owner.changeStatus.isAttack())
			{
				this.motionFrame += Ellicia.gameThread.elapseTimeBySec;
			}
			float num = actionLog.delay / 1000f;
			if (this.frame >= num)
			{
				return true;
			}
			if (this.activeActionTable.isCreated)
			{
				float maxFrame = this.getMaxFrame();
				if (this.isAttackMotion)
				{
					// After one pass of the attack motion, it switches to battle wait and starts
					// that clock at zero.
					if (this.motionFrame > maxFrame)
					{
						this.activeActionIndex = this.masterMonster.motionTable.battleWait;
						this.motionFrame = 0f;
						this.isAttackMotion = false;
					}
				}
				else
				{
					// Outside the attack, run or wait is picked by movement, and the clock
					// restarts only when the motion changes.
					if (this.owner.isMove)
					{
						if (this.masterMonster.motionTable.battleRun != this.activeActionIndex)
						{
							this.motionFrame = 0f;
						}
						this.activeActionIndex = this.masterMonster.motionTable.battleRun;
					}
					else
					{
						if (this.masterMonster.motionTable.battleWait != this.activeActionIndex)
						{
							this.motionFrame = 0f;
						}
						this.activeActionIndex = this.masterMonster.motionTable.battleWait;
					}
					// Wraps the clock into the motion length to loop it; the maxFrame check keeps
					// a zero-length motion from looping forever.
					while (this.motionFrame > maxFrame && maxFrame != 0f)
					{
						this.motionFrame -= maxFrame;
					}
				}
				if (this.actionLog.damageLog.isHit)
				{
					for (int i = 0; i < this.isEffectStarts.Length; i++)
					{
						// effectStartFrame is compared with motionFrame times 10, so a start of 3
						// fires once the clock reaches 0.3; the flag limits each effect and its
						// sound to a single play.
						if (!this.isEffectStarts[i][0] && masterMonster.hitEffects[i].effectStartFrame <= this.motionFrame * 10f)
						{
							this.isEffectStarts[i][0] = true;
							Particle eff = new Particle(1, this.fieldScene.fieldCamera);
							eff.create(this.owner, this.target, 0);
							this.fieldScene.effectPlayer.add(this.owner, this.masterMonster.hitEffects[i].effectType, this.masterMonster.hitEffects[i].effectId, this.masterMonster.hitEffects[i].effectPlayFrame, eff);
							this.fieldScene.sePlayer.play(this.masterMonster.hitEffects[i].seId);
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Master data of the attacking monster, looked up by id in init.
		/// </summary>
		private MasterMonster masterMonster;

		private ActionLog actionLog;

		/// <summary>
		/// True until the attack motion has played through once.
		/// </summary>
		private bool isAttackMotion;
	}
}
