/*
 * Shows a centered parchment panel with a word-wrapped message and an OK label beside an animated
 * quill cursor. create splits the text into lines before draw runs, and draw sizes the panel from
 * the line count. control ignores input on its first call, then closes the dialog by clearing
 * isActive when key 20 or 32 is pushed.
 */
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;
using com.garnorex.ellicia.ui.menu;
namespace com.garnorex.ellicia.ui.dialog
{
	public class DialogInfo : DialogBoxJob
	{
		public Image imgPanel;

		public int panelX;

		public int panelY;

		public Image imgMessage;

		public QuillPen cursorIcon;

		public string[] messages;

		public void  create(string message)
		{
			// Two passes over the text: the first counts lines so the array can be sized exactly,
			// and the second slices at the same break points. Because the loop is a do-while,
			// there is always at least one line.
			int line = 0;
			int lineStart = 0;
			do
			{
				// getLineBreak gives the index where the next line starts for a 156-pixel width;
				// the loop ends once that index reaches the message end.
				lineStart = Font.getDefaultFont().getLineBreak(message, lineStart, message.Length - lineStart, 156);
				line++;
			}
			while (lineStart != message.Length);
			messages = new string[line];
			lineStart = 0;
			for (int cnt = 0; cnt < line; cnt++)
			{
				int lSum = Font.getDefaultFont().getLineBreak(message, lineStart, message.Length - lineStart, 156);
				messages[cnt] = message.Substring(lineStart, lSum - lineStart);
				lineStart = lSum;
			}
		}
		
		public override void  createImage()
		{
			cursorIcon = new QuillPen();
			cursorIcon.create();
			// createImage clears isCreateImage and disposeImage sets it, so the flag tracks
			// whether the images must be rebuilt.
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
		
		public void  select()
		{
			isActive = false;
		}
		
		public override void  control()
		{
			SmartphoneUIFlag.show(1);
			// The first call only arms isKeyFlg and returns, so a key still pushed when the dialog
			// opens is not taken as an answer.
			if (!isKeyFlg)
			{
				isKeyFlg = true;
				return;
			}
			if (Key.isKeyPush(20))
			{
				select();
			}
            else if (Key.isKeyPush(32))
            {
                select();
            }
			cursorIcon.nextImage();
		}
		
		public override void  draw(Graphics g)
		{
			Tools.trace("DialogInfo.draw()");
            
            Tools.trace("DialogInfo.draw():ENABLE_NEW_YESNODIALOG=true");
            
            int tPanelWidth, tPanelHeight;
            int wNum = 7;
            // Height grows with the line count in 24-pixel tiles: 13 pixels per line plus 44 for
            // margins and the OK row. For example, two lines give (26+44)/24+1 = 3 tiles, or 72
            // pixels.
            int hNum = (messages.Length * 13 + 44) / 24 + 1;
            // Seven 24-pixel tiles make 168 pixels, so 156-pixel lines drawn at x+6 leave a
            // 6-pixel margin on each side.
            tPanelWidth = wNum * 24;
            tPanelHeight = hNum * 24;

            panelX = (Display.getWidth() - tPanelWidth) / 2;
            panelY = (Display.getHeight() - tPanelHeight) / 2;

            ImageParchment.drawParchment(g, panelX, panelY, wNum, hNum);

            g.setColor(Graphics.getColorOfRGB(0, 0, 0));

            for (int i = 0; i < messages.Length; i++)
            {
                g.drawString
                    (messages[i],
                    panelX + 6,
                    panelY + 12 + Font.getDefaultFont().getAscent() + i * 13
                    );
            }

            g.setColor(Graphics.getColorOfRGB(0, 0, 0));
				// OK sits on the panel's last 24-pixel row, with the cursor drawn 24 pixels to its
				// left and 20 pixels higher.
				g.drawString("OK", panelX + 78, panelY + tPanelHeight - 24 + Font.getDefaultFont().getAscent());
				cursorIcon.drawMoveImage(g, panelX + 54, panelY + tPanelHeight - 44 + Font.getDefaultFont().getAscent());
            
        }
	}
}
