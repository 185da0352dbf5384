/*
 * Plays an effect backed by a D4D group. The constructor looks up a 1-based master entry and
 * acquires the group reference, update advances the frame counters and the animation, and render
 * draws through the animation once the group has been created.
 */
namespace com.garnorex.ellicia.effect
{
	using OpenTK.Graphics.ES11;
	using CharacterBase = com.garnorex.ellicia.character.CharacterBase;
	using EffectAnimation = com.garnorex.ellicia.effect.animation.EffectAnimation;
	using Graphics3D = com.tordetra.ui.graphics3d.Graphics3D;
	using RefD4D = com.garnorex.ellicia.media.reference.RefD4D;
	using RefBase = com.garnorex.ellicia.media.reference.RefBase;
	using RefBaseContainer = com.garnorex.ellicia.media.reference.RefBaseContainer;
	using MasterData = com.garnorex.ellicia.master.MasterData;

	public class D4DEffect : Effect
	{
		private RefD4D refD4D;
		private MasterD4DEffect master;

		public D4DEffect(CharacterBase own, int id, int pFrame, EffectAnimation anim) : base(own)
		{
			// Ids above the table size leave CreateFlga false, so EffectPlayer.add discards the
			// effect.
			if(MasterData.MASTER_D4D_EFFECTS.Length > id - 1)
			{
				this.master = MasterData.MASTER_D4D_EFFECTS[id - 1];
				refD4D = RefBaseContainer.d4d.get(this.master.d4dFileId, RefBase.PRIORITY_EFFECT);
				maxPlayFrame = pFrame;
				this.animation = anim;

				CreateFlga = true;
			}
		}

		public override void dispose()
		{
			base.dispose();
			RefBaseContainer.d4d.Out(refD4D.id);
			refD4D = null;
		}

		public override void update()
		{
			playFrame++;
			// Each update advances the group time by 100 and playFrame by 1.
			frame += 1 * 100;
			if (!this.animation.update())
			{
				// Setting playFrame to maxPlayFrame does not end the effect yet. The next update
				// makes it maxPlayFrame + 1, and EffectPlayer.update then deletes the effect.
				playFrame = maxPlayFrame;
			}
		}

		public override void render(Graphics3D g3d)
		{
			if (!refD4D.isCreated)
			{
				return;
			}

			refD4D.mGroup.setTime(frame);
			// The blend mode is changed only for the animation's draw and set back to 0 afterward.
			refD4D.mGroup.setBlendMode(2);
			this.animation.render(refD4D.mGroup, g3d);
			refD4D.mGroup.setBlendMode(0);
		}
	}
}
