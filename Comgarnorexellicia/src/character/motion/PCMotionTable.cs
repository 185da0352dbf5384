/*
 * Plain holder of six public integer fields with no behaviour.
 */
namespace com.garnorex.ellicia.character.motion {
	
	public class PCMotionTable {
		
		public int wait;
		public int run;
		public int sitdown;
		public int standup;
		public int dead;
		public int resurrection;

	}

}
