/*
 * Turns input into camera heading, pitch and distance changes each frame. Depending on
 * Global.ENABLE_CAMERA_TOUCH_MOVE, the input comes either from touch swipes and pinches or from
 * stick and key presses. Zoom is held as a velocity in currentZoom that input accelerates and that
 * decays to zero without input; it is added to distanceConfig, which is then clamped between the
 * near and far limits. Swipe and pinch deltas are measured against last frame's value in the mLast
 * fields, which reset to 0 when the gesture ends.
 */
using com.garnorex.ellicia.camera;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.util;

namespace com.garnorex.ellicia.framework.job.field { 
	public class CameraControl : Job {
		public string errorName()
		{
			return "CameraControl";
		}

		public CameraControl(FieldScene fs)
		{
			this.fieldScene = fs;

			this.currentZoom = 0;

			this.ctrlLockFrame = 0;
		}

		public bool onExecute(GameThread gt)
		{
			// A frame longer than one second drops the zoom velocity and applies no input at all.
			if (Ellicia.gameThread.elapseTimeBySec > 1)
			{
				this.currentZoom = 0;
				return true;
			}

			if (!Global.ENABLE_CAMERA_TOUCH_MOVE)
			{
				if (fieldScene.dialog.isActive() || fieldScene.fieldMenu.IsFullScreen())
					return true;
			}

			// While the macro box is active the lock is held at 5; once it closes, the lock counts
			// down each frame, so key pitch and zoom stay blocked for five more frames.
			if (this.fieldScene.fieldMacroBox.isActive == true)
			{
				this.ctrlLockFrame = 5;
			}
			else
			{
				this.ctrlLockFrame--;
			}

			float speed;
			FieldCamera fCamera = this.fieldScene.fieldCamera;
			// Rotation speed is per second and is scaled by frame time, so the turn rate does not
			// depend on frame rate.
			speed = CameraConfig.ROTATE_SPEEDS[Configuration.getValue(Configuration.ID_CAMERA_ROTATE_SPEED)] * Ellicia.gameThread.elapseTimeBySec;
			// In rotate mode the stick turns the camera; this runs before the lock check, so it
			// still works while the macro box holds the lock.
			if (Configuration.CAMERA_MODE_ROTATE == Configuration.getValue(Configuration.ID_CAMERA_MODE))
			{
				if (ButtonManager.stickX() < 0)
				{
					fCamera.AddHeading(speed);
				}
				else if (ButtonManager.stickX() > 0)
				{
					fCamera.AddHeading(-speed);
				}
			}

			if (!Global.ENABLE_CAMERA_TOUCH_MOVE)
			{
				if (this.ctrlLockFrame > 0)
					return true;
			}
			else
			{
				if (fieldScene.fieldMenu != null)
				{
					if (fieldScene.fieldMenu.IsFullScreen())
						return true;
				}

				if (fieldScene.dialog != null)
				{
					if (fieldScene.dialog.isFullScreen())
						return true;
					else if (fieldScene.dialog.isActive() && fieldScene.dialog.isScript())
						return true;
				}
			}

			// Outside rotate mode, heading comes from horizontal swipes or from keys 7 and 9.
			if (Configuration.CAMERA_MODE_ROTATE != Configuration.getValue(Configuration.ID_CAMERA_MODE))
			{
				if (Global.ENABLE_CAMERA_TOUCH_MOVE)
				{
					if (TouchManager.getSingleSwipeFlag())
					{
						if (!NewChatWindow.checkSwipePointOnChatWindow() && !NewChatWindow.getHoldingChatWindowFlag())
						{
							int movedX = TouchManager.getSingleSwipeMovedX();
							movedX = (int)Tools_common.calculateCameraControlZoomRatio(movedX);
							// Example: if the scaled swipe was 20 last frame and is 60 now,
							// changedX is -(60-20)/4 = -10, which becomes -20 at swipe speed
							// setting 2.
							float changedX = -(movedX - mLastCameraSwipePositionX) / 4f;
							changedX *= cameraSwipeSpeedModify();
							fCamera.AddHeading(changedX);
							mLastCameraSwipePositionX = movedX;
						}
						else
						{
							// Swipes on or holding the chat window do not turn the camera, and
							// they restart the delta.
							mLastCameraSwipePositionX = 0;
						}
					}
					else
					{
						mLastCameraSwipePositionX = 0;
					}
				}
				else if (Key.isKeyDown(7))
				{
					fCamera.AddHeading(speed);
				}
				else if (Key.isKeyDown(9))
				{
					fCamera.AddHeading(-speed);
				}
			}

			if (Global.ENABLE_CAMERA_TOUCH_MOVE)
			{
				if (TouchManager.getSingleSwipeFlag())
				{
					if (!NewChatWindow.checkSwipePointOnChatWindow() && !NewChatWindow.getHoldingChatWindowFlag())
					{
						int movedY = TouchManager.getSingleSwipeMovedY();
						movedY = (int)Tools_common.calculateCameraControlZoomRatio(movedY);
						float changedY = -(movedY - mLastCameraSwipePositionY) / 4f;
						changedY *= cameraSwipeSpeedModify();
						// Touch pitch replaces the pending value with this frame's delta, while
						// keys 0 and 8 add or subtract 10.
						fCamera.addPitch = changedY;
						mLastCameraSwipePositionY = movedY;
					}
					else
					{
						mLastCameraSwipePositionY = 0;
					}
				}
				else
				{
					mLastCameraSwipePositionY = 0;
				}
			}
			else if (Key.isKeyDown(0))
			{
				fCamera.addPitch += 10;
			}
			else if (Key.isKeyDown(8))
			{
				fCamera.addPitch -= 10;
			}

			bool farProc = false;
			bool nearProc = false;

			if (Global.ENABLE_CAMERA_TOUCH_MOVE)
			{
				if (TouchManager.getPinchFlag())
				{
					float movedPinch = TouchManager.getPinchChangedDistance();
					movedPinch = Tools_common.calculateCameraControlZoomRatio(movedPinch);
					// A growing pinch zooms in and a shrinking pinch zooms out; a scaled change of
					// 80 lowers currentZoom by 0.5. Pinch velocity is not capped by
					// ZOOM_SPEED_MAX.
					float changedPinch = movedPinch - mLastCameraZoom;
					if (changedPinch > 0)
						nearProc = true;
					else if (changedPinch < 0)
						farProc = true;
					this.currentZoom -= changedPinch / 160;
					mLastCameraZoom = movedPinch;
				}
				else
				{
					mLastCameraZoom = 0;
				}
			}
			else
			{
				// Key 11 zooms in and key 10 zooms out, each only while distanceConfig is inside
				// the allowed range, with velocity capped at ZOOM_SPEED_MAX.
				if (Key.isKeyDown(11) &&
					(FieldConfig.CAMERA_NEAR_LIMIT + fCamera.allowanceMax < fCamera.distanceConfig))
				{
					nearProc = true;
					this.currentZoom -= CameraConfig.ZOOM_SPEED_CHUNK;
					if (this.currentZoom < -CameraConfig.ZOOM_SPEED_MAX)
						this.currentZoom = -CameraConfig.ZOOM_SPEED_MAX;
				}

				if (Key.isKeyDown(10) &&
					(FieldConfig.CAMERA_FAR_LIMIT - fCamera.allowanceMax > fCamera.distanceConfig))
				{
					farProc = true;
					this.currentZoom += CameraConfig.ZOOM_SPEED_CHUNK;
					if (this.currentZoom > CameraConfig.ZOOM_SPEED_MAX)
						this.currentZoom = CameraConfig.ZOOM_SPEED_MAX;
				}
			}

			// Without zoom input, the velocity moves toward 0 by ZOOM_SPEED_CHUNK per frame
			// without crossing it.
			if ((nearProc == false) && (farProc == false))
			{
				if (this.currentZoom > 0)
				{
					this.currentZoom -= CameraConfig.ZOOM_SPEED_CHUNK;
					if (this.currentZoom < 0)
						this.currentZoom = 0;
				}
				else if (this.currentZoom < 0)
				{
					this.currentZoom += CameraConfig.ZOOM_SPEED_CHUNK;
					if (this.currentZoom > 0)
						this.currentZoom = 0;
				}
			}

			fCamera.distanceConfig += this.currentZoom;
			// The clamp keeps distance within CAMERA_NEAR_LIMIT + allowanceMax and
			// CAMERA_FAR_LIMIT - allowanceMax.
			if (FieldConfig.CAMERA_NEAR_LIMIT + fCamera.allowanceMax > fCamera.distanceConfig)
			{
				fCamera.distanceConfig = FieldConfig.CAMERA_NEAR_LIMIT + fCamera.allowanceMax;
			}
			else if (FieldConfig.CAMERA_FAR_LIMIT - fCamera.allowanceMax < fCamera.distanceConfig)
			{
				fCamera.distanceConfig = FieldConfig.CAMERA_FAR_LIMIT - fCamera.allowanceMax;
			}

			return true;
		}

		/// <summary>
		/// Sets the swipe rotation multiplier from the swipe speed setting: 0 gives 0.5, 2 gives 2,
		/// and any other value gives 1.
		/// </summary>
		private float cameraSwipeSpeedModify()
		{
			float speedType = 1;
			switch (Configuration.getValue(Configuration.ID_CAMERA_ROTATE_SPEED_SWIPE))
			{
				case 0:
					speedType = 0.5f;
					break;
				case 2:
					speedType = 2f;
					break;
			}

			return speedType;
		}

		private FieldScene fieldScene;
		private float currentZoom;
		private int ctrlLockFrame;
		private int mLastCameraSwipePositionX;
		private int mLastCameraSwipePositionY;
		private float mLastCameraZoom;
	}
}
