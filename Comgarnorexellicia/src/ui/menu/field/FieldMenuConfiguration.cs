/*
 * Runs the settings menu as a walk through a tree of ConfigurationMenu nodes. Enter descends into
 * a submenu, saving the cursor in the parent's cursorPoint, or opens a ConfigSetDialog for a set
 * entry. ESC climbs back through prev and restores that saved cursor, and at the root it closes
 * the menu. Left and right keys step a parameter through Configuration.set, and only a real change
 * applies it to the field scene. Closing also clears the account configuration request.
 */
namespace com.garnorex.ellicia.ui.menu.@field
{
	using SEConfig = com.garnorex.ellicia.config.SEConfig;
	using ConfigSetDialog = com.garnorex.ellicia.ui.dialog.ConfigSetDialog;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using ConfigurationData = com.garnorex.ellicia.configuration.ConfigurationData;
	using ConfigurationParameter = com.garnorex.ellicia.configuration.ConfigurationParameter;
	using ConfigurationSet = com.garnorex.ellicia.configuration.ConfigurationSet;
	using Configuration = com.garnorex.ellicia.configuration.Configuration;
	using ConfigurationMenu = com.garnorex.ellicia.configuration.ConfigurationMenu;
	using ImageParchment = com.garnorex.ellicia.ui.image.ImageParchment;
	using Graphics = com.tordetra.ui.Graphics;
	using Font = com.tordetra.ui.Font;

	public class FieldMenuConfiguration : MenuJob
	{

	  private int viewNum = 10;

	  private QuillPen cursorIcon;

	  private MenuCursor cursor;
	  private ConfigurationMenu menu;

	  private ConfigurationMenu currentMenu;

	  private int colorDefault = Graphics.getColorOfRGB(140, 140, 140);
	  private int colorCursor = Graphics.getColorOfRGB(0, 0, 0);
	  private int colorScrollBar = Graphics.getColorOfRGB(80, 80, 80);

	  public FieldMenuConfiguration() : base()
	  {
	  }
	  public override void create()
	  {
		this.cursor = new MenuCursor();
		cursor.viewNum = viewNum;

		this.menu = Configuration.getMenu();

		cursorIcon = new QuillPen();
		cursorIcon.create();
	  }

	  public override void dispose()
	  {
		cursorIcon.dispose();
		cursorIcon = null;
	  }

	  public override void open(MenuJob prev)
	  {
		base.open(prev);
		this.currentMenu = this.menu;
		this.cursor.point = 0;
		this.cursor.menuListNum = this.currentMenu.menus.Length;
	  }

	  public override void close(FieldScene fs)
	  {
		base.close(fs);

		// アカウント設定クリア
		fs.periodicConnect.accountConfigSet.set(null);
	  }


	  public override void control(FieldScene fs)
	  {
		// Zero means no parameter change this frame; COMMAND and CLEAR set it to KEY_RIGHT or
		// KEY_LEFT only on parameter rows.
		sbyte paramType = 0;

		if (Key.isKeyPush(KeyEvent.VK_ENTER))
		{
		  fs.sePlayer.play(SEConfig.MENU_SELECT);

		  if (ConfigurationData.DATA_MENU == this.currentMenu.menus[this.cursor.point].dataType)
		  {
			// The cursor is saved on the parent so ESC can return to the same row.
			this.currentMenu.cursorPoint = this.cursor.point;

			this.currentMenu = (ConfigurationMenu)this.currentMenu.menus[this.cursor.point];

			this.cursor.point = 0;
			this.cursor.menuListNum = this.currentMenu.menus.Length;
		  }
		  else if (ConfigurationData.DATA_SET == this.currentMenu.menus[this.cursor.point].dataType)
		  {
			ConfigSetDialog dialog = new ConfigSetDialog();
			dialog.create(((ConfigurationSet) this.currentMenu.menus[this.cursor.point]).setParameters, this.currentMenu.menus[this.cursor.point].name);
			fs.dialog.add(dialog);
		  }
		}
		else if (Key.isKeyPush(KeyEvent.VK_ESC))
		{
		  if (this.currentMenu.prev == null)
		  {
			// Calls the override below, so leaving from the root also clears the account
			// configuration request.
			close(fs);
		  }
		  else
		  {
			this.currentMenu = this.currentMenu.prev;

			this.cursor.point = this.currentMenu.cursorPoint;
			this.cursor.menuListNum = this.currentMenu.menus.Length;
		  }
		}
		else if (Key.isKeyLongDown(KeyEvent.VK_UP, 5) || Key.isKeyPush(KeyEvent.VK_UP))
		{
		  cursor.upLoop();

		  fs.sePlayer.play(SEConfig.MENU_MOVE);
		}
		else if (Key.isKeyLongDown(KeyEvent.VK_DOWN, 5) || Key.isKeyPush(KeyEvent.VK_DOWN))
		{
		  cursor.downLoop();

		  fs.sePlayer.play(SEConfig.MENU_MOVE);
		}
		else if (Key.isKeyLongDown(KeyEvent.VK_COMMAND, 5) || Key.isKeyPush(KeyEvent.VK_COMMAND))
		{
		  if (ConfigurationData.DATA_PARAMETER == this.currentMenu.menus[this.cursor.point].dataType)
		  {
			paramType = Configuration.KEY_RIGHT;
		  }
		}
		else if (Key.isKeyLongDown(KeyEvent.VK_CLEAR, 5) || Key.isKeyPush(KeyEvent.VK_CLEAR))
		{
		  if (ConfigurationData.DATA_PARAMETER == this.currentMenu.menus[this.cursor.point].dataType)
		  {
			paramType = Configuration.KEY_LEFT;
		  }
		}

		if (paramType != 0)
		{
		  ConfigurationParameter param = (ConfigurationParameter) this.currentMenu.menus[this.cursor.point];

		  int before = param.value;
		  Configuration.set(param, paramType);

		  // Comparing with the old value skips the sound and the field update when the value is
		  // already at its limit.
		  if (before != param.value)
		  {
			fs.sePlayer.play(SEConfig.MENU_MOVE);

			// フィールドに設定を反映する
			Configuration.setFieldScene(fs, param);
		  }
		}
	  }

	  public override void update(FieldScene fs)
	  {
		this.cursor.checkView();

		if (!fs.dialog.isActive())
		{
		  // The quill pen animation pauses while a dialog is open.
		  cursorIcon.nextImage();
		}
	  }

	  public override void draw(Graphics g)
	  {
		ImageParchment.drawParchment(g, 12, 70, 9, 7);

		// Draws at most viewNum rows starting at viewPoint, and passes each one its screen row
		// number rather than its list index.
		for (int i = this.cursor.viewPoint;i < this.cursor.menuListNum;++i)
		{
		  if (i >= this.cursor.viewPoint + this.cursor.viewNum)
		  {
			break;
		  }

		  string param = null;
		  if (ConfigurationData.DATA_PARAMETER == this.currentMenu.menus[i].dataType)
		  {
			param = Configuration.getParam((ConfigurationParameter) this.currentMenu.menus[i]);
		  }

		  draw(g, i - this.cursor.viewPoint, this.currentMenu.menus[i].name, param);
		}

		drawScrollBar(g);
	  }

	  /// <summary>
	  /// lineNum is the screen row, so the cursor row is the one whose lineNum plus viewPoint
	  /// equals point. Rows are 15 pixels apart, with text starting at y 92.
	  /// </summary>
	  public void draw(Graphics g, int lineNum, string name, string param)
	  {
		if (lineNum + this.cursor.viewPoint == this.cursor.point)
		{
		  g.setColor(colorCursor);
		  cursorIcon.drawMoveImage(g, 5, 71 + lineNum * 15);
		}
		else
		{
		  g.setColor(colorDefault);
		}
		g.drawString(name, 28, 92 + lineNum * 15);

		if (param != null)
		{
		  // Centers the value on x 183; for example, a value 20 pixels wide starts at 173, between
		  // the arrows at 153 and 207.
		  g.drawString(param, 183 - Font.getDefaultFont().getBBoxWidth(param) / 2, 92 + lineNum * 15);

		  // Each arrow is highlighted only while its key is held on the cursor row.
		  if (Key.isKeyDown(KeyEvent.VK_CLEAR) && lineNum + this.cursor.viewPoint == this.cursor.point)
		  {
			g.setColor(colorCursor);
		  }
		  else
		  {
			g.setColor(colorDefault);
		  }
		  g.drawString("<", 153, 92 + lineNum * 15);

		  if (Key.isKeyDown(KeyEvent.VK_COMMAND) && lineNum + this.cursor.viewPoint == this.cursor.point)
		  {
			g.setColor(colorCursor);
		  }
		  else
		  {
			g.setColor(colorDefault);
		  }
		  g.drawString(">", 207, 92 + lineNum * 15);
		}
	  }

	  private void drawScrollBar(Graphics g)
	  {
		if (cursor.isViewOver())
		{
		  g.setColor(colorScrollBar);
		  // 前景
		  g.drawRect(216, 79, 2, 151);
		  // The 150-pixel track gets a thumb that starts at the share of rows above the view, plus
		  // one pixel of height. With 20 entries, 10 rows and viewPoint 5, it starts at y 117 and
		  // is 76 pixels high.
		  g.fillRect(217, 80 + 150 * cursor.viewPoint / cursor.menuListNum, 1, 150 * cursor.viewNum / cursor.menuListNum + 1);
		}
	  }
	}
}
