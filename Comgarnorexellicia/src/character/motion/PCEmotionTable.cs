/*
 * Plain holder for the motion indexes of player emotes such as waving, jumping and kneeling.
 */
namespace com.garnorex.ellicia.character.motion
{
	public class PCEmotionTable
	{
		public int byebye;
		public int great;
		public int guitspose;
		public int disappointed;
		public int surprised;
		public int jump;
		public int kneedown;
	}
}
