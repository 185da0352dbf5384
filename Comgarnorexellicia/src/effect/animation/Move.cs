namespace com.garnorex.ellicia.effect.animation
{
	using CharacterBase = com.garnorex.ellicia.character.CharacterBase;
	using FieldCamera = com.garnorex.ellicia.camera.FieldCamera;
	using MasterData = com.garnorex.ellicia.master.MasterData;
	using Mount = com.garnorex.ellicia.mount.Mount;
	using VectorUtil = com.garnorex.ellicia.util.VectorUtil;
	using DrawableObject3D = com.tordetra.ui.graphics3d.DrawableObject3D;
	using Graphics3D = com.tordetra.ui.graphics3d.Graphics3D;
	using Vector3D = com.tordetra.ui.util3d.Vector3D;

	/// <summary>
	/// An effect that flies from a trace bone of one character to another character, following
	/// it if it moves, and changes from fromScale to endScale on the way.
	/// </summary>
	public class Move : EffectAnimation
	{
		private MasterMove master;
		private CharacterBase endCharacter;
		private Mount endMount;
		private Vector3D position;
		private Vector3D endPosition;
		private Vector3D direction;
		private float degree;
		private float scale;
		private float covered;
		private bool isArrived;
		private bool isEnd;

		/// <param name="id">1-based id of mst_effect_move.csv</param>
		public Move(int id, FieldCamera camera) : base(camera)
		{
			master = MasterData.MASTER_MOVES[id - 1];
			position = new Vector3D();
			endPosition = new Vector3D();
			direction = new Vector3D();
		}

		/// <summary>
		/// Starts at fromTraceBone of the master's from character (the owner unless it names the
		/// target) and heads for the master's end character (the target unless it names the owner).
		/// The mounts are the owner's and the target's, when they ride.
		/// </summary>
		public void create(CharacterBase owner, int fromTraceBone, CharacterBase target, Mount ownerMount, Mount targetMount)
		{
			bool isFromTarget = POSITION_TARGET == master.from;
			bool isEndOwner = POSITION_OWNER == master.end;
			CharacterBase fromCharacter = isFromTarget ? target : owner;
			getTracePosition(fromCharacter, isFromTarget ? targetMount : ownerMount, fromTraceBone, position);
			endCharacter = isEndOwner ? owner : target;
			endMount = isEndOwner ? ownerMount : targetMount;
			degree = fromCharacter.degree;
			scale = master.fromScale;
			covered = 0f;
			isArrived = false;
			isEnd = false;
		}

		/// <summary>
		/// Covers speed per move frame, frameScale move frames per second. On arrival a runout
		/// move ends (false, once); any other stays on the end character. A move whose end
		/// character has left ends at once.
		/// </summary>
		public override bool update()
		{
			if (isEnd)
			{
				return true;
			}
			// A move whose end character has left the field ends there.
			if (endCharacter.position == null)
			{
				isEnd = true;
				return false;
			}
			// The end character may move, so its position is taken again every frame.
			getTracePosition(endCharacter, endMount, 0, endPosition);
			if (isArrived)
			{
				position.set(endPosition);
				return true;
			}
			VectorUtil.sub(direction, endPosition, position);
			float remaining = VectorUtil.get3DLength(direction);
			float step = master.speed * master.frameScale * Ellicia.gameThread.elapseTimeBySec;
			if (step >= remaining)
			{
				position.set(endPosition);
				scale = master.endScale;
				isArrived = true;
				if (master.isRunout)
				{
					isEnd = true;
					return false;
				}
				return true;
			}
			// The scale follows the share of the way covered so far, e.g. halfway between 1 and 3
			// gives 2.
			float total = covered + remaining;
			covered += step;
			direction.normalize();
			position.add(direction.getX() * step, direction.getY() * step, direction.getZ() * step);
			degree = VectorUtil.get2DDegree(direction);
			scale = master.fromScale + (master.endScale - master.fromScale) * covered / total;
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
			endCharacter = null;
			endMount = null;
			position = null;
			endPosition = null;
			direction = null;
		}
	}
}
