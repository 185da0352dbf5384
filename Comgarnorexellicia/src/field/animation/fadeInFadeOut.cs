/*
 * Render animation that cycles through fade in, fade out and a wait in which nothing is drawn.
 * Each phase lasts the current pattern entry, counted in Ellicia.gameThread.frameCount steps.
 * Transparency runs from 0 to 100 and is set back to 100 after every call.
 */
namespace com.garnorex.ellicia.field.animation
{

	using OpenTK.Graphics.ES11;
	using DrawableObject3D = com.tordetra.ui.graphics3d.DrawableObject3D;
	using Graphics3D = com.tordetra.ui.graphics3d.Graphics3D;
	using Transform = com.tordetra.ui.util3d.Transform;

	public class FadeInFadeOut : RenderAnimation
	{
		private static int STATUS_FADEIN = 0;
		private static int STATUS_FADEOUT = 1;
		private static int STATUS_WAIT = 2;

		private int[] pattern;
		private int activeIndex;
		private int frame;
		private float alpha;
		private int status;

		public FadeInFadeOut(int[] pat)
		{
			pattern = pat;
			activeIndex = 0;
			frame = 0;
			status = STATUS_FADEIN;
		}

		public void dispose()
		{
			pattern = null;
		}

		public void render(DrawableObject3D drawableObject3D, Transform wt, Graphics3D g3d)
		{
			frame = frame + Ellicia.gameThread.frameCount;
			if (frame > pattern[activeIndex])
			{
				frame = 0;
				activeIndex++;
				if (activeIndex >= pattern.Length)
				{
					activeIndex = 0;
				}
				// Phase and pattern index advance together but wrap separately. For example,
				// pattern {30, 60} gives fade in 30, fade out 60, wait 30, then fade in 60.
				status++;
				if (status > STATUS_WAIT)
				{
					status = STATUS_FADEIN;
				}
			}

			if (STATUS_FADEIN == status)
			{
				alpha = 100f * frame / pattern[activeIndex];
			}
			else if (STATUS_FADEOUT == status)
			{
				alpha = 100f - (100f * frame / pattern[activeIndex]);
			}

			if (100 < alpha)
			{
				alpha = 100;
			}
			else if (0 > alpha)
			{
				alpha = 0;
			}

			if (STATUS_WAIT != status)
			{
				drawableObject3D.setTransparency(alpha);
				g3d.renderObject3D(drawableObject3D, wt);
			}
			drawableObject3D.setTransparency(100);
		}
	}
}
