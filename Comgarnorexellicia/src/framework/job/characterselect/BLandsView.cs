/*
 * Draws the character select field's lands of type TYPE_BLAND each frame, casting the game
 * thread's graphics to Graphics3D and using the Transform given at construction.
 */
using com.garnorex.ellicia.framework.scene;
using com.tordetra.ui.util3d;
using com.tordetra.ui.graphics3d;
using com.tordetra.ui;

namespace com.garnorex.ellicia.framework.job.characterselect
{
	public class BLandsView : Job
	{
		public string errorName()
		{
			return "BLandsView";
		}
		
		private Transform view;
		
		public BLandsView(Transform t)
		{
			view = t;
		}

		public  bool onExecute(GameThread gt)
		{
			CharacterSelectScene.field.renderLands((Graphics3D) gt.g, com.garnorex.ellicia.field.Field.TYPE_BLAND, null, view);
			return true;
		}
	}
}
