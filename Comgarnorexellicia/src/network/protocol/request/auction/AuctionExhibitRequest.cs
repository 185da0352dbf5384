/*
 * Requests the exhibit auction list and decodes the reply: a header, a count of AuctionItem
 * entries read by readExhibit, then two upper-bound values. The constructor sets category and
 * command and calls requestAll before anything is sent.
 */
using System;
using com.garnorex.ellicia.auction;
using com.garnorex.ellicia.network.protocol.request;
using java.io;

namespace com.garnorex.ellicia.network.protocol.request.auction
{
public class AuctionExhibitRequest : DataRequestProtocol
{

	public AuctionExhibitRequest()
	{
		category = 15;
		command = 3;
		requestAll();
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
				aauctionitems[i].readExhibit(dis);
			}

			// The two bounds follow the item list in the reply.
			slotUpperBound = dis.readInt();
			daysUpperBound = dis.readInt();
			// datas is set only after every read succeeds; a failure nulls it.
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

	/// <summary>
	/// This request sends no extra parameters.
	/// </summary>
	protected override void setOriginalParameter(DataOutputStream dos)
	{
	}

	public int slotUpperBound;

	public int daysUpperBound;
}
}
