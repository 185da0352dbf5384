namespace com.garnorex.ellicia.effect.Shake
{
	/// <summary>
	/// A heavy jolt for big damage: the view drops and bounces up and down while it also swings
	/// sideways, both dying out within DURATION seconds.
	/// </summary>
	public class Shake_BigShock : ShakeBase
	{
		private static float DURATION = 0.8f;
		/// <summary>Field units of movement per point of power (power runs from 0.5 to about 2).</summary>
		private static float AMPLITUDE = 0.15f;
		/// <summary>Bounces per second; the sideways swing runs at two thirds of it.</summary>
		private static float FREQUENCY = 9f;

		public Shake_BigShock(float power) : base(power)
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
			// The jolt dies out with the square of the time left, so the first bounce is the
			// strongest by far.
			float rest = 1f - time / DURATION;
			float amplitude = power * AMPLITUDE * rest * rest;
			// Cosine starts at its peak, so the first frame already drops the view.
			float drop = -amplitude * (float) System.Math.Cos(time * FREQUENCY * 2.0 * System.Math.PI);
			float swing = amplitude * 0.5f * (float) System.Math.Sin(time * FREQUENCY * (2.0 / 3.0) * 2.0 * System.Math.PI);
			x += sideX * swing;
			y += drop;
			z += sideZ * swing;
			return true;
		}
	}
}
