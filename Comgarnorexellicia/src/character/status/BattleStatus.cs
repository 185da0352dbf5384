/*
 * Holds combat values derived from base attributes, using the same TYPE_ADD and TYPE_MULTI scheme
 * as BaseStatus: add merges a bonus into an accumulator, calc applies an accumulator to a value,
 * multi scales and correction clamps the final values. A second add overload turns equipment
 * master data into flat attack and defence bonuses, scaled through BattleUtil.equipBonus by
 * upgrade count, item level and quality.
 */
namespace com.garnorex.ellicia.character.status
{
	public class BattleStatus
	{
		/// <summary>
		/// clear() compares type with the BaseStatus constants, which hold the same values 1 and 2.
		/// </summary>
		public static sbyte															TYPE_ADD = 1;
		public static sbyte															TYPE_MULTI = 2;
		public sbyte																type;
		public int																	hpr;
		public int																	spr;
		public int																	atk;
		public int																	matk;
		public int																	def;
		public int																	mdef;
		public int																	aspd;
		public int																	sspd;
		public int																	hit;
		public int																	avoid;
		public int																	cri;
		public int																	fishing;
		public int																	moveSpeed;
		public int																	specialBuff;

		public BattleStatus(sbyte type)
		{
			this.type																= type;
			clear();
		}

		public void																	clear()
		{
			// All fourteen values, moveSpeed and specialBuff included, reset to the neutral value;
			// a type other than 1 or 2 leaves them as they were.
			if (com.garnorex.ellicia.character.status.BaseStatus.TYPE_ADD == type) { hpr = spr = atk = matk = def = mdef = aspd = sspd = hit = avoid = cri = fishing = moveSpeed = specialBuff = com.garnorex.ellicia.master.MasterBonusStatus.ADD_BASE; }
			else if (com.garnorex.ellicia.character.status.BaseStatus.TYPE_MULTI == type) { hpr = spr = atk = matk = def = mdef = aspd = sspd = hit = avoid = cri = fishing = moveSpeed = specialBuff = com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE; }
		}

		/// <summary>
		/// Reads eight signed 32-bit values then cri as one signed byte; hpr, spr, fishing,
		/// moveSpeed and specialBuff are not read and keep their current values.
		/// </summary>
		public void																	read(java.io.DataInputStream dis)
		{
			atk																		= dis.readInt();
			matk																	= dis.readInt();
			def																		= dis.readInt();
			mdef																	= dis.readInt();
			aspd																	= dis.readInt();
			sspd																	= dis.readInt();
			hit																		= dis.readInt();
			avoid																	= dis.readInt();
			cri																		= dis.readByte();
		}

		/// <summary>
		/// Copies all fourteen values but not type, so the target keeps its own add or multiplier
		/// meaning.
		/// </summary>
		public void																	set(BattleStatus bs)
		{
			hpr																		= bs.hpr;
			spr																		= bs.spr;
			atk																		= bs.atk;
			matk																	= bs.matk;
			def																		= bs.def;
			mdef																	= bs.mdef;
			aspd																	= bs.aspd;
			sspd																	= bs.sspd;
			hit																		= bs.hit;
			avoid																	= bs.avoid;
			cri																		= bs.cri;
			fishing																	= bs.fishing;
			moveSpeed																= bs.moveSpeed;
			specialBuff																= bs.specialBuff;
		}

		/// <summary>
		/// This object's type picks the branch. In multiplier mode each field gains bs's distance
		/// from MULTI_BASE, so a bonus at exactly MULTI_BASE adds nothing and two bonuses of
		/// MULTI_BASE + 5 give MULTI_BASE + 10.
		/// </summary>
		public void																	add(BattleStatus bs)
		{
			if (TYPE_ADD == type)
			{
				hpr																	+= bs.hpr;
				spr																	+= bs.spr;
				atk																	+= bs.atk;
				matk																+= bs.matk;
				def																	+= bs.def;
				mdef																+= bs.mdef;
				aspd																+= bs.aspd;
				sspd																+= bs.sspd;
				hit																	+= bs.hit;
				avoid																+= bs.avoid;
				cri																	+= bs.cri;
				fishing																+= bs.fishing;
				moveSpeed															+= bs.moveSpeed;
				specialBuff															+= bs.specialBuff;
			}
			else if (TYPE_MULTI == type)
			{
				hpr																	+= (bs.hpr - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
				spr																	+= (bs.spr - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
				atk																	+= (bs.atk - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
				matk																+= (bs.matk - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
				def																	+= (bs.def - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
				mdef																+= (bs.mdef - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
				aspd																+= (bs.aspd - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
				sspd																+= (bs.sspd - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
				hit																	+= (bs.hit - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
				avoid																+= (bs.avoid - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
				cri																	+= (bs.cri - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
				fishing																+= (bs.fishing - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
				moveSpeed															+= (bs.moveSpeed - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
				specialBuff															+= (bs.specialBuff - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
			}
		}

		/// <summary>
		/// Only add accumulators take equipment values; a multiplier object ignores the call. A
		/// weapon (weaponId not 0) gets scaling on positive atk and matk, armour (weaponId 0) on
		/// positive def and mdef; all other values, zero or negative ones included, are added raw.
		/// </summary>
		public void																	add(com.garnorex.ellicia.master.item.MasterEquipment mst, int weaponId, int upgradeNum, int itemLv, bool isHQ)
		{
			if (TYPE_ADD == type)
			{
				if ((0 != weaponId) && (0 < mst.atk))
				{
					// The equipBonus result takes the place of the raw mst.atk, which is not added
					// separately in this branch.
					atk																+= com.garnorex.ellicia.util.BattleUtil.equipBonus(mst.atk, upgradeNum, itemLv, isHQ);
				}
				else { atk															+= mst.atk; }
				if ((0 != weaponId) && (0 < mst.matk))
				{
					matk															+= com.garnorex.ellicia.util.BattleUtil.equipBonus(mst.matk, upgradeNum, itemLv, isHQ);
				}
				else { matk															+= mst.matk; }
				if ((0 == weaponId) && (0 < mst.def))
				{
					def																+= com.garnorex.ellicia.util.BattleUtil.equipBonus(mst.def, upgradeNum, itemLv, isHQ);
				}
				else { def															+= mst.def; }
				if ((0 == weaponId) && (0 < mst.mdef))
				{
					mdef															+= com.garnorex.ellicia.util.BattleUtil.equipBonus(mst.mdef, upgradeNum, itemLv, isHQ);
				}
				else { mdef															+= mst.mdef; }
			}
		}

		/// <summary>
		/// Truncates toward zero: atk 101 scaled by 0.5 becomes 50. In multiplier mode fields at
		/// MULTI_BASE are skipped so neutral multipliers stay neutral.
		/// </summary>
		public void																	multi(float scale)
		{
			if (TYPE_ADD == type)
			{
				hpr																	= (int)(hpr * scale);
				spr																	= (int)(spr * scale);
				atk																	= (int)(atk * scale);
				matk																= (int)(matk * scale);
				def																	= (int)(def * scale);
				mdef																= (int)(mdef * scale);
				aspd																= (int)(aspd * scale);
				sspd																= (int)(sspd * scale);
				hit																	= (int)(hit * scale);
				avoid																= (int)(avoid * scale);
				cri																	= (int)(cri * scale);
				fishing																= (int)(fishing * scale);
				moveSpeed															= (int)(moveSpeed * scale);
				specialBuff															= (int)(specialBuff * scale);
			}
			else if (TYPE_MULTI == type)
			{
				hpr																	= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == hpr) ? hpr : (int)(hpr * scale);
				spr																	= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == spr) ? spr : (int)(spr * scale);
				atk																	= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == atk) ? atk : (int)(atk * scale);
				matk																= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == matk) ? matk : (int)(matk * scale);
				def																	= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == def) ? def : (int)(def * scale);
				mdef																= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == mdef) ? mdef : (int)(mdef * scale);
				aspd																= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == aspd) ? aspd : (int)(aspd * scale);
				sspd																= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == sspd) ? sspd : (int)(sspd * scale);
				hit																	= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == hit) ? hit : (int)(hit * scale);
				avoid																= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == avoid) ? avoid : (int)(avoid * scale);
				cri																	= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == cri) ? cri : (int)(cri * scale);
				fishing																= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == fishing) ? fishing : (int)(fishing * scale);
				moveSpeed															= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == moveSpeed) ? moveSpeed : (int)(moveSpeed * scale);
				specialBuff															= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == specialBuff) ? specialBuff : (int)(specialBuff * scale);
			}
		}

		/// <summary>
		/// The argument's type decides: flat bonuses are added and multipliers go through
		/// StatusUtil.multi field by field. ActionStatus.calcStatus passes add accumulators before
		/// multiplier ones, so flat battle bonuses are multiplied too.
		/// </summary>
		public void																	calc(BattleStatus bs)
		{
			if (TYPE_ADD == bs.type)
			{
				hpr																	+= bs.hpr;
				spr																	+= bs.spr;
				atk																	+= bs.atk;
				matk																+= bs.matk;
				def																	+= bs.def;
				mdef																+= bs.mdef;
				aspd																+= bs.aspd;
				sspd																+= bs.sspd;
				hit																	+= bs.hit;
				avoid																+= bs.avoid;
				cri																	+= bs.cri;
				fishing																+= bs.fishing;
				moveSpeed															+= bs.moveSpeed;
				specialBuff															+= bs.specialBuff;
			}
			else if (TYPE_MULTI == bs.type)
			{
				hpr																	= com.garnorex.ellicia.util.StatusUtil.multi(hpr, bs.hpr);
				spr																	= com.garnorex.ellicia.util.StatusUtil.multi(spr, bs.spr);
				atk																	= com.garnorex.ellicia.util.StatusUtil.multi(atk, bs.atk);
				matk																= com.garnorex.ellicia.util.StatusUtil.multi(matk, bs.matk);
				def																	= com.garnorex.ellicia.util.StatusUtil.multi(def, bs.def);
				mdef																= com.garnorex.ellicia.util.StatusUtil.multi(mdef, bs.mdef);
				aspd																= com.garnorex.ellicia.util.StatusUtil.multi(aspd, bs.aspd);
				sspd																= com.garnorex.ellicia.util.StatusUtil.multi(sspd, bs.sspd);
				hit																	= com.garnorex.ellicia.util.StatusUtil.multi(hit, bs.hit);
				avoid																= com.garnorex.ellicia.util.StatusUtil.multi(avoid, bs.avoid);
				cri																	= com.garnorex.ellicia.util.StatusUtil.multi(cri, bs.cri);
				fishing																= com.garnorex.ellicia.util.StatusUtil.multi(fishing, bs.fishing);
				moveSpeed															= com.garnorex.ellicia.util.StatusUtil.multi(moveSpeed, bs.moveSpeed);
				specialBuff															= com.garnorex.ellicia.util.StatusUtil.multi(specialBuff, bs.specialBuff);
			}
		}

		/// <summary>
		/// Clamps only lower ends of an add-type value: aspd 30 becomes 50 and hit 0 becomes 1. No
		/// upper limit is applied, hpr, spr, fishing, moveSpeed and specialBuff are never clamped,
		/// and multiplier objects are left unchanged.
		/// </summary>
		public void																	correction()
		{
			if (TYPE_ADD == type)
			{
				if (0 > atk) { atk													= 0; }
				if (0 > matk) { matk												= 0; }
				if (0 > def) { def													= 0; }
				if (0 > mdef) { mdef												= 0; }
				if (1 > hit) { hit													= 1; }
				if (1 > avoid) { avoid												= 1; }
				if (50 > aspd) { aspd												= 50; }
				if (50 > sspd) { sspd												= 50; }
				if (1 > cri) { cri													= 1; }
			}
		}
	}
}
