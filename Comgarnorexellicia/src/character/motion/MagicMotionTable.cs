/*
 * Plain holder for the two motion indexes of a magic cast: the casting pose and the act that
 * follows it.
 */
namespace com.garnorex.ellicia.character.motion
{
	public class MagicMotionTable
	{
		public int casting;
		public int act;
	}
}
