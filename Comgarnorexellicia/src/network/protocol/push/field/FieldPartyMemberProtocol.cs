/*
 * Decodes a pushed party member list into the static partyMembers array, and each member reads its
 * own fields in turn. A count of zero yields an empty array; any read error nulls the array and
 * returns false.
 */
using System;
using com.garnorex.ellicia.party;
using java.io;

namespace com.garnorex.ellicia.network.protocol.push.@field
{
public abstract class FieldPartyMemberProtocol
{

	protected FieldPartyMemberProtocol()
	{
	}

	public static bool parse(DataInputStream dis)
	{
		PartyMember[] apartymember = null;
		try
		{
			apartymember = new PartyMember[dis.readInt()];
			for(int i = 0; i < apartymember.Length; i++)
			{
				apartymember[i] = new PartyMember();
				apartymember[i].read(dis);
			}

		}
		catch(Exception exception)
		{
			ExMethod.printStackTrace(exception);
			partyMembers = null;
			return false;
		}
		partyMembers = apartymember;
		return true;
	}

	public static PartyMember[] partyMembers;
}
}
