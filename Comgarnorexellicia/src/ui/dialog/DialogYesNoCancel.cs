/*
 * Base for two-choice confirmation dialogs. create builds a two-entry MenuCursor that starts on
 * the no answer and wraps the message to 156 pixels. control moves the cursor and dispatches the
 * choice, and draw lays out the parchment panel, the message lines, both labels and the quill
 * beside the chosen label. Subclasses must supply yes; no clears isActive to close the dialog, and
 * cancel falls back to no unless it is overridden. Input is ignored on the first control call,
 * which only sets isKeyFlg.
 */
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.util;
using com.tordetra.ui;
using com.garnorex.ellicia.ui.menu;
namespace com.garnorex.ellicia.ui.dialog
{
	public abstract class DialogYesNoCancel : DialogBoxJob
	{
		public Image imgPanel;

		public int panelX;

		public int panelY;

		public Image imgMessage;

		public QuillPen cursorIcon;

		public MenuCursor cursor;

		public string[] messages;

        /// <summary>
        /// ANS_YES and ANS_NO are the cursor.point values tested in control and draw; ANS_NUM is
        /// the number of entries in the cursor.
        /// </summary>
        public static int ANS_YES = 0;

        public static int ANS_NO = 1;

        public static int ANS_NUM = 2;
		
		public virtual void  create(string message)
		{
			cursor = new MenuCursor();
			cursor.menuListNum = ANS_NUM;
			// Because the cursor starts on no, an immediate confirm with key 20 calls no rather
			// than yes.
			cursor.point = ANS_NO;
			messages = StringUtil.splitText(message, 156);
		}
		
		public override void  createImage()
		{
			cursorIcon = new QuillPen();
			cursorIcon.create();
			isCreateImage = false;
		}
		
		public override void  dispose()
		{
		}
		
		public override void  disposeImage()
		{
			if (cursorIcon != null)
			{
				cursorIcon.dispose();
				cursorIcon = null;
				Tools_common.SystemGCCollect();
			}
			if (imgPanel != null)
			{
				imgPanel.dispose();
				imgPanel = null;
				Tools_common.SystemGCCollect();
			}
			if (imgMessage != null)
			{
				imgMessage.dispose();
				imgMessage = null;
				Tools_common.SystemGCCollect();
			}
			isCreateImage = true;
		}
		
		public abstract void  yes();
		
		public virtual void  no()
		{
			isActive = false;
		}
		
		public virtual void  cancel()
		{
			no();
		}
		
		public override void  control()
		{
			SmartphoneUIFlag.show(1);
			if (!isKeyFlg)
			{
				isKeyFlg = true;
				return;
			}
			// Key 20 confirms whichever answer the cursor is on, while key 32 goes to cancel no
			// matter where the cursor points.
			if (Key.isKeyPush(20))
			{
				if (ANS_YES == cursor.point)
				{
					yes();
				}
				else if (ANS_NO == cursor.point)
				{
					no();
				}
			}
            else if (Key.isKeyPush(32))
            {
                cancel();
            }
			else if (Key.isKeyPush(18))
			{
				if (ANS_YES == cursor.point)
				{
					cursor.point = ANS_NO;
					cursorIcon.change();
				}
			}
			else if (Key.isKeyPush(16))
			{
				if (ANS_NO == cursor.point)
				{
					cursor.point = ANS_YES;
					cursorIcon.change();
				}
			}
			cursorIcon.nextImage();
		}
		
		public override void  draw(Graphics g)
		{
			int tPanelWidth, tPanelHeight;
            
            int wNum = 7;
            // Sizing is 13 pixels per line plus 44, rounded into 24-pixel tiles. For example,
            // three lines give (39+44)/24+1 = 4 tiles, or 96 pixels.
            int hNum = (messages.Length * 13 + 44) / 24 + 1;
            
            Tools.trace("wNum=" + wNum.ToString());
            Tools.trace("hNum=" + hNum.ToString());
            
            tPanelWidth = wNum * 24;
            tPanelHeight = hNum * 24;
            
            panelX = (Display.getWidth() - tPanelWidth) / 2;
            panelY = (Display.getHeight() - tPanelHeight) / 2;
            
            Tools.trace("panelX=" + panelX.ToString());
            Tools.trace("panelY=" + panelY.ToString());
            
            ImageParchment.drawParchment(g, panelX, panelY, wNum, hNum);
            Tools.trace("after drawparchment");
            g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            
            for (int i = 0; i < messages.Length; i++)
            {
                g.drawString
                    (messages[i],
                    panelX + 6,
                    panelY + 12 + Font.getDefaultFont().getAscent() + i * 13
                    );
            }
            
				// Both labels share the last 24-pixel row, at x+36 and x+96. The quill is drawn 24
				// pixels left of the selected label and 20 pixels higher.
				g.drawString("はい", panelX + 36, panelY + tPanelHeight - 24 + Font.getDefaultFont().getAscent());
				g.drawString("いいえ", panelX + 96, panelY + tPanelHeight - 24 + Font.getDefaultFont().getAscent());
				if (ANS_YES == cursor.point)
				{
					cursorIcon.drawMoveImage(g, panelX + 12, panelY + tPanelHeight - 44 + Font.getDefaultFont().getAscent());
				}
				else if (ANS_NO == cursor.point)
				{
					cursorIcon.drawMoveImage(g, panelX + 72, panelY + tPanelHeight - 44 + Font.getDefaultFont().getAscent());
				}
            
        }
	}
}
