/*
 * Holds a two-entry submenu on top of MenuNormal. The cursor picks the normal item bag or
 * fieldMenuECItem, opens it with this menu as its predecessor, and reserves it on the field menu.
 */
using System;
using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
using SEConfig = com.garnorex.ellicia.config.SEConfig;
using MenuNormal = com.garnorex.ellicia.ui.menu.field.MenuNormal;

namespace com.garnorex.ellicia.ui.menu.field
{
	
	public class FieldMenuItem : MenuNormal
	{
		private static int MENU_ITEMBAG = 0;
		
		private static int MENU_PREMIEREBAG = 1;
		
		private static string[] MENU_NAMES = new String[]{"ﾊﾞｯｸﾞ", "ﾌﾟﾚﾐｱﾊﾞｯｸﾞ"};
		
		public FieldMenuItem():base(MENU_NAMES)
		{
		}
		
		public override void  select(FieldScene fs)
		{
			// Point 0 opens the item bag and point 1 opens fieldMenuECItem. Any other point opens
			// nothing but still plays the select sound.
			if (MENU_ITEMBAG == cursor.point)
			{
				fs.fieldMenu.fieldMenuItemBag.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuItemBag);
			}
			else if (MENU_PREMIEREBAG == cursor.point)
			{
				fs.fieldMenu.fieldMenuECItem.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuECItem);
			}
			fs.sePlayer.play(SEConfig.MENU_SELECT);
		}
	}
}
