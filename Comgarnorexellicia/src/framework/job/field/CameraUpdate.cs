/*
 * Places the field camera each frame. Without a camera script, it aims at the locked target or at
 * the player, adds screen-shake offsets, then moves and collides the camera against the height
 * map. With a script, the script drives look-at and position instead. It ends by building the view
 * matrix and handing the camera position and look-at point to Group.
 */
using com.garnorex.ellicia.camera;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.effect.Shake;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.util;
using com.tordetra.ui.graphics3d;

namespace com.garnorex.ellicia.framework.job.field { 
	public class CameraUpdate : Job {
		public string errorName()
		{
			return "CameraUpdate";
		}

		public CameraUpdate(FieldScene f)
		{
			fieldScene = f;
		}

		public bool onExecute(GameThread gt)
		{
			FieldCamera camera = fieldScene.fieldCamera;
			Target target = fieldScene.target;

			// The lock is dropped when the target character is gone, has no position, or has
			// subType 1, so the locked branch below can read target.character directly.
			if (target.isLock == true)
			{
				if (target.character == null || target.character.position == null || 1 == target.character.subType)
				{
					target.character = null;
					target.isLock = false;
				}
			}

			if (null == camera.script)
			{
				// Shake offsets stay 0 unless shake is enabled and no script or full-screen dialog
				// is showing.
				float x = 0;
				float y = 0;
				float z = 0;
				if ((fieldScene.dialog == null || (fieldScene.dialog.isScript() == false && fieldScene.dialog.isFullScreen() == false)))
				{
					if (Configuration.ON == Configuration.getValue(Configuration.ID_EFFECT_SHAKE_DAMAGE))
					{
						ShakeManager.Execute(out x, out y, out z);
						// After Execute, the current camera and player positions are copied into
						// ShakeBase's static fields.
						ShakeBase.sm_CameraX = camera.position.getX();
						ShakeBase.sm_CameraY = camera.position.getY();
						ShakeBase.sm_CameraZ = camera.position.getZ();
						ShakeBase.sm_TragetX = fieldScene.pc.position.getX();
						ShakeBase.sm_TragetY = fieldScene.pc.position.getY();
						ShakeBase.sm_TragetZ = fieldScene.pc.position.getZ();
					}
				}

				if (target.isLock)
				{
					camera.setLookAt(target.character.position.getX() + x, target.character.position.getY() + y, target.character.position.getZ() + z);
					camera.moveLock(fieldScene.pc);
					camera.checkCollision(fieldScene.field.hmap, fieldScene.pc.position);
					// lockDistance is the horizontal distance between player and target, ignoring
					// height.
					VectorUtil.sub(VectorUtil.vector3D, fieldScene.pc.position, target.character.position);
					target.lockDistance = VectorUtil.get2DLength(VectorUtil.vector3D);
				}
				else
				{
					// The free camera looks at the player, raised by
					// CameraConfig.getAdjustedLookAt().
					camera.setLookAt(fieldScene.pc.position.getX() + x, fieldScene.pc.position.getY() + CameraConfig.getAdjustedLookAt() + y, fieldScene.pc.position.getZ() + z);
					camera.move(fieldScene.pc);
					camera.checkCollision(fieldScene.field.hmap, fieldScene.pc.position);
				}
			}
			else
			{
				camera.setLookAtScript();
				camera.movePositionScript();
			}

			// The view matrix is built only after position and look-at are final for this frame.
			camera.createViewMatrix();
			Group.setCameraPos(fieldScene.fieldCamera.position, fieldScene.fieldCamera.lookAt);

			return true;
		}

		private FieldScene fieldScene;
	}
}
