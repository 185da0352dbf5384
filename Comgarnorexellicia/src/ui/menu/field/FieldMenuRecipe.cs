/*
 * Lists the player's learned recipes and lets them start production of one or forget it. Control
 * routes input by priority: an open message box in mesInfo first, then the recipe info panel, then
 * either the list in MODE_NORMAL or the two-row production/forget popup in MODE_SELECT. Choosing
 * production runs isProduction against the player's skills and equipped weapon. It then either
 * adds an item production dialog to the scene or sets a refusal message. Choosing forget raises a
 * yes/no confirmation. When accepted, this sends a delete request, removes the recipe locally and
 * rebuilds the list through setMenu.
 */
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master.item;
using com.garnorex.ellicia.network.protocol.request.player;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.menu.field {
    public class FieldMenuRecipe : MenuJob{
    	/// <summary>
    	/// Modes of the main list, compared as plain ints in control and draw.
    	/// </summary>
    	static int MODE_NORMAL 	= 0;
    	static int MODE_SELECT 	= 1;
    	
    	/// <summary>
    	/// Row indices in the popup; SELECT_NUM is the popup's row count, handed to selectCursor in
    	/// create.
    	/// </summary>
    	static int SELECT_PRODUCTION = 0;
    	static int SELECT_FORGET = 1;
    	static int SELECT_NUM = 2;
    	
    	/// <summary>
    	/// Each message is an array of lines, drawn one per row by drawMesInfo. MES_FORGET is
    	/// recognised by reference, so the yes/no handling only applies to this exact array.
    	/// </summary>
    	static string[] MES_NG_SKILL = new string[] { "必要ｽｷﾙを取得していませ", "ん。" };
    	static string[] MES_NG_SKILL_ENTRY = new string[] { "必要ｽｷﾙを登録していませ", "ん。" };
    	static string[] MES_NG_SKILL_LEVEL = new string[] { "必要ｽｷﾙﾚﾍﾞﾙを満たしてい", "ません。" };
    	static string[] MES_NG_WEAPON = new string[] { "現在の武器では使用できま", "せん。" };
    	static string[] MES_FORGET = new string[] { "本当に忘れますか？" };
    	
    	private int mode;
    	private QuillPen cursorIcon;
    	private int menuViewNum = 14;
    	/// <summary>
    	/// Count of non-null entries in menus, shown against menus.Length in the title bar.
    	/// </summary>
    	private int menuCount;
    	/// <summary>
    	/// May contain null slots; these are drawn as empty rows, and BUTTON1 and BUTTON2 ignore
    	/// them.
    	/// </summary>
    	private com.garnorex.ellicia.master.item.MasterItemRecipe[] menus;
    	private MenuCursor menuCursor;
    	private MenuCursor selectCursor;
    	private Info info;
    
    	/// <summary>
    	/// While non-null, a message box is shown and takes all input. isMesInfo is the yes/no
    	/// choice for the forget confirmation: true is the left option, false the right.
    	/// </summary>
    	private string[] mesInfo;
    	private bool isMesInfo;
    	
    	public FieldMenuRecipe(){
    		isFullScreen = true;
    	}
    	
    	public override void create() {
    		menuCursor = new MenuCursor();
    		menuCursor.viewNum = menuViewNum;
    		selectCursor = new MenuCursor();
    		selectCursor.menuListNum = SELECT_NUM;
    		cursorIcon = new QuillPen();
    		cursorIcon.create();
    		info = new Info();
    		info.create();
    	}
    	public override void dispose() {
    		cursorIcon.dispose();
    		cursorIcon = null;
    		info.dispose();
    		info = null;
    	}
    	/// <summary>
    	/// Resets to the list view with no message or info panel, then reloads recipes from
    	/// FieldData.RECIPE each time the menu opens.
    	/// </summary>
    	public override void open(MenuJob prev) {
    		base.open(prev);
    		mode = MODE_NORMAL;
    		info.isDraw = false;
    		mesInfo = null;
    		this.setMenu();
    	}
    	
    	/// <summary>
    	/// Also called after a deletion. If the cursor now lies past the end of the list, it
    	/// returns to the first row; for example, a list of 5 entries with the cursor at index 5
    	/// resets it to 0.
    	/// </summary>
    	private void setMenu() {
    		menus = FieldData.RECIPE.getMenu();
    		menuCursor.menuListNum = menus.Length;
    		if (menuCursor.point >= menuCursor.menuListNum) {
    			menuCursor.point = 0;
    		}
    		menuCount = 0;
    		for (int i = 0; i < menus.Length; i++) {
    			if (menus[i] != null) {
    				menuCount++;
    			}
    		}
    	}
    	/// <summary>
    	/// Checks the highlighted recipe's skill requirement in order: skill learned, skill
    	/// registered, skill level, then weapon. The first failure stores its message in mesInfo
    	/// and returns false. A needSkillId of 0 means no requirement. Skills are indexed by id
    	/// minus one in both the player inventory and the master table.
    	/// </summary>
    	private bool isProduction(int weaponId) {
    		MasterItemRecipe recipe = menus[menuCursor.point];
    		if (recipe.needSkillId != 0) {
    			Skill skill = com.garnorex.ellicia.data.field.FieldData.PLAYER_SKILL_INVENTORY.skills[recipe.needSkillId - 1];
    			if (skill == null) {
    				mesInfo = MES_NG_SKILL;
    				return false;
    			} else {
    				if (Skill.STATE_NO_USE == skill.state) {
    					mesInfo = MES_NG_SKILL_ENTRY;
    					return false;
    				}
    				// For example, a recipe needing level 3 fails here when the skill is at level
    				// 2.
    				if (recipe.needSkillLevel > skill.level) {
    					mesInfo = MES_NG_SKILL_LEVEL;
    					return false;
    				}
    				com.garnorex.ellicia.master.skill.MasterSkill masterSkill = com.garnorex.ellicia.master.MasterData.MASTER_SKILLS[skill.id-1];
    				// An empty weapon list lets the skill work with any weapon; otherwise weaponId
    				// must match one entry.
    				if (masterSkill.activeMasterWeaponIds.Length != 0) {
    					bool flag = false;
    					for (int i = 0; i < masterSkill.activeMasterWeaponIds.Length; i++) {
    						if (weaponId == masterSkill.activeMasterWeaponIds[i]) {
    							flag = true;
    							break;
    						}
    					}
    					if (!flag) {
    						mesInfo = MES_NG_WEAPON;
    						return false;
    					}
    				}
    			}
    		}
    		return true;
    	}
    	
    	public override void control(com.garnorex.ellicia.framework.scene.FieldScene fs) {
    		if (mesInfo != null) {
    			controlMesInfo();
    		} else {
    			// The info panel takes all input until BUTTON2 or BUTTON3 closes it.
    			if (info.isDraw) {
    				SmartphoneUIFlag.show(SmartphoneUIFlag.MASK_KEY_AXIS);
    				if (Key.isKeyPush(Key.BUTTON3) || Key.isKeyPush(Key.BUTTON2)) {
    					info.isDraw = false;
    				} else {
    					info.control();
    				}
    			} else if (MODE_NORMAL == mode) {
    				this.controlNormal(fs);
    			} else if (MODE_SELECT == mode) {
    				this.controlSelect(fs);
    			}
    		}
    	}
    	
    	private void controlNormal(com.garnorex.ellicia.framework.scene.FieldScene fs) {
    		SmartphoneUIFlag.show(SmartphoneUIFlag.MASK_KEY_AXIS);
    		if (Key.isKeyPush(Key.BUTTON1)) {
    			// Empty slots cannot be chosen, and the popup always opens on the production row.
    			if (menus[menuCursor.point] != null) {
    				// 選択肢
    				mode = MODE_SELECT;
    				selectCursor.point = SELECT_PRODUCTION;
    				// SE
    				fs.sePlayer.play(SEConfig.MENU_SELECT);
    			}
    		} else if (Key.isKeyPush(Key.BUTTON3)) { // 終了
    			close(fs);
    		} else if (Key.isKeyPush(Key.BUTTON2)) { // 解説描画
    			if (menus[menuCursor.point] != null) {
    				info.setRecipe(menus[menuCursor.point].id);
    				info.isDraw = true;
    			}
    		} else if (Key.isKeyLongDown(Key.UP, 5) || Key.isKeyPush(Key.UP)) {
    			// upLoop and downLoop are used here, so moving past either end of the list wraps
    			// around.
    			menuCursor.upLoop();
    			cursorIcon.change();
    			// SE
    			fs.sePlayer.play(SEConfig.MENU_MOVE);
    		} else if (Key.isKeyLongDown(Key.DOWN, 5) || Key.isKeyPush(Key.DOWN)) {
    			menuCursor.downLoop();
    			cursorIcon.change();
    			// SE
    			fs.sePlayer.play(SEConfig.MENU_MOVE);
    		}
    	}
    	private void controlSelect(com.garnorex.ellicia.framework.scene.FieldScene fs) {
    		SmartphoneUIFlag.show(SmartphoneUIFlag.MASK_KEY_AXIS);
    		// BUTTON1 always returns to the list, whether a dialog opened, a refusal message was
    		// set or the confirmation was raised. A message set here takes over input on later
    		// calls.
    		if (Key.isKeyPush(Key.BUTTON1)) {
    			if (SELECT_PRODUCTION == selectCursor.point) {
    				// The weapon id comes from the player character's model, which this cast
    				// requires to be a PCModel.
    				int weaponId = ((com.garnorex.ellicia.character.model.PCModel)fs.pc.model).getWeaponId();
    				if (isProduction(weaponId)) {
    					FieldItemProductionDialog dialog = new FieldItemProductionDialog(fs, (menus[menuCursor.point]).id, false);
    					dialog.create();
    					fs.dialog.add(dialog);
    				}
    			} else if (SELECT_FORGET == selectCursor.point) {
    				// 削除確認
    				mesInfo = MES_FORGET;
    				// The confirmation starts on the right option, so pressing BUTTON1 straight
    				// away closes it without deleting.
    				isMesInfo = false;
    			}
    			mode = MODE_NORMAL;
    			// SE
    			fs.sePlayer.play(SEConfig.MENU_SELECT);
    		} else if (Key.isKeyPush(Key.BUTTON3)) { // 終了
    			mode = MODE_NORMAL;
    		} else if (Key.isKeyLongDown(Key.UP, 5) || Key.isKeyPush(Key.UP)) {
    			selectCursor.upLoop();
    			// SE
    			fs.sePlayer.play(SEConfig.MENU_MOVE);
    		} else if (Key.isKeyLongDown(Key.DOWN, 5) || Key.isKeyPush(Key.DOWN)) {
    			selectCursor.downLoop();
    			// SE
    			fs.sePlayer.play(SEConfig.MENU_MOVE);
    		}
    	}
    	
    	/// <summary>
    	/// BUTTON1 closes any message. Only for the forget confirmation, with the left option
    	/// chosen, does it first delete the recipe. The request and the local delete both read
    	/// menus at the cursor, so setMenu, which replaces menus, has to come after them.
    	/// </summary>
    	private void controlMesInfo() {
    		SmartphoneUIFlag.show(SmartphoneUIFlag.MASK_KEY_AXIS);
    		if (Key.isKeyPush(Key.BUTTON1)) {
    			if (MES_FORGET == mesInfo) {
    				if (isMesInfo) {
    					// 終了
    					PlayerRecipeDelete delete = new PlayerRecipeDelete(menus[menuCursor.point].id);
    					NetworkThread.gameServerTCPConnector.add(delete);
    					FieldData.RECIPE.delete(menus[menuCursor.point].id);
    					// データを合わせる
    					this.setMenu();
    				}
    			}
    			mesInfo = null;
    		} else if (Key.isKeyPush(Key.BUTTON3)) { // 終了
    			mesInfo = null;
    		} else if (Key.isKeyPush(Key.LEFT)) {
    			isMesInfo = true;
    		} else if (Key.isKeyPush(Key.RIGHT)) {
    			isMesInfo = false;
    		}
    	}
    	
    	/// <summary>
    	/// Runs regardless of mode or message, so the quill keeps animating even behind a popup.
    	/// </summary>
    	public override void update(com.garnorex.ellicia.framework.scene.FieldScene fs) {
    		cursorIcon.nextImage();
    		menuCursor.checkView();
    	}
    	public override void draw(com.tordetra.ui.Graphics g) {
    		// メニュー背景
    		Tools_common.drawMenuBack();
    		// タイトル
    		ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
    		g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
    		g.drawString("ﾚｼﾋﾟﾘｽﾄ", 99, 6 + Font.getDefaultFont().getAscent());
    		// 状態
    		string str = menuCount.ToString() + "/" + menus.Length.ToString();
    		g.drawString(str, 225 - Font.getDefaultFont().getBBoxWidth(str), 6 + Font.getDefaultFont().getAscent());
    		drawNormal(g);
    		if (MODE_SELECT == mode) {
    			drawSelect(g);
    		}
    		drawInfo(g);
    		drawMesInfo(g);
    	}
    	/// <summary>
    	/// Draws only the rows from viewPoint onward, 17 pixels apart; empty slots get a background
    	/// bar with no name. The quill is drawn here only while the list itself has focus.
    	/// </summary>
    	private void drawNormal(com.tordetra.ui.Graphics g) {
    		// 羊皮紙
    		ImageParchment.drawParchment(g, 24, 40, 8, 11);	// 表
    		// メニュー
    		for (int i = 0; i < menuCursor.viewNum; i++) {
    			if (menuCursor.menuListNum <= menuCursor.viewPoint + i) {
    				break;
    			}
    			// 背景
    			g.setColor(Graphics.getColorOfRGB(48, 28, 7));
    			g.fillRect(42, 55 + 17 * i, 156, 14);
    			if (menus[menuCursor.viewPoint + i] != null) {
    				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
    				g.drawString(menus[menuCursor.viewPoint + i].name, 43, 56 + 17 * i + Font.getDefaultFont().getAscent());
    			}
    			// カーソル
    			if (MODE_NORMAL == mode && !info.isDraw && mesInfo == null) {
    				if (menuCursor.viewPoint + i == menuCursor.point) {
    					this.cursorIcon.drawMoveImage(g, 20, 47 + 17 * i);
    				}
    			}
    		}
    		if (menuCursor.isViewOver()) {
    			ScrollBar.draw(g, 200, 55, 235, menuCursor.viewPoint, menuCursor.viewNum, menuCursor.menuListNum);
    		}
    	}
    	private void drawSelect(com.tordetra.ui.Graphics g) {
    		int x = 42;
    		// The popup opens just below the highlighted row and moves up 50 if its 36-pixel
    		// height would pass y 320. For a row 13 below viewPoint, y is 69 + 221 = 290, and 290
    		// + 36 = 326, so y becomes 240.
    		int y = 69 + 17 * (menuCursor.point - menuCursor.viewPoint);
    		if (320 < y + 36) {
    			y -= 50;
    		}
    		ImagePanel.drawPanel(g, x, y, 58, 36, ImageUI.panelCornerS, com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
    		// 背景
    		g.setColor(Graphics.getColorOfRGB(120, 120, 120));
    		// The highlight bar moves in 14-pixel steps with selectCursor.point, matching the
    		// label spacing below.
    		g.fillRect(x + 4, y + 4 + 14 * selectCursor.point, 50, 14);
    		// 文字
    		g.setColor(Graphics.getColorOfRGB(255, 255, 255));
    		g.drawString("生産する", x + 5, y + 5 + 14 * SELECT_PRODUCTION + Font.getDefaultFont().getAscent());
    		g.drawString("忘れる", x + 5, y + 5 + 14 * SELECT_FORGET + Font.getDefaultFont().getAscent());
    		// カーソル
    		if (mesInfo == null) {
    			// Hidden while a message box is up, so the message's own quill is the only one
    			// shown for it.
    			this.cursorIcon.drawMoveImage(g, x - 18, y - 3 + 14 * selectCursor.point);
    		}
    	}
    	private void drawInfo(com.tordetra.ui.Graphics g) {
    		if (info.isDraw) {
    			info.draw(g);
    		}
    	}
    	private void drawMesInfo(com.tordetra.ui.Graphics g) {
    		if (mesInfo == null) {
    			return;
    		}
    		ImageParchment.drawParchment(g, 36, 124, 7, 3);	// 表
    		g.setColor(Graphics.getColorOfRGB(0, 0, 0));
    		for (int i = 0; i < mesInfo.Length; i++) {
    			g.drawString(mesInfo[i], 48, 136 + 14 * i + Font.getDefaultFont().getAscent());
    		}
    		// The quill sits beside the chosen answer, at x 48 for the left option and 108 for the
    		// right. Other messages show a single OK.
    		if (MES_FORGET == mesInfo) {
    			g.drawString("はい", 72, 175 + Font.getDefaultFont().getAscent());
    			g.drawString("いいえ", 132, 175 + Font.getDefaultFont().getAscent());
    			if (isMesInfo) {
    				this.cursorIcon.drawMoveImage(g, 48, 165);
    			} else {
    				this.cursorIcon.drawMoveImage(g, 108, 165);
    			}
    		} else {
    			g.drawString("OK", 114, 175 + Font.getDefaultFont().getAscent());
    			this.cursorIcon.drawMoveImage(g, 90, 165);
    		}
    	}
    	
    }

}
