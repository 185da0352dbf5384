/*
 * Pipeline job that clears the color and depth buffers each time it runs, using a clear color
 * built from its r, g and b fields.
 */
namespace com.garnorex.ellicia.framework.job
{
	public class CleanDisplay : Job
	{
		public int color;
		public int r;
		public int g;
		public int b;

		
		public string errorName()
		{
			return "CleanDisplay";
		}

		public CleanDisplay(int col)
		{
			color = col;
		}

		public CleanDisplay(int r, int g, int b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
		}

		/// <summary>
		/// Each channel is divided by 255.0f to map 0–255 onto GL's 0.0–1.0 range, so r = 128 gives
		/// about 0.502; alpha is fixed at 1.
		/// </summary>
		public bool onExecute(GameThread gt)
		{
			OpenTK.Graphics.ES11.GL.ClearColor(r / 255.0f, g / 255.0f, b / 255.0f, 1.0f);
			OpenTK.Graphics.ES11.GL.Clear(OpenTK.Graphics.ES11.ClearBufferMask.ColorBufferBit | OpenTK.Graphics.ES11.ClearBufferMask.DepthBufferBit);
			return true;
		}

		public void setColor(int cl)
		{
			color = cl;
		}

		public void setColor(int r, int g, int b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
		}
	}
}
