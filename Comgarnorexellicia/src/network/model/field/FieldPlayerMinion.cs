/*
 * One summoned monster of a player, filled in by FieldPlayer.read with its position and action
 * log.
 */
using com.garnorex.ellicia.character.log;
namespace com.garnorex.ellicia.network.model.field
{
	public class FieldPlayerMinion
	{
		public int index;

		public int monsterId;

		public int condition;

		public float x;

		public float y;

		public float z;

		public float degree;

		public ActionLog actionLog;
	}
}
