/*
 * Runs an active skill on the field, from its checks and costs through target picking, results and
 * timed visual effects. The constructor picks the owner's motion and builds one start flag and
 * start frame for each particle of each skill effect. isUseCheck screens a main player's attempt
 * and posts a chat reason when it fails, and use pays the SP and item costs and starts the global
 * delay that isExecute waits on. useBuffSkill and useAttackSkill both gather targets through
 * getCharacters, link one DamageLog per target onto the ActionLog and queue it for sending. update
 * advances elapsed time each tick, fires each effect once when its frame is reached, and returns
 * true when the motion is over.
 */
namespace com.garnorex.ellicia.character.action.@field
{
	using System;
	using Action = com.garnorex.ellicia.character.action.Action;

	using ActionLog = com.garnorex.ellicia.character.log.ActionLog;
	using DamageLog = com.garnorex.ellicia.character.log.DamageLog;
	using ActionStatus = com.garnorex.ellicia.character.status.ActionStatus;
	using BaseStatus = com.garnorex.ellicia.character.status.BaseStatus;
	using BattleStatus = com.garnorex.ellicia.character.status.BattleStatus;
	using PCModel = com.garnorex.ellicia.character.model.PCModel;
	using PCMotion = com.garnorex.ellicia.character.motion.PCMotion;
	using Chat = com.garnorex.ellicia.chat.Chat;
	using ChatLog = com.garnorex.ellicia.chat.ChatLog;
	using EffectAnimation = com.garnorex.ellicia.effect.animation.EffectAnimation;
	using Move = com.garnorex.ellicia.effect.animation.Move;
	using MotionSynchro = com.garnorex.ellicia.effect.animation.MotionSynchro;
	using MasterMove = com.garnorex.ellicia.effect.animation.MasterMove;
	using MasterParticle = com.garnorex.ellicia.effect.animation.MasterParticle;
	using Particle = com.garnorex.ellicia.effect.animation.Particle;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using Buff = com.garnorex.ellicia.buff.Buff;
	using MasterAttribute = com.garnorex.ellicia.master.MasterAttribute;
	using MasterBuff = com.garnorex.ellicia.master.MasterBuff;
	using MasterData = com.garnorex.ellicia.master.MasterData;
	using MasterActiveSkill = com.garnorex.ellicia.master.skill.MasterActiveSkill;
	using MasterMultiHit = com.garnorex.ellicia.master.skill.MasterMultiHit;
	using MasterSkill = com.garnorex.ellicia.master.skill.MasterSkill;
	using Mount = com.garnorex.ellicia.mount.Mount;
	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using Configuration = com.garnorex.ellicia.configuration.Configuration;
	using Item = com.garnorex.ellicia.item.Item;
	using Skill = com.garnorex.ellicia.skill.Skill;
	using BattleUtil = com.garnorex.ellicia.util.BattleUtil;
	using VectorUtil = com.garnorex.ellicia.util.VectorUtil;
	using FastMath = com.tordetra.ui.util3d.FastMath;

	public abstract class ActiveSkillAction : FieldAction
	{
		public MasterActiveSkill skill;

		public ActiveSkillAction(FieldScene fs, MasterActiveSkill mstSkill, CharacterBase ow, CharacterBase tar) : base(fs, ow, tar)
		{

			// A cast begun while the owner is moving becomes a pursuit action, but only when the
			// attack-pursuit setting is on; the setting is looked up by its id minus one.
			if (owner.changeStatus.isMove() && Configuration.ON == Configuration.PARAMETERS[Configuration.ID_ATTACK_PURSUIT - 1].value)
			{
				type = TYPE_PURSUIT;
			}
			this.skill = mstSkill;

			// A mounted owner takes its motion index from the mount table through Set_MountMotion;
			// otherwise the index comes from the skill itself.
			if (owner.isMountingAndCreated())
			{
				PCMotion motion = (PCMotion) owner.motion;
				motion.set(this, PCMotion.TYPE_MOUNT);
				Set_MountMotion();
			}
			else
			{
				// Owners of type 1 use the PC motion set, chosen by the skill's motion type, and
				// anything not weapon or magic falls back to the normal motion.
				if (1 == owner.type)
				{
					PCMotion motion = (PCMotion) owner.motion;
					if (skill.motionType == MasterActiveSkill.WEAPON_MOTION)
					{
						motion.set(this, PCMotion.TYPE_WEAPON);
					}
					else if (skill.motionType == MasterActiveSkill.MAGIC_MOTION)
					{
						motion.set(this, PCMotion.TYPE_MAGIC);
					}
					else
					{
						motion.set(this, PCMotion.TYPE_NORMAL);
					}
				}
				else
				{
					owner.motion.set(this);
				}
				activeActionIndex = skill.motionIndex;
			}

			// Each effect gets one slot per particle: move and particle animations read their
			// particle count from master data by id minus one, and other animation types keep one
			// slot.
			isEffectStarts = new bool[skill.effects.Length][];
			effectStartFrames = new int[skill.effects.Length][];
			for (int i = 0; i < skill.effects.Length; i++)
			{
				int particleCount = 1;
				if (EffectAnimation.MOVE_ANIMATION == skill.effects[i].animationType)
				{
					particleCount = MasterData.MASTER_MOVES[skill.effects[i].animationId - 1].particleCount;
				}
				else if (EffectAnimation.PARTICLE_ANIMATION == skill.effects[i].animationType)
				{
					particleCount = MasterData.MASTER_PARTICLES[skill.effects[i].animationId - 1].particleCount;
				}
				isEffectStarts[i] = new bool[particleCount];
				effectStartFrames[i] = new int[particleCount];
				for (int j = 0; j < particleCount; j++)
				{
					isEffectStarts[i][j] = false;
					// Particles start one frame apart, so an effect with startFrame 20 and three
					// particles fires at 20, 21 and 22.
					effectStartFrames[i][j] = skill.effects[i].startFrame + j;
				}
			}
		}

		/// <summary>
		/// Returns false while the shared field delay set by use is still running, so no new skill
		/// starts in that time.
		/// </summary>
		public override bool isExecute()
		{
			if (FieldData.DELAY.isDelay())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Only owners of subType 1, the main player, pay costs, and this method does not check
		/// them, so isUseCheck should have passed first or SP can go negative.
		/// </summary>
		protected void use()
		{
			if (1 != owner.subType)
			{
				return;
			}
			MainPlayerCharacter pc = (MainPlayerCharacter) owner;
			pc.statusNow.sp -= skill.costSp;
			for (int i = 0; i < skill.costItems.Length; i++)
			{
				// Only cost items marked isDiscard are removed; the others must be held, as
				// isUseCheck checks, but are kept.
				if (skill.costItems[i].isDiscard)
				{
					Item item = FieldData.PLAYER_ITEMBAG.findMasterId(skill.costItems[i].mstItemId);
					FieldData.PLAYER_ITEMBAG.discard(fieldScene, item, skill.costItems[i].count);
				}
			}

			pc.autoRunFlag = 1;
			// The player turns to face the target unless casting on themself, where the angle to
			// their own position would mean nothing.
			if (!pc.id.Equals(target.id))
			{
				pc.degree = VectorUtil.get2DDegree(pc.position, target.position);
			}
			// The skill delay is in milliseconds and the delay timer takes seconds, so a delay of
			// 1500 becomes 1.5.
			FieldData.DELAY.setDelay(skill.delay / 1000f);
		}

		/// <summary>
		/// Returns true at once for any owner that is not the main player; for the main player
		/// every failing check posts its reason to the battle chat, when that chat filter is on,
		/// and returns false.
		/// </summary>
		protected bool isUseCheck()
		{
			if (1 != owner.subType)
			{
				return true;
			}
			// A condition of 3 marks a dead target: resurrection needs one, and every other skill
			// type refuses one.
			if (MasterSkill.TYPE_RESURRECTION == this.skill.type)
			{
				if (3 != target.condition)
				{
					if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
					{
						FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, Action.NOT_DEAD, ChatLog.TYPE_BATTLE_PC));
					}
					return false;
				}
			}
			else
			{
				if (3 == target.condition)
				{
					if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
					{
						FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, Action.ALREADY_DEAD, ChatLog.TYPE_BATTLE_PC));
					}
					return false;
				}
			}
			// The player's skill inventory is indexed by master skill id minus one, and an empty
			// slot means the skill was never learned.
			Skill skill = FieldData.PLAYER_SKILL_INVENTORY.skills[this.skill.id - 1];
			if (skill == null)
			{
				if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
				{
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, this.skill.name + Action.NOT_ACQUIREMENT, ChatLog.TYPE_BATTLE_PC));
				}
				return false;
			}
			if (Skill.STATE_NO_USE == skill.state)
			{
				if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
				{
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, this.skill.name + Action.NOT_ENTRY, ChatLog.TYPE_BATTLE_PC));
				}
				return false;
			}
			if (!this.skill.isTarget(target))
			{
				if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
				{
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, this.skill.name + Action.NOT_TARGET_TYPE, ChatLog.TYPE_BATTLE_PC));
				}
				return false;
			}
			MainPlayerCharacter playerCharacter = (MainPlayerCharacter) owner;
			if (!this.skill.isWeapon(playerCharacter.model.getWeaponId()))
			{
				if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
				{
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, Action.NOT_MUCH_WEAPON, ChatLog.TYPE_BATTLE_PC));
				}
				return false;
			}
			float distance = VectorUtil.get3DLength(owner.position, target.position);
			float range = this.skill.range;
			// For a target of type 2 the monster's radius is added, so a 3.0 range against a 1.5
			// radius reaches up to 4.5.
			if (2 == target.type)
			{
				range += ((Monster) target).master.radius;
			}
			if (range < distance)
			{
				if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
				{
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, target.name + "が離れているため" + this.skill.name + "を実行できない", ChatLog.TYPE_BATTLE_PC));
				}
				return false;
			}
			if (playerCharacter.statusNow.sp < this.skill.costSp)
			{
				if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
				{
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, Action.NOT_ENOUGH_SP, ChatLog.TYPE_BATTLE_PC));
				}
				return false;
			}
			// Every cost item is checked for count, not just the discarded ones, and a missing
			// item fails the same way as too few.
			for (int i = 0; i < this.skill.costItems.Length; i++)
			{
				Item item = FieldData.PLAYER_ITEMBAG.findMasterId(this.skill.costItems[i].mstItemId);
				if (item == null || item.stack < this.skill.costItems[i].count)
				{
					if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
					{
						FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, Action.NOT_ENOUGH_ITEM, ChatLog.TYPE_BATTLE_PC));
					}
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// With no multi-hit data only the target is returned, at distance 0. Otherwise the list
		/// holds the target first when it is in the scene list, then other valid characters within
		/// the multi-hit range and angle, nearest first, capped at the multi-hit count.
		/// </summary>
		protected CharacterDistance[] getCharacters(MasterMultiHit mstMultiHit)
		{
			if (mstMultiHit == null)
			{
				CharacterDistance characterDistance = new CharacterDistance(target, 0f);
				return new CharacterDistance[]
				{
					characterDistance
				};
			}
			CharacterDistance head = null;
			float baseDegree = VectorUtil.get2DDegree(owner.position, target.position);
			for (CharacterBase next = fieldScene.allCharacterList.character; next != null; next = next.next)
			{
				// The target is pushed to the front with distance 0 and skips the dead and
				// target-type filters, so it stays at the head whatever order the scene list has.
				if (target.id.Equals(next.id))
				{
					CharacterDistance targetDistance = new CharacterDistance(next, 0f);
					targetDistance.next = head;
					head = targetDistance;
				}
				else
				{
					// Other characters are filtered the same way as in isUseCheck: dead ones only
					// for resurrection, living ones otherwise.
					if (MasterSkill.TYPE_RESURRECTION == this.skill.type)
					{
						if (3 != next.condition)
						{
							continue;
						}
					}
					else
					{
						if (3 == next.condition)
						{
							continue;
						}
					}
					if (this.skill.isTarget(next))
					{
						// Both distance and angle are measured from the target, and the angle is
						// compared with the owner-to-target direction, so the area opens out
						// behind the target as seen from the owner.
						float distance = VectorUtil.get3DLength(target.position, next.position);
						if (mstMultiHit.range >= distance)
						{
							float degree = VectorUtil.get2DDegree(target.position, next.position);
							degree -= baseDegree;
							// The difference is wrapped into -180..180 before taking its size:
							// with the base at 10 and the character at 350, 340 becomes -20, so
							// the angle is 20.
							if (degree > 180f)
							{
								degree -= 360f;
							}
							else if (degree < -180f)
							{
								degree += 360f;
							}
							degree = FastMath.Abs(degree);
							if (mstMultiHit.degree >= degree)
							{
								// Insertion keeps the list sorted by distance; on equal distance
								// the new entry goes after the ones already there.
								CharacterDistance candidate = new CharacterDistance(next, distance);
								if (head == null)
								{
									head = candidate;
								}
								else if (candidate.distance < head.distance)
								{
									candidate.next = head;
									head = candidate;
								}
								else
								{
									CharacterDistance node = head;
									for (;;)
									{
										if (node.next == null)
										{
											node.next = candidate;
											break;
										}
										if (candidate.distance < node.next.distance)
										{
											candidate.next = node.next;
											node.next = candidate;
											break;
										}
										node = node.next;
									}
								}
							}
						}
					}
				}
			}
			// The list is cut after the count-th node, so it never holds more than the multi-hit
			// count; with a count of zero or less, one entry is still kept.
			int count = 0;
			for (CharacterDistance node = head; node != null; node = node.next)
			{
				count++;
				if (mstMultiHit.count <= count)
				{
					node.next = null;
					break;
				}
			}
			CharacterDistance[] result = new CharacterDistance[count];
			count = 0;
			for (CharacterDistance node = head; node != null; node = node.next)
			{
				result[count] = node;
				count++;
			}
			return result;
		}

		/// <summary>
		/// Builds a zero-damage hit log for each chosen character and rolls the skill's buff on it,
		/// then queues the whole action log for sending; skillLevel starts at 1 because it indexes
		/// levels by level minus one.
		/// </summary>
		protected void useBuffSkill(ActionLog actLog, int skillLevel)
		{
			// When a summoned monster casts a skill whose first target type is a player type, the
			// main player becomes the target instead.
			if (owner.isMySummonedMonster() && this.skill.targetTypes.Length >= 1)
			{
				if (this.skill.targetTypes[0] == MasterActiveSkill.TARGET_TYPE_PLAYER || this.skill.targetTypes[0] == MasterActiveSkill.TARGET_TYPE_MAIN_PLAYER || this.skill.targetTypes[0] == MasterActiveSkill.TARGET_TYPE_OTHER_PLAYER)
				{
					target = fieldScene.pc;
				}
			}
			CharacterDistance[] characters = getCharacters(this.skill.getMasterMultiHit());
			DamageLog previousLog = null;
			for (int i = 0; i < characters.Length; i++)
			{
				DamageLog damageLog = new DamageLog();
				damageLog.targetType = characters[i].character.type;
				damageLog.targetId = characters[i].character.id;
				damageLog.damage = 0;
				damageLog.isHit = true;
				if (this.skill.buffId != 0)
				{
					MasterBuff masterBuff = MasterData.MASTER_BUFFS[this.skill.buffId - 1];
					// For the main player the roll uses the buff's base odds only, and a success
					// is queued in the player buff set instead of being set here.
					if (1 == characters[i].character.subType)
					{
						int rand = GameThread.random.nextInt(100);
						if (rand < masterBuff.odds)
						{
							Buff buff = new Buff();
							buff.id = this.skill.buffId;
							buff.scale = this.skill.levels[skillLevel - 1].buffScale;
							buff.isDelete = false;
							fieldScene.periodicConnect.playerBuffSet.set(buff);
						}
					}
					else if (3 == characters[i].character.subType)
					{
						Monster monster = (Monster) characters[i].character;
						float resist = 0f;
						if (MasterBuff.RESIST_NON != masterBuff.resistType)
						{
							int resistStat = 0;
							if (MasterBuff.RESIST_STR == masterBuff.resistType)
							{
								resistStat = monster.master.baseStatus.str;
							}
							else if (MasterBuff.RESIST_DEX == masterBuff.resistType)
							{
								resistStat = monster.master.baseStatus.dex;
							}
							else if (MasterBuff.RESIST_INT == masterBuff.resistType)
							{
								resistStat = monster.master.baseStatus.inte;
							}
							else if (MasterBuff.RESIST_VIT == masterBuff.resistType)
							{
								resistStat = monster.master.baseStatus.vit;
							}
							else if (MasterBuff.RESIST_AGI == masterBuff.resistType)
							{
								resistStat = monster.master.baseStatus.agi;
							}
							else if (MasterBuff.RESIST_LUK == masterBuff.resistType)
							{
								resistStat = monster.master.baseStatus.luk;
							}
							// Resistance grows 0.006 per point above 30, so a stat of 80 gives
							// 0.3; a stat of 197 or more reaches 1 or more and the buff cannot
							// land.
							resist = (resistStat - 30) * 0.006f;
						}
						if (1f > resist)
						{
							// Odds are percent plus the per-level bonus, then scaled down for
							// targets after the first. With base 40, level 3 and an add of 5 the
							// odds are 0.5, the third target (i = 2) gets 0.4, and resistance 0.3
							// makes that 0.28.
							float odds = (masterBuff.odds + (float)(skillLevel - 1) * this.skill.buffAddOdds) * 0.01f;
							// From the seventh target on the odds are halved; targets two to six
							// lose a tenth for each step down the list.
							if (5 < i)
							{
								odds *= 0.5f;
							}
							else if (0 < i)
							{
								odds = odds * (10 - i) * 0.1f;
							}
							odds *= 1f - resist;
							damageLog.isBuff = odds > GameThread.random.nextFloat();
						}
						else
						{
							damageLog.isBuff = false;
						}
						if (damageLog.isBuff)
						{
							monster.changeStatus.setGroup(masterBuff.group);
						}
					}
					else if (owner.isMySummonedMonster() && 2 == characters[i].character.subType)
					{
						damageLog.isBuff = true;
					}
				}
				// Logs are chained in target order, with the first one hung on the action log and
				// each later one linked from the one before.
				if (actLog.damageLog == null)
				{
					actLog.damageLog = damageLog;
				}
				else
				{
					previousLog.next = damageLog;
				}
				previousLog = damageLog;
			}
			fieldScene.periodicConnect.playerAttackLogSet.set(actLog);
		}

		/// <summary>
		/// Damage is kept as a negative value that is added to the monster's HP. Each target gets a
		/// hit roll, a damage value, bonuses and an attribute modifier, then a buff roll, a damage
		/// popup and a chat line, and its log is linked in the same way as in useBuffSkill.
		/// </summary>
		protected void useAttackSkill(BaseStatus baseStatus, BattleStatus battleStatus, ActionStatus actionStatus, ActionLog actLog, bool playerFlag, int skillLevel)
		{
			MasterMultiHit masterMultiHit = skill.getMasterMultiHit();
			CharacterDistance[] characters = getCharacters(masterMultiHit);
			DamageLog previousLog = null;
			for (int i = 0; i < characters.Length; i++)
			{
				Monster monster = null;
				try
				{
					// Every chosen character must be a Monster; if one is not, the method returns
					// at once, so no log for this action is queued.
					monster = (Monster) characters[i].character;
				}
				catch (Exception)
				{
					Tools.trace("perhaps player's minion uses the skill of enemies");
					return;
				}
				DamageLog damageLog = new DamageLog();
				damageLog.targetType = monster.type;
				damageLog.targetId = monster.id;
				int atk;
				int matk;
				// A summon supplies its own attack values, but the physical hit roll below still
				// uses the given battleStatus hit.
				if (owner.isMySummonedMonster())
				{
					SummonedMonster summonedMonster = (SummonedMonster) owner;
					atk = summonedMonster.getAtk();
					matk = summonedMonster.getMatk();
				}
				else
				{
					atk = battleStatus.atk;
					matk = battleStatus.matk;
				}
				// Magical skills always hit; physical ones roll hit against the monster's avoid
				// and leave the damage unset on a miss.
				if (skill.isMagical)
				{
					damageLog.isHit = true;
					damageLog.damage = BattleUtil.calcMagicalDamage(matk, monster.changeStatus.mdef, 1, false);
				}
				else
				{
					damageLog.isHit = BattleUtil.isHit(battleStatus.hit, monster.changeStatus.avoid, false);
					if (damageLog.isHit)
					{
						damageLog.damage = BattleUtil.calcPhysicalDamage(atk, monster.changeStatus.def, 1, false);
					}
				}
				if (damageLog.isHit)
				{
					damageLog.damage = BattleUtil.dexCurrection(baseStatus.dex, damageLog.damage);
					if (masterMultiHit != null)
					{
						// Split damage is shared across everyone hit, so -300 over three targets
						// is -100 each.
						if (masterMultiHit.isSplit)
						{
							damageLog.damage /= characters.Length;
						}
						// Falloff applies only to characters away from the target: with
						// magnification 0.5, range 10 and distance 4 the factor is 1 - 0.5 * 0.4 =
						// 0.8, turning -100 into -80.
						if (0f < characters[i].distance)
						{
							damageLog.damage = (int)(damageLog.damage * (1f - (1f - masterMultiHit.magnification) * characters[i].distance / masterMultiHit.range));
						}
					}
					// Any result of zero or more becomes -1, so a landed hit always removes at
					// least one HP.
					if ( -1 < damageLog.damage)
					{
						damageLog.damage = -1;
					}
					// Race and attribute bonuses are percentages of the current damage, using
					// integer division: -200 with a 10 percent race bonus adds -20, giving -220.
					if (actionStatus != null)
					{
						if (actionStatus.raceAtks[monster.master.raceId - 1] != 0)
						{
							int raceBonus = damageLog.damage * actionStatus.raceAtks[monster.master.raceId - 1] / 100;
							damageLog.damage += raceBonus;
						}
						if (actionStatus.attrAtks[monster.master.attributeId - 1] != 0)
						{
							int attrBonus = damageLog.damage * actionStatus.attrAtks[monster.master.attributeId - 1] / 100;
							damageLog.damage += attrBonus;
						}
					}
					if ( -1 < damageLog.damage)
					{
						damageLog.damage = -1;
					}
					// The skill's own attribute takes priority; without one, a player attack uses
					// the right-hand weapon's attribute, and any other case counts as no
					// attribute.
					if (this.skill.attributeId != 0)
					{
						damageLog.damage = BattleUtil.calcAttributeDamage(damageLog.damage, this.skill.attributeId, monster.master.attributeId);
					}
					else
					{
						int attackAttributeId = MasterAttribute.ID_NON;
						if (playerFlag)
						{
							PCModel pcModel = (PCModel) fieldScene.pc.model;
							Item item = pcModel.getEquipments()[PCModel.EQUIPMENT_SLOT_RIGHT_HAND - 1];
							if (item != null)
							{
								attackAttributeId = item.getAttributeId();
							}
						}
						damageLog.damage = BattleUtil.calcAttributeDamage(damageLog.damage, attackAttributeId, monster.master.attributeId);
					}
					// Adding the negative damage lowers HP.
					monster.statusNow.hp += damageLog.damage;
					if (this.skill.buffId != 0)
					{
						MasterBuff masterBuff = MasterData.MASTER_BUFFS[this.skill.buffId - 1];
						float resist = 0f;
						if (MasterBuff.RESIST_NON != masterBuff.resistType)
						{
							int resistStat = 0;
							if (MasterBuff.RESIST_STR == masterBuff.resistType)
							{
								resistStat = monster.master.baseStatus.str;
							}
							else if (MasterBuff.RESIST_DEX == masterBuff.resistType)
							{
								resistStat = monster.master.baseStatus.dex;
							}
							else if (MasterBuff.RESIST_INT == masterBuff.resistType)
							{
								resistStat = monster.master.baseStatus.inte;
							}
							else if (MasterBuff.RESIST_VIT == masterBuff.resistType)
							{
								resistStat = monster.master.baseStatus.vit;
							}
							else if (MasterBuff.RESIST_AGI == masterBuff.resistType)
							{
								resistStat = monster.master.baseStatus.agi;
							}
							else if (MasterBuff.RESIST_LUK == masterBuff.resistType)
							{
								resistStat = monster.master.baseStatus.luk;
							}
							resist = (resistStat - 30) * 0.006f;
						}
						if (1f > resist)
						{
							float odds = (masterBuff.odds + (float)(skillLevel - 1) * this.skill.buffAddOdds) * 0.01f;
							if (5 < i)
							{
								odds *= 0.5f;
							}
							else if (0 < i)
							{
								odds = odds * (10 - i) * 0.1f;
							}
							odds *= 1f - resist;
							damageLog.isBuff = odds > GameThread.random.nextFloat();
						}
						else
						{
							damageLog.isBuff = false;
						}
						if (damageLog.isBuff)
						{
							monster.changeStatus.setGroup(masterBuff.group);
						}
					}
					fieldScene.pc.setSpecialBuff(fieldScene, 1);
				}
				// A monster that had no target is marked isRepulse when it is attacked.
				if (monster.targetId == null)
				{
					monster.isRepulse = true;
				}
				monster.deadMotionWaitFrame = this.skill.deadMotionWait;
				// The popup colour depends on critical and hit flags, but this method never sets
				// isCritical itself.
				uint col = (damageLog.isCritical && damageLog.isHit) ? 4294967040u : 4294901760u;
				uint stroke = 4294934528u;
				DamageView.addDamageList(monster.position, col, stroke, fieldScene.fieldCamera.viewTransform, damageLog, 0);
				if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
				{
					if (damageLog.isHit)
					{
						// The amount is shown as a positive number by negating the stored damage.
						FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, owner.name + "は" + monster.name + "に" + ((-1 * damageLog.damage)).ToString() + "の攻撃", ChatLog.TYPE_BATTLE_PC));
					}
					else
					{
						FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, owner.name + "は" + monster.name + "への攻撃ﾐｽ", ChatLog.TYPE_BATTLE_PC));
					}
				}
				if (actLog.damageLog == null)
				{
					actLog.damageLog = damageLog;
				}
				else
				{
					previousLog.next = damageLog;
				}
				previousLog = damageLog;
			}
			fieldScene.periodicConnect.playerAttackLogSet.set(actLog);
		}

		/// <summary>
		/// frame holds elapsed seconds. Returns true once the motion is over, after refreshing the
		/// target HP display; otherwise works out motionFrame and fires any effect slots that are
		/// now due, returning false.
		/// </summary>
		public override bool update()
		{
			frame += Ellicia.gameThread.elapseTimeBySec;
			if (1 == owner.type)
			{
				// For owners of type 1 the skill's motionTime in milliseconds sets the length, and
				// motionFrame scales elapsed time to the motion's frame count: with 1500 ms and 30
				// frames, 0.5 s gives frame 10.
				if (frame * 1000f > skill.motionTime)
				{
					fieldScene.target.UpdateHP();
					return true;
				}
				motionFrame = getMaxFrame() * frame / (skill.motionTime / 1000f);
			}
			else
			{
				// With no action table loaded the action simply lasts one second; with one,
				// elapsed seconds are compared directly with its frame count.
				if (!activeActionTable.isCreated)
				{
					if (frame > 1f)
					{
						fieldScene.target.UpdateHP();
						return true;
					}
				}
				else
				{
					float maxFrame = getMaxFrame();
					if (frame > maxFrame)
					{
						fieldScene.target.UpdateHP();
						return true;
					}
				}
				motionFrame = frame;
			}

			// Effects fire only while the target has a position, and mounts of either side are
			// passed along so moves can start from the right bones.
			if (target != null && target.position != null)
			{
				Mount ownerMount = null;
				Mount targetMount = null;
				if (1 == owner.type && owner.isMountingAndCreated())
				{
					ownerMount = ((PlayerCharacter) owner).mount;
				}
				if (1 == target.type && target.isMountingAndCreated())
				{
					targetMount = ((PlayerCharacter) target).mount;
				}
				for (int i = 0; i < isEffectStarts.Length; i++)
				{
					for (int j = 0; j < isEffectStarts[i].Length; j++)
					{
						// Start frames are in tenths of a motion frame, so frame 10 releases slots
						// whose start frame is 100 or less; each slot fires once because its flag
						// is set first.
						if (!isEffectStarts[i][j] && motionFrame * 10f >= effectStartFrames[i][j])
						{
							isEffectStarts[i][j] = true;
							if (EffectAnimation.MOVE_ANIMATION == skill.effects[i].animationType)
							{
								MasterMove masterMove = MasterData.MASTER_MOVES[skill.effects[i].animationId - 1];
								// A move animation spawns one move per source bone listed in its
								// master data.
								for (int k = 0; k < masterMove.fromTraceBones.Length; k++)
								{
									Move move = new Move(skill.effects[i].animationId, fieldScene.fieldCamera);
									move.create(owner, masterMove.fromTraceBones[k], target, ownerMount, targetMount);
									fieldScene.effectPlayer.add(owner, skill.effects[i].type, skill.effects[i].id, skill.effects[i].playFrame, move);
								}
							}
							else if (EffectAnimation.MOTION_SYNCHRO_ANIMATION == skill.effects[i].animationType)
							{
								// Motion-synchronised effects need the loaded action table and are
								// skipped without it.
								if (activeActionTable.isCreated)
								{
									MotionSynchro motionSynchro = new MotionSynchro(skill.effects[i].animationId, owner, fieldScene.fieldCamera, null);
									fieldScene.effectPlayer.add(owner, skill.effects[i].type, skill.effects[i].id, skill.effects[i].playFrame, motionSynchro);
								}
							}
							else if (EffectAnimation.PARTICLE_ANIMATION == skill.effects[i].animationType)
							{
								MasterParticle masterParticle = MasterData.MASTER_PARTICLES[skill.effects[i].animationId - 1];
								// A particle animation spawns one particle for each trace id in
								// its master data.
								for (int k = 0; k < masterParticle.traceIds.Length; k++)
								{
									Particle particle = new Particle(skill.effects[i].animationId, fieldScene.fieldCamera);
									particle.create(owner, target, masterParticle.traceIds[k]);
									fieldScene.effectPlayer.add(owner, skill.effects[i].type, skill.effects[i].id, skill.effects[i].playFrame, particle);
								}
							}
							// The sound effect plays only once per action, taken from the first
							// effect slot that fires.
							if (!isSEStart)
							{
								fieldScene.sePlayer.play(skill.effects[i].seId);
								isSEStart = true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Picks the mounted skill motion from the weapon id for weapon skills, and the exercise
		/// motion for magic skills.
		/// </summary>
		private void Set_MountMotion()
		{
			if (skill.motionType == MasterActiveSkill.WEAPON_MOTION)
			{
				int weaponId = ((PCModel) owner.model).getWeaponId();
				switch (weaponId)
				{
					case 1:
						activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_sow;
						break;
					case 2:
						activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_dsow;
						break;
					case 3:
						activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_wand;
						break;
					case 4:
						activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_kn;
						break;
					case 5:
						activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_bow;
						break;
					case 6:
						activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_aks;
						break;
					case 7:
						activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_daks;
						break;
					case 8:
						activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_han;
						break;
					case 9:
						activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_xbow;
						break;
					case 10:
						// Weapon id 10 maps to the fishing motion, and ids 3 and 11 share the same
						// motion.
						activeActionIndex = MasterData.MOUNT_MOTION_TABLE.fishing;
						break;
					case 11:
						activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_wand;
						break;
					case 12:
						activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_gun;
						break;
					case 13:
						activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_twsow;
						break;
					case 14:
						activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_lans;
						break;
					case 15:
						activeActionIndex = MasterData.MOUNT_MOTION_TABLE.skill_dlans;
						break;
					case 16:
						activeActionIndex = MasterData.MOUNT_MOTION_TABLE.attack_rap;
						break;
					// An unlisted weapon id leaves activeActionIndex as it was, and other motion
					// types change nothing.
					default:
						return;
				}
			}
			else if (skill.motionType == MasterActiveSkill.MAGIC_MOTION)
			{
				activeActionIndex = MasterData.MOUNT_MOTION_TABLE.exercise;
			}
		}
	}
}
