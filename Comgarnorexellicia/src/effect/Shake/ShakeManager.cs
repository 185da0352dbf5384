using System.Collections.Generic;

namespace com.garnorex.ellicia.effect.Shake
{
	/// <summary>
	/// Keeps the running camera shakes; CameraUpdate asks it each frame for their summed offset.
	/// </summary>
	public class ShakeManager
	{
		private static List<ShakeBase> shakes = new List<ShakeBase>();

		public static void Add(ShakeBase shake)
		{
			shakes.Add(shake);
		}

		/// <summary>
		/// Advances every shake by the frame's elapsed time and returns the sum of their offsets;
		/// shakes that have died out are dropped. With no shake the offset is 0.
		/// </summary>
		public static void Execute(out float x, out float y, out float z)
		{
			x = 0f;
			y = 0f;
			z = 0f;
			float sec = Ellicia.gameThread.elapseTimeBySec;
			for (int i = shakes.Count - 1; i >= 0; i--)
			{
				if (!shakes[i].Execute(sec, ref x, ref y, ref z))
				{
					shakes.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Drops every shake, e.g. when the field is left.
		/// </summary>
		public static void AllDispose()
		{
			shakes.Clear();
		}
	}
}
