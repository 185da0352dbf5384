/*
 * Plays an effect built from a single-part model and an action table. The constructor resolves the
 * 1-based master entry, and update advances time by elapsed seconds and requests model creation.
 * render loops the action and draws through the animation once both resources are ready.
 */
namespace com.garnorex.ellicia.effect
{
	using Graphics3D = com.tordetra.ui.graphics3d.Graphics3D;
	using Figure = com.tordetra.ui.graphics3d.Figure;
	using CharacterBase = com.garnorex.ellicia.character.CharacterBase;
	using SinglePartModel = com.garnorex.ellicia.character.model.SinglePartModel;
	using EffectAnimation = com.garnorex.ellicia.effect.animation.EffectAnimation;
	using Motion = com.garnorex.ellicia.character.motion.Motion;
	using RefAT = com.garnorex.ellicia.media.reference.RefAT;
	using RefBase = com.garnorex.ellicia.media.reference.RefBase;
	using RefBaseContainer = com.garnorex.ellicia.media.reference.RefBaseContainer;
	using MasterData = com.garnorex.ellicia.master.MasterData; 

	public class MbacEffect : Effect
    {
		public SinglePartModel model;
		public RefAT refAT;
		private MasterMbacEffect master;
		
		public MbacEffect(CharacterBase owner, int id, int pFrame, EffectAnimation anim) : base(owner)
		{
			if(MasterData.MASTER_MBAC_EFFECTS.Length > id - 1)
			{
				this.master = MasterData.MASTER_MBAC_EFFECTS[id - 1];
				model = new SinglePartModel();
				model.SingleEffectPartModel(this.master.mbacFileId, this.master.texFileIds);
				refAT = RefBaseContainer.EffectMtra.getEffect(this.master.mtraFileId, RefBase.PRIORITY_EFFECT);
				maxPlayFrame = pFrame;
				this.animation = anim;

				CreateFlga = true;
			}
		}

		public override void dispose()
		{
			base.dispose();
			model.EffectDispose();
			model = null;

			RefBaseContainer.at.Out(refAT.id);
			refAT = null;

		}

		public override void update()
		{
			// Requested on every update, because render draws nothing until both the model and the
			// action table report created.
			model.create(RefBase.PRIORITY_EFFECT);
			// frame drives the action and is wrapped in render. playFrame is never wrapped and
			// measures total lifetime against maxPlayFrame.
			frame += Ellicia.gameThread.elapseTimeBySec * Motion.MTRA_ANIMATION_RATE;
			playFrame += Ellicia.gameThread.elapseTimeBySec * Motion.MTRA_ANIMATION_RATE;

			if (!this.animation.update())
			{
				playFrame = maxPlayFrame;
			}
		}

		public override void render(Graphics3D g3d)
		{
			if (!model.isCreated() || !refAT.isCreated)
			{
				return;
			}

			float maxFrame = refAT.actionTable.getMaxFrame(0);
			// Wraps frame into the action length by subtraction: maxFrame 30 and frame 75 become
			// 45, then 15. The zero check stops an empty action from looping forever.
			while (frame > maxFrame && maxFrame != 0)
			{
				frame -= maxFrame;
			}


			model.setTextures();
			model.getFigure().setAction(refAT.actionTable, 0);
			// Time is truncated to an int, so 15.7 plays as 15.
			model.getFigure().setTime((int)frame);
			this.animation.render(model.getFigure(), g3d);
		}
	}
}
