/*
 * Saves the current screen as a JPEG in the image store, after stamping a credit line with a black
 * outline onto the canvas at fixed coordinates. Returns false when storing throws or the store
 * returns index -1, and the encoded image is disposed either way.
 */
namespace com.garnorex.ellicia.media
{
	using System;
	using MediaImage = com.tordetra.media.MediaImage;
	using ImageStore = com.tordetra.system.ImageStore;
	using Display = com.tordetra.ui.Display;
	using Graphics = com.tordetra.ui.Graphics;
	using ImageEncoder = com.tordetra.ui.ImageEncoder;
	using com.garnorex.ellicia.util;
	using Canvas = com.tordetra.ui.Canvas;

	public class ScreenShot
	{
		private static string NAME = "Ellicia (C)garnorex";
		private static int NAME_X = 124;
		private static int NAME_Y = 302;

		public static bool snap(Canvas canvas)
		{
			Graphics canvasg = canvas.getGraphics();

			ImageManager.drawFacing(canvasg, NAME, NAME_X, NAME_Y, 0x000000, 0xFFFFFF);

			ImageEncoder ie = ImageEncoder.getEncoder("JPEG");
			ie.setAttribute(1, 2);

			MediaImage image = ie.encode(canvas, 0, 0, Display.getWidth(), Display.getHeight()).getImage();
			int savedImageIndex = -1;
			try
			{
				image.use();
				savedImageIndex = ImageStore.addEntry(image);

				image.unuse();
				image.dispose();
				image = null;
			}
			catch (Exception e)
			{
				ExMethod.printStackTrace(e);
				return false;
			}
			finally
			{
				// Reached only when use or addEntry threw, so the image still has to be released
				// here.
				if (image != null)
				{
					image.unuse();
					image.dispose();
					image = null;
				}

				Tools_common.SystemGCCollect();
			}

			if (-1 == savedImageIndex)
			{
				return false;
			}

			return true;
		}
	}

}
