using System.Collections.Generic;
using com.garnorex.ellicia.mascot;
using com.tordetra.ui.graphics3d;
using com.tordetra.ui.util3d;
using OpenTK.Graphics.ES11;
using OpenTK.Platform.Android;
using Xunit;

namespace Ellicia.Tests
{
	[Collection("GameSettings")]
	public class MbacTests
	{
		class GLView : AndroidGameView
		{
			public GLView() : base(null)
			{
			}

			public void Open()
			{
				CreateFrameBuffer();
			}
		}

		static void Word(List<byte> b, int v)
		{
			b.Add((byte)v);
			b.Add((byte)(v >> 8));
		}

		// One textured quad on one bone that moves it 25 to the right, drawn in the GL view (needs
		// an X display: xvfb-run) over a 2x2 texture whose left texels are red and right ones green.
		[Fact]
		public void HandMadeModelIsReadAndDrawn()
		{
			List<byte> b = new List<byte> { (byte)'M', (byte)'B' };
			Word(b, 5);
			b.AddRange(new byte[] { 1, 0, 3, 1 });             // vertex, normal, polygon, bone formats
			foreach (int v in new[] { 4, 0, 1, 1, 0, 0, 1, 0, 0 })
				Word(b, v);                                     // vertices, T3, T4, bones, F3, F4, textures, patterns, colours
			foreach (int v in new[] { -50, -50, 0, 50, -50, 0, -50, 50, 0, 50, 50, 0 })
				Word(b, v);
			b.AddRange(new byte[] { 8, 8, 8, 0 });             // attribute, index and texel widths: whole bytes
			b.AddRange(new byte[] { 0, 0, 1, 2, 3, 0, 0, 2, 0, 0, 2, 2, 2 });
			foreach (int v in new[] { 4, -1, 4096, 0, 0, 25, 0, 4096, 0, 0, 0, 0, 4096, 0 })
				Word(b, v);                                     // bone: vertices, parent, 3x4 matrix
			b.AddRange(new byte[20]);

			Mbac mbac = Mbac.create((sbyte[])(object)b.ToArray());
			Assert.Equal(2, mbac.tri_num);
			MObj obj = MObj.create(ref mbac);
			Assert.Equal(25f, obj.center.getX());

			GLView view = new GLView();
			view.Open();
			Texture tex = new Texture { Width = 2, Height = 2 };
			GL.GenTextures(1, out tex.TexNum);
			GL.BindTexture(All.Texture2D, tex.TexNum);
			GL.TexParameter(All.Texture2D, All.TextureMinFilter, (int)All.Nearest);
			GL.TexParameter(All.Texture2D, All.TextureMagFilter, (int)All.Nearest);
			byte[] texels = { 255, 0, 0, 255, 0, 255, 0, 255, 255, 0, 0, 255, 0, 255, 0, 255 };
			GL.TexImage2D(All.Texture2D, 0, (int)All.Rgba, 2, 2, 0, All.Rgba, All.UnsignedByte, texels);
			obj.m_textures = new[] { tex };

			GL.Viewport(0, 0, 200, 200);
			GL.MatrixMode(All.Projection);
			GL.LoadIdentity();
			GL.Ortho(-100f, 100f, -100f, 100f, -100f, 100f);
			GL.MatrixMode(All.Modelview);
			GL.LoadIdentity();
			GL.ClearColor(0f, 0f, 1f, 1f);
			GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
			MRender.RenderMascotModel(obj, new Transform());
			GL.Finish();

			byte[] px = new byte[4];
			GL.ReadPixels(100, 100, 1, 1, All.Rgba, All.UnsignedByte, px);     // model (0, 0): left texel
			Assert.Equal(new byte[] { 255, 0, 0, 255 }, px);
			GL.ReadPixels(150, 100, 1, 1, All.Rgba, All.UnsignedByte, px);     // model (50, 0): right texel
			Assert.Equal(new byte[] { 0, 255, 0, 255 }, px);
			GL.ReadPixels(25, 100, 1, 1, All.Rgba, All.UnsignedByte, px);      // model (-75, 0): background
			Assert.Equal(new byte[] { 0, 0, 255, 255 }, px);
			Assert.Equal(ErrorCode.NoError, GL.GetError());
		}
	}
}
