/*
 * A map marker drawn as centred text, a dot or a small cross, chained into a singly linked list
 * through next. add walks the chain and appends at the tail, refusing an icon whose id matches any
 * node it passes.
 */
using System;
using com.tordetra.ui;
namespace com.garnorex.ellicia
{
namespace ui {
	
	
	public class ScriptIcon
	{
		public int id;
		public int type;
		public System.String text;
		public int x;
		public int z;
		public int color;
		public ScriptIcon next;
		
		public ScriptIcon(int id, int type, int x, int z, int color)
		{
			this.id = id;
			this.type = type;
			this.text = null;
			this.x = x;
			this.z = z;
			this.color = color;
			next = null;
		}
		
		public ScriptIcon(int id, System.String text, int x, int z, int color)
		{
			this.id = id;
			this.type = TYPE_DOT;
			this.text = text;
			this.x = x;
			this.z = z;
			this.color = color;
			next = null;
		}
		
		public bool add(ScriptIcon icon)
		{
			if (icon.id == this.id)
				return false;
			if (next == null)
			{
				next = icon;
				return true;
			}
			return next.add(icon);
		}
		
		/// <summary>
		/// A near dot is a 3x3 square, while a far dot is a single pixel drawn without the clip
		/// check. The cross has arms reaching 2 pixels each way.
		/// </summary>
		public void  draw(Graphics g, int x, int y, bool isRangeNear)
		{
			g.setColor(color);
			// Text takes precedence over type; its bounding box is centred on (x, y) and the
			// baseline is lowered by the ascent.
			if (text != null)
			{
				// 字を描画
				if (g.checkInClipAreaMiniMap(x - Font.getDefaultFont().getBBoxWidth(text) / 2, y - Font.getDefaultFont().getBBoxHeight(text) / 2, Font.getDefaultFont().getBBoxWidth(text), Font.getDefaultFont().getBBoxHeight(text)))
					g.drawString(text, x - Font.getDefaultFont().getBBoxWidth(text) / 2, y - Font.getDefaultFont().getBBoxHeight(text) / 2 + Font.getDefaultFont().getAscent());
			}
			else if (TYPE_DOT == type)
			{
				// ドット
				if (isRangeNear && g.checkInClipAreaMiniMap(x - 2, y - 2, 5, 5)) // 近くなら大きく
					g.fillRect(x - 1, y - 1, 3, 3);
				else if (!isRangeNear) // 遠くなら小さく
					g.fillRect(x, y, 1, 1);
			}
			else if (TYPE_CROSS == type && g.checkInClipAreaMiniMap(x - 2, y - 2, 5, 5))
			{
				// 十字
				g.drawLine(x - 2, y, x + 2, y);
				g.drawLine(x, y - 2, x, y + 2);
			}
		}
		
		public static int TYPE_DOT = 0;
		public static int TYPE_CROSS = 1;
	}
}
}
