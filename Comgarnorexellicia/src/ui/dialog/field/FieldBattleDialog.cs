/*
 * Builds and runs a pop-up action menu for a selected field character. create picks which menu
 * entries to offer from the target's type and subType, prebuilds the skill, item, emotion and
 * mount command lists, and sizes the menu box. control handles input on each call in one of two
 * modes. In mode 1 a cursor moves over the top-level entries, and choosing one runs a field
 * command, queues a request on the scene's periodic connection, opens a confirm dialog, or
 * switches to mode 2 with a command list. Mode 2 pages that list ten entries at a time and runs
 * the chosen command, while draw renders whichever mode is current.
 */
namespace com.garnorex.ellicia.ui.dialog.field
{
	using ChatLog = com.garnorex.ellicia.chat.ChatLog;
	using FieldFunction = com.garnorex.ellicia.data.field.FieldFunction;
	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using MasterActiveSkill = com.garnorex.ellicia.master.skill.MasterActiveSkill;
	using MasterData = com.garnorex.ellicia.master.MasterData;
	using Item = com.garnorex.ellicia.item.Item;
	using FieldCommand = com.garnorex.ellicia.macro.FieldCommand;
	using FieldCommandExecute = com.garnorex.ellicia.macro.FieldCommandExecute;
	using Skill = com.garnorex.ellicia.skill.Skill;
	using FieldMenuMacroCommandSelect = com.garnorex.ellicia.ui.menu.field.FieldMenuMacroCommandSelect;
	using StringUtil = com.garnorex.ellicia.util.StringUtil;
	using Font = com.tordetra.ui.Font;
	using Graphics = com.tordetra.ui.Graphics;
	using ImagePanel = com.garnorex.ellicia.ui.image.ImagePanel;

	public class FieldBattleDialog : DialogBoxJob
	{
		/// <summary>
		/// Menu ids after MENU_UNMOUNT; like the const ids below, each one indexes MENU_NAMES, so
		/// 14 and 15 are the last two labels.
		/// </summary>
		private static int MENU_SHOW_REMAINTIME = 14;
		private static int MENU_DISUMMON = 15;

		/// <summary>
		/// Labels indexed by menu id; the menus array holds ids, not labels, so the order here must
		/// match the MENU_* values.
		/// </summary>
		private static string[] MENU_NAMES = new string[] { "攻撃", "ｽｷﾙ", "ｱｲﾃﾑ", "ｴﾓｰｼｮﾝ", "ﾄﾚｰﾄﾞ", "ﾊﾟｰﾃｨｰ勧誘", "ｷﾞﾙﾄﾞ勧誘", "ﾌﾚﾝﾄﾞ登録", "ﾌﾞﾗｯｸﾘｽﾄ登録", "座る", "騎乗", "GMﾒｯｾｰｼﾞ", "釣り", "騎乗終了", "残り時間確認", "ﾐﾆｵﾝ帰還" };

		private com.garnorex.ellicia.framework.scene.FieldScene fieldScene;
		
		/// <summary>
		/// Character the menu acts on; its type and subType pick the menu set in create, and
		/// control closes the dialog once it stops being the scene's selected target.
		/// </summary>
		private com.garnorex.ellicia.character.CharacterBase target;

		private const int MODE_MENU = 1;

		private const int MODE_COMMAND = 2;

		/// <summary>
		/// 1 shows the top-level menu and 2 a command list; any other value makes control close the
		/// dialog.
		/// </summary>
		private int mode;

		/// <summary>
		/// When set, control jumps straight to the skill list, cancel in mode 2 closes the dialog
		/// instead of going back to the menu, and draw shows nothing in mode 1.
		/// </summary>
		public bool mSkipToSkill;

		private const int MENU_ATTACK = 0;

		private const int MENU_SKILL = 1;

		private const int MENU_ITEM = 2;

		private const int MENU_EMOTION = 3;

		private const int MENU_TRADE = 4;

		private const int MENU_PARTY = 5;

		private const int MENU_GUILD = 6;

		private const int MENU_FRIEND = 7;

		private const int MENU_BLACKLIST = 8;

		private const int MENU_SIT = 9;

		private const int MENU_MOUNT = 10;

		private const int MENU_GM_MESSAGE = 11;

		private const int MENU_FISHING = 12;

		private const int MENU_UNMOUNT = 13;

		/// <summary>
		/// Menu ids offered for this target, in display order; number key n selects entry n-1 and
		/// key 0 selects entry 9.
		/// </summary>
		private int[] menus;

		/// <summary>
		/// List shown in mode 2; controlMenu points it at one of the four lists below.
		/// </summary>
		private com.garnorex.ellicia.macro.FieldCommand[] commandLists;

		private com.garnorex.ellicia.macro.FieldCommand[] skillCommandLists;

		private com.garnorex.ellicia.macro.FieldCommand[] itemCommandLists;

		private com.garnorex.ellicia.macro.FieldCommand[] emotionCommandLists;

		private com.garnorex.ellicia.macro.FieldCommand[] mountCommandLists;

		/// <summary>
		/// Row within menus; drawCommand also reads it to title the command list.
		/// </summary>
		private MenuCursor menuCursor;

		private MenuCursor commandCursor;

		/// <summary>
		/// Current page of commandLists; its menuListNum is the page count.
		/// </summary>
		private MenuCursor pageCursor;

		/// <summary>
		/// Created in createImage and released in disposeImage; drawn only when the list has more
		/// than one page.
		/// </summary>
		private ImagePageCursor pageIcon;

		/// <summary>
		/// Menu box geometry, computed once in create and centred on (120, 160).
		/// </summary>
		private int menuX;

		private int menuY;

		private int menuW;

		private int menuH;

		/// <summary>
		/// Rows per page in mode 2, which also matches the ten number keys 1-9 and 0.
		/// </summary>
		private int viewCommandNum = 10;

		/// <summary>
		/// Only stores references; create must run before control or draw, since it builds menus
		/// and the cursors.
		/// </summary>
		public FieldBattleDialog(com.garnorex.ellicia.framework.scene.FieldScene fs, com.garnorex.ellicia.character.CharacterBase tar)
		{
			fieldScene = fs;
			target = tar;
		}

		public void create()
		{
			// Always starts in the top-level menu.
			mode = 1;
			int num;
			// subType 1 gets the fullest set (skill, item, sit, mount, emotion, fishing) and is
			// the only branch that builds the item, emotion and mount lists.
			if (1 == target.subType)
			{
				menus = new int[]
				{
					1,
					2,
					9,
					10,
					3,
					12
				};
				// While already mounted, the mount entry (10) becomes unmount (13), so the same
				// slot switches meaning.
				if (fieldScene.pc.isMounting())
				{
					for (int i = 0; i < menus.Length; i++)
					{
						if (menus[i] == 10)
						{
							menus[i] = 13;
						}
					}
				}
				skillCommandLists = getSkillCommand();
				itemCommandLists = getItemCommand();
				emotionCommandLists = getEmotionCommand();
				mountCommandLists = com.garnorex.ellicia.ui.menu.field.FieldMenuMacroCommandSelect.getMountCommandList();
			}
			else if (2 == target.subType)
			{
				// For subType 2, a GM_LEVEL above 0 adds the GM message entry (11) after trade,
				// party, guild, friend and blacklist.
				if (MasterData.GM_LEVEL > 0)
				{
					menus = new int[]
					{
						1,
						4,
						5,
						6,
						7,
						8,
						11
					};
					skillCommandLists = getSkillCommand();
				}
				else
				{
					menus = new int[]
					{
						1,
						4,
						5,
						6,
						7,
						8
					};
					skillCommandLists = getSkillCommand();
				}
			}
			else if (2 == target.type)
			{
				// subType 4 targets, which controlMenu later casts to SummonedMonster, get skill,
				// remaining time and dismiss entries.
				if (4 == target.subType)
				{
					menus = new int[]
					{
						1,
						MENU_SHOW_REMAINTIME,
						MENU_DISUMMON
					};
					skillCommandLists = getSkillCommand();
				}
				else if (5 == target.subType)
				{
					// subType 5 gets no menu entries; only the skill list, reached through
					// mSkipToSkill, remains.
					menus = new int[0];
					skillCommandLists = getSkillCommand();
				}
				else
				{
					menus = new int[]
					{
						0,
						1
					};
					skillCommandLists = getSkillCommand();
				}
			}
			// With no usable skill, a skip-to-skill dialog has nothing to show, so it closes at
			// once.
			if (mSkipToSkill && skillCommandLists.Length == 0)
			{
				isActive = false;
			}
			menuCursor = new MenuCursor();
			menuCursor.menuListNum = menus.Length;
			commandCursor = new MenuCursor();
			pageCursor = new MenuCursor();
			// menuW is the widest label plus 22 pixels for padding and the number prefix, and
			// menuH is 14 pixels per row plus 8; three entries give menuH 50 and menuY 160 - 25 =
			// 135.
			num = 0;
			for (int j = 0; j < menus.Length; j++)
			{
				if (num < Font.getDefaultFont().getBBoxWidth(MENU_NAMES[menus[j]]))
				{
					num = Font.getDefaultFont().getBBoxWidth(MENU_NAMES[menus[j]]);
				}
			}
			menuW = num + 22;
			menuH = menus.Length * 14 + 8;
			menuX = 120 - menuW / 2;
			menuY = 160 - menuH / 2;
		}

		/// <summary>
		/// Builds the page icon and clears isCreateImage; disposeImage releases the icon and sets
		/// the flag back.
		/// </summary>
		public override void createImage()
		{
			pageIcon = new ImagePageCursor();
			pageIcon.create(Graphics.getColorOfRGB(197, 71, 23));
			isCreateImage = false;
		}

		public override void dispose()
		{
		}

		public override void disposeImage()
		{
			pageIcon.dispose();
			pageIcon = null;
			isCreateImage = true;
		}

		/// <summary>
		/// Resets to page 0, row 0 for a newly chosen list. The page count rounds up: 23 commands
		/// give 22 / 10 + 1 = 3 pages, and an empty list gives -1 / 10 + 1 = 1, since integer
		/// division truncates toward zero.
		/// </summary>
		private void setPageCursor()
		{
			pageCursor.point = 0;
			pageCursor.menuListNum = (commandLists.Length - 1) / viewCommandNum + 1;
			commandCursor.point = 0;
			setCommandCursor();
		}

		/// <summary>
		/// Full pages hold 10 rows and the last partial page holds Length % 10, so with 23 commands
		/// page index 2 has 3 rows. A row past the end snaps to the last one: row 7 on a 3-row page
		/// becomes 2.
		/// </summary>
		private void setCommandCursor()
		{
			if (viewCommandNum * (pageCursor.point + 1) <= commandLists.Length)
			{
				commandCursor.menuListNum = viewCommandNum;
			}
			else
			{
				commandCursor.menuListNum = commandLists.Length % viewCommandNum;
			}
			if (commandCursor.menuListNum <= commandCursor.point)
			{
				commandCursor.point = commandCursor.menuListNum - 1;
			}
		}

		/// <summary>
		/// Two passes over the skill inventory: the first counts skills that are present, not
		/// STATE_NO_USE, not passive and whose isTarget accepts the target, and the second fills an
		/// array of exactly that size. Both conditions must stay identical or the fill will not
		/// match the count.
		/// </summary>
		private com.garnorex.ellicia.macro.FieldCommand[] getSkillCommand()
		{
			com.garnorex.ellicia.skill.Skill[] array = com.garnorex.ellicia.data.field.FieldData.PLAYER_SKILL_INVENTORY.skills;
			int num = 0;
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i] != null && Skill.STATE_NO_USE != array[i].state && !array[i].getMaster().isPassive && ((MasterActiveSkill)array[i].getMaster()).isTarget(target))
				{
					num++;
				}
			}
			com.garnorex.ellicia.macro.FieldCommand[] array2 = new FieldCommand[num];
			num = 0;
			for (int j = 0; j < array.Length; j++)
			{
				if (array[j] != null && Skill.STATE_NO_USE != array[j].state && !array[j].getMaster().isPassive && ((MasterActiveSkill)array[j].getMaster()).isTarget(target))
				{
					// The command is the SKILL keyword, a space and the skill name; the name alone
					// is the shown label.
					array2[num] = new com.garnorex.ellicia.macro.FieldCommand(com.garnorex.ellicia.macro.FieldCommandExecute.SKILL.command + " " + array[j].getMaster().name, array[j].getMaster().name);
					num++;
				}
			}
			return array2;
		}

		/// <summary>
		/// Same count-then-fill pattern, walking the item bag's linked list through next and
		/// keeping items whose master categoryId is 2.
		/// </summary>
		private com.garnorex.ellicia.macro.FieldCommand[] getItemCommand()
		{
			int num = 0;
			for (com.garnorex.ellicia.item.Item item = com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
			{
				if (2 == item.getMaster().categoryId)
				{
					num++;
				}
			}
			com.garnorex.ellicia.macro.FieldCommand[] array = new FieldCommand[num];
			num = 0;
			for (com.garnorex.ellicia.item.Item item = com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
			{
				if (2 == item.getMaster().categoryId)
				{
					// High-quality items add " HQ" to the command so it names that variant; the
					// label uses the item's own getName.
					if (item.isHighQuality)
					{
						array[num] = new com.garnorex.ellicia.macro.FieldCommand(com.garnorex.ellicia.macro.FieldCommandExecute.ITEM.command + " " + item.getMaster().getName() + " HQ", item.getName());
					}
					else
					{
						array[num] = new com.garnorex.ellicia.macro.FieldCommand(com.garnorex.ellicia.macro.FieldCommandExecute.ITEM.command + " " + item.getMaster().getName(), item.getName());
					}
					num++;
				}
			}
			return array;
		}

		/// <summary>
		/// Fixed set of seven emotion commands, built as a new array on each call.
		/// </summary>
		private com.garnorex.ellicia.macro.FieldCommand[] getEmotionCommand()
		{
			return new FieldCommand[]
			{
				FieldCommandExecute.EMOTION_BYEBYE,
				FieldCommandExecute.EMOTION_DISAPPONTED,
				FieldCommandExecute.EMOTION_GREAT,
				FieldCommandExecute.EMOTION_GUTSPOSE,
				FieldCommandExecute.EMOTION_JUMP,
				FieldCommandExecute.EMOTION_KNEEDOWN,
				FieldCommandExecute.EMOTION_SURPRISED
			};
		}

		/// <summary>
		/// Returns early while the scene locks control, then sets the on-screen button flag. The
		/// first call with isKeyFlg false only sets it and returns, so input handling starts on the
		/// next call.
		/// </summary>
		public override void control()
		{
			if (fieldScene.checkLockingControl())
			{
				return;
			}
			if (isActive)
			{
				// Flag 1 is shown only for a command list outside skip mode; every other active
				// case shows 9.
				if (2 == mode)
				{
					if (mSkipToSkill)
					{
						SmartphoneUIFlag.show(9);
					}
					else
					{
						SmartphoneUIFlag.show(1);
					}
				}
				else
				{
					SmartphoneUIFlag.show(9);
				}
			}
			if (!isKeyFlg)
			{
				isKeyFlg = true;
				return;
			}
			// Summoned targets (type 2, subType 4) are exempt; any other target closes the dialog
			// as soon as the scene's selection is empty or has a different id.
			if (target == null || target.type != 2 || target.subType != 4)
			{
				if (fieldScene.target.character == null || !fieldScene.target.character.id.Equals(target.id))
				{
					isActive = false;
					return;
				}
			}
			// Skip mode puts the menu cursor on the skill entry so drawCommand titles the list
			// correctly (falling back to row 1 if none is found), then enters mode 2 only if there
			// are skills.
			if (mSkipToSkill && 1 == mode)
			{
				menuCursor.point = 1;
				for (int i = 0; i < menus.Length; i++)
				{
					if (menus[i] == 1)
					{
						menuCursor.point = i;
						break;
					}
				}
				if (skillCommandLists.Length != 0)
				{
					commandLists = skillCommandLists;
					setPageCursor();
					mode = 2;
				}
			}
			if (1 == mode)
			{
				controlMenu();
				return;
			}
			if (2 == mode)
			{
				controlCommand();
				return;
			}
			// Reached only when mode is neither 1 nor 2.
			isActive = false;
		}

		/// <summary>
		/// Turns one input into an entry index: confirm (key 20) takes the cursor row, 32 closes,
		/// 17 and 19 move with wrap and auto-repeat, and number keys pick directly (1 to 0 ... 9 to
		/// 8, 0 to 9). An index past the end of menus is ignored.
		/// </summary>
		private void controlMenu()
		{
			Tools_common.show_number_buttons();

			int num = -1;
			if (Key.isKeyPush(20))
			{
				num = menuCursor.point;
			}
			else if (Key.isKeyPush(32))
			{
				isActive = false;
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				menuCursor.upLoop();
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				menuCursor.downLoop();
			}
			else if (Key.isKeyPush(0))
			{
				num = 9;
			}
			else if (Key.isKeyPush(1))
			{
				num = 0;
			}
			else if (Key.isKeyPush(2))
			{
				num = 1;
			}
			else if (Key.isKeyPush(3))
			{
				num = 2;
			}
			else if (Key.isKeyPush(4))
			{
				num = 3;
			}
			else if (Key.isKeyPush(5))
			{
				num = 4;
			}
			else if (Key.isKeyPush(6))
			{
				num = 5;
			}
			else if (Key.isKeyPush(7))
			{
				num = 6;
			}
			else if (Key.isKeyPush(8))
			{
				num = 7;
			}
			else if (Key.isKeyPush(9))
			{
				num = 8;
			}
			// Selecting also moves the cursor there, which drawCommand uses for its title. An
			// entry whose check fails leaves the dialog open in mode 1.
			if (0 <= num && menus.Length > num)
			{
				menuCursor.point = num;
				if (menus[num] == 0)
				{
					// Attack runs only when the ATTACK field function is on; drawMenu greys the
					// entry otherwise.
					if (com.garnorex.ellicia.data.field.FieldData.FUNCTION.get(com.garnorex.ellicia.data.field.FieldFunction.ATTACK))
					{
						com.garnorex.ellicia.macro.FieldCommandExecute.execute(fieldScene, com.garnorex.ellicia.macro.FieldCommandExecute.ATTACK.command);
						isActive = false;
						return;
					}
				}
				else if (1 == menus[num])
				{
					if (skillCommandLists.Length != 0)
					{
						commandLists = skillCommandLists;
						setPageCursor();
						mode = 2;
						return;
					}
				}
				else if (2 == menus[num])
				{
					if (itemCommandLists.Length != 0)
					{
						commandLists = itemCommandLists;
						setPageCursor();
						mode = 2;
						return;
					}
				}
				else
				{
					if (3 == menus[num])
					{
						commandLists = emotionCommandLists;
						setPageCursor();
						mode = 2;
						return;
					}
					if (4 == menus[num])
					{
						// Trade is requested only within distance 12; farther away a system
						// message is logged if system chat passes the filter. Either way the
						// dialog closes.
						if (target.distance <= 12f)
						{
							fieldScene.periodicConnect.tradeInviteSet.set(target.name);
						}
						else if (com.garnorex.ellicia.chat.Chat.isFilter(com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM))
						{
							com.garnorex.ellicia.data.field.FieldData.CHAT.addLog(fieldScene, com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, "離れすぎています", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM));
						}
						isActive = false;
						return;
					}
					if (5 == menus[num])
					{
						// Party, guild, friend and blacklist share one shape: if the matching
						// FieldData check allows the name, it is queued on the periodic connection
						// and the dialog closes. drawMenu greys the entry using the same check.
						if (com.garnorex.ellicia.data.field.FieldData.PARTY.isInvite(fieldScene, target.name))
						{
							fieldScene.periodicConnect.partyInviteSet.set(target.name);
							isActive = false;
							return;
						}
					}
					else if (6 == menus[num])
					{
						if (com.garnorex.ellicia.data.field.FieldData.GUILD.isInvite(fieldScene, target.name))
						{
							fieldScene.periodicConnect.guildInviteSet.set(target.name);
							isActive = false;
							return;
						}
					}
					else if (7 == menus[num])
					{
						if (com.garnorex.ellicia.data.field.FieldData.FRIEND.isInvite(target.name))
						{
							fieldScene.periodicConnect.friendInviteSet.set(target.name);
							isActive = false;
							return;
						}
					}
					else if (8 == menus[num])
					{
						if (com.garnorex.ellicia.data.field.FieldData.BLACKLIST.isInvite(target.name))
						{
							fieldScene.periodicConnect.blackListAddSet.set(target.name);
							isActive = false;
							return;
						}
					}
					else
					{
						if (9 == menus[num])
						{
							com.garnorex.ellicia.macro.FieldCommandExecute.execute(fieldScene, com.garnorex.ellicia.macro.FieldCommandExecute.SIT.command);
							isActive = false;
							return;
						}
						if (10 == menus[num])
						{
							// Opens the mount list only when not mounted and the list is not
							// empty.
							if (!fieldScene.pc.isMounting() && mountCommandLists.Length != 0)
							{
								commandLists = mountCommandLists;
								setPageCursor();
								mode = 2;
								return;
							}
						}
						else
						{
							if (11 == menus[num])
							{
								com.garnorex.ellicia.macro.FieldCommandExecute.execute(fieldScene, com.garnorex.ellicia.macro.FieldCommandExecute.GM_MESSAGE.command + " " + target.name);
								isActive = false;
								return;
							}
							if (12 == menus[num])
							{
								// Starting to fish also clears the scene's target.
								if (fieldScene.fieldEvent.isFishing())
								{
									fieldScene.fieldEvent.startFishing();
									fieldScene.target.character = null;
									isActive = false;
									return;
								}
							}
							else if (13 == menus[num])
							{
								// Unmounts only when checkEnableUnmount allows it.
								if (fieldScene.pc.checkEnableUnmount())
								{
									fieldScene.pc.condition = 1;
									fieldScene.pc.unmount();
									isActive = false;
									return;
								}
							}
							else
							{
								if (14 == menus[num])
								{
									// The cast relies on this entry existing only in the type 2,
									// subType 4 menu. getRemainedTime is multiplied by 1000 before
									// formatting, so 90 is passed as 90000.
									com.garnorex.ellicia.character.SummonedMonster summonedMonster = (com.garnorex.ellicia.character.SummonedMonster)target;
									string text = summonedMonster.name + "のﾚﾝﾀﾙ時間は残り" + com.garnorex.ellicia.util.StringUtil.timeLimit(summonedMonster.getRemainedTime() * 1000) + "です。";
									if (com.garnorex.ellicia.chat.Chat.isFilter(com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM))
									{
										com.garnorex.ellicia.data.field.FieldData.CHAT.addLog(fieldScene, com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, text, com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM));
									}
									isActive = false;
									return;
								}
								if (15 == menus[num])
								{
									// Dismissal goes through a confirm dialog added to the scene,
									// given the name for its text and the monster instance; this
									// dialog closes right away.
									FieldDisummonConfirmDialog fieldDisummonConfirmDialog = new FieldDisummonConfirmDialog(fieldScene);
									fieldDisummonConfirmDialog.create(target.name);
									fieldDisummonConfirmDialog.setSummonedMonsterInstance((com.garnorex.ellicia.character.SummonedMonster)target);
									fieldScene.dialog.add(fieldDisummonConfirmDialog);
									isActive = false;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Same keys as controlMenu, plus 16 and 18 to switch pages with wrap, each followed by
		/// setCommandCursor to clamp the row. Cancel returns to mode 1, or closes in skip mode.
		/// </summary>
		private void controlCommand()
		{
			Tools_common.show_number_buttons();

			int num = -1;
			if (Key.isKeyPush(20))
			{
				num = commandCursor.point;
			}
			else if (Key.isKeyPush(32))
			{
				if (mSkipToSkill)
				{
					isActive = false;
				}
				else
				{
					mode = 1;
				}
			}
			else if (Key.isKeyPush(16))
			{
				pageCursor.upLoop();
				setCommandCursor();
			}
			else if (Key.isKeyPush(18))
			{
				pageCursor.downLoop();
				setCommandCursor();
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				commandCursor.upLoop();
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				commandCursor.downLoop();
			}
			else if (Key.isKeyPush(0))
			{
				num = 9;
			}
			else if (Key.isKeyPush(1))
			{
				num = 0;
			}
			else if (Key.isKeyPush(2))
			{
				num = 1;
			}
			else if (Key.isKeyPush(3))
			{
				num = 2;
			}
			else if (Key.isKeyPush(4))
			{
				num = 3;
			}
			else if (Key.isKeyPush(5))
			{
				num = 4;
			}
			else if (Key.isKeyPush(6))
			{
				num = 5;
			}
			else if (Key.isKeyPush(7))
			{
				num = 6;
			}
			else if (Key.isKeyPush(8))
			{
				num = 7;
			}
			else if (Key.isKeyPush(9))
			{
				num = 8;
			}
			// The number is an offset within the current page: on page index 1, key 3 gives 10 + 2
			// = 12, which runs only if that index exists.
			if (0 <= num && commandLists.Length > pageCursor.point * viewCommandNum + num)
			{
				com.garnorex.ellicia.macro.FieldCommandExecute.execute(fieldScene, commandLists[pageCursor.point * viewCommandNum + num].command);
				isActive = false;
			}
		}

		/// <summary>
		/// In mode 1 the menu is drawn only outside skip mode.
		/// </summary>
		public override void draw(com.tordetra.ui.Graphics g)
		{
			if (1 == mode)
			{
				if (!mSkipToSkill)
				{
					drawMenu(g);
					return;
				}
			}
			else if (2 == mode)
			{
				drawCommand(g);
			}
		}

		/// <summary>
		/// Draws the panel, a highlight bar 14 pixels high on the cursor row, then each label with
		/// its key prefix.
		/// </summary>
		private void drawMenu(com.tordetra.ui.Graphics g)
		{
			ImagePanel.drawPanel(g, menuX, menuY, menuW, menuH, com.garnorex.ellicia.ui.image.ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0, 80));
			g.setColor(Graphics.getColorOfRGB(120, 120, 120));
			g.fillRect(menuX + 4, menuY + 4 + 14 * menuCursor.point, menuW - 8, 14);
			for (int i = 0; i < menus.Length; i++)
			{
				string text;
				// Prefixes match controlMenu's number keys: rows 0-8 show 1.-9., row 9 shows 0.,
				// and later rows have no shortcut.
				if (9 > i)
				{
					text = i + 1 + ".";
				}
				else if (9 == i)
				{
					text = "0.";
				}
				else
				{
					text = "  ";
				}
				text += MENU_NAMES[menus[i]];
				// Grey marks entries whose selection would do nothing, mirroring the checks in
				// controlMenu; all others are white.
				if (menus[i] == 0 && !com.garnorex.ellicia.data.field.FieldData.FUNCTION.get(com.garnorex.ellicia.data.field.FieldFunction.ATTACK))
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				else if (1 == menus[i] && skillCommandLists.Length == 0)
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				else if (2 == menus[i] && itemCommandLists.Length == 0)
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				else if (5 == menus[i] && !com.garnorex.ellicia.data.field.FieldData.PARTY.isInvite(fieldScene, target.name))
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				else if (6 == menus[i] && !com.garnorex.ellicia.data.field.FieldData.GUILD.isInvite(fieldScene, target.name))
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				else if (7 == menus[i] && !com.garnorex.ellicia.data.field.FieldData.FRIEND.isInvite(target.name))
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				else if (8 == menus[i] && !com.garnorex.ellicia.data.field.FieldData.BLACKLIST.isInvite(target.name))
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				else if (10 == menus[i] && mountCommandLists.Length == 0)
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				else if (10 == menus[i] && fieldScene.pc.isMounting())
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				else if (12 == menus[i] && !fieldScene.fieldEvent.isFishing())
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				else if (13 == menus[i] && !fieldScene.pc.checkEnableUnmount())
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				}
				g.drawString(text, menuX + 5, menuY + 5 + 14 * i + Font.getDefaultFont().getAscent());
			}
		}

		/// <summary>
		/// The first pass builds up to ten labels for the current page and finds the widest, with a
		/// floor of 80 pixels. The panel is that width plus 10, centred on x 120, and num4 lifts
		/// everything 16 pixels.
		/// </summary>
		private void drawCommand(com.tordetra.ui.Graphics g)
		{
			string[] array = new string[viewCommandNum];
			int num = 80;
			for (int i = 0; i < viewCommandNum; i++)
			{
				if (viewCommandNum * pageCursor.point + i >= commandLists.Length)
				{
					break;
				}
				string text;
				if (9 > i)
				{
					text = i + 1 + ".";
				}
				else if (9 == i)
				{
					text = "0.";
				}
				else
				{
					text = "  ";
				}
				text += commandLists[viewCommandNum * pageCursor.point + i].description;
				array[i] = text;
				int bboxWidth = Font.getDefaultFont().getBBoxWidth(text);
				if (num < bboxWidth)
				{
					num = bboxWidth;
				}
			}
			int num2 = num + 5 + 5;
			int num3 = 120 - num2 / 2;
			int num4 = -16;
			ImagePanel.drawPanel(g, num3, 78 + num4, num2, 163, com.garnorex.ellicia.ui.image.ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0, 80));
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			// The title is the menu entry under menuCursor.
			g.drawString(MENU_NAMES[menus[menuCursor.point]], 120 - Font.getDefaultFont().getBBoxWidth(MENU_NAMES[menus[menuCursor.point]]) / 2, 82 + num4 + Font.getDefaultFont().getAscent());
			g.fillRect(num3 + 4, 95 + num4, num2 - 8, 1);
			// The page icon appears only with more than one page, and next() advances it on each
			// draw.
			if (1 < pageCursor.menuListNum)
			{
				pageIcon.next();
				pageIcon.draw(g, 120, 84 + num4, num2 / 2 - 17);
			}
			// An empty list draws only the panel and title.
			if (commandLists.Length == 0)
			{
				return;
			}
			g.setColor(Graphics.getColorOfRGB(120, 120, 120));
			g.fillRect(num3 + 4, 97 + 14 * commandCursor.point + num4, num2 - 8, 14);
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			for (int j = 0; j < viewCommandNum; j++)
			{
				if (viewCommandNum * pageCursor.point + j >= commandLists.Length)
				{
					break;
				}
				g.drawString(array[j], num3 + 5, 98 + num4 + 14 * j + Font.getDefaultFont().getAscent());
			}
		}
	}
}
