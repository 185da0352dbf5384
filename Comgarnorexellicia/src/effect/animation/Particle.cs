namespace com.garnorex.ellicia.effect.animation
{
	using CharacterBase = com.garnorex.ellicia.character.CharacterBase;
	using FieldCamera = com.garnorex.ellicia.camera.FieldCamera;
	using MasterData = com.garnorex.ellicia.master.MasterData;
	using DrawableObject3D = com.tordetra.ui.graphics3d.DrawableObject3D;
	using Graphics3D = com.tordetra.ui.graphics3d.Graphics3D;
	using Vector3D = com.tordetra.ui.util3d.Vector3D;

	/// <summary>
	/// An effect thrown out from a bone of the owner or the target: it flies off at the master
	/// speed and angle, with random spread, and falls with the master gravity.
	/// </summary>
	public class Particle : EffectAnimation
	{
		private MasterParticle master;
		private Vector3D position;
		private Vector3D velocity;
		private float degree;
		private float scale;

		/// <param name="id">1-based id of mst_effect_particle.csv</param>
		public Particle(int id, FieldCamera camera) : base(camera)
		{
			master = MasterData.MASTER_PARTICLES[id - 1];
			position = new Vector3D();
			velocity = new Vector3D();
		}

		/// <summary>
		/// Starts the particle at the trace bone of the character the master position names (the
		/// owner unless it names the target), heading the way that character faces.
		/// </summary>
		public void create(CharacterBase owner, CharacterBase target, int traceId)
		{
			CharacterBase character = POSITION_TARGET == master.position ? target : owner;
			getTracePosition(character, getMount(character), traceId, position);
			// Spreads run either way: a randomDegree of 30 turns the heading by -30 to 30.
			degree = character.degree + master.randomDegree * (GameThread.random.nextFloat() * 2f - 1f);
			float angle = master.baseAngle + master.randomAngle * (GameThread.random.nextFloat() * 2f - 1f);
			getDirection(degree, angle, master.speed, velocity);
			scale = master.scale + master.randomScale * GameThread.random.nextFloat();
		}

		/// <summary>
		/// Moves by the elapsed time; the particle never ends by itself, its effect's play frames
		/// end it.
		/// </summary>
		public override bool update()
		{
			float sec = Ellicia.gameThread.elapseTimeBySec;
			velocity.setY(velocity.getY() - master.gravity * sec);
			position.add(velocity.getX() * sec, velocity.getY() * sec, velocity.getZ() * sec);
			return true;
		}

		public override void render(DrawableObject3D obj, Graphics3D g3d)
		{
			renderAt(obj, g3d, position, degree, scale, master.isBillbordX, master.isBillbordY);
		}

		public override void dispose()
		{
			base.dispose();
			master = null;
			position = null;
			velocity = null;
		}
	}
}
