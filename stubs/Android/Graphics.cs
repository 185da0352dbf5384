// Stands in for Mono.Android's Android.Graphics (Bitmap, BitmapFactory, Canvas, Paint, Typeface, Color, Rect, Matrix) and Android.Opengl.GLUtils, on SkiaSharp.
using System;
using System.IO;
using Android.App;
using SkiaSharp;

namespace Android.Graphics
{
	/// <summary>A colour as an ARGB int (0xAARRGGBB), as Android's.</summary>
	public struct Color
	{
		readonly int argb;

		Color(int argb, bool raw)
		{
			this.argb = argb;
		}

		public Color(int r, int g, int b)
		{
			argb = unchecked((int)0xFF000000) | ((r & 0xFF) << 16) | ((g & 0xFF) << 8) | (b & 0xFF);
		}

		public static Color Black
		{
			get { return new Color(0, 0, 0); }
		}

		public static Color White
		{
			get { return new Color(255, 255, 255); }
		}

		public static Color Argb(int alpha, int red, int green, int blue)
		{
			return new Color(((alpha & 0xFF) << 24) | ((red & 0xFF) << 16) | ((green & 0xFF) << 8) | (blue & 0xFF), true);
		}

		public static Color Rgb(int red, int green, int blue)
		{
			return new Color(red, green, blue);
		}

		public static int GetRedComponent(int color)
		{
			return (color >> 16) & 0xFF;
		}

		public static int GetGreenComponent(int color)
		{
			return (color >> 8) & 0xFF;
		}

		public static int GetBlueComponent(int color)
		{
			return color & 0xFF;
		}

		public static implicit operator int(Color c)
		{
			return c.argb;
		}

		internal SKColor ToSK()
		{
			return new SKColor(unchecked((uint)argb));
		}

		public override string ToString()
		{
			return "Color [A=" + ((argb >> 24) & 0xFF) + ", R=" + GetRedComponent(argb) + ", G=" + GetGreenComponent(argb) + ", B=" + GetBlueComponent(argb) + "]";
		}
	}

	public class Rect : Java.Lang.Object
	{
		public Rect()
		{
		}

		public Rect(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public int Left { get; set; }

		public int Top { get; set; }

		public int Right { get; set; }

		public int Bottom { get; set; }

		public int Width()
		{
			return Right - Left;
		}

		public int Height()
		{
			return Bottom - Top;
		}

		internal SKRect ToSK()
		{
			return new SKRect(Left, Top, Right, Bottom);
		}
	}

	public class Matrix : Java.Lang.Object
	{
		internal SKMatrix m = SKMatrix.Identity;

		public Matrix()
		{
		}

		public bool PostScale(float sx, float sy)
		{
			m = m.PostConcat(SKMatrix.CreateScale(sx, sy));
			return true;
		}

		public bool PostRotate(float degrees)
		{
			m = m.PostConcat(SKMatrix.CreateRotationDegrees(degrees));
			return true;
		}

		public bool PostTranslate(float dx, float dy)
		{
			m = m.PostConcat(SKMatrix.CreateTranslation(dx, dy));
			return true;
		}

		public bool PreTranslate(float dx, float dy)
		{
			m = m.PreConcat(SKMatrix.CreateTranslation(dx, dy));
			return true;
		}
	}

	public class Typeface : Java.Lang.Object
	{
		static SKTypeface standard;

		internal readonly SKTypeface sk;

		Typeface(SKTypeface sk)
		{
			this.sk = sk;
		}

		/// <summary>The font family of ELLICIA_FONT (IPAGothic by default), which holds Japanese.</summary>
		internal static SKTypeface Standard
		{
			get
			{
				if (standard == null)
				{
					standard = SKTypeface.FromFamilyName(HostSettings.FontFamily) ?? SKTypeface.Default;
				}
				return standard;
			}
		}
	}

	/// <summary>A 32-bit RGBA bitmap (premultiplied in memory, unpremultiplied ARGB ints in the API), as ARGB_8888.</summary>
	public class Bitmap : Java.Lang.Object
	{
		internal SKBitmap sk;

		internal Bitmap(SKBitmap sk)
		{
			this.sk = sk;
		}

		public sealed class Config : Java.Lang.Object
		{
			public static readonly Config Argb8888 = new Config();

			Config()
			{
			}
		}

		public sealed class CompressFormat : Java.Lang.Object
		{
			public static readonly CompressFormat Jpeg = new CompressFormat(SKEncodedImageFormat.Jpeg);

			internal readonly SKEncodedImageFormat format;

			CompressFormat(SKEncodedImageFormat format)
			{
				this.format = format;
			}
		}

		internal static SKImageInfo Info(int width, int height)
		{
			return new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Premul);
		}

		public static Bitmap CreateBitmap(int width, int height, Config config)
		{
			if (width <= 0 || height <= 0)
			{
				throw new ArgumentException("width and height must be > 0");
			}
			SKBitmap b = new SKBitmap(Info(width, height));
			b.Erase(SKColors.Transparent);
			return new Bitmap(b);
		}

		public static Bitmap CreateBitmap(Bitmap src)
		{
			// This always makes a new, writable copy. Android returns an immutable bitmap, which
			// may be the source object itself.
			return new Bitmap(src.Sk.Copy());
		}

		internal SKBitmap Sk
		{
			get
			{
				if (sk == null)
				{
					throw new InvalidOperationException("Can't use a recycled bitmap");
				}
				return sk;
			}
		}

		public int Width
		{
			get { return Sk.Width; }
		}

		public int Height
		{
			get { return Sk.Height; }
		}

		public int RowBytes
		{
			get { return Sk.RowBytes; }
		}

		public void Recycle()
		{
			if (sk != null)
			{
				sk.Dispose();
				sk = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			Recycle();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both arguments are ignored, so this always returns a writable ARGB_8888 copy. Android
		/// converts to the requested config and returns an immutable bitmap when isMutable is
		/// false.
		/// </summary>
		public Bitmap Copy(Config config, bool isMutable)
		{
			return new Bitmap(Sk.Copy());
		}

		public Config GetConfig()
		{
			return Config.Argb8888;
		}

		static int ToArgb(byte r, byte g, byte b, byte a)
		{
			if (a != 0 && a != 255)
			{
				r = (byte)Math.Min(255, (r * 255 + a / 2) / a);
				g = (byte)Math.Min(255, (g * 255 + a / 2) / a);
				b = (byte)Math.Min(255, (b * 255 + a / 2) / a);
			}
			return (a << 24) | (r << 16) | (g << 8) | b;
		}

		static void FromArgb(int c, Span<byte> px)
		{
			int a = (c >> 24) & 0xFF;
			int r = (c >> 16) & 0xFF;
			int g = (c >> 8) & 0xFF;
			int b = c & 0xFF;
			if (a != 255)
			{
				r = (r * a + 127) / 255;
				g = (g * a + 127) / 255;
				b = (b * a + 127) / 255;
			}
			px[0] = (byte)r;
			px[1] = (byte)g;
			px[2] = (byte)b;
			px[3] = (byte)a;
		}

		public void GetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
		{
			Span<byte> data = Sk.GetPixelSpan();
			int rowBytes = Sk.RowBytes;
			for (int j = 0; j < height; j++)
			{
				for (int i = 0; i < width; i++)
				{
					int p = (y + j) * rowBytes + (x + i) * 4;
					pixels[offset + j * stride + i] = ToArgb(data[p], data[p + 1], data[p + 2], data[p + 3]);
				}
			}
		}

		public void SetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
		{
			Span<byte> data = Sk.GetPixelSpan();
			int rowBytes = Sk.RowBytes;
			for (int j = 0; j < height; j++)
			{
				for (int i = 0; i < width; i++)
				{
					FromArgb(pixels[offset + j * stride + i], data.Slice((y + j) * rowBytes + (x + i) * 4, 4));
				}
			}
			Sk.NotifyPixelsChanged();
		}

		/// <summary>
		/// Nothing checks the bounds here. An x past the width silently reads a pixel from the next
		/// row, and only a position outside the whole buffer throws. Android throws
		/// IllegalArgumentException for any x or y outside the bitmap.
		/// </summary>
		public int GetPixel(int x, int y)
		{
			int p = y * Sk.RowBytes + x * 4;
			Span<byte> data = Sk.GetPixelSpan();
			return ToArgb(data[p], data[p + 1], data[p + 2], data[p + 3]);
		}

		public void SetPixel(int x, int y, int color)
		{
			// This has the same missing bounds check as GetPixel. Every bitmap in this stub is
			// writable, while Android throws IllegalStateException when setPixel is called on an
			// immutable bitmap, such as a decoded one.
			FromArgb(color, Sk.GetPixelSpan().Slice(y * Sk.RowBytes + x * 4, 4));
			Sk.NotifyPixelsChanged();
		}

		public void EraseColor(int color)
		{
			Sk.Erase(new SKColor(unchecked((uint)color)));
		}

		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			using (SKImage image = SKImage.FromBitmap(Sk))
			using (SKData data = image.Encode(format.format, quality))
			{
				if (data == null)
				{
					return false;
				}
				data.SaveTo(stream);
				return true;
			}
		}
	}

	public static class BitmapFactory
	{
		public class Options : Java.Lang.Object
		{
			public Options()
			{
			}

			public Bitmap.Config InPreferredConfig { get; set; }

			public bool InScaled { get; set; }
		}

		/// <summary>Decodes PNG, BMP, JPEG (and what else Skia reads); null when the data is no image.</summary>
		public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
		{
			// opts is ignored, so the result is always ARGB_8888 and writable. Android honours
			// InPreferredConfig and returns an immutable bitmap unless InMutable is set.
			using (SKData d = SKData.CreateCopy(new ReadOnlySpan<byte>(data, offset, length)))
			using (SKCodec codec = SKCodec.Create(d))
			{
				if (codec == null)
				{
					return null;
				}
				SKBitmap b = new SKBitmap(Bitmap.Info(codec.Info.Width, codec.Info.Height));
				SKCodecResult r = codec.GetPixels(b.Info, b.GetPixels());
				if (r != SKCodecResult.Success && r != SKCodecResult.IncompleteInput)
				{
					b.Dispose();
					return null;
				}
				return new Bitmap(b);
			}
		}
	}

	public class Paint : Java.Lang.Object
	{
		internal readonly SKPaint sk;
		internal readonly SKFont font;

		public Paint()
		{
			sk = new SKPaint { Color = SKColors.Black, IsAntialias = false, Style = SKPaintStyle.Fill };
			font = new SKFont(Typeface.Standard, 12);
			font.Edging = SKFontEdging.Alias;
		}

		public Paint(Paint paint)
		{
			sk = paint.sk.Clone();
			font = new SKFont(paint.font.Typeface, paint.font.Size);
			font.Edging = paint.font.Edging;
		}

		public sealed class Style : Java.Lang.Object
		{
			public static readonly Style Fill = new Style(SKPaintStyle.Fill);
			public static readonly Style Stroke = new Style(SKPaintStyle.Stroke);

			internal readonly SKPaintStyle sk;

			Style(SKPaintStyle sk)
			{
				this.sk = sk;
			}
		}

		public class FontMetrics : Java.Lang.Object
		{
			public float Ascent { get; set; }

			public float Descent { get; set; }

			public float Top { get; set; }

			public float Bottom { get; set; }

			public float Leading { get; set; }
		}

		public float TextSize
		{
			get { return font.Size; }
			set { font.Size = value; }
		}

		public bool AntiAlias
		{
			get { return sk.IsAntialias; }
			set
			{
				sk.IsAntialias = value;
				font.Edging = value ? SKFontEdging.Antialias : SKFontEdging.Alias;
			}
		}

		public Color Color
		{
			get { return Color.Argb(sk.Color.Alpha, sk.Color.Red, sk.Color.Green, sk.Color.Blue); }
			set { sk.Color = value.ToSK(); }
		}

		public void SetARGB(int a, int r, int g, int b)
		{
			sk.Color = new SKColor((byte)r, (byte)g, (byte)b, (byte)a);
		}

		public void SetStyle(Style style)
		{
			sk.Style = style.sk;
		}

		/// <summary>null (as the game passes when it has none) keeps the standard Japanese font.</summary>
		public Typeface SetTypeface(Typeface typeface)
		{
			font.Typeface = typeface != null ? typeface.sk : Typeface.Standard;
			return typeface;
		}

		/// <summary>Distance above the baseline (negative), as Android's.</summary>
		public float Ascent()
		{
			return font.Metrics.Ascent;
		}

		public float Descent()
		{
			return font.Metrics.Descent;
		}

		public FontMetrics GetFontMetrics()
		{
			SKFontMetrics m = font.Metrics;
			return new FontMetrics { Ascent = m.Ascent, Descent = m.Descent, Top = m.Top, Bottom = m.Bottom, Leading = m.Leading };
		}

		public float MeasureText(string text)
		{
			return font.MeasureText(text, sk);
		}

		public void GetTextBounds(string text, int start, int end, Rect bounds)
		{
			SKRect r;
			font.MeasureText(text.Substring(start, end - start), out r, sk);
			bounds.Left = (int)Math.Floor(r.Left);
			bounds.Top = (int)Math.Floor(r.Top);
			bounds.Right = (int)Math.Ceiling(r.Right);
			bounds.Bottom = (int)Math.Ceiling(r.Bottom);
		}
	}

	public class Canvas : Java.Lang.Object
	{
		SKCanvas sk;

		public Canvas()
		{
		}

		public Canvas(Bitmap bitmap)
		{
			SetBitmap(bitmap);
		}

		SKCanvas Sk
		{
			get
			{
				if (sk == null)
				{
					throw new InvalidOperationException("Canvas has no bitmap");
				}
				return sk;
			}
		}

		public void SetBitmap(Bitmap bitmap)
		{
			if (sk != null)
			{
				sk.Dispose();
				sk = null;
			}
			if (bitmap != null)
			{
				sk = new SKCanvas(bitmap.Sk);
			}
		}

		static SKPaint Of(Paint paint)
		{
			return paint != null ? paint.sk : null;
		}

		public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
		{
			Sk.DrawBitmap(bitmap.Sk, left, top, Of(paint));
		}

		public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint)
		{
			SKRect s = src != null ? src.ToSK() : new SKRect(0, 0, bitmap.Width, bitmap.Height);
			Sk.DrawBitmap(bitmap.Sk, s, dst.ToSK(), Of(paint));
		}

		public void DrawBitmap(Bitmap bitmap, Matrix matrix, Paint paint)
		{
			Sk.Save();
			Sk.Concat(in matrix.m);
			Sk.DrawBitmap(bitmap.Sk, 0, 0, Of(paint));
			Sk.Restore();
		}

		public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint)
		{
			Sk.DrawLine(startX, startY, stopX, stopY, paint.sk);
		}

		public void DrawRect(float left, float top, float right, float bottom, Paint paint)
		{
			Sk.DrawRect(new SKRect(left, top, right, bottom), paint.sk);
		}

		public void DrawText(string text, float x, float y, Paint paint)
		{
			Sk.DrawText(text, x, y, SKTextAlign.Left, paint.font, paint.sk);
		}

		public bool ClipRect(int left, int top, int right, int bottom)
		{
			if (sk == null)
			{
				// No bitmap yet: SetBitmap resets the clip anyway, as Android's does.
				return right > left && bottom > top;
			}
			Sk.ClipRect(new SKRect(left, top, right, bottom));
			return !Sk.IsClipEmpty;
		}

		public int Save()
		{
			return Sk.Save();
		}

		public void Restore()
		{
			Sk.Restore();
		}

		protected override void Dispose(bool disposing)
		{
			SetBitmap(null);
			base.Dispose(disposing);
		}
	}
}

namespace Android.Opengl
{
	public static class GLUtils
	{
		/// <summary>Uploads the bitmap's (premultiplied RGBA) pixels to the bound texture, as Android's GLUtils.</summary>
		public static void TexImage2D(int target, int level, Android.Graphics.Bitmap bitmap, int border)
		{
			OpenTK.Graphics.ES11.GL.TexImage2D((OpenTK.Graphics.ES11.All)target, level, (int)OpenTK.Graphics.ES11.All.Rgba, bitmap.Width, bitmap.Height, border,
				OpenTK.Graphics.ES11.All.Rgba, OpenTK.Graphics.ES11.All.UnsignedByte, bitmap.Sk.GetPixels());
		}
	}
}

namespace Android.Graphics.Drawables
{
	internal static class Namespace
	{
	}
}
