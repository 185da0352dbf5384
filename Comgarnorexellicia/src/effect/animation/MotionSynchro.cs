namespace com.garnorex.ellicia.effect.animation
{
	using CharacterBase = com.garnorex.ellicia.character.CharacterBase;
	using FieldCamera = com.garnorex.ellicia.camera.FieldCamera;
	using MasterData = com.garnorex.ellicia.master.MasterData;
	using Mount = com.garnorex.ellicia.mount.Mount;
	using DrawableObject3D = com.tordetra.ui.graphics3d.DrawableObject3D;
	using Graphics3D = com.tordetra.ui.graphics3d.Graphics3D;
	using Vector3D = com.tordetra.ui.util3d.Vector3D;

	/// <summary>
	/// An effect that stays on trace bones of its owner and follows the owner's motion, drawn once
	/// on each bone. With a mount the bones sit on the mount's seat, as the rider is drawn.
	/// </summary>
	public class MotionSynchro : EffectAnimation
	{
		private MasterMotionSynchro master;
		private CharacterBase owner;
		private Mount mount;
		private Vector3D[] positions;

		/// <param name="id">1-based id of mst_effect_motion_synchro.csv</param>
		public MotionSynchro(int id, CharacterBase owner, FieldCamera camera, Mount mount) : base(camera)
		{
			master = MasterData.MASTER_MOTION_SYNCHROS[id - 1];
			this.owner = owner;
			this.mount = mount;
			positions = new Vector3D[master.traceIds.Length];
			for (int i = 0; i < positions.Length; i++)
			{
				positions[i] = new Vector3D();
				getTracePosition(owner, mount, master.traceIds[i], positions[i]);
			}
		}

		/// <summary>
		/// Takes the bone positions again. Never ends by itself; it ends once (false) when the
		/// owner has left the field. One instance may be shared by several effects, so after
		/// dispose it does nothing and reports no end.
		/// </summary>
		public override bool update()
		{
			if (master == null)
			{
				return true;
			}
			if (owner.position == null)
			{
				master = null;
				return false;
			}
			for (int i = 0; i < positions.Length; i++)
			{
				getTracePosition(owner, mount, master.traceIds[i], positions[i]);
			}
			return true;
		}

		public override void render(DrawableObject3D obj, Graphics3D g3d)
		{
			if (master == null)
			{
				return;
			}
			for (int i = 0; i < positions.Length; i++)
			{
				renderAt(obj, g3d, positions[i], owner.degree, master.scale, master.isBillbordX, master.isBillbordY);
			}
		}

		public override void dispose()
		{
			base.dispose();
			master = null;
			owner = null;
			mount = null;
		}
	}
}
