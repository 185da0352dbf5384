/*
 * A plain data record for one game server: address, port, login limit and GM access settings, plus
 * two static mode values, 0 and 1.
 */
namespace com.garnorex.ellicia.network.model
{
public class MasterGameServer
{

	public MasterGameServer()
	{
	}

	public int id;

	public string name;

	public string IPadress;

	public int port;

	public int limitLoginUser;

	public bool isGMOnly;

	public int loginGMLevel;

	public int MasterWorldID;

	public static int GM_ONLY = 0;

	public static int NORMAL = 1;

}
}
