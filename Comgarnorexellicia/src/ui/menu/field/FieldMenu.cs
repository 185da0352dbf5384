/*
 * Hosts every field submenu and forwards control, update, draw and soft labels to the one held in
 * currentMenu. create builds each submenu once, several with the FieldScene, and dispose releases
 * them, so create must run before any other call. Menus change in two steps: setReserveMenu queues
 * a menu, and the next control call swaps it in and deactivates the old one. close never nulls
 * currentMenu directly; it swaps in a dedicated closing menu that keeps the old menu as its
 * prevMenu. Each control call also raises SmartphoneUIFlag entries that depend on whether a menu
 * is open, the chat settings, the player's state and the target mode.
 */
namespace com.garnorex.ellicia.ui.menu.@field
{
	using Android.OS;
	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using MasterData = com.garnorex.ellicia.master.MasterData;
	using FieldAreaRequest = com.garnorex.ellicia.network.protocol.request.FieldAreaRequest;
	using Font = com.tordetra.ui.Font;
	using Graphics = com.tordetra.ui.Graphics;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using Configuration = com.garnorex.ellicia.configuration.Configuration;
	using ChatWindow = com.garnorex.ellicia.ui.@field.ChatWindow;
	using ChatLog = com.garnorex.ellicia.chat.ChatLog;

	/// <summary>
	/// フィールドメニュー
	/// </summary>
	public class FieldMenu : MenuJob
	{
		/// <summary>
		/// Scene handed to the submenus that need it. control uses it for the lock check and for
		/// the player, target and fishing checks, while the toggle-key code uses the fs parameter
		/// instead.
		/// </summary>
		private FieldScene fieldScene = null;

		/// <summary>
		/// Menu that receives control, update and draw; null means no menu is open, and control
		/// then sets isActive to false.
		/// </summary>
		public MenuJob currentMenu = null;
		/// <summary>
		/// Menu queued to replace currentMenu; the next control call consumes and clears it after
		/// raising the UI flags.
		/// </summary>
		public MenuJob reserveMenu = null;
		/// <summary>
		/// While true, control returns before doing anything, so no flags are raised, no queued
		/// menu is swapped in and the toggle key is ignored.
		/// </summary>
		public bool isLock = false;

		public FieldMenu(FieldScene fs)
		{
			this.fieldScene = fs;
			this.isLock = false;
		}
		public FieldMenuMain fieldMenuMain;
		public FieldMenuCharacter fieldMenuCharacter;
		public FieldMenuItem fieldMenuItem;
		public FieldMenuCommunity fieldMenuCommunity;
		public FieldMenuSystem fieldMenuSystem;
		public FieldMenuStatus fieldMenuStatus;
		public FieldMenuBuff fieldMenuBuff;
		public FieldMenuMacro fieldMenuMacro;
		public FieldMenuMacroCommand fieldMenuMacroCommand;
		public FieldMenuMacroCommandSelect fieldMenuMacroCommandSelect;
		public FieldMenuGuild fieldMenuGuild;
		public FieldMenuGuildInfo fieldMenuGuildInfo;
		public FieldMenuGuildSettings fieldMenuGuildSettings;
		public FieldMenuGuildCashBox fieldMenuGuildCashBox;
		public FieldMenuGuildSituation fieldMenuGuildSituation;
		public FieldMenuParty fieldMenuParty;
		public FieldMenuPartyInfo fieldMenuPartyInfo;
		public FieldMenuItemBag fieldMenuItemBag;
		public FieldMenuEquip fieldMenuEquip;
		public FieldMenuEquipChange fieldMenuEquipChange;
		public FieldMenuSkill fieldMenuSkill;
		public FieldMenuSkillCurrent fieldMenuSkillCurrent;
		public FieldMenuSkillPreserve fieldMenuSkillPreserve;
		public FieldMenuSkillGuild fieldMenuSkillGuild;
		public FieldMenuConfiguration fieldMenuConfiguration;
		public FieldMenuHelp fieldMenuHelp;
		public FieldMenuQuest fieldMenuQuest;
		public FieldMenuQuestInfo fieldMenuQuestInfo;
		public FieldMenuECItem fieldMenuECItem;
		public FieldMenuChatLog fieldMenuChatLog;
		public FieldMenuFriend fieldMenuFriend;
		public FieldMenuChatWisper fieldMenuChatWisper;
		public FieldMenuBlackList fieldMenuBlackList;
		public FieldMenuRecipe fieldMenuRecipe;
		public FieldMenuMessageBoard fieldMenuMessageBoard;
		public FieldMenuMessageBoardMode fieldMenuMessageBoardMode;
		public FieldMenuFishing fieldMenuFishing;
		public FieldMenuArea fieldMenuArea;
		/// <summary>
		/// Private closing menu used by close and by setReserveMenu when it is given null.
		/// </summary>
		private FieldMenuClose fieldMenuClose;
		/// <summary>
		/// Builds each submenu once and calls its create. fieldMenuMain and fieldMenuClose must
		/// exist before control runs, since the toggle key opens the former and close switches to
		/// the latter.
		/// </summary>
		public override void create()
		{
			fieldMenuMain = new FieldMenuMain();
			fieldMenuMain.create();
			fieldMenuCharacter = new FieldMenuCharacter();
			fieldMenuCharacter.create();
			fieldMenuItem = new FieldMenuItem();
			fieldMenuItem.create();
			fieldMenuCommunity = new FieldMenuCommunity();
			fieldMenuCommunity.create();
			fieldMenuSystem = new FieldMenuSystem();
			fieldMenuSystem.create();
			fieldMenuStatus = new FieldMenuStatus(fieldScene);
			fieldMenuStatus.create();
			fieldMenuBuff = new FieldMenuBuff(fieldScene);
			fieldMenuBuff.create();
			fieldMenuMacro = new FieldMenuMacro(fieldScene);
			fieldMenuMacro.create();
			fieldMenuMacroCommand = new FieldMenuMacroCommand(fieldScene);
			fieldMenuMacroCommand.create();
			fieldMenuMacroCommandSelect = new FieldMenuMacroCommandSelect();
			fieldMenuMacroCommandSelect.create();
			fieldMenuGuild = new FieldMenuGuild(fieldScene);
			fieldMenuGuild.create();
			fieldMenuGuildInfo = new FieldMenuGuildInfo();
			fieldMenuGuildInfo.create();
			fieldMenuGuildSettings = new FieldMenuGuildSettings();
			fieldMenuGuildSettings.create();
			fieldMenuGuildCashBox = new FieldMenuGuildCashBox();
			fieldMenuGuildCashBox.create();
			fieldMenuGuildSituation = new FieldMenuGuildSituation();
			fieldMenuGuildSituation.create();
			fieldMenuParty = new FieldMenuParty();
			fieldMenuParty.create();
			fieldMenuPartyInfo = new FieldMenuPartyInfo();
			fieldMenuPartyInfo.create();
			fieldMenuItemBag = new FieldMenuItemBag(fieldScene);
			fieldMenuItemBag.create();
			fieldMenuEquip = new FieldMenuEquip(fieldScene);
			fieldMenuEquip.create();
			fieldMenuEquipChange = new FieldMenuEquipChange(fieldScene);
			fieldMenuEquipChange.create();
			fieldMenuSkill = new FieldMenuSkill();
			fieldMenuSkill.create();
			fieldMenuSkillCurrent = new FieldMenuSkillCurrent();
			fieldMenuSkillCurrent.create();
			fieldMenuSkillPreserve = new FieldMenuSkillPreserve();
			fieldMenuSkillPreserve.create();
			fieldMenuSkillGuild = new FieldMenuSkillGuild();
			fieldMenuSkillGuild.create();
			fieldMenuConfiguration = new FieldMenuConfiguration();
			fieldMenuConfiguration.create();
			fieldMenuHelp = new FieldMenuHelp();
			fieldMenuHelp.create();
			fieldMenuQuest = new FieldMenuQuest();
			fieldMenuQuest.create();
			fieldMenuQuestInfo = new FieldMenuQuestInfo();
			fieldMenuQuestInfo.create();
			fieldMenuECItem = new FieldMenuECItem(fieldScene);
			fieldMenuECItem.create();
			fieldMenuChatLog = new FieldMenuChatLog(fieldScene);
			fieldMenuChatLog.create();
			fieldMenuFriend = new FieldMenuFriend(fieldScene);
			fieldMenuFriend.create();
			fieldMenuChatWisper = new FieldMenuChatWisper(fieldScene);
			fieldMenuChatWisper.create();
			fieldMenuBlackList = new FieldMenuBlackList();
			fieldMenuBlackList.create();
			fieldMenuRecipe = new FieldMenuRecipe();
			fieldMenuRecipe.create();
			fieldMenuMessageBoard = new FieldMenuMessageBoard(fieldScene);
			fieldMenuMessageBoard.create();
			fieldMenuMessageBoardMode = new FieldMenuMessageBoardMode();
			fieldMenuMessageBoardMode.create();
			fieldMenuFishing = new FieldMenuFishing(fieldScene);
			fieldMenuFishing.create();
			fieldMenuArea = new FieldMenuArea();
			fieldMenuArea.create();
			fieldMenuClose = new FieldMenuClose();
			fieldMenuClose.create();
		}

		/// <summary>
		/// Disposes the submenus and drops their references before forcing a collection. After
		/// this, the instance needs create again before control, close or setReserveMenu(null) can
		/// work.
		/// </summary>
		public override void dispose()
		{
			fieldMenuMain.dispose();
			fieldMenuMain = null;
			fieldMenuCharacter.dispose();
			fieldMenuCharacter = null;
			fieldMenuItem.dispose();
			fieldMenuItem = null;
			fieldMenuCommunity.dispose();
			fieldMenuCommunity = null;
			fieldMenuSystem.dispose();
			fieldMenuSystem = null;
			fieldMenuStatus.dispose();
			fieldMenuStatus = null;
			fieldMenuBuff.dispose();
			fieldMenuBuff = null;
			fieldMenuMacro.dispose();
			fieldMenuMacro = null;
			fieldMenuMacroCommand.dispose();
			fieldMenuMacroCommand = null;
			fieldMenuMacroCommandSelect.dispose();
			fieldMenuMacroCommandSelect = null;
			fieldMenuGuild.dispose();
			fieldMenuGuild = null;
			fieldMenuGuildInfo.dispose();
			fieldMenuGuildInfo = null;
			fieldMenuGuildSettings.dispose();
			fieldMenuGuildSettings = null;
			fieldMenuGuildCashBox.dispose();
			fieldMenuGuildCashBox = null;
			fieldMenuGuildSituation.dispose();
			fieldMenuGuildSituation = null;
			fieldMenuParty.dispose();
			fieldMenuParty = null;
			fieldMenuPartyInfo.dispose();
			fieldMenuPartyInfo = null;
			fieldMenuItemBag.dispose();
			fieldMenuItemBag = null;
			fieldMenuEquip.dispose();
			fieldMenuEquip = null;
			fieldMenuEquipChange.dispose();
			fieldMenuEquipChange = null;
			fieldMenuSkill.dispose();
			fieldMenuSkill = null;
			fieldMenuSkillCurrent.dispose();
			fieldMenuSkillCurrent = null;
			fieldMenuSkillPreserve.dispose();
			fieldMenuSkillPreserve = null;
			fieldMenuHelp.dispose();
			fieldMenuHelp = null;
			fieldMenuQuest.dispose();
			fieldMenuQuest = null;
			fieldMenuQuestInfo.dispose();
			fieldMenuQuestInfo = null;
			fieldMenuECItem.dispose();
			fieldMenuECItem = null;
			fieldMenuChatLog.dispose();
			fieldMenuChatLog = null;
			fieldMenuFriend.dispose();
			fieldMenuFriend = null;
			fieldMenuChatWisper.dispose();
			fieldMenuChatWisper = null;
			fieldMenuBlackList.dispose();
			fieldMenuBlackList = null;
			fieldMenuRecipe.dispose();
			fieldMenuRecipe = null;
			fieldMenuMessageBoard.dispose();
			fieldMenuMessageBoard = null;
			fieldMenuMessageBoardMode.dispose();
			fieldMenuMessageBoardMode = null;
			fieldMenuFishing.dispose();
			fieldMenuFishing = null;
			fieldMenuArea.dispose();
			fieldMenuArea = null;
			fieldMenuClose.dispose();
			fieldMenuClose = null;
			Tools_common.SystemGCCollect();
		}

		/// <summary>
		/// Delegates only while active and relies on currentMenu being set whenever isActive is
		/// true; control keeps this by clearing isActive when currentMenu is null.
		/// </summary>
		public override void setSoftLabel(com.tordetra.ui.Canvas canvas)
		{
			if (isActive)
			{
				this.currentMenu.setSoftLabel(canvas);
			}
		}

		/// <summary>
		/// Toggled by a touch that hits no button while a full-screen menu is open. While it is
		/// true, flags 5, 6 and 7 are raised even over a full-screen menu; it resets whenever the
		/// current menu is not full-screen.
		/// </summary>
		private bool mShowingMacro = false;
		public override void control(FieldScene fs)
		{

			if (this.isLock)
			{
				return;
			}

			// Checks the stored scene, not fs, to decide whether field control is locked for this
			// frame.
			if (fieldScene.checkLockingControl())
			{
				return;
			}

			if (isActive)
			{
				// True when the current menu has no previous menu and no switch is queued; this
				// selects flag 3 instead of flag 1.
				bool isKakushuHiji = false;
				if (currentMenu != null && currentMenu.prevMenu == null && reserveMenu == null)
				{
					isKakushuHiji = true;
				}
				//UIを表示させるフラグ処理
				if (isKakushuHiji == true)
				{
					SmartphoneUIFlag.show(3);
				}
				else
				{
					SmartphoneUIFlag.show(1);
				}

				// Example: on a full-screen menu, the first tap on empty space sets mShowingMacro
				// and shows flags 5 to 7, and a second tap clears it and hides them again.
				if (currentMenu != null && currentMenu.isFullScreen == true &&
					TouchManager.getTouchNonButton() == true)
				{
					if (mShowingMacro == true)
					{
						mShowingMacro = false;
					}
					else
					{
						mShowingMacro = true;
					}
				}

				bool isShowButtons = false;
				// A null or windowed menu always shows these flags and forgets any earlier toggle,
				// so a full-screen menu opened later starts with them hidden.
				if (currentMenu == null || currentMenu.isFullScreen == false)
				{
					mShowingMacro = false;
					isShowButtons = true;
				}

				if (mShowingMacro == true)
				{
					isShowButtons = true;
				}

				if (isShowButtons == true)
				{
					SmartphoneUIFlag.show(5);
					SmartphoneUIFlag.show(6);
					SmartphoneUIFlag.show(7);
				}
			}
			else
			{
				// 画面エフェクト／会話時非表示が「設定しない」で、フィールド表示が「表示」の場合、チャットを表示する。
				if (Configuration.PARAMETERS[Configuration.ID_UI_NODRAW - 1].value == Configuration.OFF &&
					Configuration.PARAMETERS[Configuration.ID_UI_CHATFIELD - 1].value == Configuration.ON)
				{
					// The configuration lookups above use ID minus one as the PARAMETERS index.
					// Inside this branch, one chat flag matching the current chat mode is raised.
					SmartphoneUIFlag.show(8);
					int command = -1;
					// chatMode is an index into chatModeList. The looked-up type picks one flag;
					// for example, TYPE_SHOUT gives 27. A type not listed leaves command at -1, so
					// no chat-mode flag is shown.
					int chatMode = ChatWindow.chatModeList[ChatWindow.chatMode];
					if (chatMode == ChatLog.TYPE_SAY)
					{
						command = 26;
					}
					else if (chatMode == ChatLog.TYPE_SHOUT)
					{
						command = 27;
					}
					else if (chatMode == ChatLog.TYPE_WISPER)
					{
						command = 28;
					}
					else if (chatMode == ChatLog.TYPE_PARTY)
					{
						command = 29;
					}
					else if (chatMode == ChatLog.TYPE_GUILD)
					{
						command = 30;
					}
					else if (chatMode == ChatLog.TYPE_TRADE)
					{
						command = 31;
					}
					else if (chatMode == ChatLog.TYPE_FORTBATTLE_TEAM)
					{
						command = 89;
					}
					if (command != -1)
					{
						SmartphoneUIFlag.show(command);
					}
				}

				// Flags 2, 4 and 58 are skipped while the player's condition is 6 or fishing is
				// active; flags 5, 6 and 7 below are raised regardless.
				if (6 != fieldScene.pc.condition && !fieldScene.fieldFishing.isActive)
				{
					SmartphoneUIFlag.show(2);
					SmartphoneUIFlag.show(4);
					SmartphoneUIFlag.show(58);
				}

				SmartphoneUIFlag.show(5);
				SmartphoneUIFlag.show(6);
				SmartphoneUIFlag.show(7);
				// Maps target modes 0 to 5 onto flags 20 to 25 out of order; for example, mode 3
				// gives 24. Any other mode shows no target flag.
				int str2 = -1;
				if (fieldScene.target.mode == 0)
				{
					str2 = 20;
				}
				else if (fieldScene.target.mode == 1)
				{
					str2 = 25;

				}
				else if (fieldScene.target.mode == 2)
				{
					str2 = 21;

				}
				else if (fieldScene.target.mode == 3)
				{
					str2 = 24;

				}
				else if (fieldScene.target.mode == 4)
				{
					str2 = 23;

				}
				else if (fieldScene.target.mode == 5)
				{
					str2 = 22;

				}
				else
				{
					str2 = -1;
				}
				if (str2 != -1)
				{
					SmartphoneUIFlag.show(str2);
				}
			}

			// A queued menu is swapped in and the method returns at once. The new menu's control
			// therefore first runs on the next frame, and the toggle key is not checked this
			// frame.
			if (reserveMenu != null)
			{
				if (currentMenu != null)
				{
					currentMenu.isActive = false;
				}
				currentMenu = reserveMenu;
				reserveMenu = null;
				currentMenu.isActive = true;
				isActive = true;
				return;
			}

			// Keeps isActive in step with currentMenu before the toggle key is read.
			if (currentMenu != null)
			{
				this.isActive = true;
				currentMenu.control(fs);
			}
			else
			{
				this.isActive = false;
			}

			// メニュをON/OFF
			if (Key.isKeyPush(21))
			{
				// With a menu open, key 21 closes it through close and forces a collection. With
				// none open, it opens fieldMenuMain with no previous menu, unless the player's
				// condition is 3 or 6 or fishing is active.
				if (isActive)
				{
					close(fs);
					Tools_common.SystemGCCollect();
					return;
				}
				else
				{
					if (3 != fs.pc.condition && 6 != fs.pc.condition && !fs.fieldFishing.isActive)
					{
						Tools_common.SystemGCCollect();

						fieldMenuMain.open(null);
						currentMenu = fieldMenuMain;
						currentMenu.isActive = true;
						isActive = true;
					}
				}
			}
		}

		/// <summary>
		/// Runs only the current menu's update; with no menu open, nothing happens.
		/// </summary>
		public override void update(FieldScene fs)
		{
			// 現在のメニューの終了処理
			if (currentMenu != null)
			{
				currentMenu.update(fs);
			}
		}

		public override void draw(Graphics g)
		{
			if (currentMenu != null)
			{
				currentMenu.draw(g);
			}
		}

		/// <summary>
		/// 現在のメニュー終了後に開くメニュー設定
		/// </summary>
		/// <param name="menu"> メニュー
		/// </param>
		public void setReserveMenu(MenuJob menu)
		{
			// Null queues the closing menu, so setReserveMenu(null) closes the menus on the next
			// control call; unlike close, it does not set the closing menu's prevMenu.
			if (menu == null)
			{
				reserveMenu = fieldMenuClose;
				return;
			}
			reserveMenu = menu;
		}

		/// <summary>
		/// Does nothing when inactive. Otherwise the closing menu becomes current with the old menu
		/// as its prevMenu. Any queued switch is dropped so it cannot override the close, and the
		/// closing menu's update runs once straight away in the same frame.
		/// </summary>
		public override void close(FieldScene fs)
		{
			if (isActive)
			{
				// 現在のメニューを保持
				fieldMenuClose.prevMenu = currentMenu;
				currentMenu = fieldMenuClose;
				reserveMenu = null;
				currentMenu.update(fs);
			}
		}

		/// <summary>
		/// The &amp;&amp; short-circuit keeps currentMenu from being read when no menu is active.
		/// </summary>
		public bool IsFullScreen()
		{
			return isActive && currentMenu.isFullScreen;
		}
	}
}
