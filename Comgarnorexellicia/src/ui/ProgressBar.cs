/*
 * Draws a bar proportional to count/max inside a panel. The static draw can be used without an
 * instance. setBar clamps its input: count >= max stores 1/1, count <= 0 stores 0/1, so max is
 * never stored as zero. For example, width 100 with 3/10 fills 94*3/10 = 28 pixels. An optional
 * message is drawn centered as "message count/max" using the clamped values.
 */
using com.garnorex.ellicia.ui.image;
namespace com.garnorex.ellicia.ui
{
	public class ProgressBar
	{
		public ProgressBar(int w, int h, int bgCol, int px, int py, int barCol)
		{
			width = w;
			height = h;
			bgColor = bgCol;
			posX = px;
			posY = py;
			barColor = barCol;
			count = 0;
			max = 1;
			message = null;
			messageColor = com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255);
		}
		public void setBar(int count, int max)
		{
			if (count >= max)
			{
				this.count = 1;
				this.max = 1;
				return;
			}
			if (count <= 0)
			{
				this.count = 0;
				this.max = 1;
				return;
			}
			this.count = count;
			this.max = max;
		}
		public void draw(com.tordetra.ui.Graphics g)
		{
			ProgressBar.draw(g, posX, posY, width, height, bgColor, barColor, count, max);
			if (message != null)
			{
				string text = message + count.ToString() + "/" + max.ToString();
				g.setColor(messageColor);
				g.drawString(text, posX + (width - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(text)) / 2, posY + (height - 12) / 2 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			}
		}
		public static void draw(com.tordetra.ui.Graphics g, int x, int y, int w, int h, int backColor, int barColor, int count, int max)
		{
			ImagePanel.drawPanel(g, x, y, w, h, ImageUI.panelCornerS, backColor);
			g.setColor(barColor);
			// Any count of at least 1 draws a 1-pixel sliver, so small progress stays visible even
			// when the integer fill width rounds down to 0.
			if (count >= 1)
			{
				g.fillRect(x + 3, y + 3, 1, h - 6);
			}
			g.fillRect(x + 3, y + 3, (w - 6) * count / max, h - 6);
		}
		private int width;
		private int height;
		private int bgColor;
		private int posX;
		private int posY;
		private int barColor;
		private int count;
		private int max;
		public string message;
		public int messageColor;
	}
}
