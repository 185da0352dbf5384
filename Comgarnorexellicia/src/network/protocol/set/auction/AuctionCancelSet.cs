/*
 * Writes the header, an entry count of 1 and the listing id. The reply's item block is parsed only
 * when result is true, so receivedItems keeps its previous value otherwise. dispose does nothing
 * but set isEnd.
 */
using System;

using java.io;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.@set.auction
{
	/// <summary>
	/// Cancels one auction listing; on success the returned items are read into receivedItems.
	/// </summary>
	public class AuctionCancelSet : DataSetProtocol
	{
		public static int ERROR_SERVER_ERROR = 1;

		public static int ERROR_OVER_KIND = 2;

		public static int ERROR_OVER_STACK = 3;

		public static int ERROR_RESET_ALL_ITEM_DATA = 4;

		/// <summary>
		/// Code 100 stands apart from the 1 to 4 sequence used for the other errors.
		/// </summary>
		public static int ERROR_FUNCTION_STOPPED_BY_GM = 100;

		private string id;

		public bool isEnd;

		public com.garnorex.ellicia.item.Item[] receivedItems;

		public AuctionCancelSet(string id)
		{
			category = 15;
			command = 5;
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
			// Returns true even when a write threw; the exception is only printed.
			return true;
		}

		protected override void getOriginalParameter(DataInputStream dis)
		{
			if (result)
			{
				receivedItems = Tools_common.reiceiveItemData(dis);
			}
		}

		public override void dispose()
		{
			isEnd = true;
		}
	}
}
