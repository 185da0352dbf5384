/*
 * Top field system menu with three entries. Selecting one opens the matching field submenu with
 * this menu as its parent, reserves that submenu as the next active menu, and plays the select
 * sound.
 */
namespace com.garnorex.ellicia.ui.menu.field
{
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using SEConfig = com.garnorex.ellicia.config.SEConfig;

	public class FieldMenuSystem : MenuNormal
	{
		private static int MENU_AREA = 0;
		private static int MENU_CONFIG = 1;
		private static int MENU_HELP = 2;
		private static string[] MENU_NAMES = new string[] {"ｴﾘｱ移動", "設定", "ﾍﾙﾌﾟ"};

		public FieldMenuSystem() : base(MENU_NAMES)
		{
		}

		public override void select(FieldScene fs)
		{
			if (MENU_AREA == this.cursor.point)
			{
				fs.fieldMenu.fieldMenuArea.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuArea);
			}
			else if (MENU_CONFIG == this.cursor.point)
			{
				fs.fieldMenu.fieldMenuConfiguration.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuConfiguration);
			}
			else if (MENU_HELP == this.cursor.point)
			{
				fs.fieldMenu.fieldMenuHelp.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuHelp);
			}
			// Runs on every select call, including a cursor index that matches none of the three
			// entries and opens nothing.
			fs.sePlayer.play(SEConfig.MENU_SELECT);
		}
	}
}
