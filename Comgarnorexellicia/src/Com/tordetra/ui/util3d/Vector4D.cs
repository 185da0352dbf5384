/*
 * Plain holder of four floats whose scaling and component-wise addition return new instances;
 * vector4 returns this same object, not a copy.
 */
namespace com.tordetra.ui.util3d
{
	public class Vector4D
	{

		public float X;
		public float Y;
		public float Z;
		public float W;

		public Vector4D()
		{
			X = Y = Z = W = 0f;
		}

		public Vector4D(float x, float y, float z, float w)
		{
			X = x;
			Y = y;
			Z = z;
			W = w;
		}

		public Vector4D(Vector4D v)
		{
			// Copies the fields, so later changes to either vector leave the other unchanged.
			X = v.X;
			Y = v.Y;
			Z = v.Z;
			W = v.W;
		}

		public Vector4D vector4
		{
			get
			{
				return this;
			}
		}

		public static Vector4D operator *(Vector4D l, float s)
		{
			return new Vector4D(l.X * s, l.Y * s, l.Z * s, l.W * s);
		}

		public static Vector4D operator +(Vector4D l, Vector4D r)
		{
			return new Vector4D(l.X + r.X, l.Y + r.Y, l.Z + r.Z, l.W + r.W);
		}
	}
}
