// Stands in for the game server's item services: the bag, premium bag, spheres, compose, rental, login bonus, NPC shop, warehouse, upgrade, production and the auction.
namespace GameServer
{
	public static class ItemHandlers
	{
		public static void Register()
		{
		}
	}
}
