/*
 * Draws quads centered on the origin with OpenGL ES 1.1 client-side arrays. drawTexture maps a
 * sub-rectangle of a texture onto the quad, tinted by one RGBA color, and drawRect fills the quad
 * with a flat color. Both build four-vertex triangle strips in the order bottom-left,
 * bottom-right, top-left, top-right, so each per-vertex array holds exactly four entries.
 * drawTexture leaves Texture2D enabled, and drawRect disables it before drawing.
 */
using OpenTK.Graphics.ES11;
using com.garnorex.ellicia;

namespace com.garnorex.android
{
	public class GraphicUtil2d
	{
		public static void init()
		{
		}
		public static void drawTexture(TextureData textureData, float width, float height, float texturePosX, float texturePosY, float textureWidth, float textureHeight, float color_r, float color_g, float color_b, float color_a, bool antialiasFlag, bool textFlag)
		{
			// With num at zero the quad spans exactly half the size on each side, e.g. width 100
			// gives x from -50 to 50.
			float num = 0f;
			float[] pointer = new float[]
			{
				-(0.5f + num) * width, -(0.5f + num) * height,
				(0.5f + num) * width, -(0.5f + num) * height,
				-(0.5f + num) * width, (0.5f + num) * height,
				(0.5f + num) * width, (0.5f + num) * height
			};
			float[] pointer2 = new float[]
			{
				color_r, color_g, color_b, color_a,
				color_r, color_g, color_b, color_a,
				color_r, color_g, color_b, color_a,
				color_r, color_g, color_b, color_a
			};
			// The lower vertices take the larger v, so the texture region is flipped vertically
			// against the quad's y axis; e.g. texturePosX 0.25 with textureWidth 0.5 samples u
			// from 0.25 to 0.75.
			float[] pointer3 = new float[]
			{
				0f + texturePosX, 1f * textureHeight + texturePosY,
				1f * textureWidth + texturePosX, 1f * textureHeight + texturePosY,
				0f + texturePosX, 0f + texturePosY,
				1f * textureWidth + texturePosX, 0f + texturePosY
			};
			GL.Enable(All.Texture2D);
			GL.BindTexture(All.Texture2D, textureData.mNum);
			// Filter parameters belong to the bound texture and are reset on every call, so the
			// flag passed last decides its sampling.
			if (antialiasFlag)
			{
				GL.TexParameter(All.Texture2D, All.TextureMagFilter, 9729);
				GL.TexParameter(All.Texture2D, All.TextureMinFilter, 9729);
			}
			else
			{
				GL.TexParameter(All.Texture2D, All.TextureMagFilter, 9728);
				GL.TexParameter(All.Texture2D, All.TextureMinFilter, 9728);
			}
			GL.TexParameter(All.Texture2D, All.TextureWrapT, 33071);
			GL.TexParameter(All.Texture2D, All.TextureWrapS, 33071);
			GL.VertexPointer<float>(2, All.Float, 0, pointer);
			GL.ColorPointer<float>(4, All.Float, 0, pointer2);
			GL.TexCoordPointer<float>(2, All.Float, 0, pointer3);
			GL.DrawArrays(All.TriangleStrip, 0, 4);
			// Only the binding is cleared here; Texture2D stays enabled.
			GL.BindTexture(All.Texture2D, 0);
		}
		public static void drawRect(float width, float height, float color_r, float color_g, float color_b, float color_a)
		{
			float[] pointer = new float[]
			{
				-0.5f * width, -0.5f * height,
				0.5f * width, -0.5f * height,
				-0.5f * width, 0.5f * height,
				0.5f * width, 0.5f * height
			};
			float[] pointer2 = new float[]
			{
				color_r, color_g, color_b, color_a,
				color_r, color_g, color_b, color_a,
				color_r, color_g, color_b, color_a,
				color_r, color_g, color_b, color_a
			};
			// Disabling texturing makes the fill use only the per-vertex color.
			GL.Disable(All.Texture2D);
			GL.VertexPointer<float>(2, All.Float, 0, pointer); //VertexPointer has a size of 2. 
			GL.ColorPointer<float>(4, All.Float, 0, pointer2); //Color Pointer has a size of 4.
			GL.DrawArrays(All.TriangleStrip, 0, 4); 
		}
	}
}
