/*
 * Shows a full-screen help viewer that pages through MasterData.MASTER_HELPS, where each record
 * holds a title and a list of description lines. open() uses help data that is already loaded, or
 * starts a background thread that loads it and then raises helpFileLoadedFlag, or
 * failedToLoadHelpFlag if loading fails. Until the loaded flag is set, control() and update()
 * return early and draw() shows the connecting image. After that, two keys cycle page.point with
 * wraparound, and draw() renders the record at that point.
 */
using System;
using System.Threading;
using Key = com.garnorex.ellicia.Key;
using LoadMasterDataScene = com.garnorex.ellicia.framework.scene.LoadMasterDataScene;
using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
using SEConfig = com.garnorex.ellicia.config.SEConfig;
using MasterData = com.garnorex.ellicia.master.MasterData;
using ImageParchment = com.garnorex.ellicia.ui.image.ImageParchment;
using ImagePanel = com.garnorex.ellicia.ui.image.ImagePanel;
using ImageUI = com.garnorex.ellicia.ui.image.ImageUI;
using Graphics = com.tordetra.ui.Graphics;
using Font = com.tordetra.ui.Font;

namespace com.garnorex.ellicia.ui.menu.field
{
	
	
	public class FieldMenuHelp : MenuJob
	{
		
		/// <summary>
		/// Set by open() when the data already exists, or by the loader thread on success. control,
		/// update and draw all wait on it.
		/// </summary>
		private bool helpFileLoadedFlag;
		
		/// <summary>
		/// Raised by the loader thread when loading fails. control() clears it and closes the menu
		/// on its next call.
		/// </summary>
		private bool failedToLoadHelpFlag;
		
		/// <summary>
		/// Index of the title inside one help record. Only element 0 of it is drawn, as the page
		/// title.
		/// </summary>
		private static int DATA_TITLE = 0;
		
		/// <summary>
		/// Index of the description lines inside one help record. Each line is drawn on its own
		/// row.
		/// </summary>
		private static int DATA_DESCRIPTION = 1;
		
		private MenuCursor page;
		
		private ImagePageCursor imgTitleCursor;
		
		private int colorWhite = Graphics.getColorOfRGB(255, 255, 255);
		
		private int colorBlack = Graphics.getColorOfRGB(0, 0, 0);
		
		public FieldMenuHelp() : base()
		{
			isFullScreen = true;
		}
		
		public override void create()
		{
			page = new MenuCursor();
			imgTitleCursor = new ImagePageCursor();
			
			imgTitleCursor.create(Graphics.getColorOfRGB(197, 71, 23));
		}
		
		public override void dispose()
		{
			imgTitleCursor.dispose();
			imgTitleCursor = null;
		}
		
		public override void open(MenuJob prev)
		{
			base.open(prev);
			// Every open starts at the first record. menuListNum is set below, or by the loader
			// thread once the record count is known.
			page.point = 0;
			if (MasterData.MASTER_HELPS == null)
			{
				// Loading runs off the calling thread, so the menu keeps drawing the connecting
				// image while it waits.
				Thread helpFileDownloadThread = new Thread(new ThreadStart(this.downloadHelpDataFile));;
				helpFileDownloadThread.Start();
			}
			else
			{
				helpFileLoadedFlag = true;
				page.menuListNum = MasterData.MASTER_HELPS.Length;
			}
		}
		
		private void  downloadHelpDataFile()
		{
			
			// Runs on the background thread. The record count is stored before the loaded flag is
			// raised.
			bool loadResult = LoadMasterDataScene.loadHelp(true);
			if (loadResult)
			{
				page.menuListNum = MasterData.MASTER_HELPS.Length;
				helpFileLoadedFlag = true;
			}
			else
			{
				Tools.trace("failed to read helpText");
				failedToLoadHelpFlag = true;
			}
		}
		
		public override void close(FieldScene fs)
		{
			base.close(fs);
		}
		
		public override void  control(FieldScene fs)
		{
			if (failedToLoadHelpFlag)
			{
				// The flag is cleared before closing, so one failure leads to one close.
				failedToLoadHelpFlag = false;
				this.close(fs);
			}
			if (!helpFileLoadedFlag)
			{
				return ;
			}
			// Key code 32 closes the viewer. Key codes 18 and 16 move to the next or previous
			// record and wrap at either end.
			if (Key.isKeyPush(32))
			{
				close(fs);
				return ;
			}
			if (Key.isKeyPush(18))
			{
				page.downLoop();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyPush(16))
			{
				page.upLoop();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}
		
		public override void  update(FieldScene fs)
		{
			if (!helpFileLoadedFlag)
			{
				return ;
			}
			imgTitleCursor.next();
		}
		
		public override void  draw(Graphics g)
		{
			Tools_common.drawMenuBack();
			if (!helpFileLoadedFlag)
			{
				// This placeholder is drawn while loading is pending, and nothing below runs.
				Tools_common.drawConnectingImage(g);
				return ;
			}
			ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(colorWhite);
			try
			{
				// Centres the title on x=120 by subtracting half its pixel width. If this throws,
				// it is traced and the panel and description are still drawn.
				g.drawString(MasterData.MASTER_HELPS[page.point][DATA_TITLE][0], 120 - Font.getDefaultFont().getBBoxWidth(MasterData.MASTER_HELPS[page.point][DATA_TITLE][0]) / 2, 6 + Font.getDefaultFont().getAscent());
			}
			catch (Exception)
			{
				Tools.trace("exception");
			}
			imgTitleCursor.draw(g, 120, 8, 60);
			ImageParchment.drawParchment(g, 12, 40, 9, 11);
			g.setColor(colorBlack);
			for (int i = 0; i < MasterData.MASTER_HELPS[page.point][DATA_DESCRIPTION].Length; i++)
			{
				g.drawString(MasterData.MASTER_HELPS[page.point][DATA_DESCRIPTION][i], 24, 50 + i * 13 + Font.getDefaultFont().getAscent());
			}
		}
	}
}
