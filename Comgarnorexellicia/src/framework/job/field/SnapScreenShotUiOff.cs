/*
 * When isSnap is set, calls Tools.setScreenShotUiOff on the field scene, then clears the flag so
 * the call runs once for each request.
 */
namespace com.garnorex.ellicia.framework.job.field
{
	public class SnapScreenShotUiOff:Job
	{
		private com.garnorex.ellicia.framework.scene.FieldScene fieldScene;
		public bool isSnap;
		
		public string errorName()
		{
			return "SnapScreenShotUiOff";
		}
		
		public SnapScreenShotUiOff(com.garnorex.ellicia.framework.scene.FieldScene fs)
		{
			fieldScene = fs;
		}
		
		public bool onExecute(GameThread gt)
		{
			if (isSnap)
			{
				Tools.setScreenShotUiOff(fieldScene);
				isSnap = false;
			}
			return true;
		}
	}
}
