/*
 * Runs a healing skill for a summoned minion. After the target check and the chat notice, it
 * collects characters in range through getCharacters with the skill's multi-hit data. It heals
 * each one by the minion's magic attack, scaled by split and distance rules. It may roll a buff on
 * the player, shows a heal number, and chains one DamageLog per character onto the ActionLog. The
 * log is queued for the server unless the target is the caller's own minion.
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
	using MasterBuff = com.garnorex.ellicia.master.MasterBuff;
	using Buff = com.garnorex.ellicia.buff.Buff;
	public class MyMinionSkillHealAction : ActiveSkillAction
	{
		private MasterActiveSkill masterSkill;

		public MyMinionSkillHealAction(FieldScene fs, MasterActiveSkill mstSkill, CharacterBase own, CharacterBase target) : base(fs, mstSkill, own, target)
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
			actionLog.skillLevel = 1;
			actionLog.delay = masterSkill.delay;

			SummonedMonster summoned = (SummonedMonster) owner;
			actionLog.summonIndex = summoned.summonIndex;

			MasterMultiHit multiHit = this.skill.getMasterMultiHit();
			CharacterDistance[] cds = getCharacters(multiHit);

			com.garnorex.ellicia.character.log.DamageLog damageLogOld = null;

			// An empty result leaves actionLog.damageLog null, and no healing happens.
			for (int i = 0; i < cds.Length; i++)
			{
				com.garnorex.ellicia.character.log.DamageLog damageLog = new com.garnorex.ellicia.character.log.DamageLog();
				damageLog.damage = summoned.getMatk();

				if (multiHit != null)
				{
					if (multiHit.isSplit)
					{
						// Split divides the heal evenly across targets with integer division, e.g.
						// 100 over 3 targets gives 33 each.
						damageLog.damage = damageLog.damage / cds.Length;
					}

					if (0 < cds[i].distance)
					{
						// Heal falls off linearly with distance down to magnification at the full
						// range; e.g. 50 with magnification 0.5, distance 2, range 4 gives 50 × (1
						// − 0.5 × 2/4) = 37.5, truncated to 37.
						damageLog.damage = (int)(damageLog.damage * (1 - (1 - multiHit.magnification) * cds[i].distance / multiHit.range));
					}
				}

				// subType 1 receives the player heal; the player's HP is capped at its maximum, like
				// the minion branch below.
				if (1 == cds[i].character.subType)
				{
					fieldScene.pc.statusNow.hp += damageLog.damage;

					if (fieldScene.pc.statusNow.hp > fieldScene.pc.statusMax.hp)
					{
						fieldScene.pc.statusNow.hp = fieldScene.pc.statusMax.hp;
					}

					if (this.skill.buffId != 0)
					{
						// Buff ids are 1-based, so the master table is indexed at id − 1.
						MasterBuff mstBuff = com.garnorex.ellicia.master.MasterData.MASTER_BUFFS[this.skill.buffId - 1];
						// nextInt(100) yields 0 to 99, so a master odds of 30 gives a 30 percent
						// chance.
						int odds = GameThread.random.nextInt(100);

						if (odds < mstBuff.odds)
						{
							Buff buff = new Buff();
							buff.id = this.skill.buffId;
							// skillLevel is 1 here, so the scale always comes from the first level
							// entry.
							buff.scale = this.skill.levels[actionLog.skillLevel - 1].buffScale;
							buff.isDelete = false;

							fieldScene.periodicConnect.playerBuffSet.set(buff);
						}
					}
				}

				// Checked separately from the subType branch, so each test applies on its own.
				if (cds[i].character.isMySummonedMonster())
				{
					cds[i].character.statusNow.hp += damageLog.damage;

					if (cds[i].character.statusNow.hp > cds[i].character.statusMax.hp)
					{
						cds[i].character.statusNow.hp = cds[i].character.statusMax.hp;
					}
				}

				if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
				{
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, owner.name + "は" + cds[i].character.name + "に" + damageLog.damage + "の回復", ChatLog.TYPE_BATTLE_PC));
				}

				damageLog.targetType = cds[i].character.type;
				damageLog.targetId = cds[i].character.id;
				damageLog.isHit = true;

				DamageView.addDamageList(cds[i].character.position, 0xFF00FF00u, 0xFF00FFFFu, fieldScene.fieldCamera.viewTransform, damageLog, 0);

				// The first log heads the chain; later ones are appended through damageLogOld,
				// keeping target order.
				if (actionLog.damageLog == null)
				{
					actionLog.damageLog = damageLog;
				}
				else
				{
					damageLogOld.next = damageLog;
				}
				damageLogOld = damageLog;
			}

			// Heals aimed at the caller's own minion are kept local; other targets send the whole
			// chain through the attack log set.
			if (!target.isMySummonedMonster())
			{
				fieldScene.periodicConnect.playerAttackLogSet.set(actionLog);
			}

			return true;
		}
	}

}
