/*
 * Decodes pushed player entries and appends each FieldPlayer to the static fieldPlayerList. It
 * records the count and the payload byte size in Global, and passes guildExtentionFlag to every
 * entry's read. isUpdate becomes true only after all entries are read.
 */
using System;
using com.garnorex.ellicia.network.model.@field;
using java.io;

namespace com.garnorex.ellicia.network.protocol.push.@field
{
public abstract class FieldPlayerProtocol
{

	protected FieldPlayerProtocol()
	{
	}

	public static bool parse(DataInputStream dis, bool guildExtentionFlag)
	{
		isUpdate = false;
		try
		{
			int i = dis.readInt();
			Global.mPlayerProtocolCount = i;
			// The index is taken after the count, so the recorded byte size covers only the
			// entries.
			int j = dis.getIndex();
			// Both counters are reset to zero at the start of every parse.
			Global.mPlayerProtocolStatusBytes = 0;
			Global.mPlayerProtocolActionLogBytes = 0;
			for(int k = 0; k < i; k++)
			{
				FieldPlayer fieldplayer = null;
				fieldplayer = new FieldPlayer();
				fieldplayer.read(dis, guildExtentionFlag);
				// Appends after the current tail by walking from the head; the list is not cleared
				// first.
				if(fieldPlayerList == null)
				{
					fieldPlayerList = fieldplayer;
					continue;
				}
				for(FieldPlayer fieldplayer1 = fieldPlayerList; fieldplayer1 != null; fieldplayer1 = fieldplayer1.next)
				{
					if(fieldplayer1.next == null)
					{
						fieldplayer1.next = fieldplayer;
						break;
					}
				}
			}

			Global.mPlayerProtocolBytes = dis.getIndex() - j;
		}
		catch(Exception exception)
		{
			ExMethod.printStackTrace(exception);
			// A failure drops the entire list, including entries from earlier calls.
			fieldPlayerList = null;
			isUpdate = false;
			return false;
		}
		isUpdate = true;
		return true;
	}

	public static bool isUpdate;

	public static FieldPlayer fieldPlayerList;
}
}
