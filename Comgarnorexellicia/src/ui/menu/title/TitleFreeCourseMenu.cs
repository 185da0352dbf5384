/*
 * Shows a fixed panel with an OK prompt on the title screen. On its first draw it opens a platform
 * web view through Tools.OpenFreeCourseWebView, placed over the upper part of that panel. control
 * reacts only to SOFT1, which returns the scene to STATE_MENU and closes the web view. create must
 * run before draw, because draw uses cursorIcon.
 */
using com.tordetra.ui;
using com.garnorex.ellicia.util;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui.image;

namespace com.garnorex.ellicia.ui.menu.title
{
	public class TitleFreeCourseMenu
	{
		public bool isNews;

		private int lineWidth = 192;
		private int lineNum   = 8;

		private string[]   titles;
		private string[][] texts;

		private int colorBack       = com.tordetra.ui.Graphics.getColorOfRGB(220, 220, 220);
		private int colorPageIcon   = com.tordetra.ui.Graphics.getColorOfRGB(197, 71, 23);

		private ImagePageCursor pageIcon;
		private MenuCursor      page;

		private QuillPen cursorIcon;
		private MenuCursor cursor;

		private bool isOpened = false;

		public TitleFreeCourseMenu()
		{
			isNews = false;
		}

		public void create()
		{
			pageIcon = new ImagePageCursor();
			pageIcon.create(colorPageIcon);

			page    = new MenuCursor();

			cursorIcon = new QuillPen();
			cursorIcon.create();

			cursor = new MenuCursor();
		}

		public void dispose()
		{
			pageIcon.dispose();
			pageIcon = null;

			page = null;

			cursorIcon.dispose();
			cursorIcon = null;

			cursor = null;
		}

		/// <summary>
		/// Returns true in every case. The page is reset and set runs only when titles is already
		/// filled and isNews is true.
		/// </summary>
		public bool load()
		{
			if(null != titles) {
				if(isNews) {
					page.point = 0;
					set();
				}
				return true;
			}
			return true;
		}


		/// <summary>
		/// Turns the current page's line count into a number of scroll positions. A page of 12
		/// lines with lineNum 8 has 5 starting lines (0 to 4), and a page of 8 or fewer lines has
		/// 1. texts must hold an entry at page.point.
		/// </summary>
		public void set()
		{
			cursor.point   = 0;

			if(texts[page.point].Length <= lineNum) {

				cursor.menuListNum = 1;

			} else {

				cursor.menuListNum = texts[page.point].Length - lineNum + 1;
			}
		}

		public void control(com.garnorex.ellicia.framework.scene.TitleScene ts)
		{

			if(Key.isKeyPush(Key.SOFT1)) {
				ts.state = TitleScene.STATE_MENU;
                Tools.CloseFreeCourseWebView();
            }
		}

		public void draw(Graphics g)
		{
			int width  = 240;
			int height = 280;

			// With the 240 by 280 panel this gives dialogX 0 and dialogY 20.
			int dialogX = (240 - width)/2;
			int dialogY = (320 - height)/2;

            if (!isOpened)
            {
                // Set before the call, so the web view is opened only on the first draw of this
                // instance.
                isOpened = true;

                int offsetX = 5; // dialog用のオフセット
                int offsetY = 12;// dialog用のオフセット
                int screenWidth = GLView1.coordinateSystemGamearea.mHeight;

                int x = dialogX + offsetX + GLView1.coordinateSystemDocomo.mOffsetX;

                // Horizontal values are scaled by Global.ACTUAL_SCREEN_WIDTH over the mWidth of
                // the coordinate system that also supplies the x offset. Vertical values are
                // scaled by screenWidth, which holds the game area's mHeight, over that system's
                // mHeight.
                x = (int)(x * (float)Global.ACTUAL_SCREEN_WIDTH / GLView1.coordinateSystemDocomo.mWidth);

                int y = (int)((dialogY + offsetY) * (float)(screenWidth) / GLView1.coordinateSystemDocomo.mHeight);
                y += GLView1.coordinateSystemGamearea.mOffsetY;
                
                int dialogWidth = (int)((width - (offsetX * 2)) * (float)Global.ACTUAL_SCREEN_WIDTH / GLView1.coordinateSystemDocomo.mWidth);
                // The width drops a 5-unit margin on each side, leaving 230 units. The height
                // leaves out 40 units at the bottom, where the OK prompt is drawn.
                int dialogHeight = (int)((height - (40)) * (float)screenWidth / GLView1.coordinateSystemDocomo.mHeight);
                Tools.OpenFreeCourseWebView(x, y, dialogWidth, dialogHeight);
            }

			ImagePanel.drawPanel(
				g, dialogX, dialogY, width, height, ImageUI.panelCornerL, colorBack);

			g.setColor(Graphics.getColorOfRGB(0x00, 0x00, 0x00));
			// The OK label and its quill icon sit in the bottom strip that the web view does not
			// cover.
			g.drawString("OK", dialogX+width/2-6, dialogY+height-17+Font.getDefaultFont().getAscent());

			cursorIcon.nextImage();
			cursorIcon.drawMoveImage(g, dialogX+(width/2)-27, dialogY+height-28);
		}

		public static bool IS_FIRST = true;
	}
}
