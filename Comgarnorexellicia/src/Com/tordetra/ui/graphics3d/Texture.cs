/*
 * Turns encoded image bytes into an OpenGL ES texture, optionally scaled up to power-of-two sides,
 * and can rebuild it with one key colour made transparent. The constructor reads that key colour,
 * then passes TextureImp to Global_each_platform.StartAction. TextureImp sets TexNum, Width and
 * Height and marks isFinish even when it fails. AddAlpha decodes the same bytes again at the
 * recorded Width and Height, so it relies on TextureImp having run first. Recreate repeats the
 * build under TextureManager.lockRebinding and re-arms AddAlpha.
 */
using System;
using System.Linq;
using OpenTK.Graphics.ES11;
using com.garnorex.ellicia;

namespace com.tordetra.ui.graphics3d
{
	using Bitmap = Android.Graphics.Bitmap;
	using BitmapFactory = Android.Graphics.BitmapFactory;
	using Color = Android.Graphics.Color;
	using BitmapConfig = Android.Graphics.Bitmap.Config;
	using Opengl = Android.Opengl;



	using System;

	public class Texture : Object3D
	{
		/// <summary>
		/// OpenGL texture name, generated by TextureImp and replaced by AddAlpha.
		/// </summary>
		public int TexNum;

		public bool ResizeFlag = true;

		public bool MatchFlag = true;

		public int Width;
		public int Height;

		public Color alphaColor;
		public bool AddAlphaFlag = false;


		public bool PngFlag;

		public bool isCrash;

		public bool isFinish;

		private byte[] data;

		public Texture()
		{
		}

		public void AddAlpha()
		{
			// Runs at most once, until Recreate clears the flag.
			if (AddAlphaFlag)
				return;

			BitmapFactory.Options options = new BitmapFactory.Options();
			options.InPreferredConfig = BitmapConfig.Argb8888;
			options.InScaled = false;

			// The old texture name is freed and a fresh one is bound, so the keyed pixels replace
			// the earlier upload.
			GL.DeleteTextures(1, ref TexNum);
			GL.GenTextures(1, out TexNum);

			GL.BindTexture(All.Texture2D, TexNum);

			TexImage2D(options, true);

			// Unlike the linear filtering in TextureImp, nearest sampling does not mix keyed-out
			// texels with their neighbours.
			GL.   TexParameterx(All.Texture2D, All.TextureMinFilter, (int)All.Nearest);//補間法の設定

			GL.   TexParameterx(All.Texture2D, All.TextureMagFilter, (int)All.Nearest);//補間法の設定

			GL.TexParameterx(All.Texture2D, All.TextureWrapS, (int)All.Repeat);

			GL.TexParameterx(All.Texture2D, All.TextureWrapT, (int)All.Repeat);


			GL.BindTexture(All.Texture2D, 0);
			AddAlphaFlag = true;
		}

		/// <summary>
		/// Reads four bytes as a little-endian int; bytes 28 00 00 00 at pos give 40.
		/// </summary>
		public static int readInt(byte[] _data, int pos)
		{
			int i = 0;
			i |= (_data[(pos + 0)] & 0xFF);
			i |= ((_data[(pos + 1)] & 0xFF) << 8);
			i |= ((_data[(pos + 2)] & 0xFF) << 16);
			i |= ((_data[(pos + 3)] & 0xFF) << 24);
			return i;
		}
		/// <summary>
		/// Inverse of readInt: writes val low byte first, so 40 becomes 28 00 00 00.
		/// </summary>
		public static void writeInt(byte[] _data, int pos, int val)
		{
			_data[(pos + 0)] = (byte)((val >> 0));
			_data[(pos + 1)] = (byte)((val >> 8));
			_data[(pos + 2)] = (byte)((val >> 16));
			_data[(pos + 3)] = (byte)((val >> 24));
		}


		public Texture(byte[] in_data, bool resize = true, bool match = true, bool png = false)
		{
			PngFlag = png;
			ResizeFlag = resize;
			MatchFlag = match;
			data = in_data;
			// PNG input skips key-colour extraction, which leaves alphaColor at its default. A
			// failure here returns before any GL work is scheduled.
			if (!png)
			{
				try
				{
					makeAlpha(in_data);
				}
				catch (Exception e)
				{
					isCrash = true;
					return;
				}
			}
			Global_each_platform.StartAction(TextureImp);
		}

		public void Recreate()
		{
			lock (TextureManager.lockRebinding)
			{

				if (!PngFlag)
					makeAlpha(data);
				Tools.TraceLog("recreate", "recreate");
				Global_each_platform.StartAction(RecreateImp);
				// Clearing the flag lets the next AddAlpha call rebuild the keyed texture.
				AddAlphaFlag = false;
			}

		}
		public void RecreateImp()
		{
			// The previous name is released before TextureImp generates a new one.
			GL.DeleteTextures(1, ref TexNum);
			TextureImp();
		}

		public void makeAlpha(byte[] _data)
		{
			// Reads a little-endian int at offset 14 and adds 14 to find three colour bytes stored
			// blue first; if that int is 40, the key colour is Rgb(data[56], data[55], data[54]).
			int pos = 14 + readInt(_data, 14);
			//残念ながらAndroid側は逆である
			alphaColor = Color.Rgb(_data[pos + 2], _data[pos + 1], _data[pos + 0]);
		}

		void TexImage2D(BitmapFactory.Options options, bool transpearent = false)
		{
			Bitmap bmp1 = BitmapFactory.DecodeByteArray(data, 0, data.Length, options);
			// Drawn at Width x Height, the power-of-two size that TextureImp uploads and reports; with
			// no paint nothing is filtered, so keyed pixels keep their exact colour.
			Bitmap bmp = Bitmap.CreateBitmap(Width, Height, BitmapConfig.Argb8888);
			new Android.Graphics.Canvas(bmp).DrawBitmap(bmp1, new Android.Graphics.Rect(0, 0, bmp1.Width, bmp1.Height), new Android.Graphics.Rect(0, 0, Width, Height), null);
			int width = bmp.Width;
			int height = bmp.Height;
			int[] buffer = new int[width * height];
			bmp.GetPixels(buffer, 0, width, 0, 0, width, height);
			byte[] pix = new byte[buffer.Length * 4]; // R,G,B,A 4 bytes
			for (int i = 0; i < buffer.Length; i++)
			{
				int pixel = buffer[i];

				if (transpearent)
				{
					int red = Color.GetRedComponent(pixel);
					int green = Color.GetGreenComponent(pixel);
					int blue = Color.GetBlueComponent(pixel);

					Color col = Color.Rgb(red, green, blue);

					// Colours built by Color.Rgb are opaque, so the match is on RGB alone whatever
					// the pixel's alpha; a matching pixel becomes fully transparent black.
					if (col == alphaColor)
					{
						buffer[i] = 0;
					}
				}

				// Android packs pixels as ARGB ints, so 0xFF112233 is written as bytes 11 22 33
				// FF, the RGBA order that GL is told to expect.
				int j = (i << 2); // i*4  assuming RGBA colours from source
				pix[j + 0] = (byte)((buffer[i] >> 16) & 0xFF); // Red 
				pix[j + 1] = (byte)((buffer[i] >> 8) & 0xFF);  // Green
				pix[j + 2] = (byte)((buffer[i]) & 0xFF);  // Blue 
				pix[j + 3] = (byte)((buffer[i] >> 24) & 0xFF);  // Alpha
				
			}

			//データが揃ったところで、テクスチャの書き込み!!
			GL.TexImage2D<byte>(All.Texture2D, // target
				0,  // level, only use this for mipmaps
				(int)All.Rgba,  // internal pixel format
				width, height, 0, // width, height, and border
				All.Rgba, // image data format RGBA
				All.UnsignedByte, // image data type
				pix);
			bmp1.Dispose();
			bmp.Recycle();
			bmp.Dispose();
		}
		public void TextureImp()
		{
			try
			{
				BitmapFactory.Options options = new BitmapFactory.Options();
				options.InScaled = false;
				options.InPreferredConfig = BitmapConfig.Argb8888;
				Bitmap bmp1 = BitmapFactory.DecodeByteArray(data, 0, data.Length, options);

				int width = bmp1.Width;
				int height = bmp1.Height;
				int[] size = new int[] { width, height };
				// Each side starts at 2 and doubles until it reaches the image size: 100 by 60
				// becomes 128 by 64, and MatchFlag then makes it 128 by 128.
				int[] i = new int[] { 2, 2 };
				for (int j = 0; j < i.Length; j++)
				{
					while (i[j] < size[j])
					{
						i[j] <<= 1;
					}
				}

				// Non-square or non-power-of-two sizes are stretched, and with MatchFlag they are made
				// square using the width. Square power-of-two sizes go to the else branch unscaled.
				if ((i[0] != i[1] || i[0] != width || i[1] != height) && ResizeFlag)
				{
					if (MatchFlag)
					{
						i[1] = i[0];
					}
					Bitmap bitmap = Bitmap.CreateBitmap(i[0], i[1], BitmapConfig.Argb8888);
					Android.Graphics.Canvas canvas = new Android.Graphics.Canvas(bitmap);
					Android.Graphics.Rect srcR = new Android.Graphics.Rect(0, 0, width, height);
					Android.Graphics.Rect dstR = new Android.Graphics.Rect(0, 0, i[0], i[1]);
					canvas.DrawBitmap(bmp1, srcR, dstR, null);
					GL.GenTextures(1, out TexNum);

					Tools.trace("in TextureImp() texNum=" + TexNum.ToString());

					GL.BindTexture(All.Texture2D, TexNum);

					// Uploads the scaled bitmap drawn above.
					Opengl.GLUtils.TexImage2D((int)All.Texture2D, 0, bitmap, 0);

					GL.   TexParameterx(All.Texture2D, All.TextureMinFilter, (int)All.Linear);//補間法の設定

					GL.   TexParameterx(All.Texture2D, All.TextureMagFilter, (int)All.Linear);//補間法の設定

					GL.   TexParameterx(All.Texture2D, All.TextureWrapS, (int)All.Repeat);

					GL.   TexParameterx(All.Texture2D, All.TextureWrapT, (int)All.Repeat);


					GL.BindTexture(All.Texture2D, 0);
					Width = i[0];
					Height = i[1];
					bmp1.Recycle();
					bitmap.Recycle();
					options.Dispose();
				}
				else
				{
					GL.GenTextures(1, out TexNum);

					GL.BindTexture(All.Texture2D, TexNum);

					Opengl.GLUtils.TexImage2D((int)All.Texture2D, 0, bmp1, 0);

					GL.   TexParameterx(All.Texture2D, All.TextureMinFilter, (int)All.Linear);//補間法の設定

					GL.   TexParameterx(All.Texture2D, All.TextureMagFilter, (int)All.Linear);//補間法の設定

					GL.   TexParameterx(All.Texture2D, All.TextureWrapS, (int)All.Repeat);

					GL.   TexParameterx(All.Texture2D, All.TextureWrapT, (int)All.Repeat);

					GL.BindTexture(All.Texture2D, 0);
					// Width and Height hold the rounded sizes here too, so with ResizeFlag off a
					// 100 by 60 image uploads unscaled but reports 128 by 64.
					Width = i[0];
					Height = i[1];

					GL.BindTexture(All.Texture2D, 0);

					bmp1.Recycle();
					options.Dispose();
				}
			}
			catch (System.Exception e)
			{
				isCrash = true;
				return;
			}
			finally
			{
				// The finally block runs even after the catch returns, so isFinish and
				// FinishAction are reached whether or not the build failed.
				isFinish = true;
				Global_each_platform.FinishAction();	
			}
		}

		public void dispose()
		{
			// Drops the source bytes, so Recreate and AddAlpha have nothing to decode afterwards.
			data = null;
			GL.DeleteTextures(1, ref TexNum);
		}
	}

}
