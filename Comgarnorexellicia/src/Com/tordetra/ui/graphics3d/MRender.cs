using System;
using OpenTK.Graphics.ES11;
using com.tordetra.ui.util3d;

namespace com.tordetra.ui.graphics3d
{
	/// <summary>
	/// Draws a posed MObj with GL ES 1.1 client arrays, one draw per batch of triangles that share
	/// a texture, blend mode and colour.
	/// </summary>
	public class MRender
	{
		/// <summary>
		/// Vertices are moved by their bones on the CPU, then drawn under the caller's modelview
		/// matrix multiplied by t (push/pop keeps the caller's matrix). Texel coordinates are
		/// scaled to the bound texture's size through the texture matrix. Opaque batches come
		/// first with depth writes; blended ones follow without: half is 50% alpha, add adds and
		/// subtract darkens by the texel colour. Keyed (fully transparent) texels are discarded by
		/// the alpha test. Afterwards GL is left as the m3g renderer leaves it: no blending,
		/// depth test and depth writes on, alpha test passing everything.
		/// </summary>
		public static unsafe void RenderMascotModel(MObj obj, Transform t)
		{
			obj.skin();
			int[] corners = obj.draw_vertex;
			float[] pose = obj.pose_vertices;
			float[] position = obj.draw_position;
			for (int i = 0; i < corners.Length; i++)
			{
				int v = corners[i] * 3;
				position[i * 3] = pose[v];
				position[i * 3 + 1] = pose[v + 1];
				position[i * 3 + 2] = pose[v + 2];
			}

			GL.PushMatrix();
			if (t != null)
			{
				GL.MultMatrix(t.ToArray());
			}
			GL.Disable(All.Lighting);
			GL.Disable(All.CullFace);
			GL.Enable(All.DepthTest);
			GL.DepthFunc(All.Lequal);
			GL.Enable(All.AlphaTest);
			GL.AlphaFunc(All.Greater, 0f);
			GL.BindBuffer(All.ArrayBuffer, 0);
			GL.EnableClientState(All.VertexArray);

			fixed (float* pos = position, uv = obj.draw_uv)
			{
				GL.VertexPointer(3, All.Float, 0, (IntPtr)pos);
				GL.TexCoordPointer(2, All.Float, 0, (IntPtr)uv);
				for (int b = 0; b < obj.batch_num; b++)
				{
					Texture tex = null;
					if (obj.batch_texture[b] >= 0 && obj.m_textures != null && obj.m_textures.Length > 0)
					{
						// A figure given fewer textures than its polygons number draws the rest
						// with the first one.
						tex = obj.batch_texture[b] < obj.m_textures.Length ? obj.m_textures[obj.batch_texture[b]] : obj.m_textures[0];
					}
					if (tex != null)
					{
						GL.Enable(All.Texture2D);
						GL.BindTexture(All.Texture2D, tex.TexNum);
						GL.TexEnv(All.TextureEnv, All.TextureEnvMode, (int)All.Modulate);
						GL.EnableClientState(All.TextureCoordArray);
						GL.MatrixMode(All.Texture);
						GL.LoadIdentity();
						GL.Scale(1f / tex.Width, 1f / tex.Height, 1f);
						GL.MatrixMode(All.Modelview);
					}
					else
					{
						GL.Disable(All.Texture2D);
						GL.DisableClientState(All.TextureCoordArray);
					}

					int color = obj.batch_color[b];
					float red = ((color >> 16) & 0xFF) / 255f;
					float green = ((color >> 8) & 0xFF) / 255f;
					float blue = (color & 0xFF) / 255f;
					float alpha = 1f;
					switch (obj.batch_blend[b])
					{
						case 1:
							GL.Enable(All.Blend);
							GL.BlendFunc(All.SrcAlpha, All.OneMinusSrcAlpha);
							GL.DepthMask(false);
							alpha = 0.5f;
							break;
						case 2:
							GL.Enable(All.Blend);
							GL.BlendFunc(All.SrcAlpha, All.One);
							GL.DepthMask(false);
							break;
						case 3:
							GL.Enable(All.Blend);
							GL.BlendFunc(All.Zero, All.OneMinusSrcColor);
							GL.DepthMask(false);
							break;
						default:
							GL.Disable(All.Blend);
							GL.DepthMask(true);
							break;
					}
					GL.Color4(red, green, blue, alpha);
					GL.DrawArrays(All.Triangles, obj.batch_first[b], obj.batch_count[b]);
				}
			}

			GL.MatrixMode(All.Texture);
			GL.LoadIdentity();
			GL.MatrixMode(All.Modelview);
			GL.DisableClientState(All.TextureCoordArray);
			GL.DisableClientState(All.VertexArray);
			GL.BindTexture(All.Texture2D, 0);
			GL.Disable(All.Texture2D);
			GL.Disable(All.Blend);
			GL.BlendFunc(All.One, All.Zero);
			GL.DepthMask(true);
			GL.AlphaFunc(All.Gequal, 0f);
			GL.Color4(1f, 1f, 1f, 1f);
			GL.PopMatrix();
		}
	}
}
