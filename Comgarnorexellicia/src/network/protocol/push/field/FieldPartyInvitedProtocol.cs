/*
 * Reads a pushed list of names and keeps the last one in playerName. A count of zero returns true
 * and leaves it unchanged; a read error nulls it and returns false.
 */
using System;
using java.io;

namespace com.garnorex.ellicia.network.protocol.push.@field
{
public abstract class FieldPartyInvitedProtocol
{

	protected FieldPartyInvitedProtocol()
	{
	}

	public static bool parse(DataInputStream dis)
	{
		string name = null;
		try
		{
			int i = dis.readInt();
			if(i == 0)
			{
				return true;
			}
			for(int j = 0; j < i; j++)
			{
				name = dis.readUTF();
			}

		}
		catch(Exception exception)
		{
			ExMethod.printStackTrace(exception);
			playerName = null;
			return false;
		}
		playerName = name;
		return true;
	}

	public static string playerName;
}
}
