/*
 * Decodes pushed skill proficiency updates into the static pickupSkillProficiencies array. Each
 * entry is a fresh Skill that holds only an id and a point value.
 */
using System;
using com.garnorex.ellicia.skill;
using java.io;

namespace com.garnorex.ellicia.network.protocol.push.@field
{
public abstract class FieldPickupSkillProficiencyProtocol
{

	protected FieldPickupSkillProficiencyProtocol()
	{
	}

	public static bool parse(DataInputStream dis)
	{
		Skill[] askill = null;
		try
		{
			int i = dis.readInt();
			askill = new Skill[i];
			for(int j = 0; j < i; j++)
			{
				askill[j] = new Skill();
				// The stream carries only an id and a point value, so state is set locally to
				// STATE_NO_USE.
				askill[j].state = Skill.STATE_NO_USE;
				askill[j].id = dis.readInt();
				askill[j].point = dis.readInt();
			}

		}
		catch(Exception exception)
		{
			ExMethod.printStackTrace(exception);
			// A read error nulls the array rather than keeping the previous one.
			pickupSkillProficiencies = null;
			return false;
		}
		pickupSkillProficiencies = askill;
		return true;
	}

	public static Skill[] pickupSkillProficiencies;
}
}
