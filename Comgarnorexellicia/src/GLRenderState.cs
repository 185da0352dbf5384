using System;
using OpenTK.Graphics.ES11;

namespace com.garnorex.ellicia
{
	/// <summary>
	/// GL state for the 2D overlay. Sprite.draw maps the screen to x -1..1 and y -1.5..1.5 and
	/// GraphicUtil2d draws from vertex, colour and texture-coordinate arrays with alpha blending.
	/// Enable2D saves the 3D matrices and sets that up; Disable2D puts the 3D state back.
	/// </summary>
	public class GLRenderState
	{
		public static void Enable2D()
		{
			GL.MatrixMode(All.Projection);
			GL.PushMatrix();
			GL.LoadIdentity();
			GL.Ortho(-1f, 1f, -1.5f, 1.5f, -1f, 1f);
			GL.MatrixMode(All.Modelview);
			GL.PushMatrix();
			GL.LoadIdentity();
			GL.Disable(All.DepthTest);
			GL.Disable(All.Lighting);
			GL.Disable(All.Fog);
			GL.Disable(All.CullFace);
			GL.Enable(All.Blend);
			GL.BlendFunc(All.SrcAlpha, All.OneMinusSrcAlpha);
			GL.Enable(All.AlphaTest);
			GL.AlphaFunc(All.Greater, 0.0f);
			GL.EnableClientState(All.VertexArray);
			GL.EnableClientState(All.ColorArray);
			GL.EnableClientState(All.TextureCoordArray);
		}

		public static void Disable2D()
		{
			GL.DisableClientState(All.TextureCoordArray);
			GL.DisableClientState(All.ColorArray);
			GL.DisableClientState(All.VertexArray);
			GL.Disable(All.AlphaTest);
			GL.Disable(All.Blend);
			GL.Enable(All.DepthTest);
			GL.MatrixMode(All.Projection);
			GL.PopMatrix();
			GL.MatrixMode(All.Modelview);
			GL.PopMatrix();
		}
	}
}
