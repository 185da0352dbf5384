/*
 * Draws a one-frame full-screen color overlay in the UI coordinate system.
 */
using Android.Util;

using Java.Net;
using Java.Util.Zip;
namespace com.garnorex.ellicia
{
	public class NewFadeInOut
	{
		private static bool thisFrameFlag;
		private static int thisFrameColorR;
		private static int thisFrameColorG;
		private static int thisFrameColorB;
		private static int thisFrameColorA;
		
		public static void setThisFrameFadeColor(int r, int g, int b, int a)
		{
			thisFrameColorR = r;
			thisFrameColorG = g;
			thisFrameColorB = b;
			thisFrameColorA = a;
			
			thisFrameFlag = true;
			draw();
		}
		
		public static void draw()
		{
			if (thisFrameFlag)
			{
				Sprite ui_sprite = SpriteManager.createSprite();
				ui_sprite.setCoordinateSystem(GLView1.coordinateSystemUi);
				ui_sprite.setColor(thisFrameColorR, thisFrameColorG, thisFrameColorB, thisFrameColorA);
				// Width and height plus 2, placed at (-1, -1), overhang each screen edge by one
				// unit; clearing the flag makes later draw calls do nothing until a new color is
				// set.
				ui_sprite.setRect(GLView1.coordinateSystemUi.mWidth + 2, GLView1.coordinateSystemUi.mHeight + 2);
				ui_sprite.setDraw(-1, -1);
				thisFrameFlag = false;
			}
		}
	}
}
