/*
 * Sets up projection, model-view and linear fog in fixed-function OpenGL ES before drawing an
 * Object3D. Fog holds a colour and a range, and renderObject3D applies them only around its one
 * draw call. The fog stays on the Graphics3D instance until it is replaced, while the projection
 * bounds are static fields shared by all instances.
 */
using System;
using System.Linq;
using OpenTK.Graphics.ES11;
using com.tordetra.ui.util3d;
using com.garnorex.ellicia;

namespace com.tordetra.ui.graphics3d
{
	public class Fog
	{
	
		public float A, R, G, B;
		
		public float near, far;

		public Fog()
		{
			GL.Fog(All.FogMode, (float)All.Linear);
			GL.Hint(All.FogHint, All.Fastest);
			A = R = G = B = near = far = 0;

		}

		public void setColor(int color)
		{

			A = 1.0f;
			// The colour is 0xRRGGBB, the top byte is ignored and alpha is forced to 1; 0x336699
			// gives R 0.2, G 0.4 and B 0.6.
			R = ((color & 0xff0000) >> 16) / 255.0f;
			G = ((color & 0x00ff00) >> 8) / 255.0f;
			B = ((color & 0x0000ff)) / 255.0f;
		}

		public void setLinear(float a, float b)
		{
			near = a;
			far = b;
		}

		public void dispose()
		{
		}
	}

	public class Graphics3D : Graphics
	{

		public static float top;
		public static float bottom;
		public static float right;
		public static float left;
		private Fog fog;

		public void renderObject3D(Object3D obj, Transform t)
		{
			if (fog != null)
			{
				GL.Enable(All.DepthTest);
				GL.Enable(All.Fog);
				GL.Fog(All.FogColor, new float[] { fog.R, fog.G, fog.B, fog.A });
				GL.Fog(All.FogStart, fog.near);
				GL.Fog(All.FogEnd, fog.far);
			}
			obj.Render(t);
			if (fog != null)
			{
				// Only fog is switched off afterwards, so depth testing stays enabled.
				GL.Disable(All.Fog);
			}
		}

		public void setFog(Fog fog)
		{
			this.fog = fog;
		}

		public Fog getFog()
		{
			return fog;
		}

		public void setPerspectiveView(float near, float far, float degree)
		{
			GL.MatrixMode(All.Projection);
			GL.LoadIdentity();
			// degree is the full vertical field of view, so half of it is used: near 1 at 90
			// degrees gives top 1, and on a 16:9 screen right is about 1.78.
			top = near * (float)Math.Tan(degree * Math.PI / 360.0);
			bottom = -top;
			right = top * (Global.ACTUAL_SCREEN_WIDTH / (float)Global.ACTUAL_SCREEN_HEIGHT);
			left = bottom * (Global.ACTUAL_SCREEN_WIDTH / (float)Global.ACTUAL_SCREEN_HEIGHT);
			GL.Frustum(left, right, bottom, top, near, far);
		}

		public void setTransform(Transform t)
		{
			GL.MatrixMode(All.Modelview);
			GL.LoadIdentity();
			GL.MultMatrix(t.ToArray());
		}

		public void flushBuffer()
		{
			GL.Flush();
		}
	}

}
