/*
 * Holds an hp and sp pair in one of two forms: additive bonuses or multiplier values, where
 * MULTI_BASE stands for no change.
 */
using com.garnorex.ellicia.job;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.util;

namespace com.garnorex.ellicia.character.status
{
	public class Status
	{
		public static sbyte TYPE_ADD = 1;
		public static sbyte TYPE_MULTI = 2;

		public sbyte type;
		public int hp;
		public int sp;

		public Status(sbyte type)
		{
			this.type = type;
			clear();
		}

		public void clear()
		{
			if (BaseStatus.TYPE_ADD == type)
			{
				hp = sp = MasterBonusStatus.ADD_BASE;
			}
			else if (BaseStatus.TYPE_MULTI == type)
			{
				hp = sp = MasterBonusStatus.MULTI_BASE;
			}
		}

		public void readPlayerStatus(java.io.DataInputStream dis)
		{
			hp = dis.readInt();
			sp = dis.readInt();
		}

		public void set(Status s)
		{
			hp = s.hp;
			sp = s.sp;
		}

		/// <summary>
		/// In multiplier form only the offset from MULTI_BASE is added, so two bonuses stack
		/// additively rather than multiplying.
		/// </summary>
		public void add(Status s)
		{
			if (BaseStatus.TYPE_ADD == type)
			{
				hp += s.hp;
				sp += s.sp;
			}
			else if (BaseStatus.TYPE_MULTI == type)
			{
				hp += s.hp - MasterBonusStatus.MULTI_BASE;
				sp += s.sp - MasterBonusStatus.MULTI_BASE;
			}
		}

		/// <summary>
		/// Only multiplier statuses take the job's hp and sp multipliers; additive ones are left
		/// unchanged.
		/// </summary>
		public void add(MasterJob job)
		{
			if (BaseStatus.TYPE_MULTI == type)
			{
				hp += job.multiHp - MasterBonusStatus.MULTI_BASE;
				sp += job.multiSp - MasterBonusStatus.MULTI_BASE;
			}
		}

		/// <summary>
		/// A multiplier still equal to MULTI_BASE is left as is. Scaling only touches values that
		/// already differ from the base, and the result is truncated to an int.
		/// </summary>
		public void multi(float scale)
		{
			if (TYPE_ADD == type)
			{
				hp = (int)(hp * scale);
				sp = (int)(sp * scale);
			}
			else if (TYPE_MULTI == type)
			{
				hp = hp == MasterBonusStatus.MULTI_BASE ? hp : (int)(hp * scale);
				sp = sp == MasterBonusStatus.MULTI_BASE ? sp : (int)(sp * scale);
			}
		}

		/// <summary>
		/// Applies s to this value: an additive s is added, and a multiplier s is combined through
		/// StatusUtil.multi.
		/// </summary>
		public void calc(Status s)
		{
			if (TYPE_ADD == s.type)
			{
				hp += s.hp;
				sp += s.sp;
			}
			else if (TYPE_MULTI == s.type)
			{
				hp = StatusUtil.multi(hp, s.hp);
				sp = StatusUtil.multi(sp, s.sp);
			}
		}

		/// <summary>
		/// Only additive statuses are clamped, to a minimum of 1 for both hp and sp.
		/// </summary>
		public void correction()
		{
			if (TYPE_ADD == type)
			{
				if (hp < 1)
				{
					hp = 1;
				}
				if (sp < 1)
				{
					sp = 1;
				}
			}
		}
	}
}
