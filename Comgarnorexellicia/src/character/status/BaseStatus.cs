/*
 * Holds the six base attributes and acts as a plain value or as an accumulator, chosen by type:
 * TYPE_ADD objects sum flat bonuses and TYPE_MULTI objects sum multiplier offsets. add merges a
 * bonus into an accumulator, calc applies an accumulator to a value, and multi scales by a float.
 */
namespace com.garnorex.ellicia.character.status
{
	public class BaseStatus
	{
		public static sbyte															TYPE_ADD = 1;
		public static sbyte															TYPE_MULTI = 2;
		public sbyte																type;
		public int																	str;
		public int																	vit;
		public int																	inte;
		public int																	agi;
		public int																	dex;
		public int																	luk;

		/// <summary>
		/// The type is fixed here and clear() sets the starting neutral values for it.
		/// </summary>
		public BaseStatus(sbyte type)
		{
			this.type																= type;
			clear();
		}

		public void																	clear()
		{
			// Resets to ADD_BASE or MULTI_BASE by type; any other type leaves the fields as they
			// were.
			if (TYPE_ADD == type) { str = vit = inte = agi = dex = luk				= com.garnorex.ellicia.master.MasterBonusStatus.ADD_BASE; }
			else if (TYPE_MULTI == type) { str = vit = inte = agi = dex = luk		= com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE; }
		}

		/// <summary>
		/// Reads six signed 16-bit values in this fixed order; type is not changed.
		/// </summary>
		public void																	read(java.io.DataInputStream dis)
		{
			str																		= dis.readShort();
			vit																		= dis.readShort();
			inte																	= dis.readShort();
			agi																		= dis.readShort();
			dex																		= dis.readShort();
			luk																		= dis.readShort();
		}

		public void																	set(BaseStatus bs)
		{
			str																		= bs.str;
			vit																		= bs.vit;
			inte																	= bs.inte;
			agi																		= bs.agi;
			dex																		= bs.dex;
			luk																		= bs.luk;
		}

		/// <summary>
		/// This object's type picks the branch, not bs's. A multiplier accumulator adds each
		/// value's distance from MULTI_BASE, so two bonuses of MULTI_BASE + 10 leave MULTI_BASE +
		/// 20: offsets are summed, not compounded.
		/// </summary>
		public void																	add(BaseStatus bs)
		{
			if (TYPE_ADD == type)
			{
				str																	+= bs.str;
				vit																	+= bs.vit;
				inte																+= bs.inte;
				agi																	+= bs.agi;
				dex																	+= bs.dex;
				luk																	+= bs.luk;
			}
			else if (TYPE_MULTI == type)
			{
				str																	+= (bs.str - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
				vit																	+= (bs.vit - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
				inte																+= (bs.inte - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
				agi																	+= (bs.agi - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
				dex																	+= (bs.dex - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
				luk																	+= (bs.luk - com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE);
			}
		}

		/// <summary>
		/// Truncates toward zero, so 15 scaled by 0.5 gives 7; multiplier fields still at
		/// MULTI_BASE stay neutral.
		/// </summary>
		public void																	multi(float scale)
		{
			if (TYPE_ADD == type)
			{
				str																	= (int)(str * scale);
				vit																	= (int)(vit * scale);
				inte																= (int)(inte * scale);
				agi																	= (int)(agi * scale);
				dex																	= (int)(dex * scale);
				luk																	= (int)(luk * scale);
			}
			else if (TYPE_MULTI == type)
			{
				str																	= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == str) ? str : (int)(str * scale);
				vit																	= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == vit) ? vit : (int)(vit * scale);
				inte																= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == inte) ? inte : (int)(inte * scale);
				agi																	= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == agi) ? agi : (int)(agi * scale);
				dex																	= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == dex) ? dex : (int)(dex * scale);
				luk																	= (com.garnorex.ellicia.master.MasterBonusStatus.MULTI_BASE == luk) ? luk : (int)(luk * scale);
			}
		}

		/// <summary>
		/// Here the argument's type decides: flat bonuses are added and multipliers go through
		/// StatusUtil.multi field by field; a bs of any other type changes nothing.
		/// </summary>
		public void																	calc(BaseStatus bs)
		{
			if (TYPE_ADD == bs.type)
			{
				str																	+= bs.str;
				vit																	+= bs.vit;
				inte																+= bs.inte;
				agi																	+= bs.agi;
				dex																	+= bs.dex;
				luk																	+= bs.luk;
			}
			else if (TYPE_MULTI == bs.type)
			{
				str																	= com.garnorex.ellicia.util.StatusUtil.multi(str, bs.str);
				vit																	= com.garnorex.ellicia.util.StatusUtil.multi(vit, bs.vit);
				inte																= com.garnorex.ellicia.util.StatusUtil.multi(inte, bs.inte);
				agi																	= com.garnorex.ellicia.util.StatusUtil.multi(agi, bs.agi);
				dex																	= com.garnorex.ellicia.util.StatusUtil.multi(dex, bs.dex);
				luk																	= com.garnorex.ellicia.util.StatusUtil.multi(luk, bs.luk);
			}
		}
	}
}
