/*
 * Base class for playable effects, plus static queues of effect resources that are created once a
 * startup delay has passed. Subclasses set frame, playFrame, maxPlayFrame and animation.
 * EffectPlayer deletes an effect once playFrame exceeds maxPlayFrame.
 */
using System.Collections.Generic;

namespace com.garnorex.ellicia.effect
{
	using OpenTK.Graphics.ES11;
	using CharacterBase = com.garnorex.ellicia.character.CharacterBase;
	using EffectAnimation = com.garnorex.ellicia.effect.animation.EffectAnimation;
	using Motion = com.garnorex.ellicia.character.motion.Motion;
	using Graphics3D = com.tordetra.ui.graphics3d.Graphics3D;
	using RefBase = com.garnorex.ellicia.media.reference.RefBase;
	using RefBaseContainer = com.garnorex.ellicia.media.reference.RefBaseContainer;
	using Resource = com.garnorex.ellicia.media.Resource;

	public abstract class Effect
	{
		public bool CreateFlga = false;
		public static List<EffectData> EffectTexList = new List<EffectData>();
		public static List<EffectData> EffectMtraList = new List<EffectData>();
		public static List<EffectData> EffectFigList = new List<EffectData>();
		public static float frameCount = 0.0f;

		public CharacterBase owner;
		public float playFrame;
		public float maxPlayFrame;
		protected EffectAnimation animation;
		protected float frame;

		/// <summary>
		/// Returns true only when all three queues are empty. EffectPlayer.add refuses new effects
		/// until then.
		/// </summary>
		public static bool InitAllEffect()
		{
			if (EffectFigList.Count != 0 || EffectMtraList.Count != 0 || EffectTexList.Count != 0)
			{
				return false;
			}
			return true;
		}

		public static void InitEffect(float time)
		{
			// Time is summed until it reaches 5.0. frameCount is never reset here, so from then on
			// every call processes the queues.
			if (frameCount < 5.0f)
			{
				frameCount += time;
			}
			else if (frameCount >= 5.0f && !Effect.InitAllEffect())
			{
				if (EffectFigList.Count != 0)
				{
					// Each call creates at most one figure, one texture and one action table. A
					// resource is created only if no reference for its id exists yet, and the
					// queue head is removed either way.
					if (RefBaseContainer.EffectFigure.getEffectRef(EffectFigList[0].id) == null)
					{
						RefBaseContainer.EffectFigure.getEffect(EffectFigList[0].id, RefBase.PRIORITY_MIN).create(EffectFigList[0].res.data);
					}
					EffectFigList.RemoveAt(0);
				}
				if (EffectTexList.Count != 0)
				{
					if (RefBaseContainer.EffectTexture.getEffectRef(EffectTexList[0].id) == null)
					{
						RefBaseContainer.EffectTexture.getEffect(EffectTexList[0].id, RefBase.PRIORITY_MIN).create(EffectTexList[0].res.data);
					}
					EffectTexList.RemoveAt(0);
				}
				if (EffectMtraList.Count != 0)
				{
					if (RefBaseContainer.EffectMtra.getEffectRef(EffectMtraList[0].id) == null)
					{
						RefBaseContainer.EffectMtra.getEffect(EffectMtraList[0].id, RefBase.PRIORITY_MIN).create(EffectMtraList[0].res.data);
					}
					EffectMtraList.RemoveAt(0);
				}
			}
		}

		public Effect(CharacterBase own)
		{
			owner = own;
			frame = 0.0f;
			playFrame = 0.0f;
		}

		public virtual void dispose()
		{
			// Subclass constructors assign animation only on the path that also sets CreateFlga.
			// EffectPlayer keeps only effects with CreateFlga set.
			this.animation.dispose();
			this.animation = null;
		}

		public abstract void update();

		public abstract void render(Graphics3D g3d);
	}
}
