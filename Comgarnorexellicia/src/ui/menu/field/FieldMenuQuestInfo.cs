/*
 * Shows one quest's details in a full-screen menu. Opening it queues a detail request for the
 * chosen quest title. Update polls that request until its data arrives, and draw renders the
 * title, up to three wrapped lines of description and a scrollable list of objectives. Objectives
 * are monster targets followed by item targets, treated as one combined list whose index is split
 * by the monster count. The cursor's point is the scroll offset of that list, not a selected row.
 */
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.item;
using com.garnorex.ellicia.network.protocol.request.player;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.menu.field {
    public class FieldMenuQuestInfo : MenuJob{
    	private string title = "ｸｴｽﾄ詳細";
    	/// <summary>
    	/// Number of objective rows visible at once; it drives both the scroll range and the scroll
    	/// bar thumb size.
    	/// </summary>
    	private int menuViewNum = 11;
    	private int captionLineNum = 3;
    	private com.garnorex.ellicia.quest.QuestTitle questTitle;
    	private com.garnorex.ellicia.quest.QuestInfo questInfo;
    	/// <summary>
    	/// Update and draw both read its datas field, and treat null as still loading.
    	/// </summary>
    	private com.garnorex.ellicia.network.protocol.request.player.QuestInfoRequest questInfoReq;
    	private MenuCursor menuCursor;
    	int colorWhite = com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255);
    	int colorBlack = com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0);
    	int colorGreen = com.tordetra.ui.Graphics.getColorOfRGB(0, 255, 0);
    	int colorBlue = com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 0);
    	int colorScrollBar = com.tordetra.ui.Graphics.getColorOfRGB(80, 80, 80);
    	int colorNameBack = com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7);
    	
    	public FieldMenuQuestInfo(){
    		isFullScreen = true;
    	}
    	
    	public override void create() {
    		menuCursor = new MenuCursor();
    	}
    	public override void dispose() {
    		
    	}
    	
    	/// <summary>
    	/// Sets questTitle before draw reads questTitle.name. Clearing questInfo makes update parse
    	/// the new reply instead of keeping the last quest's details.
    	/// </summary>
    	public void open(MenuJob prev, com.garnorex.ellicia.quest.QuestTitle title) {
    		base.open(prev);

    		questTitle = title;
    		questInfo = null;
    		
    		// クエストの詳細を取得
    		this.questInfoReq = new com.garnorex.ellicia.network.protocol.request.player.QuestInfoRequest(this.questTitle.id);
    		NetworkThread.gameServerTCPConnector.add(this.questInfoReq);
    	}
    	public override void control(com.garnorex.ellicia.framework.scene.FieldScene fs) {
    		if (Key.isKeyPush(Key.BUTTON3)) { // 終了
    			close(fs);
    		} else if (Key.isKeyLongDown(Key.UP, 5) || Key.isKeyPush(Key.UP)) {
    			menuCursor.up();
    		} else if (Key.isKeyLongDown(Key.DOWN, 5) || Key.isKeyPush(Key.DOWN)) {
    			menuCursor.down();
    		}
    	}
    	public override void update(com.garnorex.ellicia.framework.scene.FieldScene fs) {
    		// Runs once per reply: once questInfo is set, this block is skipped.
    		if (questInfo == null && questInfoReq.datas != null) {
    			// An empty reply leaves questInfo null. Since datas is no longer null, draw then
    			// shows neither the details nor the loading text.
    			if (this.questInfoReq.datas.Length == 0) {
    				// エラー
    				return;
    			}
    			questInfo = ((com.garnorex.ellicia.quest.QuestInfo[])questInfoReq.datas)[0];
    			menuCursor.point = 0;
    			// menuListNum counts scroll positions, not rows. With 15 objectives and 11 visible
    			// rows it is 15 - 11 + 1 = 5, giving five positions, where position 4 shows
    			// objectives 4 to 14. With 11 or fewer objectives there is one position.
    			if (menuViewNum >= questInfo.mobNames.Length + questInfo.itemNameIds.Length) {
    				menuCursor.menuListNum = 1;
    			} else {
    				menuCursor.menuListNum = questInfo.mobNames.Length + questInfo.itemNameIds.Length - menuViewNum + 1;
    			}
    		}
    	}
    	public override void draw(com.tordetra.ui.Graphics g) {
    		// メニュー背景
    		Tools_common.drawMenuBack();
    		// タイトル
    		ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
    		g.setColor(colorWhite);
    		g.drawString(title, 96, 6 + Font.getDefaultFont().getAscent());
    		// 羊皮紙
    		ImageParchment.drawParchment(g, 12, 40, 9, 11);
    		// クエスト名
    		g.setColor(colorBlack);
    		g.drawString(questTitle.name, 24, 52 + Font.getDefaultFont().getAscent());
    		g.drawLine(24, 66, 216, 66);
    		if (questInfo != null) {
    			// クエストの内容
    			drawComment(g, questInfo.comment);
    			g.drawLine(24, 111, 216, 111);
    			// 目的
    			for (int i = 0; i < menuViewNum; i++) {
    				// point indexes the combined list: values below mobNames.Length are monsters,
    				// and the rest are items offset by that length.
    				int point = menuCursor.point + i;
    				if (questInfo.mobNames.Length + questInfo.itemNameIds.Length <= point) {
    					break;
    				}
    				// 背景
    				g.setColor(colorNameBack);
    				g.fillRect(24, 114 + 16 * i, 142, 14);
    				g.fillRect(168, 114 + 16 * i, 20, 14);
    				g.fillRect(196, 114 + 16 * i, 20, 14);
    				// / マーク
    				g.setColor(colorBlack);
    				g.drawString("/", 189, 115 + 16 * i + Font.getDefaultFont().getAscent());
    				// 名前,量,必要量
    				string name = null;
    				string num = null;
    				string reqNum = null;
    				if (questInfo.mobNames.Length > point) {
    					name = questInfo.mobNames[point];
    					num = questInfo.mobNums[point].ToString();
    					reqNum = questInfo.mobTargetNums[point].ToString();
    					g.setColor(colorGreen);
    				} else {
    					// Item names come from the comment master table, looked up with a 1-based
    					// id, hence the minus one.
    					name = MasterData.MASTER_COMMENTS[questInfo.itemNameIds[point - questInfo.mobNames.Length] - 1].comment;
    					num = questInfo.itemNums[point - questInfo.mobNames.Length] + "";
    					reqNum = questInfo.itemTargetNums[point - questInfo.mobNames.Length] + "";
    					g.setColor(colorBlue);
    				}
    				g.drawString(name, 25, 115 + 16 * i + Font.getDefaultFont().getAscent());
    				g.setColor(colorWhite);
    				// Current and required counts are right-aligned against x 187 and x 215, on
    				// either side of the slash.
    				g.drawString(num, 187 - Font.getDefaultFont().getBBoxWidth(num), 115 + 16 * i + Font.getDefaultFont().getAscent());
    				g.drawString(reqNum, 215 - Font.getDefaultFont().getBBoxWidth(reqNum), 115 + 16 * i + Font.getDefaultFont().getAscent());
    			}
    			// スクロールバー
    			drawScrollBar(g);
    		} else {
    			// The loading text shows only while no reply has arrived.
    			if (questInfoReq.datas == null) {
    				g.setColor(colorBlack);
    				g.drawString("詳細取得中…", 60 + 24, 170 + Font.getDefaultFont().getAscent());
    			}
    		}
    	}
    	
    	public void drawComment(com.tordetra.ui.Graphics g, string comment) {
    		int lineStart = 0;
    		int lineEnd = 0;
    		for (int i = 0; i < captionLineNum; i++) {
    			// getLineBreak gives the end index of the text that fits in 192 pixels from
    			// lineStart. When it makes no progress the comment is used up, and the loop stops
    			// early.
    			lineEnd = Font.getDefaultFont().getLineBreak(comment, lineStart, comment.Length - lineStart, 192);
    			if (lineStart == lineEnd) {
    				break;
    			} else {
    				g.drawString(comment.substring(lineStart, lineEnd), 24, 69 + 14 * i + Font.getDefaultFont().getAscent());
    				lineStart = lineEnd;
    			}
    		}
    	}
    	
    	/// <summary>
    	/// all is the total objective count. With 15 objectives at point 2, integer division puts
    	/// the thumb at 115 + 344 / 15 = 137, with a height of 1892 / 15 + 1 = 127 pixels.
    	/// </summary>
    	private void drawScrollBar(com.tordetra.ui.Graphics g) {
    		int all = questInfo.mobNames.Length + questInfo.itemNameIds.Length;
    		// 全部表示できているのでなにも表示しない
    		if (menuViewNum >= all) {
    			return;
    		}
    		// バー
    		g.setColor(colorScrollBar);
    		g.drawRect(219, 114, 2, 173);
    		// つまみ
    		g.fillRect(220, 115 + 172 * menuCursor.point / all, 1, 172 * menuViewNum / all + 1);
    	}
    	
    }

}
