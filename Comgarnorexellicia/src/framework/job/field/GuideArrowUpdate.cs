/*
 * Calls GuideArrow.Update each frame, but only while the field scene has a player character; the
 * game thread's graphics are cast to Graphics3D once, in the constructor.
 */
using com.garnorex.ellicia.character;
using com.tordetra.ui.graphics3d;

namespace com.garnorex.ellicia.framework.job.field
{
	public class GuideArrowUpdate : Job
	{
		public string errorName()
		{
			return "GuideArrowUpdate";
		}
		
		private com.garnorex.ellicia.framework.scene.FieldScene fieldScene;
		
		private com.tordetra.ui.graphics3d.Graphics3D g3d;
		
		public GuideArrowUpdate(com.garnorex.ellicia.framework.scene.FieldScene fs)
		{
			fieldScene = fs;
			g3d = (Graphics3D) Ellicia.gameThread.g;
		}
		
		public bool onExecute(GameThread gt)
		{
			if( fieldScene.pc != null)
				GuideArrow.Update();
			
			return true;
		}
	}
}
