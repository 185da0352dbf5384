/*
 * A job that draws the SD handling scene's menu with the game thread's graphics each time it runs,
 * always returning true.
 */
using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.framework.job.sdhandling { 
	public class SDHandlingMenuView : Job {
		public string errorName()
		{
			return "SDHandlingMenuView";
		}

		public SDHandlingMenuView(SDHandlingScene sdhs)
		{
			this.scene = sdhs;
		}

		public bool onExecute(GameThread gt)
		{
			scene.menu.draw(gt.g);

			return true;
		}

		private SDHandlingScene scene;
	}
}
