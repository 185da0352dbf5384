/*
 * Reads two bytes and uses only the first: a value of zero sets the static isLogin to false.
 */
using System;
using java.io;

namespace com.garnorex.ellicia.network.protocol.push.@field
{
public class FieldPlayerLoginStatus
{

	public FieldPlayerLoginStatus()
	{
	}

	public static bool parse(DataInputStream dis)
	{
		try
		{
			int i = dis.readByte();
			dis.readByte();
			// A nonzero byte leaves isLogin as it is; nothing here sets it back to true.
			if(i == 0)
			{
				isLogin = false;
			}
		}
		catch(Exception exception)
		{
			ExMethod.printStackTrace(exception);
			return false;
		}
		return true;
	}

	public static bool isLogin = true;
}
}
