/*
 * Reads a count followed by that many 4-byte money values into the static pickupMoney array. It
 * accepts any DataInput; on a read error it keeps the previous array and returns false.
 */
using System;
using java.io;

namespace com.garnorex.ellicia.network.protocol.push.@field
{
public class FieldPickupMoneyProtocol
{

	public FieldPickupMoneyProtocol()
	{
	}

	public static bool parse(DataInput dis)
	{
		int[] ai = null;
		try
		{
			int i = dis.readInt();
			ai = new int[i];
			for(int j = 0; j < i; j++)
			{
				ai[j] = dis.readInt();
			}

		}
		catch(Exception exception)
		{
			ExMethod.printStackTrace(exception);
			return false;
		}
		pickupMoney = ai;
		return true;
	}

	public static int[] pickupMoney;
}
}
