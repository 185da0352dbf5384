/*
 * Exposes the macro pages from FieldData.MACRO_DATAS, runs a command of the active macro, and
 * draws the names on the active page. create must run before execute or drawActiveIcon, because
 * boxes is assigned only there.
 */
namespace com.garnorex.ellicia.macro
{
	
	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using Configuration = com.garnorex.ellicia.configuration.Configuration;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using Font = com.tordetra.ui.Font;
	using Graphics = com.tordetra.ui.Graphics;
	using ImagePanel = com.garnorex.ellicia.ui.image.ImagePanel;
	using ImageUI = com.garnorex.ellicia.ui.image.ImageUI;
	
	public class FieldMacroBox
	{
		
		/// <summary>
		/// Indexed as boxes[page][macro], and refers to the same arrays as FieldData.MACRO_DATAS.
		/// </summary>
		public FieldMacro[][] boxes;
		
		public bool isActive;
		
		public int activePageIndex;
		
		public int activeBoxIndex;
		
		public static int MACRO_PAGE_NUM = 3;
		
		public static int MACRO_LIST_NUM = 10;
		
		private FieldScene mFieldScene;
		
		public bool isExcecute;
		
		public FieldMacroBox(FieldScene fs)
		{
			
			this.activePageIndex = 0;
			this.activeBoxIndex = 0;
			this.isActive = false;
			this.isExcecute = false;
			
			this.mFieldScene = fs;
			return ;
		}
		
		public void create()
		{
			
			this.boxes = FieldData.MACRO_DATAS;
			return ;
		}
		
		public void dispose()
		{
			return ;
		}
		
		public void execute(FieldScene fs, int commandIndex)
		{
			this.boxes[this.activePageIndex][this.activeBoxIndex].execute(fs, commandIndex);
			return ;
		}
		
		public void draw(Graphics g)
		{
			return ;
		}
		
		public void drawActiveIcon(Graphics g)
		{
			// Drawn only while active with the macro menu setting on. The panel uses the
			// four-argument black color unless a full-screen menu is open, in which case plain
			// black is used.
			if (this.isActive && Configuration.ON == Configuration.PARAMETERS[Configuration.ID_UI_MACRO_MENU - 1].value)
			{
				int color = Graphics.getColorOfRGB(0, 0, 0, 80);
				if (this.mFieldScene.fieldMenu.currentMenu != null && this.mFieldScene.fieldMenu.currentMenu.isFullScreen)
				{
					color = Graphics.getColorOfRGB(0, 0, 0);
				}
				ImagePanel.drawPanel(g, 62, 91, 116, 137, ImageUI.panelCornerS, color);
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				for (int i = 0; i < FieldMacroBox.MACRO_LIST_NUM; i++)
				{
					// Rows are labelled 1. to 9., and the tenth row shows 0.; each row is drawn 13
					// units below the one before.
					string buf = i + 1 < 10?(i + 1).ToString() + ".":"0.";
					if (this.boxes[this.activePageIndex][i].name != null)
					{
						buf += this.boxes[this.activePageIndex][i].name;
					}
					g.drawString(buf, 66, 95 + 13 * i + Font.getDefaultFont().getAscent());
				}
			}
			return ;
		}
	}
}
