/*
 * A plain data record pairing a numeric id with a name.
 */
namespace com.garnorex.ellicia.network.model
{
public class MasterCountry
{

	public MasterCountry()
	{
	}

	public int id;

	public string name;
}
}
