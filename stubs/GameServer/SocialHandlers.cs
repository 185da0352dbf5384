// Stands in for the game server's social services between players: trade, party, guild, friends, black list, message board and footprints.
namespace GameServer
{
	public static class SocialHandlers
	{
		public static void Register()
		{
		}
	}
}
