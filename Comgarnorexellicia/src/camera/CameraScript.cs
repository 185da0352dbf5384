/*
 * Holds a Footstep for the camera's look-at and position; both start null.
 */
namespace com.garnorex.ellicia.camera
{
	using Footstep = com.garnorex.ellicia.character.log.Footstep;

	public class CameraScript
	{
		public Footstep lookAt;
		public Footstep position;

		public CameraScript()
		{
			lookAt = null;
			position = null;
		}
	}

}
