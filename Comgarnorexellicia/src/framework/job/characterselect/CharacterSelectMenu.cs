/*
 * Runs the character select screen: it lists the account's characters page by page, lets the
 * player pick, create or delete one, then picks a channel and logs in. create() builds one model
 * per account character, and setCharacter() copies the current page of them into the scene's
 * drawCharacters slots. control() runs once per frame as a state machine over the MODE_ constants,
 * and draw() paints the panel that matches the current mode. The network calls block, so the
 * channel list fetch, the login and the relogin after a suspend each run on loginThread; control()
 * does nothing else while that thread is alive.
 */
using System;
using System.Threading;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.character.action;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.world;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.network.protocol.request.master;
using com.garnorex.ellicia.network.protocol.set;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.ui;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.util;
using com.tordetra.ui;
using com.tordetra.ui.util3d;
using FONT = com.tordetra.ui.Font;

namespace com.garnorex.ellicia.framework.job.characterselect
{
	public class CharacterSelectMenu {
		/// <summary>
		/// Scene that owns accPlayer, drawCharacters, basePositions and centerPoint, all of which
		/// this menu reads and writes.
		/// </summary>
		private CharacterSelectScene csScene;

		/// <summary>
		/// Current state, one of the MODE_ values below; both control() and draw() branch on it.
		/// </summary>
		private int mode;
		private const int MODE_NORMAL = 0;
		private const int MODE_MENU = 1;
		private const int MODE_CHANGE_RIGHT = 2;
		private const int MODE_CHANGE_LEFT = 3;
		private const int MODE_CHANGE_BACK = 4;
		private const int MODE_CHANNEL = 5;
		private const int MODE_DELETE = 6;
		private const int MODE_DELETE_EXECUTE = 7;

		/// <summary>
		/// Slot index within the current page, not an index into accPlayer; the absolute index is
		/// page.point * CharacterSelectScene.CHARACTER_MAX + cursor.point.
		/// </summary>
		private MenuCursor cursor;
		private MenuCursor page;
		private const int MENU_NUM = 3;
		private const int MENU_NEW = 0;
		private const int MENU_DELETE = 1;
		private const int MENU_TITLE = 2;
		private MenuCursor menuCursor;

		/// <summary>
		/// Opacity of the white curtain used for page changes, kept between 0 and 255.
		/// </summary>
		private int alpha;

		private MasterChannel[] mstChannels;
		/// <summary>
		/// Number of channel rows visible at once in the channel panel.
		/// </summary>
		private int viewChannel = 4;
		private MenuCursor channelCursor;

		/// <summary>
		/// Selection in the delete dialog: true when "はい" is chosen.
		/// </summary>
		private bool isYes;

		/// <summary>
		/// Countdown of the delete timer; drawDeleteExecute shows it divided by 10 as seconds, so
		/// 300 shows 30.
		/// </summary>
		private int deleteCount;
		private int deleteCountMax = 300;

		private QuillPen cursorIcon;
		private ImagePageCursor pageIcon;

		private OtherPlayerCharacter[] playerCharacters;

		/// <summary>
		/// Worker thread for the blocking network calls; while it is alive, control() returns early
		/// and draw() shows the connecting image.
		/// </summary>
		private Thread loginThread;
		public int autoReloginStep;

		/// <summary>
		/// Only sets the initial state; create() must be called before control() or draw().
		/// </summary>
		public CharacterSelectMenu(CharacterSelectScene css) {
			this.csScene = css;
			mode = MODE_NORMAL;
			alpha = 0;

			SystemTool.println("CharacterSelectMenu()");
		}
		
		public void create(){
			cursorIcon = new QuillPen();
			cursorIcon.create();
			// ｷｬﾗｸﾀｰが存在する場合
			if (csScene.accPlayer.Length != 0) {
				pageIcon = new ImagePageCursor();
				pageIcon.create(Graphics.getColorOfRGB(197, 71, 23));
	
	
				createCharacter();
	
				cursor = new MenuCursor();
				page = new MenuCursor();
	
				// While a character can still be created, an extra slot for the new entry is
				// counted. With three slots per page and three characters, 3 / 3 + 1 = 2 pages; at
				// the account limit, the (length - 1) form stops a full last page from adding an
				// empty one.
				if (playerCharacters.Length < MasterData.CHARACTER_MAX) {
					page.menuListNum = ((playerCharacters.Length / CharacterSelectScene.CHARACTER_MAX) + 1);
				}
				else {
					page.menuListNum = (((playerCharacters.Length-1) / CharacterSelectScene.CHARACTER_MAX) + 1);
				}
				// Runs after page is set up, because setCharacter reads page.point and
				// page.menuListNum.
				setCharacter();
	
				menuCursor = new MenuCursor();
				menuCursor.menuListNum = MENU_NUM;
	
				// ビューチャンネルの設定
				channelCursor = new MenuCursor();
				channelCursor.viewNum = viewChannel;
			}
		}

		/// <summary>
		/// Builds one OtherPlayerCharacter per account character, in accPlayer order, so
		/// playerCharacters[i] always matches accPlayer[i]. Each starts at the base position of its
		/// slot on its page (i modulo the per-page count). Scale is looked up with sex - 1, so sex
		/// is taken as 1-based.
		/// </summary>
		private void createCharacter() {
			playerCharacters = new OtherPlayerCharacter[csScene.accPlayer.Length];
			for (int i=0; i<csScene.accPlayer.Length; i++) {
				playerCharacters[i] = new OtherPlayerCharacter(
					csScene.accPlayer[i].id,
					csScene.accPlayer[i].name,
					csScene.accPlayer[i].sex,
					new Vector3D(csScene.basePositions[i % CharacterSelectScene.CHARACTER_MAX]),
					0,
					CharacterConfig.SCALES[csScene.accPlayer[i].sex - 1]
				);

				PCModel pcModel = new PCModel(csScene.accPlayer[i].sex, csScene.accPlayer[i].hairId, csScene.accPlayer[i].hairColorId, csScene.accPlayer[i].faceId);
				pcModel.setViewType(PCModel.VIEW_TYPE_FULL);
				pcModel.setItems(csScene.accPlayer[i].equipMasters, csScene.accPlayer[i].avatarMasters);
				playerCharacters[i].setModel(pcModel);
			}
		}

		/// <summary>
		/// Mirrors create(): pageIcon and playerCharacters are released only under the same
		/// non-empty check that created them.
		/// </summary>
		public void dispose(){
			cursorIcon.dispose();
			cursorIcon = null;
			// ｷｬﾗｸﾀｰが存在する場合
			if (csScene.accPlayer.Length != 0) {
				pageIcon.dispose();
				pageIcon = null;
				
				for (int i=0; i<playerCharacters.Length; i++) {
					playerCharacters[i].dispose();
					playerCharacters[i] = null;
					Tools_common.SystemGCCollect();
				}
				playerCharacters = null;
				Tools_common.SystemGCCollect();
			}
		}		

		/// <summary>
		/// Returns the slot on the current page, not the absolute character index; valid only after
		/// create() with at least one character.
		/// </summary>
		public int getSelectCharacter() {
			return cursor.point;
		}

		/// <summary>
		/// Sets how many slots the current page offers, then fills drawCharacters for that page. On
		/// the last page the count is the remainder, including the new-character slot while under
		/// the limit. With three per page and four characters, (4 + 1) % 3 = 2. A remainder of 0
		/// means the last page is full, so the full per-page count is used.
		/// </summary>
		private void setCharacter() {
			if (playerCharacters.Length < MasterData.CHARACTER_MAX) {
				cursor.menuListNum = (playerCharacters.Length + 1) % CharacterSelectScene.CHARACTER_MAX;
			}
			else {
				cursor.menuListNum = playerCharacters.Length % CharacterSelectScene.CHARACTER_MAX;
			}
			// Pulls the cursor back when the new page has fewer slots than the cursor's current
			// position.
			if (page.point == page.menuListNum - 1 && cursor.menuListNum != 0) {
				if (cursor.menuListNum <= cursor.point) {
					cursor.point = cursor.menuListNum - 1;
				}
			}
			else {
				cursor.menuListNum = CharacterSelectScene.CHARACTER_MAX;
			}

			// ｷｬﾗｸﾀｰ 情報のセット
			for (int i=0; i<csScene.drawCharacters.Length; i++) {
				// Slots past the last character are set to null; drawNormal stops listing names at
				// the first null.
				if (playerCharacters.Length <= page.point * CharacterSelectScene.CHARACTER_MAX + i) {
					csScene.drawCharacters[i] = null;
				}
				else {
					csScene.drawCharacters[i] = playerCharacters[page.point * CharacterSelectScene.CHARACTER_MAX + i];
					// The selected character stands at the centre with no action. The others go
					// back to their base positions in an already finished sit-down pose, so they
					// appear seated at once rather than playing the animation.
					if (i == cursor.point) {
						csScene.drawCharacters[i].position.set(csScene.centerPoint);
						csScene.drawCharacters[i].action = null;
					}
					else {
						csScene.drawCharacters[i].position.set(csScene.basePositions[i]);
						SitdownAction sitdownAction = new SitdownAction(csScene.drawCharacters[i]);
						sitdownAction.createFinish();
						csScene.drawCharacters[i].action = sitdownAction;
					}
					// Pending actions, footsteps and facing are cleared so that characters moved
					// between pages don't carry state from their previous slot.
					csScene.drawCharacters[i].reserveAction = null;
					csScene.drawCharacters[i].footstep      = null;
					csScene.drawCharacters[i].degree        = 0;
				}
			}
		}

		/// <summary>
		/// Runs on loginThread. It fetches world 1 from the game server, sorts its channels and
		/// switches to MODE_CHANNEL. On a missing or empty result it shows an error and returns
		/// with the mode unchanged, so the player stays in MODE_NORMAL.
		/// </summary>
		private void modeChannel(){
			Tools_common.timeMeasurerStart("modeChannel()");
			GameServerHttpConnector conn = new GameServerHttpConnector(NetworkConfig.GAME_SERVER);

			MasterWorldRequest request = new MasterWorldRequest();
			request.requestByIds(new int[] {
						1
									});
			conn.add(request);
			Tools.trace("modeChannel");
			conn.request(false);

			if (request.datas == null) {
				DialogUtil.showError("Error", "ﾁｬﾝﾈﾙの取得に失敗しました。");
				return;
			}
			if (request.datas.Length == 0) {
				DialogUtil.showError("Error", "ﾛｸﾞｲﾝできるﾁｬﾝﾈﾙがありません。");
				return;
			}

			mstChannels = ((MasterWorld)request.datas[0]).channels;
			
			//停止状態は一番ﾘｽﾄの下に持ってくれる
			for (int i=1 ; i<mstChannels.Length ; i++){
				for(int j = i; j>0; j--){
					bool change = false;
					// An entry with an empty tcpURL never moves up, which ends this pass.
					if("".Equals(mstChannels[j].tcpURL)){
						break;
					}
					
					if("".Equals(mstChannels[j-1].tcpURL)){
						change = true;
					}else if(MasterChannel.STATE_STOP != mstChannels[j].state){
						if(MasterChannel.STATE_STOP == mstChannels[j-1].state){
							change = true;
						}else if(mstChannels[j].state < mstChannels[j-1].state){
							change = true;
						}
					}
					
					if(!change){
						break;
					}
					
					//入れ替え作業
					MasterChannel chi = mstChannels[j];
					mstChannels[j]    = mstChannels[j-1];
					mstChannels[j-1]  = chi;
				}
			}

			// The cursor is reset and sized to the sorted list before the mode changes, so
			// drawChannel never sees a stale range.
			channelCursor.point = 0;
			channelCursor.menuListNum = mstChannels.Length;
			mode = MODE_CHANNEL;
			Tools_common.timeMeasurerStop();
		}
		/**
		 *  ログイン、キャラ選択
		 */
		private void login() {
			// The no-GC period opened here is closed at the end; there are no early returns in
			// between.
			Tools_common.setNoGcPeriod(8000);
			Tools_common.timeMeasurerStart("login");
			AccountPlayer accPlayer = csScene.accPlayer[page.point*CharacterSelectScene.CHARACTER_MAX + cursor.point];
			MasterChannel mstChannel = mstChannels[channelCursor.point];

			GameServerHttpConnector conn = new GameServerHttpConnector(mstChannel.httpURL);
			// Resets a static counter on the connector class before this connection's requests are
			// sent.
			GameServerHttpConnector.netGuide = 0;
			PlayerSignal loginRequest = new PlayerSignal(accPlayer.id);
			loginRequest.login();
			conn.add(loginRequest);

			// The second PlayerSignal is queued on the same connection as the login signal, so
			// both go out in the single request() call below.
			PlayerSignal setupRequest = new PlayerSignal(accPlayer.id);
			setupRequest.continueTimeOut(900);
			conn.add(setupRequest);

			conn.request(false);

			if (loginRequest.result) {
				// The field index is mstFieldId - 1, so field ids are 1-based.
				if (FieldData.load(mstChannel, accPlayer, loginRequest.playerPosition)) {
					Ellicia.gameThread.reserveScene = new FieldScene(MasterData.MASTER_FIELDS[FieldData.PLAYER_POSITION.mstFieldId - 1]);
				}
				else {
					DialogUtil.showError("Error", "接続に失敗しました。");
					Ellicia.gameThread.reserveScene = new TitleScene();
				}
			}
			else if (AccountCertification.ERROR_ALREADY_LOGIN == loginRequest.error) {
				DialogUtil.showError("Error", "前回のアカウント情報が\n" +
				                              "残っているためログインできません。\n" +
				                              "しばらく時間をおいてから、\n" +
				                              "再度ログインをお願いします。");
				Ellicia.gameThread.reserveScene = new TitleScene();
			}
			else {
				DialogUtil.showError("Error", "ログインに失敗しました。暫くしてからログインしてください。");
				Ellicia.gameThread.reserveScene = new TitleScene();
			}
			Tools_common.endNoGcPeroid();
			Tools_common.timeMeasurerStop();
		}

		/**
		 * 復帰後の再ログイン
		 */
		private void reloginAfterSuspend() {

			bool error = false;
			GameServerHttpConnector conn = new GameServerHttpConnector(NetworkConfig.GAME_SERVER);
			AccountCertification request = new AccountCertification();
			conn.add(request);
			conn.request(false);
			Tools.trace("result="+request.result);
			if (request.result) {
				AccountConfigRequest request1 = new AccountConfigRequest();
				conn.add(request1);
				conn.request(false);
				if(NewChatWindow.smartphoneChatWindow != null){
					NewChatWindow.createFrame();
				}
			}else{
				// 認証失敗
				Tools.trace("certification error");
				error = true;
			}

			if (error) {	// 認証失敗したら、タイトルへ
				DialogUtil.showError("Error", "通信に失敗しました。");
				Ellicia.gameThread.reserveScene = new TitleScene();
			}
		}
		
		/// <summary>
		/// Called once per frame. Only one branch handles input each frame, and the smartFlag it
		/// leaves behind picks between SmartphoneUIFlag.show(1) and show(2) at the end.
		/// </summary>
		public void control() {
    		// 復帰後の再ログイン
			if(loginThread != null){
				if(!loginThread.IsAlive){
					loginThread = null;
				}
				return;
			}
    		// The flag is cleared before the thread starts, so a single relogin is started for
    		// each time the flag is set.
    		if(GLView1.mReloginCharacterSelectHeadFlag){
    			GLView1.mReloginCharacterSelectHeadFlag = false;
				loginThread = new Thread(reloginAfterSuspend);
				loginThread.Start();
    			return;
    		}
			bool smartFlag = false;
			// ｷｬﾗｸﾀｰが存在しない場合
			if (csScene.accPlayer.Length == 0) {
				smartFlag = true;
				if (Key.isKeyPush(20)) {
					Ellicia.gameThread.reserveScene = new CharacterCreateScene(csScene);
				}
				else if (Key.isKeyPush(32)) {
					Ellicia.gameThread.reserveScene = new TitleScene();	// タイトルへ
				}
			}
			else if (MODE_NORMAL == mode) {
				if (Key.isKeyPush(20)) {
					// A cursor past the last character sits on the new-character slot, so
					// confirming it opens character creation instead of the channel list.
					if (playerCharacters.Length <= page.point * CharacterSelectScene.CHARACTER_MAX + cursor.point) {
						Ellicia.gameThread.reserveScene = new CharacterCreateScene(csScene);
					}
					else {
						loginThread = new Thread(modeChannel);
						loginThread.Start();
					}
				}
				else if (Key.isKeyPush(21)) {
					mode = MODE_MENU;
				}
				else if (Key.isKeyPush(17)) {
					cursor.upLoop();
				}
				else if (Key.isKeyPush(19)) {
					cursor.downLoop();
				}
				else if (Key.isKeyDown(16)) {
					if (1 < page.menuListNum) {
						mode = MODE_CHANGE_LEFT;
					}
				}
				else if (Key.isKeyDown(18)) {
					if (1 < page.menuListNum) {
						mode = MODE_CHANGE_RIGHT;
					}
				}
				else if (Key.isKeyPush(32)) {
					// Guards against replacing a scene already reserved in an earlier frame.
					if (Ellicia.gameThread.reserveScene == null) {
						Ellicia.gameThread.reserveScene = new TitleScene();	// タイトルへ
					}
				}
			}
			else if (MODE_MENU == mode) {
				smartFlag = true;
				if (Key.isKeyPush(20)) {
					if (MENU_NEW == menuCursor.point) {
						// New is accepted only while below the account limit; drawMenu greys the
						// entry under the same condition.
						if (MasterData.CHARACTER_MAX > csScene.accPlayer.Length) {
							Ellicia.gameThread.reserveScene = new CharacterCreateScene(csScene);
						}
					}
					else if (MENU_DELETE == menuCursor.point) {
						// Delete requires the cursor to be on an existing character; isYes starts
						// false so the dialog defaults to "いいえ".
						if (playerCharacters.Length > page.point * CharacterSelectScene.CHARACTER_MAX + cursor.point) {
							isYes = false;
							mode = MODE_DELETE;
						}
					}
					else if (MENU_TITLE == menuCursor.point) {
						Ellicia.gameThread.reserveScene = new TitleScene();
					}
				}
				else if (Key.isKeyPush(32)) {
					mode = MODE_NORMAL;
				}
				else if (Key.isKeyPush(21)) {
					mode = MODE_NORMAL;
				}
				else if (Key.isKeyPush(17)) {
					menuCursor.upLoop();
				}
				else if (Key.isKeyPush(19)) {
					menuCursor.downLoop();
				}
			}
			else if (MODE_CHANGE_RIGHT == mode) {
				// The fade in takes seven frames: 37 * 7 = 259 is clamped to 255. The page is
				// flipped and re-filled only once the curtain is fully opaque, so the swap is
				// hidden.
				this.alpha += 37;
				if (255 <= alpha) {
					this.alpha = 255;
					page.downLoop();
					setCharacter();
					mode = MODE_CHANGE_BACK;
				}
			}
			else if (MODE_CHANGE_LEFT == mode) {
				this.alpha += 37;
				if (255 <= alpha) {
					this.alpha = 255;
					page.upLoop();
					setCharacter();
					mode = MODE_CHANGE_BACK;
				}
			}
			else if (MODE_CHANGE_BACK == mode) {
				// The fade out also takes seven frames: 255 - 37 * 7 = -4 is clamped to 0, and
				// input resumes in MODE_NORMAL.
				this.alpha -= 37;
				if (0 >= alpha) {
					this.alpha = 0;
					mode = MODE_NORMAL;
				}
			}
			else if (MODE_CHANNEL == mode) {
				smartFlag = true;
				if (Key.isKeyPush(20)) {
					// Channels whose isLogin is false are shown greyed and ignore the confirm key.
					if (mstChannels[channelCursor.point].isLogin) {
						loginThread = new Thread(login);
						loginThread.Start();
					}
				}
				else if (Key.isKeyPush(32)) {
					mode = MODE_NORMAL;
				}
				else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17)) {
					channelCursor.upLoop();
				}
				else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19)) {
					channelCursor.downLoop();
				}
			}
			else if (MODE_DELETE == mode) {
				if (Key.isKeyPush(20)) {
					if (isYes) {
						deleteCount = deleteCountMax;
						mode = MODE_DELETE_EXECUTE;
					}
					else {
						mode = MODE_NORMAL;
					}
				}
				else if (Key.isKeyPush(32)) {
					mode = MODE_NORMAL;
				}
				else if (Key.isKeyPush(16)) {
					isYes = true;
				}
				else if (Key.isKeyPush(18)) {
					isYes = false;
				}
			}
			else if (MODE_DELETE_EXECUTE == mode) {
				smartFlag = true;
				if (Key.isKeyPush(20)) {
					mode = MODE_NORMAL;
				}
				else if (Key.isKeyPush(32)) {
					mode = MODE_NORMAL;
				}
				else {
					// Counts down by the frames elapsed, taken from the game thread, rather than
					// by one per call. Either cancel key returns to MODE_NORMAL before the
					// deletion is sent.
					deleteCount -= Ellicia.gameThread.frameCount;
					if (0 >= deleteCount) {
						// ｷｬﾗｸﾀｰ削除の通信
						AccountPlayer accPlayer = csScene.accPlayer[page.point*CharacterSelectScene.CHARACTER_MAX + cursor.point];

						GameServerHttpConnector conn = new GameServerHttpConnector(NetworkConfig.GAME_SERVER);
						PlayerDelete request = new PlayerDelete(accPlayer.id);
						conn.add(request);
						conn.request(false);

						// A fresh CharacterSelectScene is reserved so the character list is
						// reloaded after the deletion.
						Ellicia.gameThread.reserveScene = new CharacterSelectScene();
					}
				}
			}
			if(smartFlag){
				SmartphoneUIFlag.show(1);
			}else{
				SmartphoneUIFlag.show(2);
			}
		}
		
		
		/// <summary>
		/// Overlays are drawn after the base panel, then the soft labels and the curtain, so the
		/// curtain covers everything during a page change. The connecting image is drawn last, on
		/// top.
		/// </summary>
		public void draw(Graphics g) {
			// ｷｬﾗｸﾀｰが存在しない場合
			if (csScene.accPlayer.Length == 0) {
				drawNew(g);
			}
			else {
				drawNormal(g);
				if (MODE_MENU == mode) {
					drawMenu(g);
				}
				else if (MODE_CHANNEL == mode) {
					drawChannel(g);
				}
				else if (MODE_DELETE == mode) {
					drawDelete(g);
				}
				else if (MODE_DELETE_EXECUTE == mode) {
					drawDeleteExecute(g);
				}
			}
			drawSoftLabel(g);
			//カーテン
			drawCurtain(g);

			if(loginThread != null && loginThread.IsAlive){
				Tools_common.drawConnectingImage(g);
			}
		}

		/// <summary>
		/// Shown when the account has no characters; the cursor always points at the single create
		/// entry.
		/// </summary>
		private void drawNew(Graphics g) {
			// ｷｬﾗｸﾀｰがいません。ｷｬﾗｸﾀｰを作成して下さい。
			// ｷｬﾗｸﾀｰ作成

			int panelX = 48;
			int panelY = 172;

			ImageParchment.drawParchment(g, panelX, panelY, 6, 3);

			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("ｷｬﾗｸﾀｰがいません。", panelX + 21, panelY + 18 + FONT.getDefaultFont().getAscent());
			g.drawString("ｷｬﾗｸﾀｰ作成",        panelX + 42, panelY + 48 + FONT.getDefaultFont().getAscent());

			cursorIcon.nextImage();
			cursorIcon.drawMoveImage(g, panelX + 20, panelY + 37);
		}

		/// <summary>
		/// Draws the name list for the current page with the cursor, the page indicator when there
		/// is more than one page, and a detail panel for the selected slot.
		/// </summary>
		private void drawNormal(Graphics g) {
			int panelX = 18;
			int panelY = 248;
			int innerX = 7;
			int innerY = 7;
			int panelWidth = 86;
			int panelHeight = 54;
			ImagePanel.drawPanel(g, panelX, panelY, panelWidth, panelHeight,
				                 ImageUI.panelCornerM, Graphics.getColorOfRGB(0, 0, 0, 150));

			// ｷｬﾗｸﾀｰ 名前
			for (int i=0; i<csScene.drawCharacters.Length; i++) {
				if (cursor.point == i) {
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				}
				else {
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				// The first empty slot ends the list. "[新規作成]" is drawn there only while below the
				// account limit.
				if (csScene.drawCharacters[i] == null) {
					if (playerCharacters.Length >= MasterData.CHARACTER_MAX) {
						break;
					}
					g.drawString("[新規作成]", panelX + innerX, panelY + innerY + 14*i + FONT.getDefaultFont().getAscent());
					break;
				}
				g.drawString(csScene.drawCharacters[i].name, panelX + innerX, panelY + innerY + 14*i + FONT.getDefaultFont().getAscent());
			}
			if (MODE_NORMAL == mode) {
				cursorIcon.nextImage();
				cursorIcon.drawMoveImage(g, panelX + innerX - 20, panelY + innerY -11 + 14*cursor.point);
			}
			if (1 < page.menuListNum) {
				pageIcon.next();
				pageIcon.draw(g, panelX + panelWidth/2, panelY + panelHeight + 5, panelWidth/2 - 10);
				// Page numbers are shown 1-based, for example "ﾍﾟｰｼﾞ 2/3".
				ImageManager.drawFacing(g, "ﾍﾟｰｼﾞ " + (page.point + 1).ToString()+"/"+page.menuListNum, panelX + panelWidth/2 - 27, panelY + panelHeight + 3, Graphics.getColorOfRGB(0, 0, 0), Graphics.getColorOfRGB(255, 255, 255));
			}

			// ｷｬﾗｸﾀｰ 情報
			int panelX2 = 110;
			int panelY2 = 248;
			int innerX2 = 8;
			int innerY2 = 7;
			int panelWidth2 = 124;
			int panelHeight2 = 66;
			g.setColor(Graphics.getColorOfRGB(0, 0, 0, 150));
			// 半透明
			g.fillRect(panelX2 + 1, panelY2 + 1, panelWidth2 - 2, panelHeight2 - 2);
			// 四隅
			ImagePanel.drawCorner(g, panelX2, panelY2, panelWidth2, panelHeight2, ImageUI.panelCornerOriginal);

			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			if (playerCharacters.Length <= page.point * CharacterSelectScene.CHARACTER_MAX + cursor.point) {
				StringUtil.draw(g, "ｷｬﾗｸﾀｰを作成することが出来ます。", panelX2 + innerX2 + 6, panelY2 + innerY2 + 14, 96, 2, 2);
			}
			else {
				AccountPlayer accPlayer = csScene.accPlayer[page.point * CharacterSelectScene.CHARACTER_MAX + cursor.point];
				g.drawString("BaseLv " + accPlayer.level, panelX2 + innerX2, panelY2 + innerY2 + FONT.getDefaultFont().getAscent());
				// jobId and fieldId are 1-based indexes into the master tables.
				g.drawString(MasterData.MASTER_JOBS[accPlayer.jobId - 1].name, panelX2 + innerX2, panelY2 + innerY2 + 14 + FONT.getDefaultFont().getAscent());
				g.drawString("JobLv " + accPlayer.jobLevel, panelX2 + innerX2, panelY2 + innerY2 + 28 + FONT.getDefaultFont().getAscent());
				g.drawString(MasterData.MASTER_FIELDS[accPlayer.fieldId - 1].name, panelX2 + innerX2, panelY2 + innerY2 + 42 + FONT.getDefaultFont().getAscent());
			}
		}

		/// <summary>
		/// Highlight row and greyed entries follow the same conditions that control() checks before
		/// acting on each menu item.
		/// </summary>
		private void drawMenu(Graphics g) {
			// メニュー
			ImagePanel.drawPanel(g, 0, 270, 70, 50,
				                 ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(Graphics.getColorOfRGB(120, 120, 120));
			g.fillRect(4, 274 + 14*menuCursor.point, 62, 14);

			if (MasterData.CHARACTER_MAX > csScene.accPlayer.Length) {
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			}
			else {
				g.setColor(Graphics.getColorOfRGB(180, 180, 180));
			}
			g.drawString("新規作成", 5, 275 + FONT.getDefaultFont().getAscent());

			if (playerCharacters.Length > page.point*CharacterSelectScene.CHARACTER_MAX + cursor.point) {
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			}
			else {
				g.setColor(Graphics.getColorOfRGB(180, 180, 180));
			}
			g.drawString("ｷｬﾗｸﾀｰ削除", 5, 289 + FONT.getDefaultFont().getAscent());

			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("ﾀｲﾄﾙへ戻る", 5, 303 + FONT.getDefaultFont().getAscent());
		}

		private void drawChannel(Graphics g) {
			// Called before drawing so that viewPoint follows the cursor before any rows are read
			// from it.
			channelCursor.checkView();

			int panelX = 48;
			int panelY = 146;
			ImageParchment.drawParchment(g, panelX, panelY, 6, 4);
			
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("ﾁｬﾝﾈﾙ", panelX + 43, panelY + 12 + FONT.getDefaultFont().getAscent());
			g.drawString("状況", panelX + 109, panelY + 12 + FONT.getDefaultFont().getAscent());
			// Draws up to viewChannel rows starting at viewPoint and stops early at the end of the
			// list.
			for (int i=0 ; i<viewChannel ; i++) {
				if (channelCursor.menuListNum <= channelCursor.viewPoint + i) break;

				MasterChannel mstChannel = mstChannels[channelCursor.viewPoint + i];

				g.setColor(Graphics.getColorOfRGB(48, 28, 7));
				g.fillRect(panelX + 9, panelY + 26 + 15*i, 98, 14);
				g.fillRect(panelX + 108, panelY + 26 + 15*i, 26, 14);

				if (mstChannel.isLogin) {
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				}
				else {
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				g.drawString(mstChannel.name , panelX + 10, panelY + 27 + 15*i + FONT.getDefaultFont().getAscent());
				string chan;
				// Each known state gets its own label and colour. Any other value draws an empty
				// label.
				if (MasterChannel.STATE_GOOD == mstChannel.state) {
					g.setColor(Graphics.getColorOfRGB(128, 192, 255));
					chan = "快適";
				}
				else if (MasterChannel.STATE_GREAT == mstChannel.state) {
					g.setColor(Graphics.getColorOfRGB(255, 128, 0));
					chan = "盛況";
				}
				else if (MasterChannel.STATE_FULL == mstChannel.state) {
					g.setColor(Graphics.getColorOfRGB(255, 0, 0));
					chan = "満員";
				}
				else if (MasterChannel.STATE_STOP == mstChannel.state) {
					g.setColor(Graphics.getColorOfRGB(128, 128, 128));
					chan = "停止";
				}
				else {
					chan = "";
				}
				g.drawString(chan, panelX + 109, panelY + 27 + 15*i + FONT.getDefaultFont().getAscent());			

				if (channelCursor.point == channelCursor.viewPoint + i) {

					cursorIcon.nextImage();
					cursorIcon.drawMoveImage(g, panelX - 10, panelY + 16 + 15*i);
				}
			}
			// The scroll bar appears only when the list is longer than the visible rows.
			if (channelCursor.isViewOver()) {
				ScrollBar.draw(g, panelX +135, panelY+26, 59, channelCursor.viewPoint, channelCursor.viewNum, channelCursor.menuListNum);
			}
		}

		private void drawDelete(Graphics g) {
			int panelX = 36;
			int panelY = 122;

			ImageParchment.drawParchment(g, panelX, panelY, 7, 5);

			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("ｷｬﾗｸﾀｰを削除しますと、", panelX + 12, panelY + 12 + FONT.getDefaultFont().getAscent());
			g.drawString("かばんの中のｱｲﾃﾑやｲﾃﾞｱは、", panelX + 12, panelY + 25 + FONT.getDefaultFont().getAscent());
			g.drawString("全て削除されてしまいます。", panelX + 12, panelY + 38 + FONT.getDefaultFont().getAscent());
			g.drawString("ｷｬﾗｸﾀｰを削除しますか？", panelX + 18, panelY + 63 + FONT.getDefaultFont().getAscent());
			g.drawString("はい", panelX + 36, panelY + 96 + FONT.getDefaultFont().getAscent());
			g.drawString("いいえ", panelX + 96, panelY + 96 + FONT.getDefaultFont().getAscent());
			
			cursorIcon.nextImage();
			if (isYes) {
				cursorIcon.drawMoveImage(g, panelX + 14, panelY + 85);
			}
			else {
				cursorIcon.drawMoveImage(g, panelX + 74, panelY + 85);
			}
		}

		private void drawDeleteExecute(Graphics g) {
			int panelX = 36;
			int panelY = 146;

			ImageParchment.drawParchment(g, panelX, panelY, 7, 4);

			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("ｷｬﾗｸﾀｰ削除中です。", panelX + 12, panelY + 12 + FONT.getDefaultFont().getAscent());
			g.drawString("ｷｬﾗｸﾀｰ削除まで後" + (deleteCount / 10) + "秒", panelX + 12, panelY + 33 + FONT.getDefaultFont().getAscent());
			g.drawString("ｷｬﾝｾﾙ", panelX + 69, panelY + 72 + FONT.getDefaultFont().getAscent());

			// The bar fills as the countdown runs: at deleteCount 150 of 300 it is half full.
			ProgressBar.draw(g, panelX + 12, panelY + 46, 144, 14, Graphics.getColorOfRGB(0, 0, 0), Graphics.getColorOfRGB(155, 0, 0), deleteCountMax - deleteCount, deleteCountMax);

			cursorIcon.nextImage();
			cursorIcon.drawMoveImage(g, panelX + 47, panelY + 61);
		}
		
		/// <summary>
		/// Soft label 2 is always cleared. Label 1 reads "ﾀｲﾄﾙ" when there are no characters,
		/// "ﾒﾆｭｰ" in normal mode and "閉じる" in the menu, and is cleared otherwise.
		/// </summary>
		private void drawSoftLabel(Graphics g) {
			Canvas canvas = Ellicia.gameThread.canvas;
			canvas.setSoftLabel(2, null);
			// ｷｬﾗｸﾀｰが存在しない場合
			if (csScene.accPlayer.Length == 0) {
				canvas.setSoftLabel(1, "ﾀｲﾄﾙ");
				return;
			}
			if (MODE_NORMAL == mode) {
				canvas.setSoftLabel(1, "ﾒﾆｭｰ");
			}
			else if (MODE_MENU == mode) {
				canvas.setSoftLabel(1, "閉じる");
			}
			else {
				canvas.setSoftLabel(1, null);
			}
		}

		/// <summary>
		/// At alpha 0 nothing is drawn. At 255 the display rectangle and the coordinate-system
		/// rectangle from GLView1 are both filled opaque white. In between, only the
		/// coordinate-system rectangle is filled, with alpha as its opacity.
		/// </summary>
		private void drawCurtain(Graphics g){
			if (this.alpha != 0) {
				if (255 == alpha) {
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					g.fillRect(0, 0, Display.getWidth(), Display.getHeight());
					g.fillRect(-GLView1.coordinateSystemDocomo.mOffsetX,
							-GLView1.coordinateSystemDocomo.mOffsetY, 
							GLView1.coordinateSystemDocomo.mWidth,
							GLView1.coordinateSystemDocomo.mHeight);
				}
				else {
					g.setColor(Graphics.getColorOfRGB(255, 255, 255, alpha));
					g.fillRect(-GLView1.coordinateSystemDocomo.mOffsetX,
							-GLView1.coordinateSystemDocomo.mOffsetY, 
							GLView1.coordinateSystemDocomo.mWidth,
							GLView1.coordinateSystemDocomo.mHeight);
				}
			}
		}
	}
}
