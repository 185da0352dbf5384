/*
 * A full-screen skill menu lists the current job's skill ids in ascending order and lets the
 * player switch a learned skill into or out of STATE_CURRENT. It also shows a red-or-white count
 * of such skills against the job's skillSlotCurrent. It is opened through the overload that takes
 * a skill id, which loads and sorts the list, puts the cursor on that skill and takes the first
 * count. After that, control handles input in priority order, update moves the cursor view and
 * recounts, and draw renders the rows. Each id is 1-based and indexes both the player's skill
 * inventory and MASTER_SKILLS at id - 1.
 */
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.skill;
using com.tordetra.ui;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.skill;
using com.garnorex.ellicia.job;

namespace com.garnorex.ellicia.ui.menu.field
{
	public class FieldMenuSkillCurrent : MenuJob
	{
		private string title = "ｶﾚﾝﾄｽｷﾙ設定";
		private QuillPen cursorIcon;
		private MenuCursor menuCursor;
		/// <summary>
		/// Number of rows visible at once; rows are 16 px apart starting at y = 70.
		/// </summary>
		private int menuViewNum = 11;
		/// <summary>
		/// Skill ids taken from the current job's master entry and sorted by sortMenu; a null
		/// inventory slot for an id means the skill is listed but not learned.
		/// </summary>
		private int[] menuIds;
		private Info info;
		/// <summary>
		/// Listed skills whose state is STATE_CURRENT, recomputed in open and on every update so
		/// the header reflects the latest toggles.
		/// </summary>
		private int currentCount;
		
		public FieldMenuSkillCurrent()
		{
			this.isFullScreen = true;
		}
		
		/// <summary>
		/// Builds the cursor and child widgets that open, control and draw all dereference, so it
		/// has to run before them.
		/// </summary>
		public override void create()
		{
			this.menuCursor = new MenuCursor();
			this.menuCursor.viewNum = this.menuViewNum;
			this.cursorIcon = new QuillPen();
			this.cursorIcon.create();
			this.info = new Info();
			this.info.create();
		}
		
		public override void dispose()
		{
			this.cursorIcon.dispose();
			this.cursorIcon = null;
			
			this.info.dispose();
			this.info = null;
		}
		
		/// <summary>
		/// Does nothing; this screen is opened through the overload below, which also receives the
		/// skill to highlight.
		/// </summary>
		public override void open(MenuJob prev)
		{
		}
		
		public void open(MenuJob prev, int skillId)
		{
			base.open(prev);
			this.setMenu();
			this.setCursor(skillId);
			
			// Counted after setMenu, because getCurrentNow walks menuIds.
			this.currentCount = this.getCurrentNow();
			
			this.info.isDraw = false;
		}
		
		private void setMenu()
		{
			this.menuIds = FieldData.PLAYER_JOBLEVEL.getCurrent().getMasterJob().skillIds;
			// sortMenu reorders whatever array skillIds returned.
			this.sortMenu();
			
			this.menuCursor.menuListNum = this.menuIds.Length;
			// Keeps the previous cursor position in range; on an empty list the else-branch gives
			// 0 >= 0, so point becomes -1 until setCursor resets it to 0.
			if (this.menuCursor.point < 0)
			{
				this.menuCursor.point = 0;
			}
			else if (this.menuCursor.point >= this.menuIds.Length)
			{
				this.menuCursor.point = this.menuIds.Length - 1;
			}
		}
		
		/// <summary>
		/// Insertion sort, ascending by id: for [5, 2, 9], i = 1 swaps to [2, 5, 9], and at i = 2
		/// the check 5 &gt; 9 fails and breaks at once.
		/// </summary>
		private void sortMenu()
		{
			for (int i = 1; i < this.menuIds.Length; i++)
			{
				for (int j = i; j > 0; j--)
				{
					if (this.menuIds[j - 1] > this.menuIds[j])
					{
						int data = this.menuIds[j];
						this.menuIds[j] = this.menuIds[j - 1];
						this.menuIds[j - 1] = data;
					}
					else
					{
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Linear search for the given id; if it is not listed, the cursor falls back to the first
		/// row.
		/// </summary>
		private void setCursor(int skillId)
		{
			for (int i = 0; i < this.menuIds.Length; i++)
			{
				if (skillId == this.menuIds[i])
				{
					this.menuCursor.point = i;
					return;
				}
			}
			this.menuCursor.point = 0;
		}
		
		public override void control(FieldScene fs)
		{
			SmartphoneUIFlag.show(32);
			
			// With nothing listed, only key 32 is handled, since every other branch indexes
			// menuIds at the cursor.
			if (this.menuIds.Length == 0)
			{
				if (Key.isKeyPush(32))
				{
					this.close(fs);
				}
			}
			else if (this.info.isDraw)
			{
				if (Key.isKeyPush(32) || Key.isKeyPush(10))
				{
					this.info.isDraw = false;
					return;
				}
				
				this.info.control();
			}
			else if (Key.isKeyPush(20))
			{
				// An id maps to inventory slot id - 1; a null slot (skill not learned) makes key
				// 20 do nothing, with no sound.
				Skill skill = FieldData.PLAYER_SKILL_INVENTORY.skills[this.menuIds[this.menuCursor.point] - 1];
				if (skill != null)
				{
					// Turning a skill off sets its state here and then calls send with
					// STATE_CURRENT, while turning it on goes through setSkill with the scene and
					// the target state.
					if (Skill.STATE_CURRENT == skill.state)
					{
						skill.state = Skill.STATE_NO_USE;
						FieldData.PLAYER_SKILL_INVENTORY.send(fs, Skill.STATE_CURRENT);
					}
					else
					{
						FieldData.PLAYER_SKILL_INVENTORY.setSkill(fs, skill, Skill.STATE_CURRENT);
					}
					fs.sePlayer.play(SEConfig.MENU_SELECT);
				}
			}
			else if (Key.isKeyPush(32))
			{
				this.close(fs);
			}
			else if (Key.isKeyPush(10))
			{
				this.info.setSkill(this.menuIds[this.menuCursor.point]);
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
		}
		
		public override void update(FieldScene fs)
		{
			this.menuCursor.checkView();
			this.cursorIcon.nextImage();
			this.currentCount = this.getCurrentNow();
		}
		
		private int getCurrentNow()
		{
			int count = 0;
			for (int i = 0; i < this.menuIds.Length; i++)
			{
				Skill skill = FieldData.PLAYER_SKILL_INVENTORY.skills[this.menuIds[i] - 1];
				if (skill != null && Skill.STATE_CURRENT == skill.state)
				{
					count++;
				}
			}
			return count;
		}
		
		public override void draw(Graphics g)
		{
			string str = null;

			Tools_common.drawMenuBack();
			ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString(this.title, 87, 6 + Font.getDefaultFont().getAscent());
			// The counter turns red once the count reaches the slot limit, e.g. 3/3 is red and 2/3
			// is white.
			if (this.currentCount >= FieldData.PLAYER_JOBLEVEL.getCurrent().skillSlotCurrent)
			{
				g.setColor(Graphics.getColorOfRGB(255, 0, 0));
			}
			else
			{
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			}
			str = this.currentCount + "/" + FieldData.PLAYER_JOBLEVEL.getCurrent().skillSlotCurrent;
			// Right-aligned so the text ends at x = 225 whatever its width.
			g.drawString(str, 225 - Font.getDefaultFont().getBBoxWidth(str), 6 + Font.getDefaultFont().getAscent());

			ImageParchment.drawParchment(g, 12, 40, 9, 9);
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("ｽｷﾙ名", 63, 55 + Font.getDefaultFont().getAscent());
			g.drawString("熟練度", 121, 55 + Font.getDefaultFont().getAscent());
			g.drawString("称号", 173, 55 + Font.getDefaultFont().getAscent());
			ImagePanel.drawPanel(g, 0, 272, 240, 48, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));

			if (this.menuIds.Length != 0)
			{
				// Draws at most viewNum rows starting at viewPoint, stopping at the list end; row
				// i sits at y = 70 + 16 * i, e.g. i = 2 gives 102.
				for (int i = 0; i < this.menuCursor.viewNum; i++)
				{
					if (this.menuCursor.menuListNum <= this.menuCursor.viewPoint + i)
					{
						break;
					}
					MasterSkill ms = MasterData.MASTER_SKILLS[this.menuIds[this.menuCursor.viewPoint + i] - 1];
					Skill skill = FieldData.PLAYER_SKILL_INVENTORY.skills[this.menuIds[this.menuCursor.viewPoint + i] - 1];
					g.setColor(Graphics.getColorOfRGB(48, 28, 7));
					g.fillRect(22, 70 + 16 * i, 8, 14);
					g.fillRect(32, 70 + 16 * i, 92, 14);
					g.fillRect(126, 70 + 16 * i, 26, 14);
					g.fillRect(154, 70 + 16 * i, 62, 14);
					// Unlearned skills are drawn in grey and show only their name.
					if (skill != null)
					{
						g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					}
					else
					{
						g.setColor(Graphics.getColorOfRGB(180, 180, 180));
					}

					if (skill != null && Skill.STATE_CURRENT == skill.state)
					{
						g.drawString("O", 23, 71 + 16 * i + Font.getDefaultFont().getAscent());
					}
					g.drawStringWithTag(ms.name, 33, 71 + 16 * i + Font.getDefaultFont().getAscent());
					if (skill != null)
					{
						str = "" + skill.point;
						g.drawStringNumber(str, 151 - g.getWidthDrawStringNumber(str), 71 + 16 * i + Font.getDefaultFont().getAscent());
					}
					if (skill != null)
					{
						// The title comes from the learned level (1-based index into ms.levels),
						// whose skillPointId is again 1-based into MASTER_SKILL_PROFICIENCIES.
						g.drawStringWithTag(MasterData.MASTER_SKILL_PROFICIENCIES[ms.levels[skill.level - 1].skillPointId - 1].name, 155, 71 + 16 * i + Font.getDefaultFont().getAscent());
					}
					// The highlighted row gets the quill, hidden while the detail panel is up, and
					// its description in the bottom panel.
					if (this.menuCursor.viewPoint + i == this.menuCursor.point)
					{
						if (!this.info.isDraw)
						{
							this.cursorIcon.drawMoveImage(g, 5, 61 + 16 * i);
						}
						this.drawComment(g, ms.getComment());
					}
				}

				if (this.menuCursor.isViewOver())
				{
					ScrollBar.draw(g, 218, 70, 174, this.menuCursor.viewPoint, this.menuCursor.viewNum, this.menuCursor.menuListNum);
				}
			}

			FieldMenuSkillCurrent.drawSkillSetExplain(g);

			if (this.info.isDraw)
			{
				this.info.draw(g);
			}
		}

		/// <summary>
		/// Static, so the preserve-skill screen draws the same instruction line.
		/// </summary>
		public static void drawSkillSetExplain(Graphics g)
		{

			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			string str = "使用可能にするスキルを選んでください。";
			g.drawStringTop(str, 120 - Font.getDefaultFont().getBBoxWidth(str) / 2, 259);
		}
		
		public void drawComment(Graphics g, string comment)
		{
			// Description text goes in the bottom panel at y = 277, using 3 lines.
			this.drawCommentLine(g, comment, 12, 277, 240, 3);
		}
	}
}
