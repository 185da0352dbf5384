/*
 * Plain data holder for a player's id, name, race, sex, appearance ids and two counters.
 */
namespace com.garnorex.ellicia.network.model
{
	public class PlayerBase
	{
		public string playerId;

		public string name;

		public int race;

		public int sex;

		public int hairTypeId;

		public int hairColorId;

		public int faceTypeId;

		public int honorPoint;

		public int tranceCount;
	}
}
