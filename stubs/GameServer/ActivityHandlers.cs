// Stands in for the game server's world activities: fishing, the roulette and the fort battle (crystal battle).
namespace GameServer
{
	public static class ActivityHandlers
	{
		public static void Register()
		{
		}
	}
}
