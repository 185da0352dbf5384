/*
 * Parallel arrays for spherical fog sources; index i of every array describes point i.
 */
namespace com.garnorex.ellicia.field
{

	using OpenTK.Graphics.ES11;
	using Vector3D = com.tordetra.ui.util3d.Vector3D;

	public class SpotFog
	{
		public Vector3D[] point;
		public float[] ray;
		public float[] begin;
		public float[] limit;
		public int[] colorR;
		public int[] colorG;
		public int[] colorB;
	}
}
