/*
 * Accumulates spent money and sends the total (category 5, command 70). set adds to useMoney,
 * setSendData moves that into sendUseMoney, setParameter writes the sum, and dispose zeroes it.
 */
using System;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	public class PlayerMoneyUse : PeriodicDataSetProtocol
	{
		public PlayerMoneyUse()
		{
			useMoney = 0;
			sendUseMoney = 0;
			category = 5;
			command = 70;
		}
		public void set(int money)
		{
			useMoney += money;
		}
		public override bool isSet()
		{
			bool result;
			// Only positive totals count. If the amounts given to set add up to zero or less,
			// isSet returns false.
			if (0 < sendUseMoney)
			{
				result = true;
			}
			else
			{
				if (0 < useMoney)
				{
					result = true;
				}
				else
				{
					result = false;
				}
			}
			return result;
		}
		public override void setSendData()
		{
			// The amount is added, not replaced: 100 still unsent plus 50 new gives 150.
			sendUseMoney += useMoney;
			useMoney = 0;
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
				dos.writeInt(sendUseMoney);
			}
			catch (Exception ex)
			{
				ex.printStackTrace();
				return false;
			}
			return true;
		}
		protected override void getOriginalParameter(DataInputStream dis)
		{
		}
		public override void dispose()
		{
			sendUseMoney = 0;
		}
		private int useMoney;
		private int sendUseMoney;
	}
}
