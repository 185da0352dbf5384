/*
 * Drives the character submenu of the field menu. Each frame, update decides which of its nine
 * entries are enabled. select turns the entry under cursor.point into opening the matching
 * submenu, or a navigation-resume dialog, and then plays the select sound. The MENU_* values are
 * positions in MENU_NAMES, so the two must stay in the same order.
 */
using System;
using com.garnorex.ellicia;
using com.garnorex.ellicia.blacklist;
using com.garnorex.ellicia.buff;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.data;
using com.garnorex.ellicia.data.@field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.macro;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.ui.dialog.@field;
using com.garnorex.ellicia.ui.@field;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;
using Java.Lang;

namespace com.garnorex.ellicia.ui.menu.@field
{
	public class FieldMenuCharacter : MenuNormal
	{
		/// <summary>
		/// update indexes isMenus with these positions and select compares cursor.point with them,
		/// so isMenus needs at least nine flags.
		/// </summary>
		private static int MENU_STATUS = 0;

		private static int MENU_EQUIP = 1;

		private static int MENU_SKILL = 2;

		private static int MENU_MACRO = 3;

		private static int MENU_BUFF = 4;

		private static int MENU_QUEST = 5;

		private static int MENU_AUTONAVI = 6;

		private static int MENU_RECIPE = 7;

		private static int MENU_FISHING = 8;

		/// <summary>
		/// The text of an entry and its action in select are linked only by its position in this
		/// array.
		/// </summary>
		private static string[] MENU_NAMES = new string[]
		{
			"\uff7d\uff83\uff70\uff80\uff7d",
			"\u88c5\u5099",
			"\uff7d\uff77\uff99",
			"\uff8f\uff78\uff9b",
			"\u72b6\u614b\u5909\u5316",
			"\uff78\uff74\uff7d\uff84",
			"\uff75\uff70\uff84\uff85\uff8b\uff9e",
			"\uff9a\uff7c\uff8b\uff9f\uff98\uff7d\uff84",
			"\u91e3\u308a\u8a2d\u5b9a"
		};

		public FieldMenuCharacter() : base(FieldMenuCharacter.MENU_NAMES)
		{
		}

		public override void update(FieldScene fs)
		{
			// Every entry is re-enabled each frame before the current conditions disable some, so
			// an entry comes back as soon as its condition clears.
			for (int i = 0; i < this.isMenus.Length; i++)
			{
				this.isMenus[i] = true;
			}
			// Resuming navigation needs a target, no navigation already running, and the
			// navigation-run setting switched on.
			if (GuideArrow.GetAimPosition() == null || MainPlayerCharacter.navi.isExecuting() || Configuration.OFF == Configuration.getValue(Configuration.ID_NAVIGATION_RUN))
			{
				this.isMenus[FieldMenuCharacter.MENU_AUTONAVI] = false;
			}
			// During an active fort battle the fishing and quest entries are disabled, while every
			// other entry keeps the state set above.
			if (fs.fieldFortBattle.isActive)
			{
				this.isMenus[FieldMenuCharacter.MENU_FISHING] = false;
				this.isMenus[FieldMenuCharacter.MENU_QUEST] = false;
			}
		}

		/// <summary>
		/// Exactly one branch runs for a cursor.point from 0 to 8. Any other value opens nothing,
		/// yet the select sound still plays.
		/// </summary>
		public override void select(FieldScene fs)
		{
			if (FieldMenuCharacter.MENU_STATUS == this.cursor.point)
			{
				// Each submenu is opened with this menu as its parent and then reserved as the
				// next menu to run.
				fs.fieldMenu.fieldMenuStatus.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuStatus);
			}
			else if (FieldMenuCharacter.MENU_EQUIP == this.cursor.point)
			{
				fs.fieldMenu.fieldMenuEquip.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuEquip);
			}
			else if (FieldMenuCharacter.MENU_SKILL == this.cursor.point)
			{
				fs.fieldMenu.fieldMenuSkill.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuSkill);
			}
			else if (FieldMenuCharacter.MENU_MACRO == this.cursor.point)
			{
				fs.fieldMenu.fieldMenuMacro.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuMacro);
			}
			else if (FieldMenuCharacter.MENU_BUFF == this.cursor.point)
			{
				fs.fieldMenu.fieldMenuBuff.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuBuff);
			}
			else if (FieldMenuCharacter.MENU_QUEST == this.cursor.point)
			{
				fs.fieldMenu.fieldMenuQuest.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuQuest);
			}
			else if (FieldMenuCharacter.MENU_AUTONAVI == this.cursor.point)
			{
				// The setting is checked again at selection time. If it is off, nothing opens but
				// the select sound still plays.
				if (Configuration.ON == Configuration.getValue(Configuration.ID_NAVIGATION_RUN))
				{
					// The dialog receives this menu and the scene, is created with its prompt
					// text, and is queued on the scene's dialog list. No submenu is reserved in
					// this case.
					NavigationStanbyDialog navigationStanbyDialog = new NavigationStanbyDialog(this, fs);
					navigationStanbyDialog.create("\uff75\uff70\uff84\uff85\uff8b\uff9e\uff79\uff9e\uff70\uff7c\uff6e\uff9d\u3092\n\u518d\u958b\u3057\u307e\u3059\u304b\uff1f");
					fs.dialog.add(navigationStanbyDialog);
				}
			}
			else if (FieldMenuCharacter.MENU_RECIPE == this.cursor.point)
			{
				fs.fieldMenu.fieldMenuRecipe.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuRecipe);
			}
			else if (FieldMenuCharacter.MENU_FISHING == this.cursor.point)
			{
				fs.fieldMenu.fieldMenuFishing.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuFishing);
			}
			fs.sePlayer.play(SEConfig.MENU_SELECT);
		}
	}
}
