/*
 * A plain data record pairing a job level with its experience value.
 */
namespace com.garnorex.ellicia.network.model
{
public class MasterJobLevel
{

	public MasterJobLevel()
	{
	}

	public int level;

	public long experience;
}
}
