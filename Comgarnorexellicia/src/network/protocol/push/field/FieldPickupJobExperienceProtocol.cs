/*
 * Reads a count, then for each entry an int passed to the JobLevelData constructor followed by an
 * experience value. The entries are stored in the static pickupJobExperiences array.
 */
using System;
using com.garnorex.ellicia.character.status;
using java.io;

namespace com.garnorex.ellicia.network.protocol.push.@field
{
public abstract class FieldPickupJobExperienceProtocol
{

	protected FieldPickupJobExperienceProtocol()
	{
	}

	public static bool parse(DataInputStream dis)
	{
		JobLevelData[] ajobleveldata = null;
		try
		{
			int i = dis.readInt();
			ajobleveldata = new JobLevelData[i];
			for(int j = 0; j < i; j++)
			{
				ajobleveldata[j] = new JobLevelData(dis.readInt());
				ajobleveldata[j].experience = dis.readInt();
			}

		}
		catch(Exception exception)
		{
			// The array is assigned only after every entry succeeds, so a failure keeps the
			// previous one.
			ExMethod.printStackTrace(exception);
			return false;
		}
		pickupJobExperiences = ajobleveldata;
		return true;
	}

	public static JobLevelData[] pickupJobExperiences;
}
}
