/*
 * Renders the field scene's target marker with the field camera each frame, but skips it while the
 * field menu or a dialog is full screen or snapScreenShotUiOff.isSnap is set.
 */
using com.tordetra.ui.graphics3d;

namespace com.garnorex.ellicia.framework.job.field
{
	public class TargetView:Job
	{
		
		private com.garnorex.ellicia.framework.scene.FieldScene fieldScene;
		
		public string errorName()
		{
			return "TargetView";
		}
		
		public TargetView(com.garnorex.ellicia.framework.scene.FieldScene fs)
		{
			fieldScene = fs;
		}
		
		public bool onExecute(GameThread gt)
		{
			if (fieldScene.fieldMenu.IsFullScreen() || fieldScene.dialog.isFullScreen())
			{
				return true;
			}
			if (fieldScene.snapScreenShotUiOff.isSnap)
			{
				return true;
			}
			fieldScene.target.render(fieldScene.fieldCamera, (Graphics3D) gt.g);
			return true;
		}
	}
}
