/*
 * Builds a listing request from an AuctionExhibition. It writes the header, a count byte, then the
 * item id as a string and the stack, price and day as ints. getOriginalParameter reads nothing
 * from the reply, and dispose just sets isEnd.
 */
using System;

using java.io;
using com.garnorex.ellicia.auction;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.@set.auction
{
	/// <summary>
	/// Lists an item at auction with stack size, price and duration in days.
	/// </summary>
	public class AuctionExhibitionSet : DataSetProtocol
	{
		/// <summary>
		/// Error codes start at 2 here; this class defines no code 1.
		/// </summary>
		public static int ERROR_MONEY_SHORTAGE = 2;

		public static int ERROR_ITEM_SHORTAGE = 3;

		public static int ERROR_UPPER_BOUND = 4;

		public static int ERROR_DAY = 5;

		public static int ERROR_PENALTY = 6;

		public AuctionExhibition auctionExhibition;

		public bool isEnd;

		public AuctionExhibitionSet(AuctionExhibition exhibition)
		{
			category = 15;
			command = 2;
			auctionExhibition = exhibition;
			isEnd = false;
		}

		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				setRequestHeader(dos);
				// Listing count, always 1, before the single listing.
				dos.writeByte(1);
				dos.writeUTF(auctionExhibition.itemId);
				dos.writeInt(auctionExhibition.stack);
				dos.writeInt(auctionExhibition.price);
				dos.writeInt(auctionExhibition.day);
			}
			catch (Exception t)
			{
				ExMethod.printStackTrace(t);
			}
			// True is returned even after a write failure, which is only printed.
			return true;
		}

		protected override void getOriginalParameter(DataInputStream dis)
		{
		}

		public override void dispose()
		{
			isEnd = true;
		}
	}
}
