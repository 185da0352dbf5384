/*
 * Builds a view matrix and three billboard rotations from a camera position and look-at point.
 * createViewMatrix fills viewTransform from position, lookAt and a fixed +Y up vector, then calls
 * setBillboard. setBillboard derives a pitch and a heading from the offset between position and
 * lookAt, and stores the X rotation, the Y rotation and their product. calcPosition rebuilds the
 * same billboard matrices from explicit angles to place a point at a distance from pos, so it
 * overwrites what createViewMatrix left there. calcVec is scratch space shared by both paths.
 */
using com.tordetra.ui.util3d;

namespace com.garnorex.ellicia.camera
{
	using VectorUtil = com.garnorex.ellicia.util.VectorUtil;

	public class Camera
	{
		public Transform viewTransform;
		public Transform billboardX;
		public Transform billboardY;
		public Transform billboardXY;
		public Vector3D position;
		public Vector3D lookAt;
		private Vector3D up;
		/// <summary>
		/// Scratch vector reused by calcPosition and setBillboard; its contents are meaningless
		/// between calls.
		/// </summary>
		private Vector3D calcVec;
		public float distanse = 2f;

		public Camera()
		{
			viewTransform = new Transform();
			billboardX = new Transform();
			billboardY = new Transform();
			billboardXY = new Transform();
			position = new Vector3D(0, 0, 0);
			lookAt = new Vector3D(0, 0, 0);
			// Fixed world up axis passed to lookAt; the view matrix never rolls.
			up = new Vector3D(0, 1, 0);
			calcVec = new Vector3D(0, 0, 0);
		}

		/// <summary>
		/// 設定(シーンからの移動時) </summary>
		public void calcPosition(Vector3D pos, float distance, float pitch, float heading, Vector3D result)
		{
			// Calcにビルボードの行列を再セット
			billboardX.setIdentity();
			// Angles arrive in degrees and are converted to radians, e.g. pitch 90 gives
			// 1.5707964.
			billboardX.rotate(1, 0, 0, pitch * 3.1415927f / 180f);

			billboardY.setIdentity();
			billboardY.rotate(0, 1, 0, heading * 3.1415927f / 180f);

			// The heading matrix is copied first and then multiplied by the pitch matrix; the
			// combined rotation depends on this order.
			billboardXY.set(billboardY);
			billboardXY.multiply(billboardX);

			// 距離をおいて(billboardXYでZ軸のカメラの回転を使用)
			calcVec.set(0, 0, distance);
			// Rotates (0, 0, distance) in place, so calcVec becomes the camera offset from pos.
			billboardXY.transPosition(calcVec, calcVec);

			// Arguments are evaluated before set runs, so result may be the same object as pos.
			result.set(pos.getX() + calcVec.getX(), pos.getY() + calcVec.getY(), pos.getZ() + calcVec.getZ());
		}

		/// <summary>
		/// ビルボード設定
		/// ・位置０，対象（０，０，，１）の行列を作成して（視点の行列と同じとして）
		/// beforecamera引き数からビルボード用の行列を作成する。
		/// </summary>
		private void setBillboard()
		{
			// calcVec receives the offset between position and lookAt that drives both billboard
			// angles.
			VectorUtil.sub(calcVec, position, lookAt);

			billboardX.setIdentity();
			// Pitch comes from the vertical component against the horizontal length sqrt(x²+z²),
			// so it is independent of heading.
			billboardX.rotate(1, 0, 0, VectorUtil.get2DDegree(-(calcVec.getY()), FastMath.Sqrt(calcVec.getX() * calcVec.getX() + calcVec.getZ() * calcVec.getZ())) * 3.1415927f / 180f);

			billboardY.setIdentity();
			billboardY.rotate(0, 1, 0, VectorUtil.get2DDegree(calcVec.getX(), calcVec.getZ()) * 3.1415927f / 180f);

			billboardXY.set(billboardY);
			billboardXY.multiply(billboardX);
		}

		/// <summary>
		/// 視点行列セット
		/// </summary>
		public void createViewMatrix()
		{
			viewTransform.setIdentity();
			viewTransform.lookAt(position, lookAt, up);

			setBillboard();
		}
	}

}
