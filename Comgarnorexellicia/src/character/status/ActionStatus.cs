/*
 * Builds a character's final status from a raw base status plus all its bonus sources. Callers
 * reset the accumulators with clear(), feed equipment, avatars, job, skills and buffs through the
 * set*Correction methods, then call calcStatus, which writes the public baseStatus, status and
 * battleStatus. The private multi* objects sum multiplier offsets and the add* objects sum flat
 * bonuses, while the id arrays and specialBuffs collect totals from the same bonus records. Every
 * set*Correction adds onto what is already stored, so skipping clear() between rebuilds counts
 * each bonus again.
 */
namespace com.garnorex.ellicia.character.status
{
	public class ActionStatus
	{
		public BaseStatus															baseStatus;
		public Status																status;
		public BattleStatus															battleStatus;
		/// <summary>
		/// These arrays hold per-id totals, sized by MasterAttribute.ID_NUM, MasterRace.ID_NUM and
		/// MasterBuff.GROUP_NUM; addMstBonus adds a record's arrays element by element and clear()
		/// zeroes them.
		/// </summary>
		public int[]																attrAtks;
		public int[]																attrDefs;
		public int[]																raceAtks;
		public int[]																raceDefs;
		public int[]																buffResists;
		/// <summary>
		/// Scale from a level-penalty buff, or null when none applies; calcStatus multiplies the
		/// raw base status by it before any bonus.
		/// </summary>
		public Float																levelPenaltyScale;
		public com.garnorex.ellicia.buff.SpecialBuff[]								specialBuffs;
		private BaseStatus															multiBase;
		private BaseStatus															addBase;
		private Status																multiJobCorrectionStatus;
		private Status																multiStatus;
		private Status																addStatus;
		private BattleStatus														multiBattle;
		private BattleStatus														addBattle;
		/// <summary>
		/// Replaced, not accumulated, by each setActiveSkillCorrection call and null when no active
		/// skill applies; calcStatus applies them after all other battle bonuses.
		/// </summary>
		private BattleStatus														multiActiveSkillStatus;
		private BattleStatus														addActiveSkillStatus;

		public ActionStatus()
		{
			status												= new Status(Status.TYPE_ADD);
			baseStatus											= new BaseStatus(BaseStatus.TYPE_ADD);
			battleStatus										= new BattleStatus(BattleStatus.TYPE_ADD);
			attrAtks											= new int[com.garnorex.ellicia.master.MasterAttribute.ID_NUM];
			attrDefs											= new int[com.garnorex.ellicia.master.MasterAttribute.ID_NUM];
			raceAtks											= new int[com.garnorex.ellicia.master.MasterRace.ID_NUM];
			raceDefs											= new int[com.garnorex.ellicia.master.MasterRace.ID_NUM];
			buffResists											= new int[com.garnorex.ellicia.master.MasterBuff.GROUP_NUM];
			multiStatus											= new Status(Status.TYPE_MULTI);
			addStatus											= new Status(Status.TYPE_ADD);
			multiBase											= new BaseStatus(BaseStatus.TYPE_MULTI);
			addBase												= new BaseStatus(BaseStatus.TYPE_ADD);
			multiBattle											= new BattleStatus(BattleStatus.TYPE_MULTI);
			addBattle											= new BattleStatus(BattleStatus.TYPE_ADD);
			multiJobCorrectionStatus							= new Status(Status.TYPE_MULTI);
			multiActiveSkillStatus								= null;
			addActiveSkillStatus								= null;
			levelPenaltyScale									= null;
			specialBuffs										= new com.garnorex.ellicia.buff.SpecialBuff[5];
		}

		/// <summary>
		/// Drops the status objects and the penalty, but the id arrays and specialBuffs stay;
		/// clear() and calcStatus dereference the nulled fields, so they cannot be used afterwards.
		/// </summary>
		public void																dispose()
		{
			status												= null;
			baseStatus											= null;
			battleStatus										= null;
			addStatus											= null;
			multiStatus											= null;
			multiBase											= null;
			addBase												= null;
			multiBattle											= null;
			addBattle											= null;
			multiJobCorrectionStatus							= null;
			multiActiveSkillStatus								= null;
			addActiveSkillStatus								= null;
			levelPenaltyScale									= null;
		}

		/// <summary>
		/// Resets every accumulator to its neutral value so a new set of corrections can be
		/// gathered; the public results are left untouched until the next calcStatus.
		/// </summary>
		public void																clear()
		{
			multiStatus.clear();
			addStatus.clear();
			multiBase.clear();
			addBase.clear();
			multiBattle.clear();
			addBattle.clear();
			multiJobCorrectionStatus.clear();
			multiActiveSkillStatus								= null;
			addActiveSkillStatus								= null;
			levelPenaltyScale									= null;
			for (int i = 0; i < attrAtks.Length; i++ ) { attrAtks[i ] = 0; }
			for (int i = 0; i < attrDefs.Length; i++ ) { attrDefs[i ] = 0; }
			for (int i = 0; i < raceAtks.Length; i++ ) { raceAtks[i ] = 0; }
			for (int i = 0; i < raceDefs.Length; i++ ) { raceDefs[i ] = 0; }
			for (int i = 0; i < buffResists.Length; i++ ) { buffResists[i ] = 0; }
			// Special-buff slots are kept and only their odds restart at 0; addSpecialBuff adds
			// odds back when the same buff returns.
			for (int i = 0; i < specialBuffs.Length; i++ ) { if (null != specialBuffs[i ]) { specialBuffs[i ].odds = 0; } }
		}

		/// <summary>
		/// A slot whose master equals mst gets mst.odds added, otherwise the first empty slot gets
		/// a new SpecialBuff; because slots fill in order without gaps, a match is met before an
		/// empty slot. When all slots hold other buffs, the array is copied into one five longer,
		/// so five full slots become ten with the new buff at index 5.
		/// </summary>
		private void															addSpecialBuff(com.garnorex.ellicia.master.MasterSpecialBuff mst)
		{
			for (int i = 0; i < specialBuffs.Length; i++ )
			{
				if (null == specialBuffs[i ])
				{
					specialBuffs[i ]							= new com.garnorex.ellicia.buff.SpecialBuff(mst);
					break;
				}
				else if (specialBuffs[i ].getMst().equal(mst))
				{
					specialBuffs[i ].odds						+= mst.odds;
					break;
				}
				else if ((i + 1) == specialBuffs.Length)
				{
					com.garnorex.ellicia.buff.SpecialBuff[] sbs	= new com.garnorex.ellicia.buff.SpecialBuff[specialBuffs.Length + 5];
					for (int j = 0; j < specialBuffs.Length; j++ )
					{
						sbs[j ]									= specialBuffs[j ];
					}
					sbs[specialBuffs.Length ]					= new com.garnorex.ellicia.buff.SpecialBuff(mst);
					specialBuffs								= sbs;
					break;
				}
			}
		}

		/// <summary>
		/// The six status objects are always merged; each array is skipped when the record's is
		/// null, and otherwise read at every index of the matching total.
		/// </summary>
		private void															addMstBonus(com.garnorex.ellicia.master.MasterBonusStatus mst)
		{
			multiStatus.add(mst.multiStatus);
			addStatus.add(mst.addStatus);
			multiBase.add(mst.multiBaseStatus);
			addBase.add(mst.addBaseStatus);
			multiBattle.add(mst.multiBattleStatus);
			addBattle.add(mst.addBattleStatus);
			if (null != mst.attrAtks) { for (int i = 0; i < attrAtks.Length; i++ ) { attrAtks[i ] += mst.attrAtks[i ]; } }
			if (null != mst.attrDefs) { for (int i = 0; i < attrDefs.Length; i++ ) { attrDefs[i ] += mst.attrDefs[i ]; } }
			if (null != mst.raceAtks) { for (int i = 0; i < raceAtks.Length; i++ ) { raceAtks[i ] += mst.raceAtks[i ]; } }
			if (null != mst.raceDefs) { for (int i = 0; i < raceDefs.Length; i++ ) { raceDefs[i ] += mst.raceDefs[i ]; } }
			if (null != mst.buffResists) { for (int i = 0; i < buffResists.Length; i++ ) { buffResists[i ] += mst.buffResists[i ]; } }
		}

		/// <summary>
		/// Each item adds its master bonus, its upgrade-scaled weapon or armour values, its special
		/// buff and those of every non-null sphere. isEnd marks slots already counted: after an
		/// item is handled, each 1-based slot in its equipmentSlot list is marked, so an item
		/// listing slots 1 and 2 is counted at index 0 and skipped at index 1.
		/// </summary>
		public void																setEquipmentCorrection(com.garnorex.ellicia.item.Item[] equipments)
		{
			bool[] isEnd										= new bool[equipments.Length];
			for (int i = 0; i < isEnd.Length; i++ ) { isEnd[i ]	= false; }
			for (int i = 0; i < equipments.Length; i++ )
			{
				if (isEnd[i ] == false)
				{
					if (null == equipments[i ]) { isEnd[i ]		= true; }
					else
					{
						com.garnorex.ellicia.master.item.MasterEquipment mst
															= (com.garnorex.ellicia.master.item.MasterEquipment)equipments[i ].getMaster();
						addMstBonus(mst.getMstBonusStatus());
						addBattle.add(mst, mst.weaponId, equipments[i ].upgrade, mst.level, equipments[i ].isHighQuality);
						if (mst.specialBuffId != 0) { addSpecialBuff(mst.getMstSpecialBuff()); }
						for (int j = 0; j < equipments[i ].spheres.Length; j++ )
						{
							if (null != equipments[i ].spheres[j ])
							{
								addMstBonus(equipments[i ].spheres[j ].getMstBonusStatus());
								if (equipments[i ].spheres[j ].specialBuffId != 0) { addSpecialBuff(equipments[i ].spheres[j ].getmstSpecialBuff()); }
							}
						}
						for (int j = 0; j < mst.equipmentSlot.Length; j++ ) { isEnd[mst.equipmentSlot[j ] - 1]
															= true; }
					}
				}
			}
		}

		/// <summary>
		/// Walked like equipment, but only masters with the USE_AVATAR flag add their bonus and any
		/// per-item bonusStatus; items without the flag still mark their slots.
		/// </summary>
		public void																setAvatarCorrection(com.garnorex.ellicia.item.Item[] avatars)
		{
			bool[] isEnd										= new bool[avatars.Length];
			for (int i = 0; i < isEnd.Length; i++ ) { isEnd[i ]	= false; }
			for (int i = 0; i < avatars.Length; i++ )
			{
				if (isEnd[i ] == false)
				{
					if (null == avatars[i ]) { isEnd[i ]		= true; }
					else
					{
						com.garnorex.ellicia.master.item.MasterEquipment mst
															= (com.garnorex.ellicia.master.item.MasterEquipment)avatars[i ].getMaster();
						if (mst.isUseFlag(com.garnorex.ellicia.master.item.MasterItem.USE_AVATAR))
						{
							addMstBonus(mst.getMstBonusStatus());
							if (avatars[i ].bonusStatus != null) { addMstBonus(avatars[i ].bonusStatus); }
						}
						for (int j = 0; j < mst.equipmentSlot.Length; j++ ) { isEnd[mst.equipmentSlot[j ] - 1]
															= true; }
					}
				}
			}
		}

		public void																setRidingCorrection(com.garnorex.ellicia.framework.scene.FieldScene fs)
		{
		}

		/// <summary>
		/// A null skill keeps any earlier active-skill objects. Otherwise the bonus is scaled by
		/// the skill's level data, its base parts join the shared accumulators, and fresh battle
		/// objects replace earlier ones, so only the last call's battle bonus survives; status
		/// parts and arrays are not used.
		/// </summary>
		public void																setActiveSkillCorrection(com.garnorex.ellicia.skill.Skill skill)
		{
			if (null == skill) { return; }
			com.garnorex.ellicia.master.MasterBonusStatus mst	= skill.getMaster().getMstBonusStatus().create(skill.getLevelData().scale);
			multiBase.add(mst.multiBaseStatus);
			addBase.add(mst.addBaseStatus);
			multiActiveSkillStatus								= new BattleStatus(BattleStatus.TYPE_MULTI);
			multiActiveSkillStatus.add(mst.multiBattleStatus);
			addActiveSkillStatus								= new BattleStatus(BattleStatus.TYPE_ADD);
			addActiveSkillStatus.add(mst.addBattleStatus);
		}

		/// <summary>
		/// The job's multiplier goes into its own Status accumulator, applied before other
		/// multipliers; then its bonus record, if present, adds its add status and base and battle
		/// parts.
		/// </summary>
		public void																setJobCorrection(com.garnorex.ellicia.job.MasterJob job)
		{
			if (null == job) { return; }
			multiJobCorrectionStatus.add(job);
			com.garnorex.ellicia.master.MasterBonusStatus jobBonus
																= job.getMstBonusStatus();
			if (null == jobBonus) { return; }
			addStatus.add(jobBonus.addStatus);
			multiBase.add(jobBonus.multiBaseStatus);
			addBase.add(jobBonus.addBaseStatus);
			multiBattle.add(jobBonus.multiBattleStatus);
			addBattle.add(jobBonus.addBattleStatus);
		}

		/// <summary>
		/// Skill ids index MASTER_SKILLS from 1. Null slots, non-passive skills and STATE_NO_USE
		/// skills are skipped, and a passive applies only when its master accepts weaponId.
		/// </summary>
		public void																setPassiveSkillCorrection(com.garnorex.ellicia.skill.Skill[] skills, int weaponId)
		{
			for (int i = 0; i < skills.Length; i++ )
			{
				if ((null != skills[i ])
				 && com.garnorex.ellicia.master.MasterData.MASTER_SKILLS[skills[i ].id - 1].isPassive
				 && (com.garnorex.ellicia.skill.Skill.STATE_NO_USE != skills[i ].state))
				{
					com.garnorex.ellicia.master.skill.MasterPassiveSkill mst
															= (com.garnorex.ellicia.master.skill.MasterPassiveSkill)skills[i ].getMaster();
					if (mst.isWeapon(weaponId))
					{
						addMstBonus(mst.getMstBonusStatus().create(skills[i ].getLevelData().scale));
					}
				}
			}
		}

		private bool															isStatusUpBuff(sbyte type)
		{
			if (com.garnorex.ellicia.master.MasterBuff.TYPE_STATUS_UP == type) { return true; }
			if (com.garnorex.ellicia.master.MasterBuff.TYPE_CURSE == type) { return true; }
			if (com.garnorex.ellicia.master.MasterBuff.TYPE_SLOW == type) { return true; }
			return false;
		}

		/// <summary>
		/// A null array is ignored, but each element is dereferenced. Status-up, curse and slow
		/// buffs add their bonus scaled by the buff's scale; for level-penalty buffs only the scale
		/// is kept, so the last one wins.
		/// </summary>
		public void																setBuffCorrection(com.garnorex.ellicia.buff.Buff[] buffs)
		{
			if (null != buffs)
			{
				for (int i = 0; i < buffs.Length; i++ )
				{
					if (isStatusUpBuff(buffs[i ].getMstBuff().type))
					{
						addMstBonus(buffs[i ].getMstBuff().getMstBonusStatus().create(buffs[i ].scale));
					}
					else if (com.garnorex.ellicia.master.MasterBuff.TYPE_LEVEL_PENALTY == buffs[i ].getMstBuff().type)
					{
						levelPenaltyScale					= new Float(buffs[i ].scale);
					}
				}
			}
		}

		/// <summary>
		/// The raw base is copied, shrunk by any level penalty, multiplied and only then given flat
		/// additions, so added points are never multiplied. HP and SP derive from that base and
		/// level before status bonuses and clamping. Battle values apply flat additions before
		/// multipliers, so those are multiplied, then active-skill values last, then correction
		/// clamps.
		/// </summary>
		public void																calcStatus(BaseStatus bs, int level, int weaponId)
		{
			baseStatus.set(bs);
			status.clear();
			battleStatus.clear();

			// Scaling truncates: a penalty of 0.5 turns str 15 into 7.
			if (null != levelPenaltyScale) { baseStatus.multi(levelPenaltyScale.floatValue()); }

			baseStatus.calc(multiBase);
			baseStatus.calc(addBase);

			status.hp											= com.garnorex.ellicia.util.StatusUtil.calcMaxHP(baseStatus, level);
			status.sp											= com.garnorex.ellicia.util.StatusUtil.calcMaxSP(baseStatus, level);
			status.calc(multiJobCorrectionStatus);
			status.calc(multiStatus);
			status.calc(addStatus);
			status.correction();
			battleStatus.hpr									= com.garnorex.ellicia.util.StatusUtil.calcRecoveryHp(baseStatus, status);
			battleStatus.spr									= com.garnorex.ellicia.util.StatusUtil.calcRecoverySp(baseStatus, status);
			battleStatus.atk									= com.garnorex.ellicia.util.StatusUtil.calcAtk(baseStatus, level, weaponId);
			battleStatus.matk									= com.garnorex.ellicia.util.StatusUtil.calcMAtk(baseStatus);
			battleStatus.aspd									= com.garnorex.ellicia.util.StatusUtil.calcASPD(baseStatus, level);
			battleStatus.sspd									= com.garnorex.ellicia.util.StatusUtil.calcSSPD(baseStatus, level);
			battleStatus.hit									= com.garnorex.ellicia.util.StatusUtil.calcHit(baseStatus, level);
			battleStatus.avoid									= com.garnorex.ellicia.util.StatusUtil.calcAvoid(baseStatus, level);
			battleStatus.cri									= com.garnorex.ellicia.util.StatusUtil.calcCritical(baseStatus, level);
			// Movement speed has no formula; it starts at 1000 and only bonus passes change it.
			battleStatus.moveSpeed								= 1000;
			battleStatus.calc(addBattle);
			battleStatus.calc(multiBattle);
			if (null != multiActiveSkillStatus) { battleStatus.calc(multiActiveSkillStatus); }
			if (null != addActiveSkillStatus) { battleStatus.calc(addActiveSkillStatus); }
			battleStatus.correction();
		}
	}
}
