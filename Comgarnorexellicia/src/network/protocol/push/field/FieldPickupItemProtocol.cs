/*
 * Decodes pushed picked-up items into the static pickupItems array, and each Item reads itself
 * from the stream. A read error nulls the array and returns false.
 */
using System;
using com.garnorex.ellicia.item;
using java.io;

namespace com.garnorex.ellicia.network.protocol.push.@field
{
public abstract class FieldPickupItemProtocol
{

	protected FieldPickupItemProtocol()
	{
	}

	public static bool parse(DataInputStream dis)
	{
		Item[] aitem = null;
		try
		{
			int i = dis.readInt();
			aitem = new Item[i];
			for(int j = 0; j < i; j++)
			{
				aitem[j] = new Item();
				aitem[j].read(dis);
				// These lines only write trace output; they do not change the items.
				Tools.trace("5-39:a item came from server");
				Tools.trace("masterId=" + aitem[j].masterId);
				if(aitem[j].masterId == 75)
				{
					Tools.trace("the masterid is 75");
				}
			}

		}
		catch(Exception exception)
		{
			ExMethod.printStackTrace(exception);
			pickupItems = null;
			return false;
		}
		pickupItems = aitem;
		return true;
	}

	public static Item[] pickupItems;
}
}
