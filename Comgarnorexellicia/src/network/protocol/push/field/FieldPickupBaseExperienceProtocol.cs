/*
 * Reads a count and then that many experience values into the static pickupExperiences array.
 */
using System;
using java.io;

namespace com.garnorex.ellicia.network.protocol.push.@field
{
public abstract class FieldPickupBaseExperienceProtocol
{

	protected FieldPickupBaseExperienceProtocol()
	{
	}

	public static bool parse(DataInputStream dis)
	{
		long[] along = null;
		try
		{
			int i = dis.readInt();
			along = new long[i];
			for(int j = 0; j < i; j++)
			{
				// Each value arrives as a 4-byte int and is widened to long.
				along[j] = dis.readInt();
			}

		}
		catch(Exception exception)
		{
			// On failure the previous array stays in place, because the assignment below is
			// skipped.
			ExMethod.printStackTrace(exception);
			return false;
		}
		pickupExperiences = along;
		return true;
	}

	public static long[] pickupExperiences;
}
}
