/*
 * Position-and-heading marks for where a character acted, chained through next. They are read from
 * a stream in normal or warp form. generateFootstep builds a single step for a monster. Within
 * attack range it stays in place. Otherwise it moves one tick's worth of distance toward the
 * target at battle or field speed, taking the height from the heightmap.
 */
using java.io;

using com.garnorex.ellicia.util;

namespace com.garnorex.ellicia.character.log
{
	/// <summary>対象者アクションが行われた場所を指す足跡</summary>
	public class Footstep
	{
		/// <summary>ワープ以外のX座標</summary>
		public float x;
		/// <summary>ワープ以外のY座標</summary>
		public float y;
		/// <summary>ワープ以外のZ座標</summary>
		public float z;

		/// <summary>向き</summary>
		public float degree;

		/// <summary>ワープに必要な時間の係数</summary>
		public float time;

		/// <summary>置いた場所からワープしたか</summary>
		public bool isWarp;

		public Footstep next;

		/// <summary>データの生成
		/// </summary>
		/// <param name="dis">入力ストリーム</param>
		public void create(DataInputStream dis) {
			x = dis.readFloat();
			y = dis.readFloat();
			z = dis.readFloat();
			// The heading is stored as a short and widened to float.
			degree = dis.readShort();
			// Only a byte of exactly 1 marks a warp.
			if (1 == dis.readByte()) {
				isWarp = true;
			} else {
				isWarp = false;
			}
		}

		/// <summary>データの生成(座標はワープ先のもの)
		/// </summary>
		/// <param name="dis">入力ストリーム</param>
		public void createWarp(DataInputStream dis) {
			// Same layout as create but without the warp byte, since this form is always a warp.
			x = dis.readFloat();
			y = dis.readFloat();
			z = dis.readFloat();
			degree = dis.readShort();
			isWarp = true;
		}

		/// <summary>足跡の破棄</summary>
		public static void clear(Footstep footstep) {
			if (null == footstep) {
				return;
			}

			Footstep next;
			for (Footstep step = footstep; null != step; ) {
				next = step.next;
				step.next = null;
				step = null;
				if (null == next) {
					break;
				}
				step = next;
			}

			footstep = null;
		}

		public static Footstep generateFootstep(Monster mons, CharacterBase target, com.garnorex.ellicia.media.Heightmap hmap) {
			Footstep steps = new Footstep();
			// VectorUtil.vector3D is a static scratch vector: this call overwrites it, and the
			// heading below is read back from it.
			com.tordetra.ui.util3d.Vector3D vector3D = VectorUtil.vector3D;
			VectorUtil.sub(vector3D, target.position, mons.position);
			// In range, the step keeps the monster's position and the heading comes from the
			// unnormalized offset.
			if (mons.master.attackRange > VectorUtil.get3DLength(vector3D)) {
				steps.x = mons.position.getX();
				steps.z = mons.position.getZ();
				steps.y = mons.position.getY();
			} else {
				vector3D.normalize();
				if (2 == mons.condition) {
					// Condition 2 uses battle speed, other conditions field speed. For example,
					// speed 4, scale 1.5 and 0.5 s elapsed give a 3-unit step.
					VectorUtil.multi(vector3D, mons.master.battleMoveSpeed * mons.changeStatus.moveSpeedScale * Ellicia.gameThread.elapseTimeBySec);
				} else {
					VectorUtil.multi(vector3D, mons.master.fieldMoveSpeed * mons.changeStatus.moveSpeedScale * Ellicia.gameThread.elapseTimeBySec);
				}
				steps.x = mons.position.getX() + vector3D.getX();
				steps.z = mons.position.getZ() + vector3D.getZ();
				// Height comes from the heightmap at the truncated x and z, not from the vector.
				steps.y = hmap.getHeight((int)steps.x, (int)steps.z);
			}
			steps.degree = VectorUtil.get2DDegree(vector3D);
			steps.isWarp = false;
			return steps;
		}
	}
}
