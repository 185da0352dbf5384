using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.util;
namespace com.garnorex.ellicia.ui
{
	public class MessageInfo
	{
		public MessageInfo()
		{
		}
		public void setMessage(string message)
		{
			this.message = message;
			drawMessages = StringUtil.splitText(message, 144);
			isYes = false;
		}
		public void draw(com.tordetra.ui.Graphics g)
		{
			if (message == null)
			{
				drawMessages = null;
				return;
			}
			// Each unit of height holds two text lines, plus two units for the border and the
			// options.
			int num = 2 + (drawMessages.Length + 1) / 2;
			int num2 = 160 - 12 * num;
			ImageParchment.drawParchment(g, 36, num2, 7, num);
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			for (int i = 0; i < drawMessages.Length; i++)
			{
				g.drawString(drawMessages[i], 48, num2 + 12 + 13 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
			}
			if (MessageInfo.cursorIcon == null)
			{
				MessageInfo.cursorIcon = new QuillPen();
				MessageInfo.cursorIcon.create();
			}
			MessageInfo.cursorIcon.nextImage();
			// isSelect chooses the two-option layout; isYes puts the cursor next to the first
			// option.
			if (isSelect)
			{
				g.drawString("はい", 72, num2 + 24 * num - 21 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				g.drawString("いいえ", 132, num2 + 24 * num - 21 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				if (isYes)
				{
					MessageInfo.cursorIcon.drawMoveImage(g, 48, num2 + 24 * num - 31);
					return;
				}
				MessageInfo.cursorIcon.drawMoveImage(g, 108, num2 + 24 * num - 31);
				return;
			}
			else
			{
				g.drawString("OK", 114, num2 + 24 * num - 21 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				MessageInfo.cursorIcon.drawMoveImage(g, 90, num2 + 24 * num - 31);
				return;
			}
		}
		public string message;
		private string[] drawMessages;
		public bool isYes;
		public bool isSelect;
		private static QuillPen cursorIcon;
	}
}
