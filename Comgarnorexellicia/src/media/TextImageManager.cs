/*
 * Renders text into images sized by the default font, one line or several, using colors kept in
 * static fields that persist across calls. When isBackColor is false, the fill is mid-gray and
 * that gray is made transparent, so only the text shows. Otherwise the background color stays
 * opaque.
 */
namespace com.garnorex.ellicia.media
{
	using com.tordetra.ui;
	using com.garnorex.ellicia.util;

	public class TextImageManager
	{
		public static void setTextImage(int textColor, int backColor, bool isBack)
		{
			TextImageManager.textColor = textColor;
			TextImageManager.backColor = backColor;
			isBackColor = false;
		}

		/// <summary>
		/// An empty string measures 0 wide, so the method returns null rather than a zero-width
		/// image.
		/// </summary>
		public static Image createTextImage(string text)
		{
			Image dest = null;
			Graphics g = null;

			height = Font.getDefaultFont().getHeight();
			width = Font.getDefaultFont().getBBoxWidth(text);
			if (width == 0)
			{
				return null;
			}

			dest = Image.createImage(width, height);
			g = dest.getGraphics();

			if (isBackColor)
			{
				g.setColor(backColor);
			}
			else
			{
				g.setColor(alphaColor);
			}
			g.fillRect(0, 0, width, height);

			// Text
			g.setColor(textColor);
			g.setPictoColorEnabled(true);
			g.drawString(text, 0, Font.getDefaultFont().getAscent());

			if (!isBackColor)
			{
				dest.setTransparentColor(alphaColor);
				dest.setTransparentEnabled(true);
			}

			if (null != g)
			{
				g = null;
			}

			return dest;
		}

		/// <summary>
		/// Lines are stacked with distance pixels between them and no gap after the last. For
		/// example, 3 lines at font height 12 with distance 2 give 3 * 14 - 2 = 40 pixels. Width is
		/// the widest line; if every line is empty, or the array is empty, null is returned.
		/// </summary>
		public static Image createTextImage(string[] text, int distance)
		{
			Image dest = null;
			Graphics g = null;

			height = text.Length * (Font.getDefaultFont().getHeight() + distance) - distance;
			width = 0;
			for (int i = 0;i < text.Length;i++)
			{
				int w = Font.getDefaultFont().getBBoxWidth(text[i]);
				if (width < w)
				{
					width = w;
				}
			}
			if (width == 0)
			{
				return null;
			}

			dest = Image.createImage(width, height);
			g = dest.getGraphics();

			if (isBackColor)
			{
				g.setColor(backColor);
			}
			else
			{
				g.setColor(alphaColor);
			}
			g.fillRect(0, 0, width, height);

			// Text
			g.setColor(textColor);
			g.setPictoColorEnabled(true);
			int drawY = Font.getDefaultFont().getAscent();
			for (int i = 0;i < text.Length;i++)
			{
				g.drawString(text[i], 0, drawY);
				// Each baseline sits one font height plus distance below the one before, starting
				// at the ascent so the first line touches the top.
				drawY += Font.getDefaultFont().getHeight() + distance;
			}

			if (!isBackColor)
			{
				dest.setTransparentColor(alphaColor);
				dest.setTransparentEnabled(true);
			}

			if (null != g)
			{
				g = null;
			}

			return dest;
		}

		public static Image createTextImage(string[] text)
		{
			return createTextImage(text, 0);
		}

		public static Image createTextImage(string text, int textColor, int backColor, bool isBack)
		{
			setTextImage(textColor, backColor, isBack);
			return createTextImage(text);
		}

		/// <summary>
		/// Picks white as the background for black text and black for any other text color.
		/// </summary>
		public static Image createTextImage(string text, int textColor)
		{
			int white = Graphics.getColorOfRGB(0xFF, 0xFF, 0xFF);
			int black = Graphics.getColorOfRGB(0x00, 0x00, 0x00);
			int backColor;

			if (textColor == black)
			{
				backColor = white;
			}
			else
			{
				backColor = black;
			}

			setTextImage(textColor, backColor, false);
			return createTextImage(text);
		}

		private static int width = 0;
		private static int height = 0;
		public static int textColor = Graphics.getColorOfRGB(0x00, 0x00, 0x00);
		public static int backColor = Graphics.getColorOfRGB(0xFF, 0xFF, 0xFF);
		public static bool isBackColor = true;
		public static int alphaColor = Graphics.getColorOfRGB(0x80, 0x80, 0x80);
	}

}
