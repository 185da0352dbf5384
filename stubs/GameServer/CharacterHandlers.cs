// Stands in for the game server's character services: equipment and avatar, skills, job and hair change, transmigration, quests, mounts and summons.
namespace GameServer
{
	public static class CharacterHandlers
	{
		public static void Register()
		{
		}
	}
}
