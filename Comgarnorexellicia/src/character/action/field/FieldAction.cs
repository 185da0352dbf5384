/*
 * Base for actions played on the field scene: it holds the scene, the target, elapsed seconds and
 * the effect start flags and frames that subclasses fill and read.
 */
namespace com.garnorex.ellicia.character.action.@field
{
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;

	public abstract class FieldAction : Action
	{
		protected static int PHYSICALMIN_DELAY = 300;
		protected FieldScene fieldScene;
		public CharacterBase target;
		protected bool[][] isEffectStarts;
		protected bool isSEStart;
		protected int[][] effectStartFrames;
		protected float frame;

		public FieldAction(FieldScene fs, CharacterBase ow, CharacterBase targ) : base(ow)
		{
			fieldScene = fs;
			owner = ow;
			target = targ;
			isSEStart = false;
			frame = 0f;
		}
	}
}
