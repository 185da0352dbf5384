/*
 * Loads images from a file path, an input stream or a jar resource, and draws small generated
 * images: outlined text, a cursor chevron and player name labels. The jar overload opens a stream
 * and passes it to the stream overload, which calls the two-argument createImage that does the
 * decoding. Each load through that method adds its elapsed milliseconds to
 * Global.spentTimeReadImage and, when a loading screen exists, advances its mini gauge. Magenta
 * (255, 0, 255) is the transparent key color for BMP files and for the cursor and name images.
 */
namespace com.garnorex.ellicia.media
{
	using System;
	using System.Diagnostics;
	using com.tordetra.media;
	using com.tordetra.ui;
	using java.io;
	using GameThread = com.garnorex.ellicia.GameThread;
	using Global = com.garnorex.ellicia.Global;
	using com.garnorex.ellicia.util;

	public abstract class ImageManager
	{
		/// <summary>
		/// Icon sheet for guild marks, loaded on first need by createName and kept for later calls;
		/// if the load returns null it stays null, so a later call tries again.
		/// </summary>
		private static Image imageGuildIcon = null;

		public static Image createImage(string path)
		{
			return createImage(path, null);
		}

		public static Image createImage(InputStream @is)
		{
			return createImage(null, @is);
		}

		/// <summary>
		/// A non-null path wins over the stream, which is then neither read nor closed. In the path
		/// branch a missing file (null bytes) gives null. In the stream branch any failure is
		/// logged and gives null, and the stream is closed in every case.
		/// </summary>
		public static Image createImage(string path, InputStream @is)
		{
			Stopwatch sw = new Stopwatch();
			sw.Start();

			Image image = null;

			Tools.trace("ImageManager:createImage(" + path + ")");

			if (path != null)
			{
				byte[] data = Tools.ReadByteArray(path);

				if (data != null)
				{
					image = new Image();
					image.mBitmap = Tools.createBitmapFromByteArray(data);
					// This is an ordinal substring test, so a path such as "a.bmp.png" also
					// matches and gets magenta keyed out.
					if (path.IndexOf(".bmp", StringComparison.Ordinal) != -1)
					{
						image.setTransparentColor(Graphics.getColorOfRGB(255, 0, 255));
						image.setTransparentEnabled(true);
					}

					image.reregisterTexture();
				}
			}
			else
			{
				try
				{
					Tools.trace("creating inputStream");

					Tools.trace("creating image by inputStream");
					byte[] bytes = @is.readBytes();

					image = new Image();
					image.mBitmap = Tools.createBitmapFromByteArray(bytes);

					image.reregisterTexture();

					Tools.trace("the image is created");
				}
				catch (Exception e)
				{
					ExMethod.printStackTrace(e);
					if (image != null)
					{
						image.dispose();
						image = null;
					}
				}
				finally
				{
					if (@is != null)
					{
						try
						{
							@is.close();
						}
						catch (Exception e)
						{
							ExMethod.printStackTrace(e);
						}
						@is = null;
					}
					Tools_common.SystemGCCollect();
				}
			}

			// Reached by both branches, failed loads included, so the gauge advances once per
			// call.
			if (LoadingScreen.Instance != null)
			{
				LoadingScreen.Instance.addMiniGauge();
			}
			
			sw.Stop();
			Global.spentTimeReadImage += sw.ElapsedMilliseconds;

			Tools.trace("ImageManager:createImage(" + path + ") end");
			return image;
		}

		/// <summary>
		/// Opens path in the given jar manager and decodes it through createImage(InputStream). An
		/// exception from open or decoding is logged and gives null, and a null stream from open
		/// also ends in null.
		/// </summary>
		public static Image createImage(JarResourceManager jarrm, string path)
		{
			Stopwatch sw = new Stopwatch();
			sw.Start();

			InputStream @is = null;
			Image image = null;
			try
			{
				@is = jarrm.open(path);
				image = createImage(@is);
				
				@is.close();
				@is = null;
			}
			catch (Exception e)
			{
				ExMethod.printStackTrace(e);
				if (image != null)
				{
					image.dispose();
					image = null;
				}
			}
			finally
			{
				if (@is != null)
				{
					try
					{
						@is.close();
					}
					catch (Exception e)
					{
						ExMethod.printStackTrace(e);
					}
					@is = null;
				}

				Tools_common.SystemGCCollect();
			}

			sw.Stop();
			Global.spentTimeReadImage += sw.ElapsedMilliseconds;
			return image;
		}

		public static Image createImage_old(InputStream @is)
		{
			Tools.trace("ImageManager:createImage()");
			MediaImage mediaImage = null;
			Image image = null;
			Graphics g = null;
			bool needTransparent = false;

			byte[] signWord = @is.readBytes();
			if (signWord.Length >= 2)
			{
				if (signWord[0] == 0x42 && signWord[1] == 0x4D)
				{
					needTransparent = true;
				}
			}

			try
			{
				mediaImage = MediaManager.getImage(new ByteArrayInputStream(signWord));
				mediaImage.use();
				image = mediaImage.getImage();
				if (needTransparent)
				{
					image.setTransparentColor(Graphics.getColorOfRGB(255, 0, 255));
					image.setTransparentEnabled(true);
				}
			}
			catch (Exception e)
			{
				ExMethod.printStackTrace(e);
				throw e;
			}
			finally
			{
				if (g != null)
				{
					g = null;
				}
				Tools_common.SystemGCCollect();
				if (mediaImage != null)
				{
					mediaImage.unuse();
					mediaImage.dispose();
					mediaImage = null;
				}
			}
			return image;
		}

		public static Image createConnectingPanel()
		{
			Image dest = Tools_common.createConnectingImage();
			return dest;
		}

		/// <summary>
		/// Builds a fresh panel on each call, draws it on the game thread's graphics and disposes
		/// it at once, so nothing is kept between frames.
		/// </summary>
		public static void drawConnectingPanel(int x, int y)
		{
			Image dest = createConnectingPanel();
			Ellicia.gameThread.g.drawImage(dest, x, y);
			dest.dispose();
			dest = null;
			Tools_common.SystemGCCollect();
		}

		/// <summary>
		/// Draws str in color2 with a one-pixel outline in color1. The eight surrounding offsets
		/// are drawn first and the centre last, so the centre sits on top. y is the top of the
		/// text, because the font ascent is added to reach the baseline.
		/// </summary>
		public static void drawFacing(Graphics g, string str, int x, int y, int color1, int color2)
		{
			g.setPictoColorEnabled(true);

			g.setColor(color1);

			g.drawString(str, x - 1, y - 1 + Font.getDefaultFont().getAscent());
			g.drawString(str, x, y - 1 + Font.getDefaultFont().getAscent());
			g.drawString(str, x + 1, y - 1 + Font.getDefaultFont().getAscent());
			g.drawString(str, x - 1, y + Font.getDefaultFont().getAscent());
			g.drawString(str, x + 1, y + Font.getDefaultFont().getAscent());
			g.drawString(str, x - 1, y + 1 + Font.getDefaultFont().getAscent());
			g.drawString(str, x, y + 1 + Font.getDefaultFont().getAscent());
			g.drawString(str, x + 1, y + 1 + Font.getDefaultFont().getAscent());

			g.setPictoColorEnabled(false);

			g.setColor(color2);
			g.drawString(str, x, y + Font.getDefaultFont().getAscent());
		}

		/// <summary>
		/// Returns a 5x3 chevron on a transparent magenta ground. Tracing the loop: i = 0 sets x 1
		/// to 3 on row 0, i = 1 sets x 0, 1, 3 and 4 on row 1, and i = 2 sets x 0 and 4 on row 2.
		/// The result is a two-pixel-thick upward point.
		/// </summary>
		public static Image createCountCursor(int colorNormal)
		{
			Image dest = Image.createImage(5, 3);
			Graphics g = dest.getGraphics();
			g.setColor(Graphics.getColorOfRGB(255, 0, 255));
			g.fillRect(0, 0, 5, 3);
			g.setColor(colorNormal);
			for (int i = 0; i < 3; i++)
			{
				g.setPixel(2 - i, i);
				g.setPixel(2 + i, i);
				// Only rows 0 and 1 get the extra outer pixels; on row 2 they would fall at x -1
				// and 5, outside the 5-pixel width.
				if (i < 2)
				{
					g.setPixel((2 - i) - 1, i);
					g.setPixel((2 + i) + 1, i);
				}
			}
			dest.setTransparentColor(Graphics.getColorOfRGB(255, 0, 255));
			dest.setTransparentEnabled(true);
			return dest;
		}

		public static Image createName(string name)
		{
			return createName(name, Graphics.getColorOfRGB(255, 255, 255));
		}

		public static Image createName(string name, int color)
		{
			return createName(name, color, null, 0, 0);
		}

		public static Image createName(string name, int color, string guildName, int positionInGuild, int guildIcon)
		{
			guildName = null;
			positionInGuild = 0;
			guildIcon = 0;

			Font font = new Font();
			font.mSize = 24;
			int imageWidth = font.getBBoxWidth(name);
			int iconWidth = 24;
			int iconHeight = 24;

			int width;
			int height;

			bool needGuildName = false;
			if (guildName != null && guildName.Length >= 1)
			{
				needGuildName = true;
			}
			int imageWidthB = 0;

			if (needGuildName)
			{
				// 背景画像の高さを決定
				height = (font.mSize * 2);
				imageWidthB = font.getBBoxWidth(guildName);
				// アイコンがある場合はアイコンの幅も足す

				if (guildIcon >= 1)
				{
					imageWidthB += iconWidth;
				}

				// 背景画像の幅を決定
				if (positionInGuild >= 1)
				{
					imageWidth += iconWidth;
				}

				if (imageWidth > imageWidthB)
				{
					width = imageWidth;
				}
				else
				{
					width = imageWidthB;
				}
			}
			else
			{
				width = imageWidth;

				height = font.mSize;
			}
			// With no guild name the label is the name width plus 4 wide and the font size 24 plus
			// 8 tall. A name 100 pixels wide gives a 104 by 32 image, with the text drawn from x
			// 1.
			imageWidthB += 4;
			imageWidth += 4;
			width += 4;
			height += 8;

			Image image = null;
			int bgColor = 0;
			try
			{
				image = Image.createImage(width, height);
				image.setUpDateUiImage(false);
				image.setReregisterTexture(false);
				bgColor = Graphics.getColorOfRGB(255, 0, 255);

				Graphics g = image.getGraphics();
				g.setFont(font);
				g.setPictoColorEnabled(true);

				g.setColor(bgColor);
				g.fillRect(0, 0, image.getWidth(), image.getHeight());

				image.setTransparentColor(bgColor);
				image.setTransparentEnabled(true);

				if (needGuildName)
				{
					int guildNamePositionX = (width / 2) - (imageWidthB / 2);
					int guildNamePositionY = 0;

					// ギルドのアイコンがあれば、表示するようにした
					if (guildIcon >= 1)
					{
						if (imageGuildIcon == null)
						{
							imageGuildIcon = ImageManager.createImage("smartphone_other/societymark.png");
						}
						int r = GameThread.random.nextInt(21);
						int od = (guildIcon - 1) * 24 + 48;
						if (imageGuildIcon != null)
						{
							g.drawImage(imageGuildIcon, 2, 2, od, 0, 24, 24);
						}
						guildNamePositionX += iconWidth;
					}

					// ギルド名を表示する
					Tools_common.drawFramedString(g, guildName, guildNamePositionX + 1, guildNamePositionY + 1 + font.getAscent(), color);
				}

				int namePositionX = (width / 2) - (imageWidth / 2);
				int namePositionY = 0;
				if (needGuildName)
				{
					namePositionY += font.mSize;
				}

				if (positionInGuild >= 1)
				{
					// ギルド職をプレイヤー名の横に描画する
					if (imageGuildIcon != null)
					{
						g.drawImage(imageGuildIcon, namePositionX, namePositionY, (positionInGuild - 1) * 24, 0, 24, 24);
					}
					namePositionX += iconWidth;
				}

				// プレイヤー名を表示する
				Tools_common.drawFramedString(g, name, namePositionX + 1, namePositionY + 1 + font.getAscent(), color);

				Tools.trace("before setRegisterTexture");
				// Both flags come back on only after all drawing is done; an exception skips this
				// step, and the method returns null instead of a partial image.
				image.setUpDateUiImage(true);
				image.setReregisterTexture(true);
				Tools.trace("after setRegisterTexture");
			}
			catch (Exception)
			{
				image = null;
			}

			return image;
		}
	}
}
