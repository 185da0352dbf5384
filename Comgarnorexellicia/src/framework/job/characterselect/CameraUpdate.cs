/*
 * Places the character select camera once in the constructor, then on each execution passes the
 * camera's position and look-at point to Group.setCameraPos.
 */
using com.garnorex.ellicia.framework.scene;
using com.tordetra.ui.util3d;
using com.tordetra.ui.graphics3d;
using com.garnorex.ellicia.config;

namespace com.garnorex.ellicia.framework.job.characterselect
{
	public class CameraUpdate : Job
	{
		public string errorName()
		{
			return "CameraUpdate";
		}
		
		private bool tes;
		private com.garnorex.ellicia.framework.scene.CharacterSelectScene csScene;
		
		public CameraUpdate(com.garnorex.ellicia.framework.scene.CharacterSelectScene css)
		{
			csScene = css;
			// calcPosition receives a point 0.5 above and 0.5 further in Z than the look-at set
			// below, along with 2f, the default pitch constant and 0f, and writes its result into
			// camera.position.
			css.camera.calcPosition(new com.tordetra.ui.util3d.Vector3D(com.garnorex.ellicia.config.FieldConfig.START_POSITION_X, com.garnorex.ellicia.config.FieldConfig.START_POSITION_Y + com.garnorex.ellicia.config.CameraConfig.getFixedLookAt() + 0.5f, com.garnorex.ellicia.config.FieldConfig.START_POSITION_Z + 0.5f), 2f, com.garnorex.ellicia.config.FieldConfig.CAMERA_DEFAULT_PICH, 0f, css.camera.position);
			css.camera.lookAt.set(com.garnorex.ellicia.config.FieldConfig.START_POSITION_X, com.garnorex.ellicia.config.FieldConfig.START_POSITION_Y + com.garnorex.ellicia.config.CameraConfig.getFixedLookAt(), com.garnorex.ellicia.config.FieldConfig.START_POSITION_Z);
			// The view matrix is built only after both position and lookAt are set, so it reflects
			// the final placement.
			css.camera.createViewMatrix();
		}


		public bool onExecute(GameThread gt)
		{
			com.tordetra.ui.graphics3d.Group.setCameraPos(csScene.camera.position, csScene.camera.lookAt);
			return true;
		}
	}
}
