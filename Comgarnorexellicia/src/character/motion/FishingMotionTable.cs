/*
 * Plain holder for the motion indexes of the fishing wait, cast, fail and finish poses, kept
 * separately for male and female characters.
 */
namespace com.garnorex.ellicia.character.motion
{
	public class FishingMotionTable
	{
		public int wait;
		public int castingMale;
		public int castingFemale;
		public int failedMale;
		public int failedFemale;
		public int finishMale;
		public int finishFemale;
	}
}
