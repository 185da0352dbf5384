/*
 * Rotation quaternion kept as a Vector3D for x, y and z plus a float w. It is built from an axis
 * and an angle in degrees, converted back, interpolated with Slerp and combined with Hamilton
 * products. The copy constructor shares xyz, but Normalize and the operators assign new vectors
 * rather than writing into it, so copies stay independent.
 */
using System;
using OpenTK;

namespace com.tordetra.ui.util3d
{
public class quaternion
{

	private float w;
	private Vector3D xyz = new Vector3D();

	public quaternion()
	{
		xyz = new Vector3D();
		w = 1.0f;
	}

	public float GetX()
	{
		return xyz.getX();
	}
	public float GetY()
	{
		return xyz.getY();
	}
	public float GetZ()
	{
		return xyz.getZ();
	}
	public float GetW()
	{
		return w;
	}

	public quaternion(Vector3D vec, float w)
	{
		xyz = vec;
		this.w = w;
	}
	public quaternion(quaternion q)
	{
		xyz = q.xyz;
		w = q.w;
	}
	public quaternion(float x, float y, float z, float w)
	{
		xyz = new Vector3D(x, y, z);
		this.w = w;
	}

	public void Normalize()
	{
		float length = this.Length();
		this.xyz /= length;
		this.w /= length;
	}

	public static quaternion Slerp(quaternion q1, quaternion q2, float s)
	{
		quaternion q;
		quaternion qr;
		double cosTheta = q1.w * q2.w + q1.GetX() * q2.GetX() + q1.GetY() * q2.GetY() + q1.GetZ() * q2.GetZ();
		// A negative dot product means q2 lies on the far side; its negation is the same rotation
		// and takes the shorter arc.
		if (cosTheta >= 0)
		{
			qr = q2;
		}
		else
		{
			qr = new quaternion(-q2.GetX(), -q2.GetY(), -q2.GetZ(), -q2.GetW());
		}
		q = new quaternion(q1);
		q.Normalize();
		qr.Normalize();
		cosTheta = (double)(q.GetW() * qr.GetW() + q.GetX() * qr.GetX() + q.GetY() * qr.GetY() + q.GetZ() * +qr.GetZ());
		float theta = (float)Math.Acos(cosTheta);
		// When theta is 0 or pi the weights would divide by zero, so the endpoint nearer to s is
		// returned instead.
		if (Math.Sin(theta) > 0 || Math.Sin(theta) < 0)
		{
			// At s 0 the weights are 1 and 0, which returns q, and at s 1 they are 0 and 1, which
			// returns qr.
			float a = (float)Math.Sin((1.0f - s) * theta) / (float)Math.Sin(theta);
			float b = (float)Math.Sin((s)* theta) / (float)Math.Sin(theta);

			return new quaternion((q * a + qr * b));
		}
		else
		{
			if (s < 0.5f)
			{
				return q;
			}
			else
			{
				return qr;
			}
		}
	}

	public static quaternion FromAxisAngle(Vector3D vec, float angle)
	{
		quaternion q = new quaternion();
		q.SetIdentity();
		if (angle < 0 || angle > 0)
		{
			if (vec.vector3.Length == 0)
			{
				return q;
			}
			// Degrees become radians and the half angle is used: axis (0, 1, 0) at 90 gives (0,
			// 0.7071, 0, 0.7071). The axis is not normalized here, so only a unit axis yields a
			// unit quaternion.
			float ang = (float)(angle * Math.PI * 2 / 360f);
			float c = (float)Math.Cos(ang / 2);
			float s = (float)Math.Sin(ang / 2);
			q.xyz.setX(vec.getX() * s);
			q.xyz.setY(vec.getY() * s);
			q.xyz.setZ(vec.getZ() * s);
			q.w = c;
		}
		return q;
	}

	public void ToAxisAngle(ref float[] axis)
	{
		quaternion q = new quaternion(this);
		q.Normalize();

		Vector4 vec = q.ToAxisAngle();

		axis[0] = vec.X;
		axis[1] = vec.Y;
		axis[2] = vec.Z;
		axis[3] = vec.W;
	}


	public void SetIdentity()
	{
		xyz = new Vector3D();
		w = 1.0f;
	}

	private Vector4 ToAxisAngle()
	{
		Vector4 vec = new Vector4();
		// For w 0.7071 the half angle is 45 degrees, so W becomes 90. Near the identity the axis
		// is undefined, so angle 0 and the raw xyz are returned.
		double angle = Math.Acos(w) * 2;

		vec.W = (float)(angle * 360f / (Math.PI * 2));

		double ang = Math.Sin(angle / 2);
		if (Math.Abs(ang) > 9.999999939225290e-009)
		{
			vec.X = xyz.getX() / (float)ang;
			vec.Y = xyz.getY() / (float)ang;
			vec.Z = xyz.getZ() / (float)ang;
		}
		else
		{
			vec.W = 0.0f;
			vec.X = xyz.getX();
			vec.Y = xyz.getY();
			vec.Z = xyz.getZ();
		}

		return vec;
	}

	public static quaternion Invert(quaternion q)
	{
		// Conjugate, which equals the inverse only for unit quaternions.
		quaternion r = new quaternion();
		r.xyz.setX(-q.GetX());
		r.xyz.setY(-q.GetY());
		r.xyz.setZ(-q.GetZ());
		r.w = q.w;
		return r;
	}
	public float Length()
	{
		return (float)Math.Sqrt(w * w + (xyz.getX() * xyz.getX()) + (xyz.getY() * xyz.getY()) + (xyz.getZ() * xyz.getZ()));
	}
	public static quaternion Log(quaternion q)
	{
		quaternion v = new quaternion(0, 0, 0, 0);
		// For a unit quaternion (v sin a, cos a) this gives (a v, 0); at w 1 the angle is 0 and
		// the zero quaternion is returned.
		float angle = (float)Math.Acos(q.GetW());
		if (angle > 0 || angle < 0)
		{
			v.xyz.setX((angle * q.xyz.getX()) / (float)Math.Sin(angle));
			v.xyz.setY((angle * q.xyz.getY()) / (float)Math.Sin(angle));
			v.xyz.setZ((angle * q.xyz.getZ()) / (float)Math.Sin(angle));
			v.w = 0.0f;
		}
		return v;
	}
	public static quaternion Exp(quaternion q)
	{
		quaternion v = new quaternion(0, 0, 0, 1);
		// Only pure quaternions, with w exactly 0, are exponentiated; any other input returns the
		// identity.
		if (q.GetW() != 0.0f)
		{
			return v;
		}
		float angle = (float)Math.Sqrt(q.GetW() * q.GetW() + q.GetX() * q.GetX() + q.GetY() * q.GetY() + q.GetZ() * +q.GetZ());
		if (angle > 0 || angle < 0)
		{
			v.xyz.setX(q.xyz.getX() * (float)Math.Sin(angle) / angle);
			v.xyz.setY(q.xyz.getY() * (float)Math.Sin(angle) / angle);
			v.xyz.setZ(q.xyz.getZ() * (float)Math.Sin(angle) / angle);
			v.w = (float)Math.Cos(angle);
		}

		return v;
	}
	public static quaternion operator *(quaternion a, quaternion b)
	{
		// Hamilton product; for rotations, a * b applies b first and then a.
		return new quaternion(
			a.w * b.GetX() + a.GetX() * b.w + a.GetY() * b.GetZ() - a.GetZ() * b.GetY(),
			a.w * b.GetY() - a.GetX() * b.GetZ() + a.GetY() * b.w + a.GetZ() * b.GetX(),
			a.w * b.GetZ() + a.GetX() * b.GetY() - a.GetY() * b.GetX() + a.GetZ() * b.w,
			a.w * b.w - a.GetX() * b.GetX() - a.GetY() * b.GetY() - a.GetZ() * b.GetZ());
	}

	public static quaternion operator *(quaternion a, float b)
	{
		return new quaternion(new Vector3D(a.xyz * b), a.w * b);
	}

	public static quaternion operator +(quaternion a, quaternion b)
	{
		return new quaternion(new Vector3D(a.xyz + b.xyz), a.w + b.w);
	}

	public static quaternion operator -(quaternion a, quaternion b)
	{
		return new quaternion(new Vector3D(a.xyz - b.xyz), a.w - b.w);
	}


}

}
