/*
 * Vertical list menu. create enables every entry and sizes the panel to the widest name. control
 * handles one key per call, moving the cursor or calling select or close. A menu opened from
 * another MenuNormal sits 6 pixels right of and below its parent and draws the parent first
 * without its cursor frame, so nested menus appear stacked.
 */
namespace com.garnorex.ellicia.ui.menu.field
{
	using System;
	using Graphics = com.tordetra.ui.Graphics;
	using Font = com.tordetra.ui.Font;
	using SEConfig = com.garnorex.ellicia.config.SEConfig;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using ImagePanel = com.garnorex.ellicia.ui.image.ImagePanel;
	using ImageFrameCursor = com.garnorex.ellicia.ui.image.ImageFrameCursor;
	using ImageUI = com.garnorex.ellicia.ui.image.ImageUI;

	public abstract class MenuNormal : MenuJob
	{
		private const int KEY_SELECT = 20;
		private const int KEY_CANCEL = 32;
		private const int KEY_UP = 17;
		private const int KEY_DOWN = 19;

		private String[] menuNames;
		protected bool[] isMenus;
		protected MenuCursor cursor;
		/// <summary>
		/// This separate link is set only when the parent is a MenuNormal and is used for placement
		/// and drawing; close still uses the base link.
		/// </summary>
		private MenuNormal prevMenu = null;
		private int x;
		private int y;
		private int w;
		private int h;

		public MenuNormal(String[] menuNames)
		{
			this.menuNames = menuNames;
		}

		public void setMenuNames(String[] newNames)
		{
			this.menuNames = newNames;
		}

		public void changeMenuNames(int index, String str)
		{
			this.menuNames[index] = str;
		}

		public void setMenuSelectableFlag(int index, bool flag)
		{
			// Indices past the end are ignored; create must run first because it builds isMenus.
			if (index < this.isMenus.Length)
			{
				this.isMenus[index] = flag;
			}
		}

		public override void create()
		{
			// Rebuilt on each create, so every entry becomes selectable again.
			this.isMenus = new bool[this.menuNames.Length];
			for (int i = 0; i < this.isMenus.Length; i++)
			{
				this.isMenus[i] = true;
			}
			this.cursor = new MenuCursor();
			this.cursor.menuListNum = this.menuNames.Length;

			int mx = 0;
			for (int i = 0; i < this.menuNames.Length; i++)
			{
				if (mx < Font.getDefaultFont().getBBoxWidth(this.menuNames[i]))
				{
					mx = Font.getDefaultFont().getBBoxWidth(this.menuNames[i]);
				}
			}
			// Width is the widest name plus 26; height is 13 plus 17 per row, e.g. three names
			// give 64.
			this.w = 26 + mx;
			this.h = 13 + 17 * this.menuNames.Length;
		}

		public override void dispose()
		{
		}

		public override void open(MenuJob prev)
		{
			base.open(prev);
			if (prev is MenuNormal)
			{
				this.prevMenu = (MenuNormal)prev;
				this.x = this.prevMenu.x + 6;
				this.y = this.prevMenu.y + 6;
			}
			else
			{
				this.prevMenu = null;
				this.x = 0;
				this.y = 36;
			}
		}

		public override void control(FieldScene fs)
		{
			// Keys are checked in the order select, cancel, up, down, and only the first match
			// acts.
			if (Key.isKeyPush(KEY_SELECT))
			{
				// A disabled entry ignores the select key and plays no sound.
				if (this.isMenus[this.cursor.point])
				{
					select(fs);
				}
			}
			else if (Key.isKeyPush(KEY_CANCEL))
			{
				this.close(fs);
			}
			else if (Key.isKeyLongDown(KEY_UP, 5) || Key.isKeyPush(KEY_UP))
			{
				this.cursor.upLoop();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(KEY_DOWN, 5) || Key.isKeyPush(KEY_DOWN))
			{
				this.cursor.downLoop();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		public abstract void select(FieldScene fs);

		public override void update(FieldScene fs)
		{
		}

		public override void draw(Graphics g)
		{
			this.draw(g, true);
		}

		/// <summary>
		/// Parents are drawn first so each nested panel lies above them; isControl false leaves out
		/// the cursor frame, so only the active menu shows it.
		/// </summary>
		public void draw(Graphics g, bool isControl)
		{
			if (this.prevMenu != null)
			{
				this.prevMenu.draw(g, false);
			}
			ImagePanel.drawPanel(g, this.x, this.y, this.w, this.h, ImageUI.panelCornerM, Graphics.getColorOfRGB(0, 0, 0));

			// フレームカーソルの背景
			ImageFrameCursor.drawBack(g, this.x, this.y + 2 + 17 * this.cursor.point, this.w, Graphics.getColorOfRGB(120, 120, 120));

			for (int i = 0; i < this.menuNames.Length; i++)
			{
				if (this.isMenus[i])
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				// Text rows use the same 17-pixel pitch as the cursor background, so the highlight
				// lines up with row i.
				g.drawString(this.menuNames[i], this.x + 13, this.y + 9 + 17 * i + Font.getDefaultFont().getAscent());

			}

			if (isControl)
			{
				// フレームカーソルの枠線
				ImageFrameCursor.draw(g, this.x, this.y + 2 + 17 * this.cursor.point, this.w);
			}
		}
	}
}
