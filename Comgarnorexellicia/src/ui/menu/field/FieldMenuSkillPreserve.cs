/*
 * A full-screen menu lets the player register skills into STATE_PRESERVE, with the list filtered
 * by job tabs. Tab 0 shows the full preserve list, and each other tab shows one job's list, sorted
 * by skill id. Registering is one-way here: a STATE_NO_USE skill with skillCategory 1 can be
 * chosen while free preserve slots remain, and a confirmation dialog commits it. Already-preserved
 * skills and other categories only raise a message box. control treats the detail panel,
 * selectSkill and mesInfo as stacked modal layers, checked in that order before the list itself.
 * update refreshes the slot count and animations each frame.
 */
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.skill;
using com.tordetra.ui;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.job;

namespace com.garnorex.ellicia.ui.menu.field
{
	public class FieldMenuSkillPreserve : MenuJob
	{
		/// <summary>
		/// Two-line message shown when the cursor skill is already preserved.
		/// </summary>
		private static string[] INFO_ERROR_RELEASE = new string[] { "ﾌﾟﾘｻﾞｰﾌﾞｽｷﾙはここでは解", "除出来ません。" };
		/// <summary>
		/// Two-line message shown for a skill whose category is not 1.
		/// </summary>
		private static string[] INFO_ERROR_PRESERVE = new string[] { "ｶﾚﾝﾄｽｷﾙ専用のため、登録", "出来ません。" };
		private string title = "ﾌﾟﾘｻﾞｰﾌﾞｽｷﾙ設定";
		private int colorWhite = Graphics.getColorOfRGB(255, 255, 255);
		private int colorBlack = Graphics.getColorOfRGB(0, 0, 0);
		private int colorRed = Graphics.getColorOfRGB(255, 0, 0);
		private int colorSkillBack = Graphics.getColorOfRGB(48, 28, 7);
		/// <summary>
		/// Animated marker drawn around the job tab name.
		/// </summary>
		private ImagePageCursor imgTitleCursor;
		private QuillPen cursorIcon;
		private int menuViewNum = 10;
		/// <summary>
		/// Lines available to the skill description in the bottom panel.
		/// </summary>
		private int captionLineNum = 3;
		/// <summary>
		/// Tab list: element 0 is 0 and stands for all jobs, and the rest are job ids.
		/// </summary>
		private int[] jobIds;
		private MenuCursor jobCursor;
		private MenuCursor menuCursor;
		/// <summary>
		/// Skills for the active tab, sorted by id; unlike the current-skill screen, entries are
		/// Skill objects, so every row is non-null.
		/// </summary>
		private Skill[] menus;
		/// <summary>
		/// Non-null while the confirmation dialog is open; it holds the skill to register.
		/// </summary>
		private Skill selectSkill;
		/// <summary>
		/// Confirmation choice, reset to false each time the dialog opens, so a plain confirm does
		/// nothing by default.
		/// </summary>
		private bool isYesSelect;
		private Info info;
		private int preserveCount;
		/// <summary>
		/// Non-null while a message box is shown; it holds the lines to print.
		/// </summary>
		private string[] mesInfo;

		public FieldMenuSkillPreserve()
		{
			this.isFullScreen = true;
		}

		public override void create()
		{
			this.imgTitleCursor = new ImagePageCursor();
			this.imgTitleCursor.create(Graphics.getColorOfRGB(197, 71, 23));

			this.menuCursor = new MenuCursor();
			this.menuCursor.viewNum = this.menuViewNum;
			this.jobCursor = new MenuCursor();
			this.cursorIcon = new QuillPen();
			this.cursorIcon.create();
			this.info = new Info();
			this.info.create();
		}

		public override void dispose()
		{
			this.imgTitleCursor.dispose();
			this.imgTitleCursor = null;

			this.cursorIcon.dispose();
			this.cursorIcon = null;

			this.info.dispose();
			this.info = null;
		}

		public override void open(MenuJob prev)
		{
			base.open(prev);

			this.selectSkill = null;
			this.preserveCount = FieldData.PLAYER_SKILL_INVENTORY.getRegisteredSkillCount(Skill.STATE_PRESERVE);
			this.mesInfo = null;

			int length = 0;
			for (int i = 0; i < FieldData.PLAYER_JOBLEVEL.jobs.Length; i++)
			{
				if (FieldData.PLAYER_JOBLEVEL.jobs[i] != null && MasterJob.CATEGORY_INTERN != FieldData.PLAYER_JOBLEVEL.jobs[i].getMasterJob().category)
				{
					length++;
				}
			}
			if (MasterJob.CATEGORY_INTERN == FieldData.PLAYER_JOBLEVEL.getCurrent().getMasterJob().category)
			{
				length++;
			}
			this.jobIds = new int[length];
			this.jobIds[0] = 0;

			length = 1;
			for (int i = 0; i < FieldData.PLAYER_JOBLEVEL.jobs.Length; i++)
			{
				if (FieldData.PLAYER_JOBLEVEL.jobs[i] != null && MasterJob.CATEGORY_INTERN != FieldData.PLAYER_JOBLEVEL.jobs[i].getMasterJob().category && FieldData.PLAYER_JOBLEVEL.getCurrent().id != FieldData.PLAYER_JOBLEVEL.jobs[i].id)
				{
					this.jobIds[length] = FieldData.PLAYER_JOBLEVEL.jobs[i].id;
					length++;
				}
			}

			// Starts on the all-jobs tab; menuListNum lets jobCursor move over the tabs.
			this.jobCursor.point = 0;
			this.jobCursor.menuListNum = this.jobIds.Length;

			this.setMenu();

			// Set after setMenu, whose clamp used the stale position.
			this.menuCursor.point = 0;

			this.info.isDraw = false;
		}

		public override void setSoftLabel(Canvas canvas)
		{
			canvas.setSoftLabel(1, "閉じる");
			canvas.setSoftLabel(2, "ｿｰﾄ");
		}

		private void setMenu()
		{
			// Tab value 0 loads the full preserve list; any other value loads that job's list.
			if (this.jobIds[this.jobCursor.point] == 0)
			{
				this.menus = FieldData.PLAYER_SKILL_INVENTORY.getPreserveList();
			}
			else
			{
				// 職業専用スキルの場合
				this.menus = FieldData.PLAYER_SKILL_INVENTORY.getPreserveList(this.jobIds[this.jobCursor.point]);
			}

			this.sortMenu();

			this.menuCursor.menuListNum = this.menus.Length;
			// Clamps into range; an empty list leaves point at -1, which the list branches never
			// index because they check menus.Length first.
			if (this.menuCursor.point < 0)
			{
				this.menuCursor.point = 0;
			}
			else if (this.menuCursor.point >= this.menus.Length)
			{
				this.menuCursor.point = this.menus.Length - 1;
			}
		}

		/// <summary>
		/// Insertion sort by skill id, ascending, shifting each entry left until its neighbour has
		/// a smaller or equal id.
		/// </summary>
		private void sortMenu()
		{
			for (int i = 1; i < this.menus.Length; i++)
			{
				for (int j = i; j > 0; j--)
				{
					if (this.menus[j - 1].id > this.menus[j].id)
					{
						Skill data = this.menus[j];
						this.menus[j] = this.menus[j - 1];
						this.menus[j - 1] = data;
					}
					else
					{
						break;
					}
				}
			}
		}

		public override void control(FieldScene fs)
		{
			if (this.info.isDraw)
			{
				if (Key.isKeyPush(32) || Key.isKeyPush(10))
				{
					this.info.isDraw = false;
					return;
				}

				this.info.control();
			}
			else if (this.selectSkill != null)
			{
				// Key 20 closes the dialog in both cases but registers only when the yes side is
				// chosen; key 32 closes it silently.
				if (Key.isKeyPush(20))
				{
					if (this.isYesSelect)
					{
						FieldData.PLAYER_SKILL_INVENTORY.setSkill(fs, this.selectSkill, Skill.STATE_PRESERVE);
					}
					this.selectSkill = null;
					fs.sePlayer.play(SEConfig.MENU_SELECT);
				}
				else if (Key.isKeyPush(32))
				{
					this.selectSkill = null;
				}
				else if (Key.isKeyPush(16))
				{
					this.isYesSelect = true;
				}
				else if (Key.isKeyPush(18))
				{
					this.isYesSelect = false;
				}
			}
			else if (this.mesInfo != null)
			{
				// Either key dismisses the message box.
				if (Key.isKeyPush(20))
				{
					this.mesInfo = null;
				}
				else if (Key.isKeyPush(32))
				{
					this.mesInfo = null;
				}
			}
			else if (this.menus.Length != 0)
			{
				if (Key.isKeyPush(20))
				{
					// Only unused skills with skillCategory 1 can be chosen; if preserveCount has
					// reached skillSlotPreserve, the push is ignored with no sound.
					if (Skill.STATE_NO_USE == this.menus[this.menuCursor.point].state)
					{
						if (MasterData.MASTER_SKILLS[this.menus[this.menuCursor.point].id - 1].skillCategory == 1)
						{
							if (this.preserveCount < FieldData.PLAYER_JOBLEVEL.getCurrent().skillSlotPreserve)
							{
								this.selectSkill = this.menus[this.menuCursor.point];
								this.isYesSelect = false;
								fs.sePlayer.play(SEConfig.MENU_SELECT);
							}
						}
						else
						{
							// カレントスキル専用
							this.mesInfo = INFO_ERROR_PRESERVE;
						}
					}
					else if (Skill.STATE_PRESERVE == this.menus[this.menuCursor.point].state)
					{
						// プリセーブ解除不可
						this.mesInfo = INFO_ERROR_RELEASE;
					}
				}
				else if (Key.isKeyPush(32))
				{
					this.close(fs);
				}
				else if (Key.isKeyPush(10))
				{
					this.info.setSkill(this.menus[this.menuCursor.point].id);
					this.info.isDraw = true;
				}
				else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
				{
					this.menuCursor.upLoop();

					this.cursorIcon.change();

					fs.sePlayer.play(SEConfig.MENU_MOVE);
				}
				else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
				{
					this.menuCursor.downLoop();

					this.cursorIcon.change();

					fs.sePlayer.play(SEConfig.MENU_MOVE);
				}
				else if (Key.isKeyPush(16))
				{
					// ジョブ切り替え
					jobCursor.upLoop();
					setMenu();
					this.menuCursor.point = 0;
				}
				else if (Key.isKeyPush(18))
				{
					// ジョブ切り替え
					jobCursor.downLoop();
					setMenu();
					this.menuCursor.point = 0;
				}
			}
			else
			{
				// With an empty tab, only closing and switching tabs remain available.
				if (Key.isKeyPush(32))
				{
					this.close(fs);
				}
				else if (Key.isKeyPush(16))
				{
					// ジョブ切り替え
					jobCursor.upLoop();
					setMenu();
					this.menuCursor.point = 0;
				}
				else if (Key.isKeyPush(18))
				{
					// ジョブ切り替え
					jobCursor.downLoop();
					setMenu();
					this.menuCursor.point = 0;
				}
			}
		}

		public override void update(FieldScene fs)
		{
			this.menuCursor.checkView();
			this.cursorIcon.nextImage();
			this.imgTitleCursor.next();
			// Recounted every frame so the header updates right after a registration.
			this.preserveCount = FieldData.PLAYER_SKILL_INVENTORY.getRegisteredSkillCount(Skill.STATE_PRESERVE);
		}

		public override void draw(Graphics g)
		{
			string str = null;
			Tools_common.drawMenuBack();
			ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(this.colorWhite);
			g.drawString(this.title, 75, 6 + Font.getDefaultFont().getAscent());

			// Red once the preserve slots are full, e.g. 4/4.
			if (this.preserveCount >= FieldData.PLAYER_JOBLEVEL.getCurrent().skillSlotPreserve)
			{
				g.setColor(this.colorRed);
			}
			else
			{
				g.setColor(this.colorWhite);
			}

			str = this.preserveCount + "/" + FieldData.PLAYER_JOBLEVEL.getCurrent().skillSlotPreserve;
			g.drawString(str, 225 - Font.getDefaultFont().getBBoxWidth(str), 6 + Font.getDefaultFont().getAscent());
			ImageParchment.drawParchment(g, 12, 40, 9, 9);

			g.setColor(colorBlack);
			// Tab 0 shows the all-jobs label; otherwise the job id indexes MASTER_JOBS at id - 1.
			if (this.jobIds[this.jobCursor.point] == 0)
			{
				str = "全て";
			}
			else
			{
				str = MasterData.MASTER_JOBS[this.jobIds[this.jobCursor.point] - 1].name;
			}
			g.drawString(str, 120 - Font.getDefaultFont().getBBoxWidth(str) / 2, 52 + Font.getDefaultFont().getAscent());
			this.imgTitleCursor.draw(g, 120, 54, 48);

			g.drawString("ｽｷﾙ名", 63, 69 + Font.getDefaultFont().getAscent());
			g.drawString("熟練度", 121, 69 + Font.getDefaultFont().getAscent());
			g.drawString("称号", 173, 69 + Font.getDefaultFont().getAscent());
			ImagePanel.drawPanel(g, 0, 272, 240, 48, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));

			if (this.menus.Length != 0)
			{
				// Rows start 16 px lower than on the current-skill screen (y = 86 + 16 * i) to
				// make room for the tab line.
				for (int i = 0; i < this.menuCursor.viewNum; i++)
				{
					if (this.menuCursor.menuListNum <= this.menuCursor.viewPoint + i)
					{
						break;
					}
					Skill skill = menus[this.menuCursor.viewPoint + i];
					g.setColor(this.colorSkillBack);
					g.fillRect(22, 86 + 16 * i, 8, 14);
					g.fillRect(32, 86 + 16 * i, 92, 14);
					g.fillRect(126, 86 + 16 * i, 26, 14);
					g.fillRect(154, 86 + 16 * i, 62, 14);
					g.setColor(this.colorWhite);

					if (Skill.STATE_PRESERVE == skill.state)
					{
						g.drawString("O", 23, 87 + 16 * i + Font.getDefaultFont().getAscent());
					}
					g.drawStringWithTag(MasterData.MASTER_SKILLS[skill.id - 1].name, 33, 87 + 16 * i + Font.getDefaultFont().getAscent());
					str = "" + skill.point;
					g.drawStringNumber(str, 151 - g.getWidthDrawStringNumber(str), 87 + 16 * i + Font.getDefaultFont().getAscent());
					// Title lookup: the learned level selects a levels entry, whose skillPointId
					// selects the proficiency name, both 1-based.
					g.drawStringWithTag(MasterData.MASTER_SKILL_PROFICIENCIES[MasterData.MASTER_SKILLS[skill.id - 1].levels[skill.level - 1].skillPointId - 1].name, 155, 87 + 16 * i + Font.getDefaultFont().getAscent());
					if (this.menuCursor.viewPoint + i == this.menuCursor.point)
					{
						// The quill is hidden while any modal layer is up, but the description
						// still follows the cursor.
						if (this.selectSkill == null && this.mesInfo == null && !this.info.isDraw)
						{
							this.cursorIcon.drawMoveImage(g, 5, 77 + 16 * i);
						}
						this.drawComment(g, MasterData.MASTER_SKILLS[skill.id - 1].getComment());
					}
				}
				if (this.menuCursor.isViewOver())
				{
					ScrollBar.draw(g, 218, 86, 158, this.menuCursor.viewPoint, this.menuCursor.viewNum, this.menuCursor.menuListNum);
				}

            g.setColor(this.colorBlack);
				// This call, the instruction line and the detail panel are drawn only when the tab
				// has skills.
				SmartphoneUIFlag.show(32);
				FieldMenuSkillCurrent.drawSkillSetExplain(g);

				if (this.info.isDraw)
				{
					this.info.draw(g);
				}
			}

			// Confirmation dialog over the list; the quill sits left of yes at x = 48 or left of
			// no at x = 108.
			if (this.selectSkill != null)
			{
				ImageParchment.drawParchment(g, 36, 112, 7, 4);
				g.setColor(this.colorBlack);
				g.drawString("一度登録するとここでは解", 48, 124 + Font.getDefaultFont().getAscent());
				g.drawString("除できません。", 48, 137 + Font.getDefaultFont().getAscent());
				g.drawString("登録しますか？", 48, 150 + Font.getDefaultFont().getAscent());
				g.drawString("はい", 72, 184 + Font.getDefaultFont().getAscent());
				g.drawString("いいえ", 132, 184 + Font.getDefaultFont().getAscent());
				if (this.isYesSelect)
				{
					this.cursorIcon.drawMoveImage(g, 48, 164 + Font.getDefaultFont().getAscent());
				}
				else
				{
					this.cursorIcon.drawMoveImage(g, 108, 164 + Font.getDefaultFont().getAscent());
				}
			}

			// Message lines are 14 px apart, followed by a single OK marked by the quill.
			if (this.mesInfo != null)
			{
				ImageParchment.drawParchment(g, 36, 124, 7, 3);
				g.setColor(Graphics.getColorOfRGB(0, 0, 0));
				for (int i = 0; i < this.mesInfo.Length; i++)
				{
					g.drawString(this.mesInfo[i], 48, 136 + 14 * i + Font.getDefaultFont().getAscent());
				}
				g.drawString("OK", 114, 175 + Font.getDefaultFont().getAscent());
				this.cursorIcon.drawMoveImage(g, 90, 155 + Font.getDefaultFont().getAscent());
			}
		}

		public void drawComment(Graphics g, string comment)
		{
			// Same bottom panel as the current-skill screen, but the line count comes from
			// captionLineNum.
			this.drawCommentLine(g, comment, 12, 277, 240, this.captionLineNum);
		}
	}
}
