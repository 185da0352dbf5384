/*
 * Draws a vertical track with a thumb sized viewNum/max of it and offset by now/(max - viewNum).
 * For example, height 102, viewNum 5 and max 20 give a thumb of 25 at 5*now.
 */
using com.tordetra.ui;
namespace com.garnorex.ellicia {
	namespace ui {
		
		public abstract class ScrollBar
		{
			public static void  draw(Graphics g, int posX, int posY, int height, int now, int viewNum, int max)
			{
				g.setColor(Graphics.getColorOfRGB(80, 80, 80));
				
				// 枠
				g.drawRect(posX, posY, 2, height - 1);
				
				// バー サイズ
				int size = (height - 2) * viewNum / max;
				// バー 表示位置
				int move = (height - 2 - size) * now / (max - viewNum);
				g.fillRect(posX + 1, posY + 1 + move, 1, size);
			}
		}
	}
}
