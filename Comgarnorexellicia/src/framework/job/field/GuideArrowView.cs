/*
 * Renders the guide arrow each frame with the Graphics3D taken from the game thread at
 * construction, without checking for a player character as the update job does.
 */
using com.garnorex.ellicia.character;
using com.tordetra.ui.graphics3d;

namespace com.garnorex.ellicia.framework.job.field
{
	public class GuideArrowView : Job
	{
		public string errorName()
		{
			return "GuideArrowUpdate";
		}
		
		private com.garnorex.ellicia.framework.scene.FieldScene fieldScene;
		
		private com.tordetra.ui.graphics3d.Graphics3D g3d;
		
		public GuideArrowView(com.garnorex.ellicia.framework.scene.FieldScene fs)
		{
			fieldScene = fs;
			g3d = (Graphics3D) Ellicia.gameThread.g;
		}
		
		public bool onExecute(GameThread gt)
		{
			GuideArrow.render(g3d);
			
			return true;
		}
	}
}
