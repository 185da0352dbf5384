/*
 * Login-bonus notice box that closes when key 20 is pushed, drawing a black 200x200 panel holding
 * three white text lines.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui.dialog;
using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.dialog.field
{
	public class FieldLoginBonusDialog : DialogBoxJob
	{
		private FieldScene fieldScene;

		private QuillPen cursorIcon;

		private Info info;

		public void create()
		{
		}

		public override void createImage()
		{
			this.cursorIcon = new QuillPen();
			this.cursorIcon.create();
			// The flag is false while images exist; disposeImage sets it back to true.
			this.isCreateImage = false;
		}

		public override void dispose()
		{
		}

		public override void disposeImage()
		{
			Tools_common.SystemGCCollect();
			this.isCreateImage = true;
		}

		public override void control()
		{
			SmartphoneUIFlag.show(49);
			if (Key.isKeyPush(20))
			{
				this.isActive = false;
			}
		}

		public override void draw(Graphics g)
		{
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));

			int widthSize = 200;
			int heightSize = 200;

			// (240 - 200) / 2 = 20 centers the panel in a 240-wide span.
			int x = (240 - widthSize) / 2;
			int y = 20;

			g.fillRect(x, y, widthSize, heightSize);

			g.setColor(Graphics.getColorOfRGB(255, 255, 255));

			x += 4;

			// Adding the ascent puts each line's top at y; y then moves down one font height per
			// line.
			g.drawString("ねんがんの", x, y + Font.getDefaultFont().getAscent());
			y += Font.getDefaultFont().getHeight();
			g.drawString("ログインボーナスを", x, y + Font.getDefaultFont().getAscent());
			y += Font.getDefaultFont().getHeight();
			g.drawString("手に入れたぞ！", x, y + Font.getDefaultFont().getAscent());
			y += Font.getDefaultFont().getHeight();
		}
	}
}
