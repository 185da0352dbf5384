/*
 * Provides a field-of-view test in the horizontal plane and a cone-versus-point test.
 * CollisionConeAndPoint relies on NearConeAndPoint to report the cone radius at the point's depth
 * and the point's distance from the cone.
 */
using OpenTK;
namespace com.tordetra.ui.util3d
{
	public class Util
	{
		public static bool CollisionFov(Vector3D target, Vector3D cameraPos, Vector3D right, Vector3D left, float r)
		{
			// Sets Y to zero on the passed vectors themselves, then reads the cross products' Y
			// signs. With cameraPos at the origin, left (1,0,1), right (-1,0,1) and target
			// (0,0,5), those signs are -5 and 5, so the target counts as inside.
			target.setY(0f);
			cameraPos.setY(0f);
			right.setY(0f);
			left.setY(0f);
			Vector3D vector3D = Vector3D.cross(left - cameraPos, target - cameraPos);
			Vector3D vector3D2 = Vector3D.cross(right - cameraPos, target - cameraPos);
			bool result;
			if (vector3D.getY() <= 0f && vector3D2.getY() >= 0f)
			{
				result = true;
			}
			else
			{
				if (vector3D.getY() > 0f)
				{
					Vector3D vector3D3 = left - cameraPos;
					vector3D3.normalize();
					vector3D = Vector3D.cross(vector3D3, target - cameraPos);
					// A unit edge direction crossed with the offset gives the target's
					// perpendicular distance from that edge line.
					if ((double)vector3D.vector3.Length < (double)r)
					{
						result = true;
						return result;
					}
				}
				else
				{
					Vector3D vector3D4 = right - cameraPos;
					vector3D4.normalize();
					vector3D2 = Vector3D.cross(vector3D4, target - cameraPos);
					if ((double)vector3D2.vector3.Length < (double)r)
					{
						result = true;
						return result;
					}
				}
				result = false;
			}
			return result;
		}

		public static bool CollisionConeAndPoint(Vector3D Q, Vector3D C, float T, float B, float R, Vector3D point, float targetR)
		{
			float num = 0f;
			float num2 = 0f;
			Util.NearConeAndPoint(Q, C, T, B, R, point, ref num2, ref num);
			bool result;
			// num2 stays 0 unless the point's depth lies between T and B.
			if (num <= num2 + targetR)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		public static void NearConeAndPoint(Vector3D Q, Vector3D C, float T, float B, float R, Vector3D point, ref float Ar, ref float PA)
		{
			Vector3D vector3D = C - Q;
			vector3D.normalize();
			Vector3D vector3D2 = point - Q;
			float num = Vector3D.dot(vector3D, vector3D2);
			if (T <= num && num <= B)
			{
				// The radius grows linearly from Q: with R 2, B 10 and depth 5, Ar is 1.
				Ar = R * num / B;
				PA = Vector3D.cross(vector3D, vector3D2).vector3.Length;
			}
			else if (T >= num)
			{
				PA = vector3D2.vector3.Length;
			}
			else
			{
				// Past B, PA is the distance to the base disc while Ar keeps the caller's value.
				float over = num - B;
				float edge = System.Math.Max(Vector3D.cross(vector3D, vector3D2).vector3.Length - R, 0f);
				PA = (float)System.Math.Sqrt(over * over + edge * edge);
			}
		}
	}
}
