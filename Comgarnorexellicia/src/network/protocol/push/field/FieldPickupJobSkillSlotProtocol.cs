/*
 * Reads a count, then for each entry an int passed to the JobLevelData constructor followed by the
 * current and preserved skill slot values. The result is stored in the static pickupDatas.
 */
using System;
using com.garnorex.ellicia.character.status;
using java.io;

namespace com.garnorex.ellicia.network.protocol.push.@field
{
public class FieldPickupJobSkillSlotProtocol
{

	public FieldPickupJobSkillSlotProtocol()
	{
	}

	public static bool parse(DataInputStream dis)
	{
		JobLevelData[] ajoblevelAdata = null;
		try
		{
			ajoblevelAdata = new JobLevelData[dis.readInt()];
			for(int i = 0; i < ajoblevelAdata.Length; i++)
			{
				ajoblevelAdata[i] = new JobLevelData(dis.readInt());
				ajoblevelAdata[i].skillSlotCurrent = dis.readInt();
				ajoblevelAdata[i].skillSlotPreserve = dis.readInt();
			}

		}
		catch(Exception exception)
		{
			// A read error returns false and leaves pickupDatas holding its previous result.
			ExMethod.printStackTrace(exception);
			return false;
		}
		pickupDatas = ajoblevelAdata;
		return true;
	}

	public static JobLevelData[] pickupDatas;
}
}
