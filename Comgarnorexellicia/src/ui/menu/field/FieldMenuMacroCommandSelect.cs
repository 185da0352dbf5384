/*
 * Lets the player pick one command for a macro slot from nine category pages and stores it. open
 * records the slot (page, macro and command numbers) and the command object to fill, then setMenu
 * builds commandLists for the current page. The consumable, equipment, skill and mount pages are
 * rebuilt from the player's bag, skills and level each time, while the other five pages reuse
 * fixed arrays. control moves the row cursor or the page cursor, rebuilding the list on each page
 * change. On the select key it writes the chosen command string into command, sends it through
 * setMacro and closes; update and draw then render the visible rows.
 */
using com.garnorex.ellicia.macro;
using com.garnorex.ellicia.config;
using com.tordetra.ui;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.mount;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui.image;
namespace com.garnorex.ellicia.ui.menu.field
{
	public class FieldMenuMacroCommandSelect : MenuJob
	{
		/// <summary>
		/// Page indexes compared against pageCursor.point in setMenu; their order must match the
		/// order of titles, which draw indexes by the same value.
		/// </summary>
		private static int CATEGORY_CONSUMPTION = 0;

		private static int CATEGORY_EQUIP = 1;

		private static int CATEGORY_SKILL = 2;

		private static int CATEGORY_MOUNT = 3;

		private static int CATEGORY_BATTLE = 4;

		private static int CATEGORY_TARGET = 5;

		private static int CATEGORY_MENU = 6;

		private static int CATEGORY_EMOTION = 7;

		private static int CATEGORY_ETC = 8;

		/// <summary>
		/// Page count given to pageCursor.menuListNum, so page moves wrap across the nine entries
		/// of titles.
		/// </summary>
		private static int CATEGORY_NUM = 9;

		/// <summary>
		/// Rows shown at once; draw lays them 17 pixels apart and derives the scroll bar height
		/// from this value.
		/// </summary>
		private static int VIEW_NUM = 13;

		/// <summary>
		/// Command object supplied to open; control overwrites its command string before setMacro
		/// reads it.
		/// </summary>
		private com.garnorex.ellicia.macro.FieldCommandExecute command;

		/// <summary>
		/// Slot coordinates from open, copied unchanged into the MacroCommand built by setMacro.
		/// </summary>
		private int macroPage;

		private int macroNum;

		private int commandNum;

		private MenuCursor cursor;

		/// <summary>
		/// Rows of the current page; for the fixed categories it references the fixed array itself,
		/// not a copy.
		/// </summary>
		private com.garnorex.ellicia.macro.FieldCommand[] commandLists;

		private MenuCursor pageCursor;

		/// <summary>
		/// Page headings, indexed by pageCursor.point in draw.
		/// </summary>
		private string[] titles = new string[]
		{
			"消耗品",
			"装備品",
			"ｽｷﾙ",
			"騎乗",
			"戦闘",
			"ﾀｰｹﾞｯﾄ",
			"ﾒﾆｭｰ",
			"ｴﾓｰｼｮﾝ",
			"その他"
		};

		/// <summary>
		/// Fixed lists that setMenu assigns as they are for the battle, target, menu, emotion and
		/// other pages.
		/// </summary>
		private com.garnorex.ellicia.macro.FieldCommand[] battleCommands = new com.garnorex.ellicia.macro.FieldCommand[]
		{
			com.garnorex.ellicia.macro.FieldCommandExecute.ATTACK,
			com.garnorex.ellicia.macro.FieldCommandExecute.LOCK
		};

		private com.garnorex.ellicia.macro.FieldCommand[] targetCommands = new com.garnorex.ellicia.macro.FieldCommand[]
		{
			com.garnorex.ellicia.macro.FieldCommandExecute.TARGET_PC,
			com.garnorex.ellicia.macro.FieldCommandExecute.TARGET_MONSTER,
			com.garnorex.ellicia.macro.FieldCommandExecute.TARGET_OPC,
			com.garnorex.ellicia.macro.FieldCommandExecute.TARGET_NPC,
			com.garnorex.ellicia.macro.FieldCommandExecute.TARGET_PARTY,
			com.garnorex.ellicia.macro.FieldCommandExecute.TARGET_MINION,
			com.garnorex.ellicia.macro.FieldCommandExecute.TARGET_ASSIST,
			com.garnorex.ellicia.macro.FieldCommandExecute.TARGET_NEXT
		};

		private com.garnorex.ellicia.macro.FieldCommand[] menuCommands = new com.garnorex.ellicia.macro.FieldCommand[]
		{
			com.garnorex.ellicia.macro.FieldCommandExecute.MENU_STATUS,
			com.garnorex.ellicia.macro.FieldCommandExecute.MENU_BUFF,
			com.garnorex.ellicia.macro.FieldCommandExecute.MENU_ITEM,
			com.garnorex.ellicia.macro.FieldCommandExecute.MENU_EQUIP,
			com.garnorex.ellicia.macro.FieldCommandExecute.MENU_SKILL,
			com.garnorex.ellicia.macro.FieldCommandExecute.MENU_MACRO,
			com.garnorex.ellicia.macro.FieldCommandExecute.MENU_QUEST,
			com.garnorex.ellicia.macro.FieldCommandExecute.MENU_FISHING,
			com.garnorex.ellicia.macro.FieldCommandExecute.MENU_FRIEND,
			com.garnorex.ellicia.macro.FieldCommandExecute.MENU_CONFIG,
			com.garnorex.ellicia.macro.FieldCommandExecute.MENU_CHATLOG,
			com.garnorex.ellicia.macro.FieldCommandExecute.LOGOUT
		};

		private com.garnorex.ellicia.macro.FieldCommand[] emotionCommands = new com.garnorex.ellicia.macro.FieldCommand[]
		{
			com.garnorex.ellicia.macro.FieldCommandExecute.EMOTION_BYEBYE,
			com.garnorex.ellicia.macro.FieldCommandExecute.EMOTION_DISAPPONTED,
			com.garnorex.ellicia.macro.FieldCommandExecute.EMOTION_GREAT,
			com.garnorex.ellicia.macro.FieldCommandExecute.EMOTION_GUTSPOSE,
			com.garnorex.ellicia.macro.FieldCommandExecute.EMOTION_JUMP,
			com.garnorex.ellicia.macro.FieldCommandExecute.EMOTION_KNEEDOWN,
			com.garnorex.ellicia.macro.FieldCommandExecute.EMOTION_SURPRISED
		};

		private com.garnorex.ellicia.macro.FieldCommand[] etcCommands = new com.garnorex.ellicia.macro.FieldCommand[]
		{
			com.garnorex.ellicia.macro.FieldCommandExecute.SIT,
			com.garnorex.ellicia.macro.FieldCommandExecute.PURSUIT,
			com.garnorex.ellicia.macro.FieldCommandExecute.AIM,
			com.garnorex.ellicia.macro.FieldCommandExecute.SCREENSHOT,
			com.garnorex.ellicia.macro.FieldCommandExecute.SCREENSHOT_UIOFF,
			com.garnorex.ellicia.macro.FieldCommandExecute.UI_ALL,
			com.garnorex.ellicia.macro.FieldCommandExecute.FIELD_EFFECT,
			com.garnorex.ellicia.macro.FieldCommandExecute.ESCAPE,
			com.garnorex.ellicia.macro.FieldCommandExecute.CAMERA_FOLLOW,
			com.garnorex.ellicia.macro.FieldCommandExecute.CAMERA_FIXED,
			com.garnorex.ellicia.macro.FieldCommandExecute.CAMERA_ROTATE,
			com.garnorex.ellicia.macro.FieldCommandExecute.CAMERA_BEHIND
		};

		private QuillPen cursorIcon;

		private ImagePageCursor pageIcon;

		public FieldMenuMacroCommandSelect()
		{
			isFullScreen = true;
		}

		public override void create()
		{
			// Must run before open, because setMenu reads pageCursor.point and writes into cursor.
			cursor = new MenuCursor();
			cursor.viewNum = VIEW_NUM;
			pageCursor = new MenuCursor();
			pageCursor.menuListNum = CATEGORY_NUM;
			cursorIcon = new QuillPen();
			cursorIcon.create();
			pageIcon = new ImagePageCursor();
			pageIcon.create(Graphics.getColorOfRGB(197, 71, 23));
		}

		public override void dispose()
		{
			cursorIcon.dispose();
			cursorIcon = null;
			pageIcon.dispose();
			pageIcon = null;
			// Icons are released and nulled before a collection is requested, so create must run
			// again before this menu is drawn.
			Tools_common.SystemGCCollect();
		}

		/// <summary>
		/// The plain override does nothing; callers must use the five-argument overload so the slot
		/// and command are recorded and the list is built.
		/// </summary>
		public override void open(MenuJob prev)
		{
		}

		public void open(MenuJob prev, FieldCommandExecute fc, int page, int macroNum, int commandNum)
		{
			base.open(prev);
			command = fc;
			macroPage = page;
			this.macroNum = macroNum;
			this.commandNum = commandNum;
			// Builds the list for whichever page pageCursor still points at and resets the row
			// cursor to the top.
			setMenu();
		}

		private void setMenuConsumption()
		{
			// Two passes over the bag's linked list: the first counts matches to size the array,
			// the second fills it. Both tests must stay identical, or the fill overruns the array
			// or leaves null rows for draw to read.
			int num = 0;
			for (com.garnorex.ellicia.item.Item item = FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
			{
				// Only items whose master categoryId equals 2 count for this page.
				if (2 == item.getMaster().categoryId)
				{
					num++;
				}
			}
			this.commandLists = new FieldCommand[num];
			int num2 = 0;
			for (com.garnorex.ellicia.item.Item item2 = FieldData.PLAYER_ITEMBAG.playerItem; item2 != null; item2 = item2.next)
			{
				if (2 == item2.getMaster().categoryId)
				{
					// A high-quality item gets an HQ suffix on its command string, "<item command>
					// <master name> HQ", while the row shows the item's own name.
					if (item2.isHighQuality)
					{
						this.commandLists[num2] = new FieldCommand(FieldCommandExecute.ITEM.command + " " + item2.getMaster().getName() + " HQ", item2.getName());
					}
					else
					{
						this.commandLists[num2] = new FieldCommand(FieldCommandExecute.ITEM.command + " " + item2.getMaster().getName(), item2.getName());
					}
					num2++;
				}
			}
		}

		private void setMenuEquip()
		{
			// Same count-then-fill pattern, keeping items the bag reports as equip; both the
			// command and the row text use the master name.
			int num = 0;
			for (com.garnorex.ellicia.item.Item item = FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
			{
				if (FieldData.PLAYER_ITEMBAG.isEquip(item))
				{
					num++;
				}
			}
			this.commandLists = new FieldCommand[num];
			int num2 = 0;
			for (com.garnorex.ellicia.item.Item item2 = FieldData.PLAYER_ITEMBAG.playerItem; item2 != null; item2 = item2.next)
			{
				if (FieldData.PLAYER_ITEMBAG.isEquip(item2))
				{
					this.commandLists[num2] = new FieldCommand(FieldCommandExecute.EQUIP.command + " " + item2.getMaster().getName(), item2.getMaster().getName());
					num2++;
				}
			}
		}

		private void setMenuSkill()
		{
			// Skill slots may be null; a slot is listed only if present, not in STATE_NO_USE, and
			// its master entry is not passive.
			com.garnorex.ellicia.skill.Skill[] skills = FieldData.PLAYER_SKILL_INVENTORY.skills;
			int num = 0;
			for (int i = 0; i < skills.Length; i++)
			{
				// MASTER_SKILLS is indexed by id - 1, so skill ids start at 1; id 5 reads entry 4.
				if (skills[i] != null && Skill.STATE_NO_USE != skills[i].state && !MasterData.MASTER_SKILLS[skills[i].id - 1].isPassive)
				{
					num++;
				}
			}
			this.commandLists = new FieldCommand[num];
			// num is reused as the fill index once the array is sized.
			num = 0;
			for (int j = 0; j < skills.Length; j++)
			{
				if (skills[j] != null && Skill.STATE_NO_USE != skills[j].state && !MasterData.MASTER_SKILLS[skills[j].id - 1].isPassive)
				{
					this.commandLists[num] = new FieldCommand(FieldCommandExecute.SKILL.command + " " + skills[j].getMaster().name, skills[j].getMaster().name);
					num++;
				}
			}
		}

		/// <summary>
		/// Static, so the mount list can be built without an instance. A mount is listed when its
		/// master entry exists, the bag holds its item, base level reaches constraintLevel, and
		/// every required skill passes.
		/// </summary>
		public static FieldCommand[] getMountCommandList()
		{
			MasterMount[] masterMounts = MasterData.MASTER_MOUNTS;
			int num = 0;
			for (int i = 0; i < masterMounts.Length; i++)
			{
				if (masterMounts[i] != null && FieldData.PLAYER_ITEMBAG.findMasterId(masterMounts[i].itemId) != null && FieldData.PLAYER_BASELEVEL.level >= masterMounts[i].constraintLevel)
				{
					bool flag = true;
					// A single required-skill entry with id 0 means no skill is needed and skips
					// the check; any other shape is checked entry by entry. Example: [{id 3, level
					// 2}] needs player skill slot 2 present, usable and at level 2 or higher.
					if (1 != masterMounts[i].necessarySkills.Length || masterMounts[i].necessarySkills[0].id != 0)
					{
						for (int j = 0; j < masterMounts[i].necessarySkills.Length; j++)
						{
							// Player skills are also indexed by id - 1; the first failing
							// requirement stops the loop.
							Skill skill = FieldData.PLAYER_SKILL_INVENTORY.skills[masterMounts[i].necessarySkills[j].id - 1];
							if (skill == null)
							{
								flag = false;
								break;
							}
							if (skill.state == Skill.STATE_NO_USE)
							{
								flag = false;
								break;
							}
							if (skill.level < masterMounts[i].necessarySkills[j].level)
							{
								flag = false;
								break;
							}
						}
					}
					if (flag)
					{
						num++;
					}
				}
			}
			FieldCommand[] array = new FieldCommand[num];
			num = 0;
			// Second pass repeats the first pass's tests exactly, filling the array sized by it.
			for (int k = 0; k < masterMounts.Length; k++)
			{
				if (masterMounts[k] != null && FieldData.PLAYER_ITEMBAG.findMasterId(masterMounts[k].itemId) != null && FieldData.PLAYER_BASELEVEL.level >= masterMounts[k].constraintLevel)
				{
					bool flag2 = true;
					if (1 != masterMounts[k].necessarySkills.Length || masterMounts[k].necessarySkills[0].id != 0)
					{
						for (int k2 = 0; k2 < masterMounts[k].necessarySkills.Length; k2++)
						{
							Skill skill2 = FieldData.PLAYER_SKILL_INVENTORY.skills[masterMounts[k].necessarySkills[k2].id - 1];
							if (skill2 == null)
							{
								flag2 = false;
								break;
							}
							if (skill2.state == Skill.STATE_NO_USE)
							{
								flag2 = false;
								break;
							}
							if (skill2.level < masterMounts[k].necessarySkills[k2].level)
							{
								flag2 = false;
								break;
							}
						}
					}
					if (flag2)
					{
						array[num] = new FieldCommand(FieldCommandExecute.MOUNT.command + " " + masterMounts[k].name, masterMounts[k].name);
						num++;
					}
				}
			}
			return array;
		}

		private void setMenu()
		{
			// The page is chosen by comparing pageCursor.point with each category index in turn; a
			// value matching none leaves commandLists as it was.
			if (CATEGORY_CONSUMPTION == pageCursor.point)
			{
				setMenuConsumption();
			}
			else
			{
				if (CATEGORY_EQUIP == pageCursor.point)
				{
					setMenuEquip();
				}
				else
				{
					if (CATEGORY_SKILL == pageCursor.point)
					{
						setMenuSkill();
					}
					else
					{
						if (CATEGORY_MOUNT == pageCursor.point)
						{
							this.commandLists = FieldMenuMacroCommandSelect.getMountCommandList();
						}
						else
						{
							if (CATEGORY_BATTLE == pageCursor.point)
							{
								this.commandLists = this.battleCommands;
							}
							else
							{
								if (CATEGORY_TARGET == pageCursor.point)
								{
									this.commandLists = this.targetCommands;
								}
								else
								{
									if (CATEGORY_MENU == pageCursor.point)
									{
										this.commandLists = this.menuCommands;
									}
									else
									{
										if (CATEGORY_EMOTION == pageCursor.point)
										{
											this.commandLists = this.emotionCommands;
										}
										else
										{
											if (CATEGORY_ETC == pageCursor.point)
											{
												this.commandLists = this.etcCommands;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// Row cursor is resized to the new list and returned to its first row, so switching
			// pages never leaves point beyond the list.
			cursor.menuListNum = commandLists.Length;
			cursor.point = 0;
		}

		private void setMacro(FieldScene fs)
		{
			// Packs the slot coordinates and the chosen command into a MacroCommand and hands it
			// to the scene's playerMacroSet.
			MacroCommand macroCommand = new MacroCommand();
			macroCommand.pageNum = macroPage;
			macroCommand.macroNum = macroNum;
			macroCommand.commandNum = commandNum;
			// A null command string is stored as an empty string.
			if (command.command != null)
			{
				macroCommand.command = command.command;
			}
			else
			{
				macroCommand.command = "";
			}
			fs.periodicConnect.playerMacroSet.set(macroCommand);
		}

		public override void control(FieldScene fs)
		{
			// Key 20 commits the highlighted row only when the page has rows; on an empty page it
			// does nothing.
			if (Key.isKeyPush(20))
			{
				if (this.commandLists.Length != 0)
				{
					command.command = this.commandLists[this.cursor.point].command;
					fs.sePlayer.play(SEConfig.MENU_SELECT);
					setMacro(fs);
					close(fs);
				}
			}
			else
			{
				// Key 32 closes without touching the macro.
				if (Key.isKeyPush(32))
				{
					close(fs);
				}
				else
				{
					// Keys 17 and 19 move the row cursor with wraparound on a push or while held,
					// and are ignored on an empty list.
					if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
					{
						if (this.commandLists.Length != 0)
						{
							this.cursor.upLoop();
							this.cursorIcon.change();
							fs.sePlayer.play(SEConfig.MENU_MOVE);
						}
					}
					else
					{
						if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
						{
							if (this.commandLists.Length != 0)
							{
								this.cursor.downLoop();
								this.cursorIcon.change();
								fs.sePlayer.play(SEConfig.MENU_MOVE);
							}
						}
						else
						{
							// Keys 16 and 18 move between pages with wraparound and rebuild the
							// list, which also resets the row cursor.
							if (Key.isKeyPush(16))
							{
								this.pageCursor.upLoop();
								setMenu();
								fs.sePlayer.play(SEConfig.MENU_MOVE);
							}
							else
							{
								if (Key.isKeyPush(18))
								{
									this.pageCursor.downLoop();
									setMenu();
									fs.sePlayer.play(SEConfig.MENU_MOVE);
								}
							}
						}
					}
				}
			}
		}

		public override void update(FieldScene fs)
		{
			this.cursorIcon.nextImage();
			// draw reads cursor.viewPoint as the first visible row after this call.
			this.cursor.checkView();
			this.pageIcon.next();
		}

		public override void draw(Graphics g)
		{
			Tools_common.drawMenuBack();
			ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
			ImageParchment.drawParchment(g, 24, 50, 8, 10);
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("ｺﾏﾝﾄﾞ選択", 35, 6 + Font.getDefaultFont().getAscent());
			// Page title is centred on x 160 by subtracting half its rendered width.
			g.drawString(this.titles[this.pageCursor.point], 160 - Font.getDefaultFont().getBBoxWidth(this.titles[this.pageCursor.point]) / 2, 6 + Font.getDefaultFont().getAscent());
			this.pageIcon.draw(g, 160, 8, 41);
			// Draws up to viewNum rows from viewPoint, stopping at the list's end. Row i sits at y
			// 61 + 17 * i with a 14-pixel bar; with viewPoint 10 and 12 rows, only rows 10 and 11
			// appear, at y 61 and 78.
			for (int i = 0; i < this.cursor.viewNum; i++)
			{
				if (this.cursor.menuListNum <= this.cursor.viewPoint + i)
				{
					break;
				}
				g.setColor(Graphics.getColorOfRGB(48, 28, 7));
				g.fillRect(40, 61 + 17 * i, 160, 14);
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				g.drawString(this.commandLists[this.cursor.viewPoint + i].description, 41, 62 + 17 * i + Font.getDefaultFont().getAscent());
				if (this.cursor.viewPoint + i == this.cursor.point)
				{
					// The cursor icon is drawn only beside the row whose list index equals
					// cursor.point.
					this.cursorIcon.drawMoveImage(g, 18, 52 + 17 * i);
				}
			}
			// Scroll bar appears only when isViewOver holds; its height 17 * viewNum - 3 spans the
			// row area, 218 pixels for 13 rows.
			if (this.cursor.isViewOver())
			{
				ScrollBar.draw(g, 203, 61, 17 * this.cursor.viewNum - 3, this.cursor.viewPoint, this.cursor.viewNum, this.cursor.menuListNum);
			}
		}
	}
}
