/*
 * Reads pushed name and guild pairs, keeping only the last pair in the static playerName and
 * guildName. A count of zero returns true and leaves both unchanged; a read error nulls both and
 * returns false.
 */
using System;
using java.io;

namespace com.garnorex.ellicia.network.protocol.push.@field
{
public abstract class FieldGuildInvitedProtocol
{

	protected FieldGuildInvitedProtocol()
	{
	}

	public static bool parse(DataInputStream dis)
	{
		string name = null;
		string guild = null;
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
				guild = dis.readUTF();
			}

		}
		catch(Exception exception)
		{
			ExMethod.printStackTrace(exception);
			playerName = null;
			guildName = null;
			return false;
		}
		playerName = name;
		guildName = guild;
		return true;
	}

	public static string playerName;

	public static string guildName;
}
}
