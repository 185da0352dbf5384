/*
 * Decodes a pushed list of chat log entries into the static messageLogs array. parse returns false
 * on any read error and clears the array; callers read messageLogs only after a true result.
 */
using System;
using com.garnorex.ellicia.chat;
using java.io;

namespace com.garnorex.ellicia.network.protocol.push.@field
{
public abstract class FieldChatLogRequest
{

	protected FieldChatLogRequest()
	{
	}

	public static bool parse(DataInputStream dis)
	{
		MessageLog[] amessagelog = null;
		try
		{
			int i = dis.readInt();
			// A count of zero returns true and leaves messageLogs holding its previous value.
			if(i == 0)
			{
				return true;
			}
			amessagelog = new MessageLog[i];
			for(int j = 0; j < i; j++)
			{
				int k = dis.readInt();
				string s = dis.readUTF();
				string s1 = dis.readUTF();
				// Entries rejected by Chat.isFilter stay null, so the array can contain null
				// slots.
				if(!Chat.isFilter(k))
				{
					amessagelog[j] = null;
				} else
				if("".Equals(s1))
				{
					amessagelog[j] = ChatLog.createMessageLog(null, s, k);
				} else
				{
					amessagelog[j] = ChatLog.createMessageLog(s1, s, k);
				}
			}

		}
		catch(Exception exception)
		{
			ExMethod.printStackTrace(exception);
			messageLogs = null;
			return false;
		}
		messageLogs = amessagelog;
		return true;
	}

	public static MessageLog[] messageLogs;
}
}
