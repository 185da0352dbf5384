/*
 * Sends an auction purchase for one listing id. When the server reports success, it reads the
 * items received and the money changes into public arrays. setParameter writes the header, a count
 * of 1 and the id; dispose only raises isEnd.
 */
using System;

using java.io;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.@set.auction
{
	/// <summary>
	/// Buys one auction listing by id.
	/// </summary>
	public class AuctionBuySet : DataSetProtocol
	{
		public static int ERROR_PURCHASE_FAILED = 1;

		public static int ERROR_OVER_KIND = 2;

		public static int ERROR_OVER_STACK = 3;

		public static int ERROR_MONEY_SHORTAGE = 4;

		public static int ERROR_SETTING = 5;

		public static int ERROR_NO_ITEM = 6;

		public static int ERROR_PENALTY = 7;

		public static int ERROR_RESET_ALL_ITEM_DATA = 8;

		private string id;

		/// <summary>
		/// Starts false and becomes true in dispose, marking the exchange as finished.
		/// </summary>
		public bool isEnd;

		public com.garnorex.ellicia.item.Item[] receivedItems;

		public int[] addMoney;

		public AuctionBuySet(string id)
		{
			category = 15;
			command = 4;
			this.id = id;
			isEnd = false;
		}

		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				setRequestHeader(dos);
				dos.writeByte(1);
				dos.writeUTF(id);
			}
			catch (Exception t)
			{
				ExMethod.printStackTrace(t);
			}
			// True is returned even when a write threw; the exception is only printed.
			return true;
		}

		/// <summary>
		/// Items and money changes are read only on success; on failure both arrays keep their
		/// previous values.
		/// </summary>
		protected override void getOriginalParameter(DataInputStream dis)
		{
			if (result)
			{
				// Items are read before money, in the order the response carries them.
				receivedItems = Tools_common.reiceiveItemData(dis);
				addMoney = Tools_common.reiceiveAddMoneyData(dis);
			}
		}

		public override void dispose()
		{
			isEnd = true;
		}
	}
}
