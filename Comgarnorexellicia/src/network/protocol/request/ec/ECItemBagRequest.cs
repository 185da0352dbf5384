/*
 * Requests a page of up to 300 item bag entries for mCategoryId and decodes them; the constructor
 * asks for page 1.
 */
using System;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.network.protocol.request;
using java.io;

namespace com.garnorex.ellicia.network.protocol.request.ec
{
public class ECItemBagRequest : DataRequestProtocol
{

	/// <summary>
	/// Takes a zero-based page: 0 requests page 1, and 2 requests page 3.
	/// </summary>
	public void changePage(int page)
	{
		requestPage(page + 1, 300);
	}

	public ECItemBagRequest()
	{
		category = 13;
		command = 1;
		requestPage(1, 300);
	}

	protected override void setOriginalParameter(DataOutputStream dos)
	{
		dos.writeInt(mCategoryId);
	}

	public override bool getParameter(DataInputStream dis)
	{
		ECItem[] aecitem = null;
		try
		{
			getResponseHeader(dis);
			// Only the second int is used, as the entry count; the first and third are read so the
			// stream stays aligned.
			int i = dis.readInt();
			int j = dis.readInt();
			int k = dis.readInt();
			aecitem = new ECItem[j];
			for(int l = 0; l < j; l++)
			{
				aecitem[l] = new ECItem();
				aecitem[l].read(dis);
			}

			datas = aecitem;
			// The total is read after datas is set, so a failure here still ends by nulling datas.
			itemTotal = dis.readInt();
			Tools.trace("totalItemNum=" + itemTotal);
		}
		catch(Exception exception)
		{
			ExMethod.printStackTrace(exception);
			datas = null;
			return false;
		}
		return true;
	}

	public const int ONE_PAGE_ITEM_NUM = 300;

	public int itemTotal;

	public int mCategoryId = 1;
}
}
