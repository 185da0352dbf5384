/*
 * A plain pair of a skill id and a skill level.
 */
namespace com.garnorex.ellicia.mount
{
	public class MountNecessarySkill
	{
		public int id;

		public int level;
	}
}
