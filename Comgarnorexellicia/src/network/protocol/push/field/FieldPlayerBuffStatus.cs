/*
 * Decodes a pushed buff list into the static buffs array, and each Buff reads itself. A read error
 * returns false and leaves the previous array in place.
 */
using System;
using com.garnorex.ellicia.buff;
using java.io;

namespace com.garnorex.ellicia.network.protocol.push.@field
{
public abstract class FieldPlayerBuffStatus
{

	protected FieldPlayerBuffStatus()
	{
	}

	public static bool parse(DataInputStream dis)
	{
		Buff[] abuff = null;
		try
		{
			int i = dis.readInt();
			abuff = new Buff[i];
			for(int j = 0; j < i; j++)
			{
				abuff[j] = new Buff();
				abuff[j].read(dis);
			}

		}
		catch(Exception exception)
		{
			ExMethod.printStackTrace(exception);
			return false;
		}
		buffs = abuff;
		return true;
	}

	public static Buff[] buffs;
}
}
