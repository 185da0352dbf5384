/*
 * Sex selection menu for character creation: create fills two entries, Male and Female, with ids 1
 * and 2, centres a 90 by 36 panel horizontally and returns the first id. select applies the id
 * under the cursor to the scene's creation menu, and dispose frees the panel and requests a
 * collection.
 */
using System;

namespace com.garnorex.ellicia.framework.job.charactercreate
{
	using Display = com.tordetra.ui.Display;
	using Graphics = com.tordetra.ui.Graphics;
	using Tools_common = com.garnorex.ellicia.Tools_common;
	using ImagePanel = com.garnorex.ellicia.ui.image.ImagePanel;
	using ImageUI = com.garnorex.ellicia.ui.image.ImageUI;

	public class SexMenu : CharacterCreateMenuJob
	{

		public static int SEX_MALE = 1;
		public static int SEX_FIMALE = 2;

		public static string[] SEX_LIST = new string[] {"Male", "Female"};

		public SexMenu() : base()
		{
		}

		public override int create()
		{
			base.create();

			menuListNum = 2;

			names = SEX_LIST;
			ids = new int[] {SEX_MALE, SEX_FIMALE};

			imgPanel = ImagePanel.create(90, 36, ImageUI.panelCornerM, panelBackColor);
			panelX = (Display.getWidth() - imgPanel.getWidth()) / 2;
			return ids[0];
		}

		public override void dispose()
		{
			base.dispose();
			imgPanel.dispose();
			imgPanel = null;
			Tools_common.SystemGCCollect();
		}

		public override void select(com.garnorex.ellicia.framework.scene.CharacterCreateScene ccs)
		{
			ccs.cMenu.changeSex(ids[cursorPoint]);
		}
	}

}
