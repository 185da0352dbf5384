namespace com.garnorex.ellicia.effect.Shake
{
	/// <summary>
	/// A small sideways shake for light damage that converges: it swings across the view and its
	/// swing shrinks to nothing within DURATION seconds.
	/// </summary>
	public class Shake_MiniShock_Converge : ShakeBase
	{
		private static float DURATION = 0.4f;
		/// <summary>Field units of swing per point of power (power runs from about 0.4 to 6.7).</summary>
		private static float AMPLITUDE = 0.01f;
		/// <summary>Swings per second.</summary>
		private static float FREQUENCY = 15f;

		public Shake_MiniShock_Converge(float power) : base(power)
		{
		}

		public override bool Execute(float sec, ref float x, ref float y, ref float z)
		{
			time += sec;
			if (time >= DURATION)
			{
				return false;
			}
			float sideX;
			float sideZ;
			getSideVector(out sideX, out sideZ);
			// The swing falls off in a straight line: at half the duration it is half as wide.
			float swing = power * AMPLITUDE * (1f - time / DURATION) * (float) System.Math.Sin(time * FREQUENCY * 2.0 * System.Math.PI);
			x += sideX * swing;
			z += sideZ * swing;
			return true;
		}
	}
}
