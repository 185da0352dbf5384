/*
 * Party submenu with info and leave entries, enabled only while the player has party data. select
 * opens the party info menu as a child or pushes a leave confirmation dialog.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.config;
namespace com.garnorex.ellicia.ui.menu.field
{
	public class FieldMenuParty : MenuNormal
	{
		private static int MENU_INFO = 0;

		private static int MENU_LEAVE = 1;

		private static string[] MENU_NAMES = new string[]
		{
			"ﾊﾟｰﾃｨｰ情報",
			"ﾊﾟｰﾃｨｰ脱退"
		};

		public FieldMenuParty() : base(MENU_NAMES)
		{
		}

		public override void select(FieldScene fs)
		{
			if (MENU_INFO == cursor.point)
			{
				fs.fieldMenu.fieldMenuPartyInfo.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuPartyInfo);
			}
			else if (MENU_LEAVE == cursor.point)
			{
				FieldPartyLeaveDialog fieldPartyLeaveDialog = new FieldPartyLeaveDialog();
				fieldPartyLeaveDialog.create();
				fs.dialog.add(fieldPartyLeaveDialog);
			}
			fs.sePlayer.play(SEConfig.MENU_SELECT);
		}

		public override void update(FieldScene fs)
		{
			// Both entries follow FieldData.PARTY.data on every update: non-null enables them,
			// null disables them.
			if (FieldData.PARTY.data != null)
			{
				this.isMenus[MENU_INFO] = true;
				this.isMenus[MENU_LEAVE] = true;
			}
			else
			{
				this.isMenus[MENU_INFO] = false;
				this.isMenus[MENU_LEAVE] = false;
			}
		}
	}
}
