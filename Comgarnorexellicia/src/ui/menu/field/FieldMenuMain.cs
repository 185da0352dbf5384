/*
 * Top field menu of seven entries that opens submenus, logs out or offers the shop. update
 * re-enables the shop entry on each call except while fieldFortBattle is active. select branches
 * on cursor.point: most entries open a submenu with this menu as its parent and reserve it with
 * fieldMenu. The item entry picks the item-bag menu during a fort battle, logout starts the
 * sitdown job's logout and closes the whole field menu, and the shop entry pushes a confirmation
 * dialog.
 */
using com.tordetra.ui;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui.dialog;
namespace com.garnorex.ellicia.ui.menu.field
{
	public class FieldMenuMain : MenuNormal
	{
		/// <summary>
		/// Indexes into MENU_NAMES and isMenus; each must follow the order of the names.
		/// </summary>
		private static int MENU_CHARACTER = 0;

		private static int MENU_ITEM = 1;

		private static int MENU_COMMUNITY = 2;

		private static int MENU_SYSTEM = 3;

		private static int MENU_CHATLOG = 4;

		private static int MENU_SHOP = 5;

		private static int MENU_LOGOUT = 6;

		private static string[] MENU_NAMES = new string[]
		{
			"ｷｬﾗｸﾀｰ",
			"ｱｲﾃﾑ",
			"ｺﾐｭﾆﾃｨ",
			"ｼｽﾃﾑ",
			"過去ﾛｸﾞ",
			"ｼｮｯﾌﾟ",
			"ﾛｸﾞｱｳﾄ"
		};

		public FieldMenuMain() : base(MENU_NAMES)
		{
		}

		public override void update(FieldScene fs)
		{
			base.update(fs);
			if (fs.fieldFortBattle.isActive)
			{
				this.isMenus[MENU_SHOP] = false;
			}
			else
			{
				this.isMenus[MENU_SHOP] = true;
			}
		}

		public override void select(FieldScene fs)
		{
			if (MENU_CHARACTER == cursor.point)
			{
				fs.fieldMenu.fieldMenuCharacter.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuCharacter);
			}
			else if (MENU_ITEM == cursor.point)
			{
				if (fs.fieldFortBattle.isActive)
				{
					fs.fieldMenu.fieldMenuItemBag.open(this);
					fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuItemBag);
				}
				else
				{
					fs.fieldMenu.fieldMenuItem.open(this);
					fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuItem);
				}
			}
			else if (MENU_COMMUNITY == cursor.point)
			{
				fs.fieldMenu.fieldMenuCommunity.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuCommunity);
			}
			else if (MENU_SYSTEM == cursor.point)
			{
				fs.fieldMenu.fieldMenuSystem.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuSystem);
			}
			else if (MENU_CHATLOG == cursor.point)
			{
				fs.fieldMenu.fieldMenuChatLog.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuChatLog);
			}
			else if (MENU_LOGOUT == cursor.point)
			{
				fs.sitdownJob.setLogout();
				fs.fieldMenu.close(fs);
			}
			else if (MENU_SHOP == cursor.point)
			{
				ShopConfirmDialog shopConfirmDialog = new ShopConfirmDialog();
				shopConfirmDialog.create("エリシアショップに移動しますか？\n\n※キャラクターは一定時間後にログアウトします。");
				fs.dialog.add(shopConfirmDialog);
			}
			// The select sound plays after every branch, including when none matches.
			fs.sePlayer.play(SEConfig.MENU_SELECT);
		}
	}
}
