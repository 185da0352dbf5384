/*
 * Holds up to 200 live effects in a fixed slot array. It creates effects by type code, updates and
 * draws each non-null slot, and deletes effects that have finished.
 */
namespace com.garnorex.ellicia.effect
{
	using CharacterBase = com.garnorex.ellicia.character.CharacterBase;
	using EffectAnimation = com.garnorex.ellicia.effect.animation.EffectAnimation;
	using Graphics3D = com.tordetra.ui.graphics3d.Graphics3D;

	public class EffectPlayer
	{
		private static int MAX_CAPACITY = 200;
		private Effect[] effects;
		/// <summary>
		/// Next free slot for add. delete does not lower it, so freed slots are reused only after
		/// refresh compacts the array.
		/// </summary>
		private int count;

		public EffectPlayer()
		{
			effects = new Effect[MAX_CAPACITY];
			count = 0;
		}

		public void add(CharacterBase owner, int effectType, int id, int pFrame, EffectAnimation anim)
		{
			if (count >= MAX_CAPACITY)
			{
				return;
			}
			// New effects are refused while Effect's resource queues still hold entries.
			if (!Effect.InitAllEffect())
			{
				return;
			}

			Effect effect = null;
			if (MasterEffect.MBAC == effectType)
			{
				effect = new MbacEffect(owner, id, pFrame, anim);
			}
			else if (MasterEffect.D4D == effectType)
			{
				effect = new D4DEffect(owner, id, pFrame, anim);
			}
			else
			{
				return;
			}

			// A constructor that found no master entry leaves CreateFlga false, and the effect is
			// dropped.
			if (effect.CreateFlga)
			{
				effects[count] = effect;
				count++;
			}
		}

		public void delete(int index)
		{
			if (index >= 0 && index < effects.Length && effects[index] != null)
			{
				effects[index].dispose();
				effects[index] = null;
			}
		}

		public void update()
		{
			for (int index = 0; index < effects.Length; index++)
			{
				if (effects[index] != null)
				{
					effects[index].update();
					// Checked right after update, so an effect is deleted in the same pass that
					// pushes it past maxPlayFrame.
					if (effects[index].playFrame > effects[index].maxPlayFrame)
					{
						delete(index);
					}
				}
			}
		}

		public void render(Graphics3D g3d)
		{
			for (int index = 0; index < effects.Length; index++)
			{
				if (effects[index] != null)
				{
					effects[index].render(g3d);
				}
			}
		}

		public void refresh()
		{
			// Example: with slots 0, 1 and 2 filled and slot 1 deleted, buf becomes [e0, e2] and
			// count becomes 2.
			Effect[] buf = new Effect[effects.Length];
			int bufCount = 0;
			for (int index = 0; index < effects.Length; index++)
			{
				if (effects[index] != null)
				{
					buf[bufCount] = effects[index];
					bufCount++;
				}
			}
			effects = buf;
			count = bufCount;
		}

		public void dispose()
		{
			for (int index = 0; index < effects.Length; index++)
			{
				if (effects[index] != null)
				{
					effects[index].dispose();
					effects[index] = null;
				}
			}
			// The slot array itself is released, so the player cannot be updated, rendered or
			// refreshed afterward.
			effects = null;
		}
	}
}
