/*
 * Shows the player's skill slots in one of three tabs (current, preserve, guild), switched with
 * left and right. Open works out which extra tabs are reachable. Update rebuilds the slot list on
 * each call from the skill inventory, filtered by the tab's state, so changes made in submenus
 * appear without further calls. BUTTON1 opens the matching submenu for the tab and BUTTON2 opens a
 * skill's info panel. Draw renders every slot with its name, point value and proficiency title,
 * plus the highlighted skill's comment in the bottom panel.
 */
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.skill;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.job;
using com.garnorex.ellicia.skill;
using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.menu.field {
    public class FieldMenuSkill : MenuJob{
    	
    	/// <summary>
    	/// Tab indices; they also index titles and are mapped to skill states in setMenu. MODE_MAX
    	/// is the tab count used for wrapping.
    	/// </summary>
    	private const int MODE_CURRENT	= 0;
    	private const int MODE_PRESERVE = 1;
    	private const int MODE_GUILD	= 2;
    	private const int MODE_MAX = 3;
    	private int mode;
    	/// <summary>
    	/// Set in open; left/right switching skips any tab whose flag is false.
    	/// </summary>
    	private bool isSelectablePreserve;
    	private bool isSelectableGuild;
    	private ImagePageCursor imgTitleCursor;
    	private QuillPen cursorIcon;
    	private MenuCursor menuCursor;
    	
    	private string[] titles = new string[] { "ｶﾚﾝﾄｽｷﾙ", "ﾌﾟﾘｻﾞｰﾌﾞｽｷﾙ", "ｷﾞﾙﾄﾞｽｷﾙ" };

    	private int colorWhite = com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255);
    	private int colorBlack = com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0);
    	
    	private int colorSkillBack = com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7);
    	
    	private int menuViewNum = 11;
    	private int captionLineNum = 3;
    	private Skill[] menus;
    	private Info info;
    	
    	public FieldMenuSkill(){
    		isFullScreen = true;
    	}
    	
    	public override void create() {
    		menuCursor = new MenuCursor();
    		menuCursor.viewNum = menuViewNum;
    		imgTitleCursor = new ImagePageCursor();
    		imgTitleCursor.create(Graphics.getColorOfRGB(197, 71, 23));
    		cursorIcon = new QuillPen();
    		cursorIcon.create();
    		info = new Info();
    		info.create();
    	}
    	public override void dispose() {
    		imgTitleCursor.dispose();
    		imgTitleCursor = null;
    		cursorIcon.dispose();
    		cursorIcon = null;
    		info.dispose();
    		info = null;
    	}
    	/// <summary>
    	/// Always starts on the current tab at the first row. The preserve tab is reachable only if
    	/// the current job has preserve slots and the player holds another job outside the intern
    	/// category. The guild tab needs guild data and membership in some society.
    	/// </summary>
    	public override void open(MenuJob prev) {
    		// 設定
    		base.open(prev);
    		mode = MODE_CURRENT;
    		menuCursor.menuListNum = 0;
    		menuCursor.point = 0;
    		setMenu();
    		isSelectablePreserve = false;
    		if (FieldData.PLAYER_JOBLEVEL.getCurrent().skillSlotPreserve != 0) {
    			for (int i = 0; i < FieldData.PLAYER_JOBLEVEL.jobs.Length; i++) {
    				if (FieldData.PLAYER_JOBLEVEL.jobs[i] != null && MasterJob.CATEGORY_INTERN != FieldData.PLAYER_JOBLEVEL.jobs[i].getMasterJob().category
    						&& FieldData.PLAYER_JOBLEVEL.getCurrent().id != FieldData.PLAYER_JOBLEVEL.jobs[i].id) {
    					isSelectablePreserve = true;
    					break;
    				}
    			}
    		}
    		isSelectableGuild = false;
    		if (FieldData.GUILD.data != null && FieldData.GUILD.isInAnySociety()) {
    			isSelectableGuild = true;
    		}
    		info.isDraw = false;
    	}
    	/// <summary>
    	/// Builds a list sized to the current job's slot count for the tab's state, filled in
    	/// inventory order with skills in that state until full. The remaining entries stay null
    	/// and show as empty slots: for example, 5 slots with 2 matching skills gives two skills
    	/// then three nulls. menuListNum is the slot count, not the number of skills.
    	/// </summary>
    	private void setMenu() {
    		int state = Skill.STATE_CURRENT;
    		switch (mode) {
    			case MODE_CURRENT:	state = Skill.STATE_CURRENT;	break;
    			case MODE_PRESERVE:	state = Skill.STATE_PRESERVE;	break;
    			case MODE_GUILD:	state = Skill.STATE_GUILD;		break;
    			default: break;
    		}

    		int max = FieldData.PLAYER_JOBLEVEL.getCurrent().getSkillSlot(state);
    		menus = new Skill[max];
    		int index = 0;
    		for (int i = 0; i < FieldData.PLAYER_SKILL_INVENTORY.skills.Length; i++) {
    			if (FieldData.PLAYER_SKILL_INVENTORY.skills[i] != null && state == FieldData.PLAYER_SKILL_INVENTORY.skills[i].state) {
    				menus[index] = FieldData.PLAYER_SKILL_INVENTORY.skills[i];
    				index++;
    				if (index >= max) {
    					break;
    				}
    			}
    		}
    		menuCursor.menuListNum = max;
    	}
    	public override void control(com.garnorex.ellicia.framework.scene.FieldScene fs) {
    		// The info panel takes all input until BUTTON2 or BUTTON3 closes it.
    		if (info.isDraw) {
    			if (Key.isKeyPush(Key.BUTTON3) || Key.isKeyPush(Key.BUTTON2)) {
    				info.isDraw = false;
    			} else {
    				info.control();
    			}
    		} else if (Key.isKeyPush(Key.BUTTON1)) {
    			if (MODE_CURRENT == mode) {
    				if (0 <= menuCursor.point && menuCursor.point < menus.Length && menus[menuCursor.point] != null) {
    					// Each branch opens its submenu with this menu as the previous one, then
    					// passes it to setReserveMenu on the field menu. On the current tab an
    					// empty slot passes id 0 instead of a skill id.
    					fs.fieldMenu.fieldMenuSkillCurrent.open(this, menus[menuCursor.point].id);
    					fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuSkillCurrent);
    				} else { // 未習得のスキルを開けて習得するメニューを出す
    					fs.fieldMenu.fieldMenuSkillCurrent.open(this, 0);
    					fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuSkillCurrent);
    				}
    			} else if (MODE_PRESERVE == mode) {
    				fs.fieldMenu.fieldMenuSkillPreserve.open(this);
    				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuSkillPreserve);
    			} else {
    				// Guild membership is checked again here, not only in open.
    				if (FieldData.GUILD.data != null && FieldData.GUILD.isInAnySociety()) {
    					fs.fieldMenu.fieldMenuSkillGuild.open(this);
    					fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuSkillGuild);
    				}
    			}
    		} else if (Key.isKeyPush(Key.BUTTON3)) { // 終了
    			close(fs);
    		} else if (Key.isKeyPush(Key.BUTTON2)) { // 解説描画
    			if (0 <= menuCursor.point && menuCursor.point < menus.Length && menus[menuCursor.point] != null) {
    				info.setSkill(menus[menuCursor.point].id);
    				info.isDraw = true;
    			}
    		} else if (Key.isKeyLongDown(Key.UP, 5) || Key.isKeyPush(Key.UP)) {
    			menuCursor.upLoop();
    			cursorIcon.change();
    			// SE
    			fs.sePlayer.play(SEConfig.MENU_MOVE);
    		} else if (Key.isKeyLongDown(Key.DOWN, 5) || Key.isKeyPush(Key.DOWN)) {
    			menuCursor.downLoop();
    			cursorIcon.change();
    			// SE
    			fs.sePlayer.play(SEConfig.MENU_MOVE);
    		} else if (Key.isKeyPush(Key.LEFT) || Key.isKeyPush(Key.RIGHT)) {
    			// add is -1 for left and +1 for right. Pressing both together gives 0, which
    			// brings mode straight back to oldMode and ends the loop with no change.
    			int add = 0;
    			if (Key.isKeyPush(Key.LEFT)) {
    				add--;
    			}
    			if (Key.isKeyPush(Key.RIGHT)) {
    				add++;
    			}
    			int oldMode = mode;
    			bool isLoop = false;
    			// Steps through the tabs, wrapping at both ends, and keeps stepping past
    			// unavailable ones. Starting on current and pressing right, with preserve
    			// unavailable and guild available, mode 1 is skipped and mode 2 kept. If neither
    			// extra tab is available, the loop comes back round to oldMode and stops.
    			do {
    				mode += add;
    				if (mode < 0) {
    					mode = MODE_MAX - 1;
    				}
    				if (mode >= MODE_MAX) {
    					mode = 0;
    				}
    				if (mode == oldMode) {
    					break;
    				}
    				// スキップするモード
    				isLoop = false;
    				if (MODE_PRESERVE == mode) {
    					if (!isSelectablePreserve) {
    						isLoop = true;
    					}
    				}
    				if (MODE_GUILD == mode) {
    					if (!isSelectableGuild) {
    						isLoop = true;
    					}
    				}
    			} while (isLoop);
    			// Only a real tab change resets the row; the new tab's list is built by the next
    			// setMenu call in update.
    			if (mode != oldMode) {
    				menuCursor.point = 0;
    			}
    		}
    	}
    	/// <summary>
    	/// Rebuilding on each update keeps menus in step with the selected tab and with skills
    	/// changed by the submenus.
    	/// </summary>
    	public override void update(com.garnorex.ellicia.framework.scene.FieldScene fs) {
    		setMenu();
    		cursorIcon.nextImage();
    		this.imgTitleCursor.next();
    	}
    	public override void draw(com.tordetra.ui.Graphics g) {
    		// メニュー背景
    		Tools_common.drawMenuBack();
    		// タイトル
    		ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
    		g.setColor(colorWhite);
    		// Centres the tab name on x 120 by subtracting half its width.
    		g.drawString(titles[mode], 120 - Font.getDefaultFont().getBBoxWidth(titles[mode]) / 2, 6 + Font.getDefaultFont().getAscent());
    		// The page arrows are drawn only when there is another tab to switch to.
    		if (isSelectablePreserve || isSelectableGuild) {
    			imgTitleCursor.draw(g, 120, 8, 41);
    		}
    		// 羊皮紙
    		ImageParchment.drawParchment(g, 12, 40, 9, 9);	// 表
    		// 説明
    		ImagePanel.drawPanel(g, 0, 272, 240, 48, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
    		g.setColor(colorBlack);
    		g.drawString("ｽｷﾙ名", 63, 55 + Font.getDefaultFont().getAscent());
    		g.drawString("熟練度", 121, 55 + Font.getDefaultFont().getAscent());
    		g.drawString("称号", 173, 55 + Font.getDefaultFont().getAscent());
    		// アイテム
    		for (int i = 0; i < menus.Length; i++) {
    			g.setColor(colorSkillBack);
    			g.fillRect(22, 70 + 16 * i, 8, 14);
    			g.fillRect(32, 70 + 16 * i, 92, 14);
    			g.fillRect(126, 70 + 16 * i, 26, 14);
    			g.fillRect(154, 70 + 16 * i, 62, 14);
    			if (menus[i] != null) {
    				g.setColor(colorWhite);
    				// setMenu keeps only skills whose state matches the tab, so this mark appears
    				// on every filled slot.
    				if (Skill.STATE_CURRENT == menus[i].state ||
    						Skill.STATE_PRESERVE == menus[i].state ||
    						Skill.STATE_GUILD == menus[i].state) {
    					g.drawString("O", 23, 71 + 16 * i + Font.getDefaultFont().getAscent());
    				}
    				g.drawStringWithTag(MasterData.MASTER_SKILLS[menus[i].id - 1].name, 33, 71 + 16 * i + Font.getDefaultFont().getAscent());
    				string strPoint = menus[i].point.ToString();
        			g.drawStringNumber(strPoint, 151 - g.getWidthDrawStringNumber(strPoint), 71 + 16 * i + Font.getDefaultFont().getAscent());
    				// The proficiency title is found through the master skill's entry for the
    				// skill's level. Skill ids, levels and skillPointId are 1-based, hence the
    				// minus ones.
    				g.drawStringWithTag(MasterData.MASTER_SKILL_PROFICIENCIES[MasterData.MASTER_SKILLS[menus[i].id - 1].levels[menus[i].level - 1].skillPointId - 1].name, 155, 71 + 16 * i + Font.getDefaultFont().getAscent());
    			}
    			if (i == menuCursor.point) {
    				if (!info.isDraw) {
    					this.cursorIcon.drawMoveImage(g, 5, 61 + 16 * i);
    				}
    				if (menus[i] != null) {
    					// Only the highlighted slot's comment is drawn, and only when that slot
    					// holds a skill.
    					drawComment(g, MasterData.MASTER_SKILLS[menus[i].id - 1].getComment());
    				}
    			}
    		}
    		if (menuCursor.isViewOver()) {
    			ScrollBar.draw(g, 218, 70, 174, menuCursor.viewPoint, menuCursor.viewNum, menuCursor.menuListNum);
    		}
    		if (0 <= menuCursor.point && menuCursor.point < menus.Length && menus[menuCursor.point] != null) {
    			g.setColor(colorBlack);
    			SmartphoneUIFlag.show(32);
    		}
    		g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
    		var str = "OKボタンでスキルの登録、変更ができます。";
    		g.drawStringTop(str, 120 - Font.getDefaultFont().getBBoxWidth(str) / 2, 259);
    		if (info.isDraw) {
    			info.draw(g);
    		}
    	}
    	
    	/// <summary>
    	/// Passes the bottom panel's position and captionLineNum to drawCommentLine, which this
    	/// class calls but does not define.
    	/// </summary>
    	public void drawComment(com.tordetra.ui.Graphics g, string comment) {
    		this.drawCommentLine(g, comment, 12, 277, 240, captionLineNum);
		}
    	
    }

}
