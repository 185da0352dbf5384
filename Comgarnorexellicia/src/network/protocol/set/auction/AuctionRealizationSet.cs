/*
 * Asks the server to realize the given auction entries (category 15, command 6) and, when result
 * is true, reads the added money through Tools_common into addMoney. isEnd is set only in dispose.
 */
using System;

using java.io;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.@set.auction
{
	public class AuctionRealizationSet : DataSetProtocol
	{
		public const int ERROR_REALIZATION_FAILED = 1;

		public const int ERROR_WALLET_LIMIT = 2;

		public const int ERROR_FUNCTION_STOPPED_BY_GM = 100;

		private string[] ids;

		public bool isEnd;

		public int[] addMoney;

		public AuctionRealizationSet(string[] ids)
		{
			category = 15;
			command = 6;
			this.ids = ids;
			isEnd = false;
		}

		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				setRequestHeader(dos);
				// The id count goes out as one byte, so only its low 8 bits reach the server.
				dos.writeByte(ids.Length);
				for (int i = 0; i < ids.Length; i++)
				{
					dos.writeUTF(ids[i]);
				}
			}
			catch (Exception t)
			{
				// Write errors are only logged, and setParameter still returns true.
				ExMethod.printStackTrace(t);
			}
			return true;
		}

		protected override void getOriginalParameter(DataInputStream dis)
		{
			if (result)
			{
				addMoney = Tools_common.reiceiveAddMoneyData(dis);
			}
		}

		public override void dispose()
		{
			isEnd = true;
		}
	}
}
