// Stands in for the game server's field play: areas, warps and save points, battle with monsters and what it gives, death, other players, chat and GM commands.
namespace GameServer
{
	public static class BattleHandlers
	{
		public static void Register()
		{
		}
	}
}
