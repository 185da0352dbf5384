/*
 * Base for field menu screens. It holds the active and full-screen flags, the lifecycle hooks that
 * subclasses implement, and the link back to the menu that opened this one. open records that
 * parent, and close hands control back by reserving the parent, or null when there is none, with
 * the scene's field menu. drawCommentLine wraps tagged description text into a fixed number of
 * lines.
 */
namespace com.garnorex.ellicia.ui.menu.field
{
	using System;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using SEConfig = com.garnorex.ellicia.config.SEConfig;
	using Graphics = com.tordetra.ui.Graphics;
	using Font = com.tordetra.ui.Font;
	using Canvas = com.tordetra.ui.Canvas;

	public abstract class MenuJob
	{
		//
		// 表示にかかわるパラメータ
		//
		public bool isActive;
		public bool isFullScreen;
		public abstract void create();
		public abstract void dispose();

		//
		// 操作にかかわるパラメータ
		//
		public abstract void control(FieldScene fs);
		public abstract void update(FieldScene fs);

		public MenuJob prevMenu;

		public MenuJob() : base()
		{
			this.isActive = false;
			this.isFullScreen = false;
		}

		protected virtual void createImage()
		{

		}

		protected virtual void disposeImage()
		{

		}

		public virtual void open(MenuJob prev)
		{
			this.prevMenu = prev;
		}

		public virtual void close(FieldScene fs)
		{
			if (this.prevMenu != null)
			{
				fs.fieldMenu.setReserveMenu(this.prevMenu);
				// Clearing the link means a second close reserves null rather than the same parent
				// again.
				this.prevMenu = null;
			}
			else
			{
				fs.fieldMenu.setReserveMenu(null);
			}
		}

		public abstract void draw(Graphics g);

		public virtual void setSoftLabel(Canvas canvas)
		{
			canvas.setSoftLabel(1, "閉じる");
			canvas.setSoftLabel(2, null);
		}

		protected void drawMenuTitle(Graphics g, String titleStr)
		{
			UiDrawer.drawSceneTitle(g, titleStr);
		}

		/// <summary>
		/// 指定の枠に複数に折り返しで解説文を描画
		/// lineNum 行数制限
		/// </summary>
		protected void drawCommentLine(Graphics g, String comment, int x, int y, int width, int lineNum)
		{
			if (comment == null)
			{
				return;
			}
			int start = 0;
			int end = 0;
			bool returnFlag = false;
			String returnTag = "<#scripttag_return>";
			String[] returnTagSplitter = new String[] {returnTag};
			for (int i = 0; i < lineNum; i++)
			{
				// getLineBreakTag finds where the line that starts at start ends, within the width
				// minus two font heights; an unchanged start ends the loop.
				end = Font.getDefaultFont().getLineBreakTag(comment, start, comment.Length, width - Font.getDefaultFont().getHeight() * 2);
				if (start == end)
				{
					break;
				}
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				String str = ExMethod.substring(comment, start, end);
				// If the line holds the return tag, only the text before the tag is drawn, and
				// start jumps past it; e.g. for ab, tag, cd it draws ab and the next pass starts
				// at cd.
				if (str.Contains(returnTag))
				{
					String[] strArray = str.Split(returnTagSplitter, StringSplitOptions.None);
					g.drawStringWithTag(strArray[0], x, y + 14 * i + Font.getDefaultFont().getAscent());
					start = start + strArray[0].Length + returnTag.Length;
					returnFlag = true;
				}
				else
				{
					if (returnFlag)
					{
						g.drawStringWithTag(returnTag + ExMethod.substring(comment, start, end), x, y + 14 * (i - 1) + Font.getDefaultFont().getAscent());
					}
					else
					{
						g.drawStringWithTag(ExMethod.substring(comment, start, end), x, y + 14 * i + Font.getDefaultFont().getAscent());
					}
					start = end;
					returnFlag = false;
				}
			}
		}
	}
}
