/*
 * Drives the guild entry of the field menu. update decides which of the six slot indices are
 * enabled, from the guild data and the item bag. open relabels the create slot for a guild master
 * whose guild is in a society. select sends the chosen slot to a sub-menu or a dialog. Sub-menus
 * are opened with this menu as their previous job and registered through setReserveMenu. open and
 * update both change the shared guild data request counter.
 */
namespace com.garnorex.ellicia.ui.menu.field
{
	using com.garnorex.ellicia.framework.scene;
	using com.garnorex.ellicia.data.field;
	using com.garnorex.ellicia.ui.dialog.field;
	using com.garnorex.ellicia.network.protocol.request;
	using com.garnorex.ellicia.config;

	public class FieldMenuGuild : MenuNormal {
		/// <summary>
		/// Slot indices shared by cursor.point in select and by the isMenus flags in update. Slots
		/// 4 and 5 have no entry in the four-label arrays and are touched in update only when
		/// isMenus is long enough.
		/// </summary>
		private static int MENU_INFO = 0;
		private static int MENU_BOARD = 1;
		private static int MENU_LEAVE = 2;
		private static int MENU_CREATE = 3;
		private static int MENU_CASH_BOX = 4;
		private static int MENU_SITUATION = 5;
		private static string[] MENU_NAMES = new string[] {"\uFF77\uFF9E\uFF99\uFF84\u60C5\u5831", "\uFF77\uFF9E\uFF99\uFF84\uFF8E\uFF9E\uFF70\uFF84", "\uFF77\uFF9E\uFF99\uFF84\u8131\u9000", "\uFF77\uFF9E\uFF99\uFF84\u8A2D\u7ACB"};
		private static string[] MENU_NAMES_NEW = new string[] {"\uFF77\uFF9E\uFF99\uFF84\u60C5\u5831", "\uFF77\uFF9E\uFF99\uFF84\uFF8E\uFF9E\uFF70\uFF84", "\uFF77\uFF9E\uFF99\uFF84\u8131\u9000", "\uFF77\uFF9E\uFF99\uFF84\u8A2D\u7ACB"};
		/// <summary>
		/// Overlay for a guild master in a society. open copies only its non-empty entries over
		/// MENU_NAMES_NEW, so only the label at MENU_CREATE changes.
		/// </summary>
		private static string[] MENU_NAMES_NEW_GUILDMASTER = new string[] {"", "", "", "\uFF77\uFF9E\uFF99\uFF84\u8A2D\u5B9A"};
		private FieldScene fieldScene;

		/// <summary>
		/// The base is built from MENU_NAMES and the labels are then replaced by MENU_NAMES_NEW;
		/// open rebuilds them again on every opening.
		/// </summary>
		public FieldMenuGuild(FieldScene fs) : base(MENU_NAMES) {
			this.fieldScene = fs;
			this.setMenuNames(MENU_NAMES_NEW);
		}

		/// <summary>
		/// Acts on cursor.point. The select sound plays after every branch, and also when the point
		/// matches no slot.
		/// </summary>
		public override void select(FieldScene fs) {
			if(MENU_INFO == this.cursor.point) {
				fs.fieldMenu.fieldMenuGuildInfo.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuGuildInfo);
			}
			else if(MENU_BOARD == this.cursor.point) {
				// The board opens in the guild board category and takes the current slot's label
				// from MENU_NAMES as its title.
				fs.fieldMenu.fieldMenuMessageBoardMode.open(this, com.garnorex.ellicia.messageboard.MessageSearchCondition.CATEGORY_GUILD_BOARD, MENU_NAMES[this.cursor.point]);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuMessageBoardMode);
			}
			else if(MENU_LEAVE == this.cursor.point) {
				FieldGuildLeaveDialog d = new FieldGuildLeaveDialog(fs);
				d.create();
				fs.dialog.add(d);
			}
			else if(MENU_CREATE == this.cursor.point) {
				// The same slot opens guild settings for a master whose guild is in a society, and
				// the creation dialog otherwise, which matches the label chosen in open.
				if(checkSelectableGuildSetting())
				{
					fs.fieldMenu.fieldMenuGuildSettings.open(this);
					fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuGuildSettings);
				}
				else
				{
					FieldGuildCreateDialog d = new FieldGuildCreateDialog(fs);
					d.create();
					fs.dialog.add(d);
				}
			}
			else if (MENU_CASH_BOX == this.cursor.point) {
				fs.fieldMenu.fieldMenuGuildCashBox.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuGuildCashBox);
			}
			else if (MENU_SITUATION == this.cursor.point) {
				fs.fieldMenu.fieldMenuGuildSituation.open(this);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuGuildSituation);
			}
			fs.sePlayer.play(SEConfig.MENU_SELECT);
		}

		public override void open(MenuJob prev) {
			base.open(prev);
			// update adds one to this counter every frame. Opening puts it at UPDATE_COUNT_MAX,
			// the same value FieldMenuGuildInfo sets after a confirmed action.
			fieldScene.periodicConnect.guildDataRequest.updateCount = GuildDataRequest.UPDATE_COUNT_MAX;

			// Works on a copy, so the static MENU_NAMES_NEW array keeps its labels for later
			// openings when the player is no longer master.
			string[] tmpMenuNames = new string[MENU_NAMES_NEW.Length];
			for (int i = 0; i < tmpMenuNames.Length; i++) {
				tmpMenuNames[i] = MENU_NAMES_NEW[i];
			}

			if(checkSelectableGuildSetting())
			{
				for (int i = 0; i < MENU_NAMES_NEW_GUILDMASTER.Length; i++) {
					if(MENU_NAMES_NEW_GUILDMASTER[i] != null && !MENU_NAMES_NEW_GUILDMASTER[i].Equals(""))
					{
						tmpMenuNames[i] = MENU_NAMES_NEW_GUILDMASTER[i];
					}
				}
			}

			// セット
			setMenuNames(tmpMenuNames);
		}

		public override void update(FieldScene fs) {
			fs.periodicConnect.guildDataRequest.updateCount++;

			// With guild data, info and leave are enabled. Create is enabled only for a master
			// whose guild belongs to a society. Cash box and situation are set only when isMenus
			// has more than five entries.
			if(FieldData.GUILD.data != null) {
				this.isMenus[MENU_INFO] = true;
				this.isMenus[MENU_LEAVE] = true;

				if(checkSelectableGuildSetting())
				{
					if(FieldData.GUILD.isInAnySociety())
					{
						this.isMenus[MENU_CREATE] = true;
					}
					else
					{
						this.isMenus[MENU_CREATE] = false;
					}
				}
				else
				{
					this.isMenus[MENU_CREATE] = false;
				}

				if(this.isMenus.Length > MENU_SITUATION) {
					this.isMenus[MENU_CASH_BOX] = true;
					this.isMenus[MENU_SITUATION] = true;
				}
			}
			else {
				// Without a guild, create is offered only when the item bag holds
				// Guild.CREATE_ITEM_MASTER_ID. Situation stays enabled and cash box is disabled.
				this.isMenus[MENU_INFO] = false;
				this.isMenus[MENU_LEAVE] = false;

				// 設立キーがあれば設立の表示
				if(FieldData.PLAYER_ITEMBAG.findMasterId(com.garnorex.ellicia.guild.Guild.CREATE_ITEM_MASTER_ID) != null)
				{
					this.isMenus[MENU_CREATE] = true;
				}
				else
				{
					this.isMenus[MENU_CREATE] = false;
				}
				
				if(this.isMenus.Length > MENU_SITUATION) {
					this.isMenus[MENU_CASH_BOX] = false;
					this.isMenus[MENU_SITUATION] = true;
				}
			}
		}

		/// <summary>
		/// True only when guild data exists, the player's own entry is TYPE_MASTER and the guild
		/// belongs to a society. select, open and update all use it, so the create slot's label,
		/// target and enabled state agree.
		/// </summary>
		private bool checkSelectableGuildSetting()
		{
			bool flag = false;

			if (FieldData.GUILD.data != null && FieldData.GUILD.data.myData.type == com.garnorex.ellicia.guild.GuildMember.TYPE_MASTER &&
			    FieldData.GUILD.isInAnySociety())
			{
				flag = true;
			}

			return flag;
		}
	}
}
