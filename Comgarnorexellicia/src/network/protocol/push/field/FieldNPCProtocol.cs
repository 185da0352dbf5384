/*
 * Decodes pushed NPC entries, appending each one to the static fieldNPCList and recording the
 * count and payload byte size in Global. isUpdate becomes true only once every entry is read.
 */
using System;
using com.garnorex.ellicia.network.model.@field;
using java.io;

namespace com.garnorex.ellicia.network.protocol.push.@field
{
public abstract class FieldNPCProtocol
{

	protected FieldNPCProtocol()
	{
	}

	public static bool parse(DataInputStream dis)
	{
		isUpdate = false;
		try
		{
			FieldCharacter fieldcharacter = null;
			int i = dis.readInt();
			Global.mNpcProtocolCount = i;
			// The index is taken after the count is read, so the byte size covers only the
			// entries.
			int j = dis.getIndex();
			for(int k = 0; k < i; k++)
			{
				fieldcharacter = new FieldCharacter();
				fieldcharacter.createNPC(dis);
				// Appends at the tail; the list is not cleared first, so nodes from earlier calls
				// remain.
				if(fieldNPCList == null)
				{
					fieldNPCList = fieldcharacter;
					continue;
				}
				for(FieldCharacter fieldcharacter1 = fieldNPCList; fieldcharacter1 != null; fieldcharacter1 = fieldcharacter1.next)
				{
					if(fieldcharacter1.next == null)
					{
						fieldcharacter1.next = fieldcharacter;
						break;
					}
				}
			}

			Global.mNpcProtocolBytes = dis.getIndex() - j;
		}
		catch(Exception exception)
		{
			ExMethod.printStackTrace(exception);
			// On failure the whole list is dropped, including nodes appended by earlier calls.
			fieldNPCList = null;
			isUpdate = false;
			return false;
		}
		isUpdate = true;
		return true;
	}

	public static bool isUpdate;

	public static FieldCharacter fieldNPCList;
}
}
