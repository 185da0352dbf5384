/*
 * Reads a count and that many names, keeping the last one in playerName. A count of zero sets
 * playerName to null; a read error returns false and leaves it unchanged.
 */
using System;
using java.io;

namespace com.garnorex.ellicia.network.protocol.push.@field
{
public abstract class FieldTradeInvitedProtocol
{

	protected FieldTradeInvitedProtocol()
	{
	}

	public static bool parse(DataInputStream dis)
	{
		try
		{
			int i = dis.readInt();
			string name = null;
			for(int j = 0; j < i; j++)
			{
				name = dis.readUTF();
			}

			playerName = name;
		}
		catch(Exception exception)
		{
			ExMethod.printStackTrace(exception);
			return false;
		}
		return true;
	}

	public static string playerName;
}
}
