namespace com.garnorex.ellicia.effect.Shake
{
	/// <summary>
	/// One camera shake: an offset that the field camera adds to its look-at point each frame and
	/// that dies out. CameraUpdate keeps the last camera and look-at target positions here, so a
	/// shake can move across the view.
	/// </summary>
	public abstract class ShakeBase
	{
		public static float sm_CameraX;
		public static float sm_CameraY;
		public static float sm_CameraZ;
		public static float sm_TragetX;
		public static float sm_TragetY;
		public static float sm_TragetZ;

		/// <summary>Strength given by the caller.</summary>
		protected float power;
		/// <summary>Seconds since the shake started.</summary>
		protected float time;

		public ShakeBase(float power)
		{
			this.power = power;
			time = 0f;
		}

		/// <summary>
		/// Advances by sec seconds and adds this frame's offset to x, y and z. Returns false once
		/// the shake has died out.
		/// </summary>
		public abstract bool Execute(float sec, ref float x, ref float y, ref float z);

		/// <summary>
		/// The unit vector on the ground across the view (at right angles to camera to target),
		/// so an offset along it moves the picture sideways. Straight down views give +X.
		/// </summary>
		protected static void getSideVector(out float sideX, out float sideZ)
		{
			float dx = sm_TragetX - sm_CameraX;
			float dz = sm_TragetZ - sm_CameraZ;
			float length = (float) System.Math.Sqrt(dx * dx + dz * dz);
			if (length <= 0f)
			{
				sideX = 1f;
				sideZ = 0f;
				return;
			}
			sideX = -dz / length;
			sideZ = dx / length;
		}
	}
}
