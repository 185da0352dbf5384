/*
 * Builds an auction search request from an AuctionSearchCondition and decodes the matching page of
 * items plus the total hit count. The constructor sets paging from the condition and keeps the
 * condition so setOriginalParameter can serialize it later.
 */
using System;
using com.garnorex.ellicia.auction;
using com.garnorex.ellicia.network.protocol.request;
using java.io;

namespace com.garnorex.ellicia.network.protocol.request.auction
{
public class AuctionItemRequest : DataRequestProtocol
{

	public AuctionItemRequest(AuctionSearchCondition asc)
	{
		category = 15;
		command = 1;
		requestPage(asc.page, asc.length);
		auctionSearchCondition = asc;
	}

	public override bool getParameter(DataInputStream dis)
	{
		try
		{
			getResponseHeader(dis);
			AuctionItem[] aauctionitems = new AuctionItem[dis.readInt()];
			for(int i = 0; i < aauctionitems.Length; i++)
			{
				aauctionitems[i] = new AuctionItem();
				aauctionitems[i].readAuction(dis);
			}

			// The total hit count follows the item list, and datas is set only after it is read.
			itemTotal = dis.readInt();
			datas = aauctionitems;
		}
		catch(Exception exception)
		{
			ExMethod.printStackTrace(exception);
			datas = null;
			return false;
		}
		return true;
	}

	protected override void setOriginalParameter(DataOutputStream dos)
	{
		// Null names are sent as empty strings, so both string fields are always present.
		if(auctionSearchCondition.itemName != null)
		{
			dos.writeUTF(auctionSearchCondition.itemName);
		} else
		{
			dos.writeUTF("");
		}
		if(auctionSearchCondition.exhibitorName != null)
		{
			dos.writeUTF(auctionSearchCondition.exhibitorName);
		} else
		{
			dos.writeUTF("");
		}
		dos.writeInt(auctionSearchCondition.categoryId);
		// A category of zero sends subcategory 0, whatever the condition holds.
		if(auctionSearchCondition.categoryId != 0)
		{
			dos.writeByte(auctionSearchCondition.subCategoryId);
		} else
		{
			dos.writeByte(0);
		}
		// Every branch writes two shorts and an int, which keeps the layout fixed. Category 2
		// sends max level, min level, then 0. Category 1 sends max level, min level, then jobId.
		// Any other category sends zeros.
		if(2 == auctionSearchCondition.categoryId)
		{
			dos.writeShort(auctionSearchCondition.maxLv);
			dos.writeShort(auctionSearchCondition.minLv);
			dos.writeInt(0);
		} else
		{
			if(1 == auctionSearchCondition.categoryId)
			{
				dos.writeShort(auctionSearchCondition.maxLv);
				dos.writeShort(auctionSearchCondition.minLv);
				dos.writeInt(auctionSearchCondition.jobId);
			} else
			{
				dos.writeShort(0);
				dos.writeShort(0);
				dos.writeInt(0);
			}
		}
		// The maximum comes before the minimum for price, as it does for level.
		dos.writeInt(auctionSearchCondition.maxPrice);
		dos.writeInt(auctionSearchCondition.minPrice);
		dos.writeByte(auctionSearchCondition.sortType);
	}

	private AuctionSearchCondition auctionSearchCondition;

	public int itemTotal;
}
}
