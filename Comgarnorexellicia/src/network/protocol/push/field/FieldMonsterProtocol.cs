/*
 * Decodes a pushed monster update into two static linked lists: one built by createMonster and one
 * built by createExist. It also stores the first count and the payload byte size in Global.
 * isUpdate stays false during parsing and becomes true only after both lists are read.
 */
using System;
using com.garnorex.ellicia.network.model.@field;
using java.io;

namespace com.garnorex.ellicia.network.protocol.push.@field
{
public abstract class FieldMonsterProtocol
{

	protected FieldMonsterProtocol()
	{
	}

	public static bool parse(DataInputStream dis)
	{
		isUpdate = false;
		try
		{
			FieldCharacter fieldcharacter = null;
			int i = dis.readInt();
			// The index is taken after the first 4-byte count, so the recorded size leaves it out.
			// An index of 4 here and 124 at the end records 120.
			int j = dis.getIndex();
			Global.mMonsterProtocolCount = i;
			for(int k = 0; k < i; k++)
			{
				fieldcharacter = new FieldCharacter();
				fieldcharacter.createMonster(dis);
				// Each new node is appended after the current tail, found by walking from the
				// head. Nothing here clears either list first, so entries from earlier calls stay
				// at the front.
				if(fieldMonsterList == null)
				{
					fieldMonsterList = fieldcharacter;
					continue;
				}
				for(FieldCharacter fieldcharacter1 = fieldMonsterList; fieldcharacter1 != null; fieldcharacter1 = fieldcharacter1.next)
				{
					if(fieldcharacter1.next == null)
					{
						fieldcharacter1.next = fieldcharacter;
						break;
					}
				}
			}

			i = dis.readInt();
			for(int l = 0; l < i; l++)
			{
				fieldcharacter = new FieldCharacter();
				fieldcharacter.createExist(dis);
				if(notExistMonsterList == null)
				{
					notExistMonsterList = fieldcharacter;
					continue;
				}
				for(FieldCharacter fieldcharacter2 = notExistMonsterList; fieldcharacter2 != null; fieldcharacter2 = fieldcharacter2.next)
				{
					if(fieldcharacter2.next == null)
					{
						fieldcharacter2.next = fieldcharacter;
						break;
					}
				}
			}

			Global.mMonsterProtocolBytes = dis.getIndex() - j;
		}
		catch(Exception exception)
		{
			ExMethod.printStackTrace(exception);
			// On failure only the first list is dropped; notExistMonsterList keeps any nodes
			// already appended.
			fieldMonsterList = null;
			isUpdate = false;
			return false;
		}
		isUpdate = true;
		return true;
	}

	public static bool isUpdate;

	public static FieldCharacter fieldMonsterList;

	public static FieldCharacter notExistMonsterList;
}
}
