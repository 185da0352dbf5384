/*
 * Shows the player character's buffs full screen, as a list that scrolls in a window of 13 rows,
 * each row with its category name and remaining time. control moves cursor.point by one for each
 * press of key 17 or 19, with no bounds. update then clamps the value to the range the list
 * allows, and draw renders rows from cursor.point on. So cursor.point is the index of the first
 * visible row, not a selected row. Key 32 closes the menu.
 */
using System;
using com.garnorex.ellicia;
using com.garnorex.ellicia.blacklist;
using com.garnorex.ellicia.buff;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.data;
using com.garnorex.ellicia.data.@field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.macro;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.ui.dialog.@field;
using com.garnorex.ellicia.ui.@field;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;
using Java.Lang;

namespace com.garnorex.ellicia.ui.menu.@field
{
	public class FieldMenuBuff : MenuJob
	{
		/// <summary>
		/// Kept because draw receives only Graphics, so it reads the buff list through this scene.
		/// </summary>
		private FieldScene fieldScene;

		private MenuCursor cursor;

		private string title = "\u72b6\u614b\u5909\u5316";

		private int viewNum = 13;

		public FieldMenuBuff(FieldScene fs)
		{
			this.fieldScene = fs;
			this.isFullScreen = true;
		}

		public override void create()
		{
			this.cursor = new MenuCursor();
		}

		public override void dispose()
		{
		}

		public override void control(FieldScene fs)
		{
			if (Key.isKeyPush(32))
			{
				this.close(fs);
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				this.cursor.point--;
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				this.cursor.point++;
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		public override void update(FieldScene fs)
		{
			if (fs.pc.buffs != null)
			{
				// The highest first row is Length minus 13. The lower bound is checked second, so
				// it wins when there are fewer buffs than rows: 5 buffs give 5 - 13 = -8, then 0.
				// With 20 buffs, a step past row 7 is put back to 7.
				if (this.cursor.point > fs.pc.buffs.Length - this.viewNum)
				{
					this.cursor.point = fs.pc.buffs.Length - this.viewNum;
				}
				if (this.cursor.point < 0)
				{
					this.cursor.point = 0;
				}
			}
		}

		public override void draw(Graphics g)
		{
			Tools_common.drawMenuBack();
			ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString(this.title, 120 - Font.getDefaultFont().getBBoxWidth(this.title) / 2, 6 + Font.getDefaultFont().getAscent());
			ImageParchment.drawParchment(g, 24, 40, 8, 11);
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("\u52b9\u679c", 88, 56 + Font.getDefaultFont().getAscent());
			g.drawString("\u6b8b\u6642\u9593", 162, 56 + Font.getDefaultFont().getAscent());
			Buff[] buffs = this.fieldScene.pc.buffs;
			if (buffs != null && buffs.Length != 0)
			{
				for (int i = this.cursor.point; i < buffs.Length; i++)
				{
					if (i >= this.cursor.point + this.viewNum)
					{
						break;
					}
					g.setColor(Graphics.getColorOfRGB(48, 28, 7));
					g.fillRect(41, 72 + 17 * (i - this.cursor.point), 118, 14);
					g.fillRect(161, 72 + 17 * (i - this.cursor.point), 38, 14);
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					g.setClip(41, 72 + 17 * (i - this.cursor.point), 118, 14);
					// Buff ids and category ids start at 1, hence the - 1 on each master table
					// index. The clip set above cuts long names at the 118-pixel cell.
					g.drawString(MasterData.MASTER_BUFF_CATEGORIES[MasterData.MASTER_BUFFS[buffs[i].id - 1].categoryId - 1].name, 42, 73 + 17 * (i - this.cursor.point) + Font.getDefaultFont().getAscent());
					g.clearClip();
					string remainingTimeString = buffs[i].getRemainingTimeString();
					// Right-aligned to x 198, inside the 38-pixel cell that ends at 199.
					g.drawString(remainingTimeString, 198 - Font.getDefaultFont().getBBoxWidth(remainingTimeString), 73 + 17 * (i - this.cursor.point) + Font.getDefaultFont().getAscent());
				}
				if (buffs.Length > this.viewNum)
				{
					ScrollBar.draw(g, 201, 72, 218, this.cursor.point, this.viewNum, buffs.Length);
				}
			}
		}
	}
}
