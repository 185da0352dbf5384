/*
 * A plain data record pairing a level with an experience value and a status point count.
 */
namespace com.garnorex.ellicia.network.model
{
public class MasterBaseLevel
{

	public MasterBaseLevel()
	{
	}

	public int level;

	public long experience;

	public int statusPoint;
}
}
