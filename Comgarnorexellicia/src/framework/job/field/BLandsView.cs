/*
 * Renders the B-land layer through the game thread's 3D graphics, using the player position and
 * the camera view transform. Nothing is drawn while a full-screen menu or dialog hides the field.
 */
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.field;
using com.garnorex.ellicia.framework.scene;
using com.tordetra.ui.graphics3d;

namespace com.garnorex.ellicia.framework.job.field { 
	public class BLandsView : Job {
		public string errorName()
		{
			return "BlandsView";
		}

		public BLandsView(FieldScene fs)
		{
			this.fieldScene = fs;
		}

		public bool onExecute(GameThread gt)
		{
			if (fieldScene.fieldMenu.IsFullScreen() || fieldScene.dialog.isFullScreen())
				return true;

			fieldScene.field.renderLands((Graphics3D) gt.g, Field.TYPE_BLAND, fieldScene.pc.position, fieldScene.fieldCamera.viewTransform);

			return true;
		}

		private FieldScene fieldScene;
	}
}
