/*
 * A job that advances the SD handling scene's menu by calling its update method each time it runs,
 * always returning true.
 */
using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.framework.job.sdhandling { 
	public class SDHandlingMenuUpdate : Job {
		public string errorName()
		{
			return "SDHandlingMenuUpdate";
		}

		public SDHandlingMenuUpdate(SDHandlingScene sdhs)
		{
			this.scene = sdhs;
		}

		public bool onExecute(GameThread gt)
		{
			scene.menu.update();

			return true;
		}

		private SDHandlingScene scene;
	}
}
