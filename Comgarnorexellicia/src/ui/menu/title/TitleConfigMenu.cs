/*
 * Runs the title screen's settings screen, which is a tree of ConfigurationMenu nodes taken from
 * Configuration.getMenu(). control moves a MenuCursor over the current node's menus. It descends
 * into submenu entries, opens a ConfigSetDialog for set entries, changes parameter values with
 * left and right, and climbs back through prev. Pressing SOFT2 at the root sends an
 * AccountConfigSet to the game server and returns the scene to STATE_MENU. draw lists up to
 * viewNum rows starting at cursor.viewPoint and adds a scroll bar. create must run before control
 * or draw, because both use configMenu, cursor and cursorIcon.
 */
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.network.protocol.set;
using com.tordetra.ui;
using com.garnorex.ellicia.ui.image;

namespace com.garnorex.ellicia.ui.menu.title
{
	public class TitleConfigMenu
	{
		/// <summary>
		/// Rows shown at once. It also sets the length of the scroll bar thumb in drawScrollBar.
		/// </summary>
		private int viewNum = 10;

		private int colorDefault = com.tordetra.ui.Graphics.getColorOfRGB(140, 140, 140);
		private int colorCursor = com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0);
		private int colorScrollBar = com.tordetra.ui.Graphics.getColorOfRGB(80, 80, 80);

		private ConfigurationMenu configMenu;

		private MenuCursor cursor;
		private QuillPen cursorIcon;

		public void create()
		{
			configMenu = Configuration.getMenu();

			cursor          = new MenuCursor();
			cursor.viewNum  = viewNum;
			cursor.point    = 0;
			// The cursor range always equals the item count of the node being shown, and it is
			// recomputed whenever configMenu changes node.
			cursor.menuListNum = configMenu.menus.Length;

			cursorIcon = new QuillPen();
			cursorIcon.create();
		}

		public void dispose()
		{
			cursorIcon.dispose();
			cursorIcon  = null;
		}

		public void control(TitleScene ts)
		{
			// スマートフォン操作UIフラグの更新
			// Update smartphone operation UI flag
			SmartphoneUIFlag.show(SmartphoneUIFlag.COLLABORATION);

			// Stays 0 unless left or right is pressed on a parameter row. Only a nonzero value
			// runs the value-change block below.
			sbyte control = 0;

			if(Key.isKeyPush(Key.SOFT1)) {
				if(ConfigurationData.DATA_MENU == configMenu.menus[cursor.point].dataType) {

					// The parent keeps its own cursor position in cursorPoint, so SOFT2 can put
					// the cursor back on this entry after returning through prev.
					configMenu.cursorPoint = cursor.point;
					configMenu = (ConfigurationMenu)(configMenu.menus[cursor.point]);

					// A newly entered node always starts at its first item, whatever position it
					// had before.
					cursor.point = 0;
					cursor.menuListNum = configMenu.menus.Length;

				} else if(ConfigurationData.DATA_SET == configMenu.menus[cursor.point].dataType) {

					var dialog = new ConfigSetDialog();

					dialog.create(
						((ConfigurationSet)(configMenu.menus[cursor.point])).setParameters,
						configMenu.menus[cursor.point].name);

					ts.dialog.add(dialog);
				}
			} else if(Key.isKeyPush(Key.SOFT2)) {

				if(null == configMenu.prev) {

					// A null prev marks the root. Leaving it queues an AccountConfigSet (built
					// with set(null) and setSendData) and sends it before the scene state changes.
					var configSet = new AccountConfigSet();
					configSet.set(null);
					configSet.setSendData();

					ts.gameServerConnector.add(configSet);
					ts.gameServerConnector.request(false);

					ts.state = TitleScene.STATE_MENU;

				} else {
					configMenu =  configMenu.prev;

					cursor.point = configMenu.cursorPoint;

					cursor.menuListNum = configMenu.menus.Length;
				}
			} else if(Key.isKeyLongDown(Key.UP, 5) || Key.isKeyPush(Key.UP))
			{
				cursor.upLoop();
			} else if(Key.isKeyLongDown(Key.DOWN, 5) || Key.isKeyPush(Key.DOWN))
			{
				cursor.downLoop();
			} else if(Key.isKeyLongDown(Key.RIGHT, 5) || Key.isKeyPush(Key.RIGHT)) {

				if(ConfigurationData.DATA_PARAMETER == configMenu.menus[cursor.point].dataType) {
					control = Configuration.KEY_RIGHT;
				}
			} else if(Key.isKeyLongDown(Key.LEFT, 5) || Key.isKeyPush(Key.LEFT)) {

				if(ConfigurationData.DATA_PARAMETER == configMenu.menus[cursor.point].dataType) {
					control = Configuration.KEY_LEFT;
				}
			}

			if(0 != control) {

				ConfigurationParameter param = (ConfigurationParameter)(configMenu.menus[cursor.point]);
				// The old value is kept so the BGM is touched only when Configuration.set really
				// changed the parameter; for example, a press that leaves the value unchanged does
				// nothing here.
				int                    value = param.value;

				Configuration.set(param, control);

				if(value != param.value) {

					if(Configuration.ID_VOLUME_BGM == param.id) {

						// PARAMETERS is indexed by id minus one, and the stored value is
						// multiplied by ten, so a value of 5 gives setVolume(50).
						ts.bgm.setVolume(
							Configuration.PARAMETERS[Configuration.ID_VOLUME_BGM - 1].value * 10);

					} else if(Configuration.ID_MUTE == param.id) {

						// A mute value of ON stops the BGM. Any other value starts playback again.
						if(Configuration.ON == param.value) {
							ts.bgm.off();
						} else {
							ts.bgm.play();
						}
					}
				}
			}
			// Called every frame after any input, so the visible window follows cursor.point after
			// a wrap, a descent or a return to the parent.
			cursor.checkView();
		}

		public void draw(Graphics g)
		{
			cursorIcon.nextImage();

			ImageParchment.drawParchment(g, 12, 70, 9, 7);

			// Stops at the end of the list or after viewNum rows. For example, viewPoint 3,
			// viewNum 10 and 20 items draws items 3 through 12.
			for(int i = cursor.viewPoint; i < cursor.menuListNum; i++) {

				if(i >= cursor.viewPoint+cursor.viewNum) {
					break;
				}

				string param = null;

				if(ConfigurationData.DATA_PARAMETER == configMenu.menus[i].dataType) {
					// Only parameter rows get a value string. The other rows pass null, so
					// drawConfigMenu skips the value and the arrows for them.
					param = Configuration.getParam((ConfigurationParameter)(configMenu.menus[i]));
				}

				drawConfigMenu(g, i-cursor.viewPoint, configMenu.menus[i].name, param );
			}

			drawScrollBar(g);
		}

		private void drawConfigMenu(Graphics g, int lineNum, string name, string param)
		{
			// lineNum is the screen row, and adding viewPoint turns it back into an item index.
			// Rows are 15 px apart, so row 2 has its text baseline at 122 and its cursor icon at
			// 101.
			if(lineNum + cursor.viewPoint == cursor.point) {
				g.setColor(colorCursor);
				cursorIcon.drawMoveImage(g, 5, 71+lineNum*15);
			} else {
				g.setColor(colorDefault);
			}
			g.drawString(name, 28, 92+lineNum*15);

			if(null != param) {

				// The value is centred on x 183, so a string 30 px wide starts at 168. The arrows
				// sit at 153 and 207.
				g.drawString(
					param,
					183-Font.getDefaultFont().getBBoxWidth(param)/2,
					92+lineNum*15);

				// An arrow is darkened only while its key is held and this row is under the
				// cursor.
				if(Key.isKeyDown(Key.LEFT) && lineNum + cursor.viewPoint == cursor.point) {
					g.setColor(colorCursor);
				} else {
					g.setColor(colorDefault);
				}
				g.drawString("<", 153, 92+lineNum*15);

				if(Key.isKeyDown(Key.RIGHT) && lineNum + cursor.viewPoint == cursor.point) {
					g.setColor(colorCursor);
				} else {
					g.setColor(colorDefault);
				}
				g.drawString(">",  207, 92+lineNum*15);

			}
		}

		private void drawScrollBar(Graphics g)
		{
			if(cursor.isViewOver()) {
				g.setColor(colorScrollBar);
				g.drawRect(216, 79, 2, 151);
				// The 150 px track is scaled by the list length. With 20 items, viewPoint 5 and
				// viewNum 10, the thumb top is 80 + 37 = 117 (750/20 truncates) and its height is
				// 75 + 1 = 76.
				g.fillRect(217, 80 + 150*cursor.viewPoint/cursor.menuListNum, 1, (150*cursor.viewNum)/cursor.menuListNum + 1);
			}
		}
	}
}
