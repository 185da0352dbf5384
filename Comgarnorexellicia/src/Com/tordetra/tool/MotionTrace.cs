using com.tordetra.ui.util3d;
using com.garnorex.ellicia.mascot;

namespace com.tordetra.tool
{
	/// <summary>
	/// Trace of points (bones) that effects and mounts attach to, read from "MT" data: each
	/// traced bone's transform in an action at a frame places the point (the transform of the
	/// origin) and aims it (the transform of the +Z axis).
	/// </summary>
	public class MotionTrace
	{
		private Mtra mtra;

		/// <summary>
		/// Action of the last position asked for; directions are looked up in it.
		/// </summary>
		private int actionIndex;

		public MotionTrace()
		{
		}

		/// <summary>
		/// Returns null when the data is not "MT" data.
		/// </summary>
		public static MotionTrace createInstance(sbyte[] data)
		{
			Mtra mtra = Mtra.read(data);
			if (mtra == null)
			{
				return null;
			}
			MotionTrace trace = new MotionTrace();
			trace.mtra = mtra;
			return trace;
		}

		private Transform getTransform(int id, int action, float frame)
		{
			Transform transform = new Transform();
			mtra.affectMotion(ref transform, action, frame, id);
			return transform;
		}

		/// <summary>
		/// A new vector each call, so the caller may scale it.
		/// </summary>
		public Vector3D getPositionVector(int id, int action, float frame)
		{
			actionIndex = action;
			Vector3D position = new Vector3D();
			getTransform(id, action, frame).transPosition(new Vector3D(0f, 0f, 0f), position);
			return position;
		}

		/// <summary>
		/// Unit vector in the action of the last getPositionVector call.
		/// </summary>
		public Vector3D getDirectionVector(int id, float frame)
		{
			Transform transform = getTransform(id, actionIndex, frame);
			Vector3D origin = new Vector3D();
			Vector3D tip = new Vector3D();
			transform.transPosition(new Vector3D(0f, 0f, 0f), origin);
			transform.transPosition(new Vector3D(0f, 0f, 1f), tip);
			Vector3D direction = tip - origin;
			direction.normalize();
			return direction;
		}
	}
}
