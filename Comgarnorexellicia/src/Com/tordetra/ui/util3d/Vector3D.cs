/*
 * Mutable 3D vector over an OpenTK Vector3 struct, with get and set methods, in-place normalize
 * and add, and operators that return new vectors. Because the struct is held by value, the vector3
 * getter hands out a copy, and the copy constructor shares no storage with its source.
 */
using System;
using OpenTK;

namespace com.tordetra.ui.util3d
{
	public class Vector3D
	{
		Vector3 vec;
		public Vector3D()
		{
			vec = new Vector3(0, 0, 0);
		}

		public Vector3D(float x, float y, float z)
		{
			vec = new Vector3(x, y, z);
		}

		public Vector3D(Vector3D v)
		{
			vec = new Vector3(v.vec);
		}

		public float getX()
		{
			return vec.X;
		}

		public float getY()
		{
			return vec.Y;
		}

		public float getZ()
		{
			return vec.Z;
		}


		public Vector3 vector3
		{
			get
			{
				return vec;
			}
			set
			{
				vec = value;
			}
		}

		public void setX(float x)
		{
			vec.X = x;
		}
		
		public void setY(float y)
		{
			vec.Y = y;
		}

		public void setZ(float z)
		{
			vec.Z = z;
		}

		public void set(float x, float y, float z)
		{
			vec.X = x; vec.Y = y; vec.Z = z;
		}

		public static Vector3D cross(Vector3D l, Vector3D r)
		{
			Vector3D v = new Vector3D();
			v.vec = Vector3.Cross(l.vec, r.vec);
			return v;
		}

		public static float dot(Vector3D l, Vector3D r)
		{
			return l.getX() * r.getX() + l.getY() * r.getY() + l.getZ() * r.getZ();
		}

		public void set(Vector3D v)
		{
			vec.X = v.vec.X;
			vec.Y = v.vec.Y;
			vec.Z = v.vec.Z;
		}


		public void normalize()
		{
			float l = this.GetLength();
			// A zero-length vector is left unchanged instead of being divided by zero.
			if (l <= 0) return;
			this.vec.X = this.vec.X / l;
			this.vec.Y = this.vec.Y / l;
			this.vec.Z = this.vec.Z / l;
		}

		public void add(float x, float y, float z)
		{
			// Works in place, unlike the + operator, which returns a new vector.
			this.vec += new Vector3(x, y, z);
		}
		
		public void add(Vector3D v)
		{
			this.vec += v.vec;
		}

		public float GetLength()
		{
			if (vec.X == 0 && vec.Y == 0 && vec.Z == 0) return 0.0f;
			return (float)Math.Sqrt(vec.X * vec.X + vec.Y * vec.Y + vec.Z * vec.Z);
		}

		public void verticalY()
		{
			// Maps (x, y, z) to (-z, y, x), a quarter turn in the x-z plane: (1, 0, 0) becomes (0,
			// 0, 1).
			float z = this.vec.Z * (-1.0f);
			float x = this.vec.X;
			this.vec.X = z;
			this.vec.Z = x;
		}

		public static Vector3D operator -(Vector3D r, Vector3D l)
		{
			return new Vector3D(r.vec.X - l.vec.X, r.vec.Y - l.vec.Y, r.vec.Z - l.vec.Z);
		}

		public static Vector3D operator +(Vector3D r, Vector3D l)
		{
			return new Vector3D(r.vec.X + l.vec.X, r.vec.Y + l.vec.Y, r.vec.Z + l.vec.Z);
		}

		/// <summary>
		/// Component-wise product rather than a dot or cross product: (1, 2, 3) times (4, 5, 6) is
		/// (4, 10, 18).
		/// </summary>
		public static Vector3D operator *(Vector3D r, Vector3D l)
		{
			return new Vector3D(r.vec.X * l.vec.X, r.vec.Y * l.vec.Y, r.vec.Z * l.vec.Z);
		}

		public static Vector3D operator *(Vector3D r, float l)
		{
			return new Vector3D(r.vec.X * l, r.vec.Y * l, r.vec.Z * l);
		}

		public static Vector3D operator /(Vector3D r, float l)
		{
			// A zero divisor follows float rules and gives infinities or NaN.
			return new Vector3D(r.vec.X / l, r.vec.Y / l, r.vec.Z / l);
		}

	}

}
