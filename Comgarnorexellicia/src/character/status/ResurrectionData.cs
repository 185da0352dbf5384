/*
 * Plain holder for a resurrection's level, buff id and scale.
 */
namespace com.garnorex.ellicia.character.status
{
	public class ResurrectionData
	{
		public int level;
		public int buffId;
		public float scale;
	}
}
