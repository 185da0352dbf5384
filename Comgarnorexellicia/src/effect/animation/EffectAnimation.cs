namespace com.garnorex.ellicia.effect.animation
{
	using CharacterBase = com.garnorex.ellicia.character.CharacterBase;
	using PlayerCharacter = com.garnorex.ellicia.character.PlayerCharacter;
	using FieldCamera = com.garnorex.ellicia.camera.FieldCamera;
	using Mount = com.garnorex.ellicia.mount.Mount;
	using DrawableObject3D = com.tordetra.ui.graphics3d.DrawableObject3D;
	using Graphics3D = com.tordetra.ui.graphics3d.Graphics3D;
	using Transform = com.tordetra.ui.util3d.Transform;
	using Vector3D = com.tordetra.ui.util3d.Vector3D;

	/// <summary>
	/// Base for the way an effect moves: an Effect calls update() once per frame and then
	/// render() with its model, and the animation decides where and how large the model is drawn.
	/// </summary>
	public abstract class EffectAnimation
	{
		/// <summary>Animation types of a skill effect (SkillEffect.animationType), in the order of the master CSVs.</summary>
		public static sbyte MOVE_ANIMATION = 1;
		public static sbyte MOTION_SYNCHRO_ANIMATION = 2;
		public static sbyte PARTICLE_ANIMATION = 3;

		/// <summary>Which character a master row's position refers to.</summary>
		public static sbyte POSITION_OWNER = 1;
		public static sbyte POSITION_TARGET = 2;

		private static Transform calcTransform = new Transform();
		private static Vector3D calcVec = new Vector3D();

		protected FieldCamera camera;
		protected Transform worldTransform;

		public EffectAnimation(FieldCamera camera)
		{
			this.camera = camera;
			worldTransform = new Transform();
		}

		/// <summary>
		/// Advances one frame. Returns false once, on the update where the animation ends, so the
		/// effect jumps to its last play frame and is removed on the next update; true otherwise.
		/// </summary>
		public abstract bool update();

		/// <summary>
		/// Draws the effect's model (a d4d Group or an mbac Figure, already posed by the effect).
		/// </summary>
		public abstract void render(DrawableObject3D obj, Graphics3D g3d);

		public virtual void dispose()
		{
			camera = null;
			worldTransform = null;
		}

		/// <summary>
		/// The mount a player character is riding, or null.
		/// </summary>
		protected static Mount getMount(CharacterBase character)
		{
			if (1 == character.type && character.isMountingAndCreated())
			{
				return ((PlayerCharacter) character).mount;
			}
			return null;
		}

		/// <summary>
		/// Sets result to the field position of a character's trace bone, placed the way the
		/// character is drawn: its position, turned by its degree, raised onto the mount's seat when
		/// a mount is given. A trace id of 0, or a bone whose trace is not loaded, gives the
		/// character's own origin.
		/// </summary>
		protected static void getTracePosition(CharacterBase character, Mount mount, int traceId, Vector3D result)
		{
			calcVec.set(0f, 0f, 0f);
			if (mount != null)
			{
				Vector3D seat = mount.getMountPosition();
				if (seat != null)
				{
					calcVec.add(seat);
				}
			}
			if (traceId > 0)
			{
				Vector3D bone = character.getPositionVector(traceId);
				if (bone != null)
				{
					calcVec.add(bone);
				}
			}
			calcTransform.setIdentity();
			calcTransform.translate(character.position);
			calcTransform.rotate(0f, 1f, 0f, character.degree * 3.1415927f / 180f);
			calcTransform.transPosition(calcVec, result);
		}

		/// <summary>
		/// Sets result to a direction of the given length: heading degree on the ground (0 is +Z,
		/// 90 is +X, as VectorUtil.get2DDegree) and angle degrees upward.
		/// </summary>
		protected static void getDirection(float degree, float angle, float length, Vector3D result)
		{
			float angleRad = angle * 3.1415927f / 180f;
			calcVec.set(0f, length * (float) System.Math.Sin(angleRad), length * (float) System.Math.Cos(angleRad));
			calcTransform.setIdentity();
			calcTransform.rotate(0f, 1f, 0f, degree * 3.1415927f / 180f);
			calcTransform.transPosition(calcVec, result);
		}

		/// <summary>
		/// Draws obj at position in the same order as a character: translate, turn by degree,
		/// scale, then the camera billboard in place of the turn when one is asked for (X and Y
		/// together use billboardXY, X alone billboardX, Y alone billboardY).
		/// </summary>
		protected void renderAt(DrawableObject3D obj, Graphics3D g3d, Vector3D position, float degree, float scale, bool isBillbordX, bool isBillbordY)
		{
			Transform billboard = null;
			if (isBillbordX)
			{
				billboard = isBillbordY ? camera.billboardXY : camera.billboardX;
			}
			else if (isBillbordY)
			{
				billboard = camera.billboardY;
			}
			worldTransform.setIdentity();
			worldTransform.translate(position);
			if (billboard == null)
			{
				worldTransform.rotate(0f, 1f, 0f, degree * 3.1415927f / 180f);
			}
			worldTransform.scale(scale, scale, scale);
			if (billboard != null)
			{
				worldTransform.multiply(billboard);
			}
			g3d.renderObject3D(obj, worldTransform);
		}
	}
}
