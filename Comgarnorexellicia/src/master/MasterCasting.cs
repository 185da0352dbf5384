/*
 * Plain holder for one casting entry: parallel effect arrays and a nullable seId.
 */
namespace com.garnorex.ellicia.master
{
	public class MasterCasting
	{
		public int id;
		public int[] effectTypes;
		public int[] effectIds;
		public int[] effectStartFrames;
		public int[] effectAnimationTypes;
		public int[] effectAnimationIds;
		public Integer seId;
	}
}
