/*
 * Shows news loaded from news.csv as a paged dialog. Each CSV row is one page: column 0 is the
 * title and column 1 is the body, wrapped into lines lineWidth wide. The page cursor picks the
 * page, and cursor.point is the first visible line of that page. load fills titles and texts once
 * and later only resets to the first page. control either closes the dialog, scrolls or flips
 * pages, and draw renders the current page with a scroll bar and a page counter. create must run
 * before load, because load and set use page and cursor.
 */
using com.tordetra.ui;
using com.garnorex.ellicia.util;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui.image;

namespace com.garnorex.ellicia.ui.menu.title
{
	public class TitleNewsMenu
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

		public TitleNewsMenu()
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
		/// Once titles is filled, the file is not read again; the call only returns to page 0 and
		/// its first line.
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
			string[][] strings = null;

			strings = ConfigureCSV.getParameters("news.csv", true);

			if(null != strings) {
				titles = new string[strings.Length];
				texts  = new string[strings.Length][];

				for(int i=0; i<strings.Length; i++) {

					titles[i] = strings[i][0];
					
					// A row with only a title gets one empty line, so every page has at least one
					// entry for set and draw.
					if(strings[i].Length >= 2) {
						texts[i]  = StringUtil.splitText(strings[i][1], lineWidth);
					} else {
						texts[i]      = new string[1];
						texts[i][0] = "";
					}
				}

				// An empty file still returns true but leaves isNews false, so the caller can tell
				// "no news" apart from a failed read.
				if(0 != titles.Length) {
					isNews = true;
					page.menuListNum = titles.Length;
					set();
				}
				return true;
			}
			// Returned only when getParameters gives null.
			return false;
		}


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

			// Each branch returns, so at most one action runs per frame, in this order: close,
			// scroll, then page.
			if(Key.isKeyPush(Key.SOFT1)) {
				ts.state = TitleScene.STATE_MENU;
				return;
			}

			if(Key.isKeyPush(Key.SOFT2)) {
				ts.state = TitleScene.STATE_MENU;
				return;
			}

			if(Key.isKeyLongDown(Key.UP, 5) || Key.isKeyPush(Key.UP))
			{
				cursor.up();
				return;
			} 
	
			if(Key.isKeyLongDown(Key.DOWN, 5) || Key.isKeyPush(Key.DOWN))
			{
				cursor.down();
				return;
			} 

			// Flipping the page calls set, which resets the scroll to the top of the new page and
			// recomputes its range.
			if(Key.isKeyPush(Key.RIGHT)) {
				page.downLoop();
				set();
				return;
			}

			if(Key.isKeyPush(Key.LEFT)) {
				page.upLoop();
				set();
				return;
			}
		}

		public void draw(Graphics g)
		{
			// The width is 192 plus 18 px of padding, giving 210. The height is 8 rows of 13 px
			// plus 54, giving 158. Centred on 120 and 160, this gives dialogX 15 and dialogY 81.
			int width  = lineWidth + (6+6+6);
			int height = lineNum * 13 + 54;

			int dialogX = 120 - width/2;
			int dialogY = 160 - height/2;

			ImagePanel.drawPanel(
				g, dialogX, dialogY, width, height, ImageUI.panelCornerL, colorBack);

			// タイトルを表示
			// Display the title
			g.setColor(Graphics.getColorOfRGB(0x00, 0x00, 0x00));
			g.drawString(
				titles[page.point],
				dialogX+(width - Font.getDefaultFont().getBBoxWidth(titles[page.point]))/2,
				dialogY+6+Font.getDefaultFont().getAscent());

			// The page arrows and the page counter appear only when there is more than one page.
			if(1 < page.menuListNum) {
				pageIcon.next();
				pageIcon.draw(g, dialogX+width/2, dialogY+8, 75);
			}

			g.setColor(Graphics.getColorOfRGB(0x00, 0x00, 0x00));
			g.drawLine(dialogX+15, dialogY+21, (dialogX+width)-16, dialogY+21);

			g.setColor(Graphics.getColorOfRGB(0x00, 0x00, 0x00));
			for(int i=0; i<lineNum; i++) {

				// Draws at most lineNum lines starting at cursor.point, and stops early at the end
				// of the page.
				if(cursor.point+i >= texts[page.point].Length) break;

				g.drawString(
					texts[page.point][cursor.point+i],
					dialogX+(6+3),
					dialogY+28+13*i+Font.getDefaultFont().getAscent());
			}

			if(1 < cursor.menuListNum) {
				ScrollBar.draw(
					g, dialogX+(width-(1+6)),
					dialogY+28, 13*lineNum-1,
					cursor.point,
					lineNum,
					texts[page.point].Length);
			}

			g.setColor(Graphics.getColorOfRGB(0x00, 0x00, 0x00));
			g.drawString("OK", dialogX+width/2-6, dialogY+height-17+Font.getDefaultFont().getAscent());

			cursorIcon.nextImage();
			cursorIcon.drawMoveImage(g, dialogX+(width/2)-27, dialogY+height-28);

			if(1 < page.menuListNum) {
				// One-based page number over the page count, for example 2/5, right-aligned 8 px
				// from the panel's edge.
				string pageString = (page.point+1)+"/"+page.menuListNum;

				g.drawString(
					pageString,
					dialogX+width-8-Font.getDefaultFont().getBBoxWidth(pageString),
					dialogY+height-17+Font.getDefaultFont().getAscent());
			}
		}

		public static bool IS_FIRST = true;
	}
}
