/*
 * Decodes pushed trade box states into the static tradeBoxData array. For each box it reads an end
 * flag, a name, a fix flag, a byte-counted item list and a money value.
 */
using System;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.trade;
using java.io;

namespace com.garnorex.ellicia.network.protocol.push.@field
{
public abstract class FieldTradeBox
{

	protected FieldTradeBox()
	{
	}

	public static bool parse(DataInputStream dis)
	{
		TradeBoxData[] atradeboxdata = null;
		try
		{
			atradeboxdata = new TradeBoxData[dis.readInt()];
			for(int i = 0; i < atradeboxdata.Length; i++)
			{
				atradeboxdata[i] = new TradeBoxData();
				// Both flags are true only when their byte equals 1.
				atradeboxdata[i].isEnd = 1 == dis.readByte();
				atradeboxdata[i].name = dis.readUTF();
				atradeboxdata[i].isFixFirst = 1 == dis.readByte();
				// The item count is a single signed byte, and each Item then reads itself.
				atradeboxdata[i].items = new Item[dis.readByte()];
				for(int j = 0; j < atradeboxdata[i].items.Length; j++)
				{
					atradeboxdata[i].items[j] = new Item();
					atradeboxdata[i].items[j].read(dis);
				}

				atradeboxdata[i].money = dis.readInt();
			}

			// Assigned inside the try block, so a failed parse keeps the previous array.
			tradeBoxData = atradeboxdata;
		}
		catch(Exception exception)
		{
			ExMethod.printStackTrace(exception);
			return false;
		}
		return true;
	}

	public static TradeBoxData[] tradeBoxData;
}
}
