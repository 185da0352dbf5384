/*
 * Drives the full-screen lobby for fort battle rooms as a per-frame state machine: create sets up
 * state and queues the first mode, and each control call applies the pending mode, runs the member
 * refresh, then either handles an open popup or runs the current mode. Network work is done by
 * queuing request and set objects on the game server TCP connector and polling their reply fields
 * on later frames. The modes share fortBattleRoom and selectedRoom: the list modes fill them,
 * create, join and reenter pick the room, and the in-room, leave and game start modes read that
 * entry. A start notification arrives through gameStart and is acted on only when its room id
 * matches the selected room. On start the dialog configures fs.fieldFortBattle and ends with
 * returnData 1, while leaving the list from its menu ends with 0.
 */
using System;

using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui.image;

using set = com.garnorex.ellicia.network.protocol.set;
using req = com.garnorex.ellicia.network.protocol.request;

namespace com.garnorex.ellicia.ui.dialog.field
{
	/// <summary>
	/// フィールド戦闘ルーム一覧(参加・ロビー)画面
	/// </summary>
	public class FieldFortBattleRoomListDialog : DialogBoxJob
	{
		/// <summary>
		/// Width in pixels used to center the page bar, the tables and the texts on both screens.
		/// </summary>
		private const int SCREEN_SIZE_X = 240;
		private const bool ENABLE_REENTER = true;
		
		private const bool ENABLE_SOUND_TEST = false;

		/// <summary>
		/// Holds one of the MODE_ constants below; draw also switches on it.
		/// </summary>
		private int mode = 0;													// モード
		/// <summary>
		/// -1 means no change is pending; any other value is applied at the start of the next
		/// control call.
		/// </summary>
		private int nextMode = -1;											// 変更後、初期化される
		/// <summary>
		/// Set when a mode is entered; each mode clears it after its one-time setup, so that setup
		/// runs once per entry.
		/// </summary>
		private bool modeInitFlag = false;
		/// <summary>
		/// Time the current mode was entered; MODE_WAIT_AFTER_LEAVE_ROOM measures its two-second
		/// wait from it.
		/// </summary>
		private long modeStartTime = 0;
	
		/// <summary>
		/// Checked only when the master picks the start item by hand; the auto start needs
		/// ROOM_MEMBER_MAX instead.
		/// </summary>
		private const int MINIMUM_MEMBER = 6;	//開始に必要な最低人数
		private const int ROOM_MEMBER_MAX = 20;	//部屋の最大人数
		/// <summary>
		/// Counted from autoStartCountDownStartTime; the room screen shows what is left rounded up
		/// to whole seconds.
		/// </summary>
		private const int AUTO_START_COUNT = 5000;	//最大人数到達後、自動スタートまでのミリ秒数
	
		private const int MODE_ROOMLIST_REQUEST = 0;		// 部屋一覧リクエスト中
		private const int MODE_ROOMLIST = 1;				// 部屋一覧表示中
		private const int MODE_ROOMLIST_MENU = 2;			// 部屋一覧メニュー表示中
		private const int MODE_MEMBER_LIST_REQUEST = 3;		// 部屋メンバーの一覧リクエスト中
		private const int MODE_IN_ROOM = 4;					// 部屋に入室中
		private const int MODE_MENU_IN_ROOM = 5;			// 部屋でのメニューを開く
		private const int MODE_CREATE_ROOM_REQUEST = 6;		// 部屋の作成リクエスト中
		private const int MODE_JOIN_ROOM_REQUEST = 7;		// 部屋への参加リクエスト中
		private const int MODE_ROOMLIST_REQUEST_AFTER_CREATING_ROOM = 8;		//作った部屋に入るために部屋リストリクエスト中（部屋idをゲットするために）
		private const int MODE_WAITING_GAMESTART = 9;		// 全員習得待ち画面→ゲームスタート
		private const int MODE_LEAVE_ROOM_REQUEST = 10;		// 部屋からの退出リクエスト中
		private const int MODE_WAIT_AFTER_LEAVE_ROOM = 11;	// 部屋からの退室後の待ち
		private const int MODE_MEMBER_LIST_REQUEST2 = 12;	// メンバー情報を再取得。たまに、部屋入室時の情報が空になっているため。
		private const int MODE_GAME_START = 13;				// ゲーム開始中。パケットR34で通知される。	
		private const int MODE_SEARCH_PREVIOUS_ROOM = 14;	// 以前居た部屋の問い合わせ中
		private const int MODE_REENTER_PREVIOUS_ROOM = 15;	// 以前居た部屋を再入場する処理中

		private Info info;

		// いろいろ情報
		private script.Script script;
		private FieldScene fs;			// FIELDのデータ

		// 部屋一覧画面用
		UiTableList uiTableRoom;	// 部屋一覧テーブル
		UiTableList selectMenu;		// 選択メニュー

		UiTableList    playerListTable;		// メンバー一覧テーブル

		/// <summary>
		/// Zero-based; shown one-based in the page bar.
		/// </summary>
		int currentPage = 0;		// 部屋一覧ページの現在ページ
		/// <summary>
		/// Never below ROOM_LEAST_PAGE_MAX once create or mergeRoomList has set it.
		/// </summary>
		int pageMax;				// 部屋一覧ページの最大ページ数

		/// <summary>
		/// A room's list index is page times 10 plus row, e.g. page index 1, row 3 gives room 13.
		/// </summary>
		private const int ROOM_NUM_EACH_PAGE = 10;	//1ページにあるルームの数
		private const int ROOM_LEAST_PAGE_MAX = 5;	//最低ページ数

		/// <summary>
		/// Index into fortBattleRoom, not a room id; every in-room mode reads
		/// fortBattleRoom[selectedRoom], so it has to point at a valid entry while a room is
		/// entered.
		/// </summary>
		int selectedRoom;			// 選択した部屋の添字

		/// <summary>
		/// Room id reported by the last successful create or join; after a create it is used to
		/// find the new room in the refreshed list.
		/// </summary>
		string createdRoomIdStr = null;	

		/// <summary>
		/// Replaced wholesale after a full list fetch and updated entry by entry by mergeRoomList
		/// on single-room fetches.
		/// </summary>
		FortBattleRoom[] fortBattleRoom;			// サーバから受け取った部屋情報一覧

		FortBattleMember[] roomMemberList;	// サーバから受け取った部屋のメンバー情報一覧

		/// <summary>
		/// Filled by the previous-room search; kept through a successful reenter so it reaches
		/// fieldFortBattle.start, and cleared when a start comes from the notification or reentry
		/// fails.
		/// </summary>
		FortBattleReenterRoom fortBattleReenterRoom;		// 入る可能性のある部屋リストに入っているルーム

		PopupDialog popupDialog;	// ポップアップダイアログ
		/// <summary>
		/// Chooses how a popup's result is handled; only POPUPIALOG_MODE_CREATE_ROOM acts on it,
		/// any other mode just closes the popup.
		/// </summary>
		int popupDialogMode;		// ポップアップのモード

		private const int POPUPIALOG_MODE_SIMPLE_CONFIRM = 0;	//シンプルな確認ダイアログ
		private const int POPUPIALOG_MODE_CREATE_ROOM = 1;		//部屋作るねダイアログ
	
		/// <summary>
		/// Set by gameStart and consumed by checkWaitingReady only when its room id matches the
		/// selected room.
		/// </summary>
		private bool gameStartFlag = false;					// ゲーム開始フラグ。パケットR34で通知される
		private string gameStartFlagRoomIdStr;				// ゲーム開始するルームのID。
	
		// 各種パケット送信・受信用バッファ
		private req.FortBattleRoomListRequest fortBattleRoomListRequest = null;


		set.ArenaTestSet				arenaTestSet;
		set.ArenaReenterSet				arenaReenterSet;
		set.FortBattleQuitSet			fortBattleQuitSet;
	
		/// <summary>
		/// Modes set this in each frame they want fresh members; control consumes it at the top of
		/// the next frame.
		/// </summary>
		private bool checkMemberListRequestFlag = false;		// メンバー情報の更新フラグ
		/// <summary>
		/// Prevents a second member request while one is unanswered.
		/// </summary>
		private bool checkMemberListRequestingFlag = false;	// メンバー情報の更新中フラグ
		/// <summary>
		/// Reset to 0 on entering the member and game start modes so the first request goes out at
		/// once, since now minus 0 is far over 4000.
		/// </summary>
		private long lastSendMemberRequestTime;	// 最後にメンバー情報をリクエストした時間
		/// <summary>
		/// True only during the frame in which a member reply was merged, because control clears it
		/// at the start of each frame.
		/// </summary>
		private bool checkMemberListFinishFlag = false;		// メンバー情報の更新完了フラグ

		/// <summary>
		/// Turned on by createMemberList for the master when the room is full, and off when the
		/// count drops.
		/// </summary>
		private bool autoStartCountDownFlag = false;	//自動スタート、カウントダウンのフラグ
		private long autoStartCountDownStartTime;		//自動スタートのカウントダウン開始時刻

		/// <summary>
		/// Set by sendStartPacket; it blocks the in-room menu and further start sends, and is
		/// cleared only when MODE_IN_ROOM is entered.
		/// </summary>
		private bool roomControlLockFlag;				//ゲーム開始・退出時取りスタートをロックする操作ロック
		private long roomControlLockTime;				//ルームコントロールをロックした時刻

		/// <summary>
		/// Fixed when the in-room menu opens; with choiceIds it maps the picked row to an action.
		/// </summary>
		bool roomMenuTypeMasterFlag;	// マスター用メニューか

		/// <summary>
		/// Set by create so the first successful full list fetch is followed once by the
		/// previous-room search.
		/// </summary>
		bool needCheckPreviousRoomFlag;						// 以前居た部屋の問い合わせが必要かのフラグ

		private req.ArenaSearchPreviousRoomRequest previousRoomRequest;		// 以前いた部屋を調べるパケット
	
		// コンストラ
		public FieldFortBattleRoomListDialog()
		{
			isFullScreen = true;
			fortBattleRoomListRequest = null;
		}

		// 部屋一覧画面の作成。
		public void  create(script.Script sc)
		{
			// Has to run before control or draw, which read script, fs and info; the first list
			// fetch starts on the first control call because changeMode only records the mode.
			this.script = sc;
			fs = sc.fieldScene;
			info = new Info();
			info.create();
		
			currentPage = 0;
			// Five empty pages until the first list arrives.
			pageMax = ROOM_LEAST_PAGE_MAX;
		
			popupDialog = null;
		
			gameStartFlag = false;
		
			// Makes the first successful list fetch trigger a single previous-room search.
			needCheckPreviousRoomFlag = true;

			//パケット受け取り用に設定
			set.FortBattleWaitingReady.setFortBattleRoomListDialog(this);

		
			// チャット周辺ステータス変更
			FieldData.CHAT.setFortBattleRoom(true);
	
			
			// 最初の動作モードをセット
			changeMode(MODE_ROOMLIST_REQUEST);
		}

		// 動作モードの変更。
		private void  changeMode(int nextMode)
		{
			// Only records the request; control applies it at the start of the next frame, so the
			// rest of the current frame still runs in the old mode, and if it is called twice in
			// one frame the later call wins.
			this.nextMode = nextMode;
		}

		// 描画オブジェクトの作成。
		public override void createImage()
		{
			isCreateImage = false;
		}
		// 画像の削除。
		public override void dispose()
		{
			info.dispose();
			info = null;
		
			// チャット周辺ステータス変更
			FieldData.CHAT.setFortBattleRoom(false);

			// Rebuilds the chat frame with no argument after the room screen used
			// NewChatWindow.createFrame(5).
			NewChatWindow.createFrame();
		}

		// 描画オブジェクトの削除。
		public override void disposeImage()
		{
			Tools_common.SystemGCCollect();
			isCreateImage = true;
		}
		public override void  setSoftLabel(com.tordetra.ui.Canvas canvas)
		{

		}
	
		/// ゲーム開始パケットのコールバック。
		/// roomstateをゲーム開始に変更して、入室。
		public void gameStart(string roomIdStr)
		{
			// Only stored here; the switch to MODE_GAME_START happens in checkWaitingReady during
			// control, after the room id is compared.
			gameStartFlag = true;
			gameStartFlagRoomIdStr = roomIdStr;
		}
	
		// 動作モードに応じて処理を分岐させる
		public override void  control()
		{
			// 動作モードの変更。
			if (nextMode != -1)
			{
				Tools.trace("the mode is changed. new mode is " + nextMode);
				// Entering a mode re-arms its one-time setup and restarts its timer.
				mode = nextMode;
				modeInitFlag = true;
				modeStartTime = SystemTool.currentTimeMillis();
				nextMode = -1;
			}

			// Cleared before the refresh so the modes below see true only for a reply merged in
			// this same frame.
			checkMemberListFinishFlag = false;
	
			// Replies are polled only inside this block, so a mode has to keep setting the flag
			// every frame until checkMemberListFinishFlag turns true.
			if (checkMemberListRequestFlag)
			{
				checkMemberListRequestFlag = false;
		
				//メンバー情報取得処理
				if (SystemTool.currentTimeMillis() - this.lastSendMemberRequestTime >= 4000 && !checkMemberListRequestingFlag)
				{
					// Reached at most once per 4000 ms and never while a request is unanswered.
					this.lastSendMemberRequestTime = SystemTool.currentTimeMillis();
					Tools.trace("rerequest memberList");
					Tools.trace("this.selectedRoom=" + this.selectedRoom);
	
					if (fortBattleRoom == null)
					{
						Tools.trace("this.fortBattleRoom==null");
					}
					else
					{
						Tools.trace("this.fortBattleRoom.Length=" + this.fortBattleRoom.Length);
					}
			
					if (selectedRoom == -1)
					{
						Tools.trace("selectedRoom==-1");
					}
			
					if (fortBattleRoom[selectedRoom] == null)
					{
						Tools.trace("this.fortBattleRoom[this.selectedRoom]==null");
					}
			
					String roomIdStr = this.fortBattleRoom[selectedRoom].roomIdStr;
					// Asks for the selected room alone by id; its reply is merged into the
					// existing list rather than replacing it.
					fortBattleRoomListRequest = new req.FortBattleRoomListRequest(roomIdStr);
					NetworkThread.gameServerTCPConnector.add(fortBattleRoomListRequest);

					checkMemberListRequestingFlag = true;
								
				}
		
				if (fortBattleRoomListRequest.datas != null)
				{
					checkMemberListRequestingFlag = false;

					// An empty reply counts as failure: a popup shows and the full list is fetched
					// again.
					if (fortBattleRoomListRequest.datas.Length == 0)
					{
						popupDialog = new PopupDialog("ﾙｰﾑ情報取得に失敗しました。",1);
						popupDialogMode = POPUPIALOG_MODE_SIMPLE_CONFIRM;
						changeMode(MODE_ROOMLIST_REQUEST);
					}
					else
					{
						Tools.trace("new member list is received");
						// Clearing datas keeps the same reply from being merged again on the next
						// frame.
						mergeRoomList((FortBattleRoom[])fortBattleRoomListRequest.datas);
						fortBattleRoomListRequest.datas = null;
					
						try
						{
							// Rebuilds the member table, which may also start or cancel the
							// auto-start countdown.
							createMemberList(fortBattleRoom[selectedRoom].memberList);
						}
						catch (System.Exception)
						{
							Tools.trace("exception");
						}
						checkMemberListFinishFlag = true;

					}
				}
			}

			// While a popup is open the mode switch below is skipped, so a mode set together with
			// the popup runs its setup only after the popup closes; e.g. after a failed join the
			// new list request goes out once the player dismisses the message.
			if (popupDialog != null)
			{
				// ポップアップダイアログあり
				int popupResult = popupDialog.control(fs);
				// -1 means the popup is still open.
				if (popupResult != - 1)
				{
					switch (popupDialogMode)
					{
						case POPUPIALOG_MODE_CREATE_ROOM: 
							// Result 0 is the first choice of the create-room prompt.
							if (popupResult == 0)
							{
								// 「部屋を作る」の場合

								changeMode(MODE_CREATE_ROOM_REQUEST);
							}
							break;
					}
					popupDialog = null;
					popupDialogMode = POPUPIALOG_MODE_SIMPLE_CONFIRM;
				}
			}
			else
			{

				switch (mode)
				{
					case MODE_ROOMLIST_REQUEST: 
					case MODE_ROOMLIST_REQUEST_AFTER_CREATING_ROOM:
						{				
							if (modeInitFlag)
							{
								modeInitFlag = false;
								// Clearing the list makes mergeRoomList take the reply as a whole
								// instead of merging it.
								fortBattleRoom = null;
						
								// パケット送信
								fortBattleRoomListRequest = new com.garnorex.ellicia.network.protocol.request.FortBattleRoomListRequest(null);
								NetworkThread.gameServerTCPConnector.add(fortBattleRoomListRequest);
							}
					
							// Polled each frame until the reply arrives.
							if (fortBattleRoomListRequest.datas != null)
							{
								// 到達処理
						
								// ルームリストを作る
								mergeRoomList((FortBattleRoom[]) fortBattleRoomListRequest.datas);
						
								if (mode == MODE_ROOMLIST_REQUEST_AFTER_CREATING_ROOM)
								{
									Tools.trace("this.createdRoomIdStr=" + createdRoomIdStr);
									// If the created id is not found, selectedRoom keeps the 0 set
									// when the create request was sent.
									if (createdRoomIdStr != null)
									{
										// 作ったルーム→入る
										for (int i = 0;i < fortBattleRoom.Length; i ++ )
										{
											if (fortBattleRoom[i] != null)
											{
												if (fortBattleRoom[i].roomIdStr.Equals(createdRoomIdStr))
												{
													selectedRoom = i;
													Tools.trace("the room is found");
													break;
												}
											}
										}
									}
							
									changeMode(MODE_MEMBER_LIST_REQUEST);
								}
								else
								{
									// True only for the first list fetched after create.
									if (needCheckPreviousRoomFlag)
									{
										// 戦場リストを開いた後、以前居たルームを調べる必要がある場合
										needCheckPreviousRoomFlag = false;
										changeMode(MODE_SEARCH_PREVIOUS_ROOM);
									}
									else
									{
										// 戦場リスト画面へ遷移
										changeMode(MODE_ROOMLIST);
									}
								}
							}
						} 
						break;
				
					case MODE_SEARCH_PREVIOUS_ROOM: 
						{
							if (modeInitFlag)
							{
								modeInitFlag = false;
								previousRoomRequest = new com.garnorex.ellicia.network.protocol.request.ArenaSearchPreviousRoomRequest();
								NetworkThread.gameServerTCPConnector.add(previousRoomRequest);
							}
					
							// 前いた部屋確認処理も終わり
							if (previousRoomRequest.connectionFinishFlag)
							{
						
								fortBattleReenterRoom = null;
						
								// Null datas means no previous room; only the first element is
								// used.
								if (previousRoomRequest.datas != null)
								{
									fortBattleReenterRoom = (FortBattleReenterRoom) previousRoomRequest.datas[0];
								}
								String previousRoomIdStr = null;
								// 何もなかったら、null
								if (fortBattleReenterRoom != null)
								{
									previousRoomIdStr = fortBattleReenterRoom.roomIdStr;
								}
						
								Tools.trace("search the room, that player will reenter");
								Tools.trace("previousRoomIdStr=" + previousRoomIdStr);
								bool roomCheck = false;
						
								// The previous room counts only if it also appears in the room
								// list just fetched.
								if (previousRoomIdStr != null)
								{
									for (int i = 0;i < fortBattleRoom.Length; i ++ )
									{
										if (fortBattleRoom[i] != null)
										{
											Tools.trace("this.fortBattleRoom[" + i + "].roomIdStr=" + fortBattleRoom[i].roomIdStr);
									
											if (fortBattleRoom[i].roomIdStr.Equals(previousRoomIdStr))
											{
												Tools.trace("the room is found");
												selectedRoom = i;
												roomCheck = true;
												break;
											}
										}
									}
								}
						
								Tools.trace("selectedRoom becomes=" + selectedRoom);
						
								if (!roomCheck)
								{
									// No room to reenter: the list is fetched again, and since
									// needCheckPreviousRoomFlag is now false it is shown this
									// time.
									changeMode(MODE_ROOMLIST_REQUEST);
								}
								else
								{
									// 以前居た部屋に入る。
									popupDialog = new PopupDialog("以前参加していたﾙｰﾑに\n再入場します。\n※LVは初期化されます。", 1);
									popupDialogMode = POPUPIALOG_MODE_SIMPLE_CONFIRM;
									changeMode(MODE_REENTER_PREVIOUS_ROOM);
								}
							}
						} 
						break;
					case MODE_ROOMLIST: 
						if (modeInitFlag)
						{
							modeInitFlag = false;
					
							autoStartCountDownFlag = false;
					
							// Keeps the page in range after pageMax shrinks, e.g. page index 6
							// with a new pageMax of 5 becomes 4.
							if (currentPage >= pageMax)
							{
								currentPage = pageMax - 1;
							}
			
							createRoomList(fortBattleRoom);
							// Puts the cursor on the selected room's row within a page, e.g. room
							// 13 gives row 3.
							uiTableRoom.setCursorLine(selectedRoom % ROOM_NUM_EACH_PAGE);
						}
					
						SmartphoneUIFlag.show(SmartphoneUIFlag.CONTEXT_SCROLL);
						// ●ボタン押下でメニュー呼び出し
						int ret = uiTableRoom.control(fs);
						// 分岐
						if (Key.stickX() != 0)
						{
							// Paging wraps around: left from the first page goes to the last,
							// right from the last goes to the first, and the table is rebuilt for
							// the new page.
							if(pageMax >= 2)
							{
								this.currentPage += Key.stickX();
								if (currentPage < 0)
								{
									currentPage = pageMax - 1;
								}
								if (currentPage >= pageMax)
								{
									currentPage = 0;
								}
								createRoomList(fortBattleRoom);
							}
						}
						// ret is the picked row on the current page; a negative value means
						// nothing was picked.
						if (ret >= 0)
						{
							// 一覧のどこかを選択した
							int room = ret + currentPage * ROOM_NUM_EACH_PAGE;
							// An index past the end of the list opens the create-room prompt; a
							// room whose state is 2 is shown as in battle and cannot be joined.
							if (room < fortBattleRoom.Length)
							{
								// 既存の部屋選択
								// 状態のチェック
								if (fortBattleRoom[room].state == 2)
								{
									// 対戦中
									popupDialog = new PopupDialog("このﾙｰﾑは対戦中です。",1);
									popupDialogMode = POPUPIALOG_MODE_SIMPLE_CONFIRM;
								}
								else
								{
									selectedRoom = room;
							
									changeMode(MODE_JOIN_ROOM_REQUEST);
								}
							}
							else
							{
								// 新規作成
								//部屋作るか確認
								roomCreatePopUpStart();
							}
						}
						else
						{
							if (Key.isKeyPush(Key.ID_X))
							{
								// ｘボタンを押した場合のメニュー
								changeMode(MODE_ROOMLIST_MENU);
							}
						}
						break;

					// 戦場への入室メニュー 
					case MODE_ROOMLIST_MENU: 
						SmartphoneUIFlag.show(SmartphoneUIFlag.CONTEXT_SCROLL_CANCEL);
						if (modeInitFlag)
						{
							modeInitFlag = false;
							// Rows 0 to 3 match the case values of the switch below.
							selectMenu = new UiTableList(4, 1);
							selectMenu.setBackgroundType(UiTableList.BACKGROUND_MENU);
							selectMenu.setSelectableFlag(true);
					
							selectMenu.setLineStrings(0, new String[]{"閉じる"});
							selectMenu.setLineStrings(1, new String[]{"更新"});
							selectMenu.setLineStrings(2, new String[]{"対戦ﾙｰﾑを作成する"});
							selectMenu.setLineStrings(3, new String[]{"ﾙｰﾑﾘｽﾄから抜ける"});
						}
						// ▲▼ボタン押下でカーソル移動
						int ret3 = selectMenu.control(fs);
						// X closes the menu before its result is looked at.
						if (Key.isKeyPush(Key.ID_X))
						{
							changeMode(MODE_ROOMLIST);
							return ;
						}
						switch (ret3)
						{
								
							// 一覧へ戻る
							case 0: 
								changeMode(MODE_ROOMLIST);
								break;
								// 一覧の更新
							case 1: 
								changeMode(MODE_ROOMLIST_REQUEST);
								break;
							
								//ルーム作る
							case 2: 
								roomCreatePopUpStart();
								break;

								// チャット画面に戻る
							case 3: 
								// Ends the dialog with returnData 0; the game start path returns
								// 1.
								isActive = false;
								this.script.returnData.set(0);
								break;
						}
						break;
	
					//以前入っていたルームに入る
					case MODE_REENTER_PREVIOUS_ROOM: 
						if (modeInitFlag)
						{
							modeInitFlag = false;
					
							String roomIdStr = null;
							if (fortBattleReenterRoom != null)
							{
								roomIdStr = fortBattleReenterRoom.roomIdStr;
							}
					
							// ルームにいれるようにする
							arenaReenterSet = new com.garnorex.ellicia.network.protocol.set.ArenaReenterSet(roomIdStr);
							NetworkThread.gameServerTCPConnector.add(arenaReenterSet);
						}
						// Polled each frame; result is read only once isEnd is set.
						if (arenaReenterSet.isEnd)
						{
							// Success skips the member-list and in-room steps, but MODE_GAME_START
							// still waits for a fresh member list, and fortBattleReenterRoom stays
							// set so it reaches fieldFortBattle.start.
							if (arenaReenterSet.result)
							{
								// ルームに入る確認成功
								// 直接ゲームに入る。
								changeMode(MODE_GAME_START);
							}
							else
							{
								fortBattleReenterRoom = null;
								// 失敗
								popupDialog = new PopupDialog("以前参加していたﾙｰﾑへの\n再入場に失敗しました。", 1);
								popupDialogMode = POPUPIALOG_MODE_SIMPLE_CONFIRM;
								changeMode(MODE_ROOMLIST_REQUEST);
							}
							arenaReenterSet = null;
						}
						break;
	
					//ルーム作り、参加，
					case MODE_CREATE_ROOM_REQUEST: 
					case MODE_JOIN_ROOM_REQUEST: 
						if (modeInitFlag)
						{
							modeInitFlag = false;
					
							if (mode == MODE_CREATE_ROOM_REQUEST)
							{
								arenaTestSet = new com.garnorex.ellicia.network.protocol.set.ArenaTestSet(
									fs,
									com.garnorex.ellicia.network.protocol.set.ArenaTestSet.TYPE_CREATE,
									664,
									null);
								// The created room is looked up after the next list fetch; 0
								// remains if it is not found.
								selectedRoom = 0;

							}
							else if (mode == MODE_JOIN_ROOM_REQUEST)
							{

								// Joins by the id of the room picked in the list.
								arenaTestSet = new com.garnorex.ellicia.network.protocol.set.ArenaTestSet(
									fs,
									com.garnorex.ellicia.network.protocol.set.ArenaTestSet.TYPE_JOIN,
									-1,
									fortBattleRoom[selectedRoom].roomIdStr);
							}
							else
							{
								String roomIdStr = null;
								if (fortBattleReenterRoom != null)
								{
									roomIdStr = fortBattleReenterRoom.roomIdStr;
								}

								arenaTestSet = new com.garnorex.ellicia.network.protocol.set.ArenaTestSet(
									fs,
									com.garnorex.ellicia.network.protocol.set.ArenaTestSet.TYPE_JOIN,
									-1,
									roomIdStr);
							}
							NetworkThread.gameServerTCPConnector.add(arenaTestSet);
						}
						if (arenaTestSet.isEnd)
						{
							// createdRoomIdStr is stored for both create and join, but only the
							// create path reads it.
							if (arenaTestSet.result)
							{
								//ルーム作り、参加できた
								createdRoomIdStr = arenaTestSet.mCreatedIdStr;
						
								// 部屋の一覧へ遷移
								if (mode == MODE_CREATE_ROOM_REQUEST)
								{
									// The new room's index is not known yet, so the full list is
									// fetched first.
									changeMode(MODE_ROOMLIST_REQUEST_AFTER_CREATING_ROOM);
								}
								else
								{
									changeMode(MODE_MEMBER_LIST_REQUEST);
								}
							}
							else
							{
								String message;
								if (mode == MODE_CREATE_ROOM_REQUEST)
								{
									message = "ﾙｰﾑ作成に失敗しました。";
								}
								else
								{
									message = "ﾙｰﾑ参加に失敗しました。";
								}
						
								popupDialog = new PopupDialog(message, 1);
								popupDialogMode = POPUPIALOG_MODE_SIMPLE_CONFIRM;
								// Both failures return to a fresh room list.
								changeMode(MODE_ROOMLIST_REQUEST);
							}
							// Dropping the set object leaves the next entry to build a new one.
							arenaTestSet = null;
						}
						break;

					//取得した人のメンバー処理
					case MODE_MEMBER_LIST_REQUEST: 			
						if (modeInitFlag)
						{
							Tools.trace("MODE_MEMBER_LIST_REQUEST:init");
					
							modeInitFlag = false;
							// 0 makes the first member request go out in the next frame.
							lastSendMemberRequestTime = 0;
					
						}

						// メンバーリストを更新
						checkMemberListRequestFlag = true;
				
						Tools.trace("MODE_MEMBER_LIST_REQUEST:finishFlag=" + checkMemberListFinishFlag);
				
						// 更新終わり
						if (checkMemberListFinishFlag)
						{
							// A null member list means the reply did not carry this room's
							// members; the mode stays and requests again after 4000 ms.
							if (fortBattleRoom[selectedRoom].memberList != null)
							{
								// The room may have started between the join and this reply; the
								// player then leaves it again.
								if (fortBattleRoom[selectedRoom].state == 2)
								{
									// ルームが対戦中の状態だった場合
									popupDialog = new PopupDialog("対戦が始まっています。\nﾙｰﾑ参加に失敗しました。", 1);
									popupDialogMode = POPUPIALOG_MODE_SIMPLE_CONFIRM;
									changeMode(MODE_LEAVE_ROOM_REQUEST);
								}
								else
								{
									chatMessage("ﾙｰﾑに入りました。");
									changeMode(MODE_IN_ROOM);
								}
							}
							else
							{
								Tools.trace("received member list, but previous room");
							}
						}
						break;
	
					case MODE_IN_ROOM: 
						SmartphoneUIFlag.show(SmartphoneUIFlag.CONTEXT_SCROLL);
						if (modeInitFlag)
						{
							modeInitFlag = false;
							// Null so createMemberList starts the cursor at row 0 instead of
							// reusing an old table's position.
							playerListTable = null;
							createMemberList(fortBattleRoom[selectedRoom].memberList);
					
							roomControlLockFlag = false;
							
							// Chat frame for the room screen; dispose restores the default.
							NewChatWindow.createFrame(5);
						}
						//メンバー情報を定期的に更新
						checkMemberListRequestFlag = true;
					
						// Sends the start packet once the master's countdown has run out.
						checkAutoStart();
					
						if (playerListTable != null)
						{
							playerListTable.control(fs);
							// メニュー切り替え
							if (Key.isKeyPush(Key.ID_X))
							{
								// The menu cannot be opened while a start request is pending.
								if (!roomControlLockFlag)
								{
									changeMode(MODE_MENU_IN_ROOM);
									return ;
								}
							}
					
							// Switches to MODE_GAME_START if the start notification for this room
							// has arrived.
							checkWaitingReady();
					
						}
						else
						{
							Tools.trace("this.playerListTable == null");
						}
						break;
					case MODE_MENU_IN_ROOM: 
						SmartphoneUIFlag.show(SmartphoneUIFlag.CONTEXT_SCROLL_CANCEL);
						if (modeInitFlag)
						{
							modeInitFlag = false;
					
							// マスターはメニューが違う
							roomMenuTypeMasterFlag = checkRoomMaster();
					
							// The master check runs once on entry, so the rows stay fixed even if
							// the master changes while the menu is open.
							if (roomMenuTypeMasterFlag)
							{
								// マスター
								selectMenu = new UiTableList(2, 1);
							}
							else
							{
								// それ以外
								selectMenu = new UiTableList(1, 1);
							}
							selectMenu.setBackgroundType(UiTableList.BACKGROUND_MENU);
							selectMenu.setSelectableFlag(true);
					
							if (roomMenuTypeMasterFlag)
							{
								selectMenu.setLineStrings(0, new String[]{"開始する"});
								selectMenu.setLineStrings(1, new String[]{"退室する"});
							}
							else
							{
								selectMenu.setLineStrings(0, new String[]{"退室する"});
							}
					
						}
						//メンバー情報を定期的に更新
						checkMemberListRequestFlag = true;
						checkAutoStart();
						// ▲▼ボタン押下でカーソル移動
						int ret22;
						// While locked, menu input is ignored, and after 10000 ms without a game
						// start the player is sent out of the room.
						if (roomControlLockFlag)
						{
							ret22 = - 1;
							long lockTime = SystemTool.currentTimeMillis() - roomControlLockTime;
							if (lockTime >= 10000)
							{
								popupDialog = new PopupDialog("ｹﾞｰﾑ開始に失敗しました。\nﾙｰﾑﾘｽﾄに戻ります。", 1);
								popupDialogMode = POPUPIALOG_MODE_SIMPLE_CONFIRM;
								changeMode(MODE_LEAVE_ROOM_REQUEST);
							}
						}
						else
						{
							ret22 = selectMenu.control(fs);
						}
						if (Key.isKeyPush(Key.ID_X) && !roomControlLockFlag)
						{
							// ×ボタンを押してメニューに戻る
							changeMode(MODE_IN_ROOM);
							return ;
						}
				
						// Maps the picked row to an action, 0 start and 1 leave; the non-master
						// menu has one row, so its row 0 means leave.
						int[] choiceIds = new int[2];
						if (roomMenuTypeMasterFlag)
						{
							// マスターのメニュー
							choiceIds[0] = 0;
							choiceIds[1] = 1;
						}
						else
						{
							choiceIds[0] = 1;
						}
				
						// Nothing picked: watch for the start notification; picking a row skips
						// that check for the frame.
						if (ret22 == - 1)
						{
					
							checkWaitingReady();
						}
						else
						{
					
							//決定ボタンが押された場合
							switch (choiceIds[ret22])
							{
								// Counts the member list from the last refresh, not the table on
								// screen.
								case 0: 
									// 開始
									// 開始できるかどうか
									if (fortBattleRoom[selectedRoom].memberList.Length >= MINIMUM_MEMBER)
									{
										// 開始する
										sendStartPacket();
									}
									else
									{
										popupDialog = new PopupDialog("開始するためには、最低でも\n" + MINIMUM_MEMBER + "人の参加人数が必要です。", 1);
										popupDialogMode = POPUPIALOG_MODE_SIMPLE_CONFIRM;
									}
									break;
								case 1: 
									// 部屋抜ける
									changeMode(MODE_LEAVE_ROOM_REQUEST);
									break;
							}
						}
						break;
					case MODE_LEAVE_ROOM_REQUEST: 
						if (modeInitFlag)
						{
							modeInitFlag = false;
					
							// 退出リクエスト送信
							String roomIdStr = fortBattleRoom[selectedRoom].roomIdStr;
							fortBattleQuitSet = new com.garnorex.ellicia.network.protocol.set.FortBattleQuitSet(roomIdStr);
							NetworkThread.gameServerTCPConnector.add(fortBattleQuitSet);
						}
						// The quit result is not checked; any finished reply moves on.
						if (fortBattleQuitSet.isEnd)
						{
							changeMode(MODE_WAIT_AFTER_LEAVE_ROOM);
					
							fortBattleQuitSet = null;
						}
						break;
					case MODE_WAIT_AFTER_LEAVE_ROOM: 
					
						if (modeInitFlag)
						{
							modeInitFlag = false;
						}
				
						// マスターなら2秒待つ
						if (checkRoomMaster())
						{
							// checkRoomMaster still reads the member list held before leaving, so
							// only a former master waits 2000 ms.
							long lockTime = SystemTool.currentTimeMillis() - modeStartTime;
							if (lockTime >= 2000)
							{
								changeMode(MODE_ROOMLIST_REQUEST);
							}
						}
						else
						{
							changeMode(MODE_ROOMLIST_REQUEST);
						}
					
						break;
		
					case MODE_GAME_START: 

						if (modeInitFlag)
						{
							modeInitFlag = false;
							lastSendMemberRequestTime = 0;
						}
					
						//メンバー情報を定期的に更新
						checkMemberListRequestFlag = true;
					
						// Waits for a member list refreshed after entering, so the team lookup
						// uses the final line-up.
						if (checkMemberListFinishFlag)
						{
					
						
							// Clears the field's target before the battle takes over.
							fs.target.character = null;
							fs.target.isLock = false;
							fs.target.isAuto = false; //普通のスクリプトの時は暗転習得時に１を入れってるが、ここでは固定．


							// メンバーリストは取れました。ゲーム開始
							fs.fieldFortBattle.start(fortBattleRoom[selectedRoom],fortBattleReenterRoom);
							// Every start uses the start positions of the first master fort-battle
							// entry.
							fs.fieldFortBattle.setStartPositions(
								com.garnorex.ellicia.master.MasterData.MASTER_FORTBATTLE[0].startPosition
							);
							// The player's team is found by matching names; if no entry matches,
							// setPcTeam is not called.
							FortBattleMember member3 = getPlayerInMemberList(fortBattleRoom[selectedRoom]);

							if (member3 != null)
							{
								fs.fieldFortBattle.setPcTeam(member3.team);
							}
							else
							{
								Tools.trace("error. the player is not found int the room");
							}
							this.isActive = false;
							// 1 tells the script that a battle has started.
							this.script.returnData.set(1);
						}
						break;
				}
			}
		}

		// 部屋を作成するか確認する
		private void  roomCreatePopUpStart()
		{
			// 本当に作りますのかポップアップ
			popupDialog = new PopupDialog("ﾙｰﾑを作成しますか？", 2);
			// control reads this mode to send the create request when the first choice is picked.
			popupDialogMode = POPUPIALOG_MODE_CREATE_ROOM;
		}

		// ゲーム開始の通知を確認する
		private void  checkWaitingReady()
		{
			// Returns without action when no valid room is selected, leaving gameStartFlag set for
			// later.
			if (this.selectedRoom < 0 || this.fortBattleRoom == null || this.fortBattleRoom.Length <= this.selectedRoom)
			{
				return ;
			}
		
			// ゲーム開始フラグが入っているか
			if (gameStartFlag)
			{
				FortBattleRoom fortBattleRoom = this.fortBattleRoom[this.selectedRoom];
				// A notification for another room leaves gameStartFlag set; it is consumed only by
				// a matching room.
				if (fortBattleRoom.roomIdStr != null && gameStartFlagRoomIdStr != null && fortBattleRoom.roomIdStr.Equals(gameStartFlagRoomIdStr))
				{
					// gameStartFlagと指定されたIDが合っていればスタート
					gameStartFlag = false;
					// A normal start is not a reentry, so null reaches fieldFortBattle.start.
					fortBattleReenterRoom = null;
					changeMode(MODE_GAME_START);
				}
			}
		}
	
		// 自動スタートのチェック
		private void  checkAutoStart()
		{
			if (autoStartCountDownFlag)
			{
				int remainTime = autoStartRemainTime();
				// Once the time is up this sends the start packet. After the first send, the lock
				// blocks the menu and stops this check from sending again.
				if (remainTime <= 0 && !roomControlLockFlag)
				{
					this.sendStartPacket();
				}
			
			}
		
		}
		private void sendStartPacket()
		{
			// Called from the menu by the master or by the auto-start countdown.
			String roomIdStr = fortBattleRoom[selectedRoom].roomIdStr;
			com.garnorex.ellicia.network.protocol.set.FortBattleStartSet set = new com.garnorex.ellicia.network.protocol.set.FortBattleStartSet(roomIdStr);
			NetworkThread.gameServerTCPConnector.add(set);
		
		
			// The lock starts the 10-second timeout checked in MODE_MENU_IN_ROOM and blocks
			// further sends.
			roomControlLockFlag = true;
			roomControlLockTime = SystemTool.currentTimeMillis();
		}
	
		// 描画処理
		public override void draw(com.tordetra.ui.Graphics g)
		{
			
			// Modes not listed in the switch, such as the previous-room search and reentry, show
			// only this background and any popup.
			Tools_common.drawMenuBack();
	
			// 動作モードに応じて表示処理を変更
			switch (mode)
			{
		
				case MODE_ROOMLIST: 
				case MODE_ROOMLIST_MENU: 
					drawRoomList(g);
					break;
		
				case MODE_ROOMLIST_REQUEST: 
				case MODE_MEMBER_LIST_REQUEST: 
				case MODE_CREATE_ROOM_REQUEST: 
				case MODE_JOIN_ROOM_REQUEST: 
				case MODE_ROOMLIST_REQUEST_AFTER_CREATING_ROOM: 
				case MODE_LEAVE_ROOM_REQUEST: 
				case MODE_WAIT_AFTER_LEAVE_ROOM: 
				case MODE_MEMBER_LIST_REQUEST2: 
				case MODE_GAME_START: 
					Tools_common.drawConnectingImage(g);
					break;
		
				case MODE_IN_ROOM: 
				case MODE_MENU_IN_ROOM: 
					drawInTheRoom(g);
					// A pending start request draws the connecting image over the room.
					if (roomControlLockFlag)
					{
						Tools_common.drawConnectingImage(g);
					}
					break;
			}
	
			// The menu sits on the bottom edge: its top is the screen height minus its table
			// height.
			if (mode == MODE_ROOMLIST_MENU || mode == MODE_MENU_IN_ROOM)
			{
				selectMenu.draw(g, 0, com.garnorex.ellicia.configuration.Configuration.SCREEN_HEIGHT - selectMenu.getTableHeight());
			}
	
			// ポップアップダイアログがあれば重ねて描画
			if (popupDialog != null)
			{
				// Drawn last so it stays on top in every mode.
				popupDialog.draw(g, 0, 0, 0, 0, 0, 0, 0);
			}
		}

		//部屋リスト画面描画
		private void  drawRoomList(com.tordetra.ui.Graphics g)
		{
			UiDrawer.drawSceneTitle(g, "ｸﾘｽﾀﾙﾊﾞﾄﾙﾙｰﾑ一覧");
			// Layout: the page panel at y 32 is 4+12+4 = 20 high, the page text sits at 36 and the
			// table at 36+12+4+8 = 60.
			int fontHeight = 12;
			int margin = 4;
			int picturePosY = 32;
			//ページのところ
			ImagePanel.drawPanel(
				g,
				0,
				picturePosY,
				SCREEN_SIZE_X,
				margin * 2 + fontHeight,
				ImageUI.panelCornerS,
				com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
		
			picturePosY += margin;
			
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			// Shown one-based, e.g. currentPage 0 of 5 reads 1/5.
			String page = "<< ﾍﾟｰｼﾞ " + (currentPage + 1) + "/" + pageMax + " >>";
			g.drawStringTop(page, SCREEN_SIZE_X / 2 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(page) / 2, picturePosY);
			
			picturePosY += fontHeight;
			picturePosY += margin;
			
			picturePosY += 8;
			

			if ((uiTableRoom != null))
			{
				uiTableRoom.draw(g, SCREEN_SIZE_X / 2 - uiTableRoom.getTableWidth() / 2, picturePosY);
				picturePosY += uiTableRoom.getTableHeight();
			
				// 件数
				string text = "全" + fortBattleRoom.Length + "件";
				g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
				// Right-aligned with the table's right edge, just below it.
				g.drawStringTop(text, SCREEN_SIZE_X / 2 + uiTableRoom.getTableWidth() / 2 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(text), picturePosY);

		   }
		}
		

		// ルーム内描画
		private void  drawInTheRoom(com.tordetra.ui.Graphics g)
		{
			 
			// fortBattleRoom and selectedRoom have to be valid whenever the in-room modes draw.
			FortBattleRoom room = fortBattleRoom[selectedRoom];
			if (playerListTable == null)
			{
				return ;
			}
			
			
			int w = playerListTable.getTableWidth();
			int px = SCREEN_SIZE_X / 2 - w / 2;
			// The room bar starts at y 88 and is 21 high; its text is inset 4 px on each side.
			int py = 88;
						
			int barHeight = 21;
			
			int barMergin = 4;
			// ルーム№と参加人数
			ImagePanel.drawPanel(
				g,
				px,
				py,
				w, 
				barHeight,
				ImageUI.panelCornerS, 
				com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0)
				);
			
			UiCursor cursor = new UiCursor(px + barMergin, py + barMergin, w - barMergin * 2, barHeight - barMergin * 2);
			// The room number is the list index plus one, the same number the room list shows.
			cursor.drawStringTop(g, "ﾙｰﾑNo" + (selectedRoom + 1), false);
			cursor.moveToOtherLine(-1);
			string playerNumber = "参加者 " + room.getMemberLength() + "/" + ROOM_MEMBER_MAX;
			cursor.moveCursorAndDrawString(g, playerNumber, 2, false);

			py += barHeight;
			playerListTable.draw(g, SCREEN_SIZE_X / 2 - playerListTable.getTableWidth() / 2, py);
			py += playerListTable.getTableHeight();
		
			if (autoStartCountDownFlag)
			{
				UiCursor countCursor = new UiCursor(0, py, SCREEN_SIZE_X, 9999);
				countCursor.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
				// 自動スタートのカウントダウン
				countCursor.moveCursorAndDrawString(g, "参加者が集まりました。", 1, false);
			
				// こっから開始まで何秒
				int time_sec = autoStartRemainTime() / 1000;
				// Rounded up to the next whole second: 4999 ms shows 5, 0 ms shows 1.
				time_sec = time_sec + 1;
			
				countCursor.moveCursorAndDrawString(g, "あと" + time_sec + "秒で自動的に開始になります。", 1, false);
			}
		
			//ここからチャット情報表示
			NewChatWindow.draw();
		
			SmartphoneUIFlag.show(SmartphoneUIFlag.CONTEXT_SCROLL_CHAT);
			// Triangle starts chat text input; this key is read here in draw, not in control.
			if (Key.isKeyPush(Key.ID_TRIANGLE))
			{
				fs.chatControl.startIme(1);
			}			
		}

		// 自動スタートの残り時間
		private int autoStartRemainTime()
		{
			// 今の時刻とスタートの時刻から、経過時間を計算
			long progTime = SystemTool.currentTimeMillis() - autoStartCountDownStartTime;
			// E.g. 1200 ms after the countdown started, 3800 ms remain; past 5000 ms the result is
			// clamped to 0.
			long remainTime = AUTO_START_COUNT - progTime;
		
			int intRemainTime = (int)remainTime;
			if (intRemainTime < 0)
			{
				intRemainTime = 0;
			}
		
			return intRemainTime;
		}

		// 部屋リストのマージ。
		private void  mergeRoomList(FortBattleRoom[] roomList)
		{
			// A null list leaves both the rooms and pageMax unchanged.
			if (roomList == null)
			{
				return ;
			}
			// No list yet, as after a full fetch: the reply is taken as it is.
			if (fortBattleRoom == null)
			{
				fortBattleRoom = roomList;
			}
			else
			{
				// Only rooms already in the list are replaced by id; rooms in the reply that are
				// not in the list are not added, so the list's length never changes here.
				for (int i = 0;i < roomList.Length; i ++ )
				{
					for (int j = 0;j < fortBattleRoom.Length; j ++ )
					{
						if (fortBattleRoom[j].roomIdStr.Equals(roomList[i].roomIdStr))
						{
							fortBattleRoom[j] = roomList[i];
							break;
						}
					}
				}
			}
		
		
			// An empty reply resets pageMax to the minimum even when a list kept from earlier is
			// not empty.
			if (roomList.Length == 0)
			{
				pageMax = ROOM_LEAST_PAGE_MAX;
			}
			else
			{
				// 最大ページ数を計算
				pageMax = fortBattleRoom.Length / ROOM_NUM_EACH_PAGE;
				// 余りがあれば1ページ加える
				if ((fortBattleRoom.Length % ROOM_NUM_EACH_PAGE) != 0)
				{
					pageMax ++ ;
				}
				
				
				// pageMax is the room count divided by 10 rounded up, raised to at least 5: 23
				// rooms gives 3 and then 5 pages, 57 rooms gives 6 pages.
				if (pageMax <= ROOM_LEAST_PAGE_MAX)
				{
					pageMax = ROOM_LEAST_PAGE_MAX;
				}
			}
		}

		/// 部屋のメンバーリストを更新する。
		private void  mergeMemberList(FortBattleMember[] memberList)
		{
			roomMemberList = memberList;
		}

		// 部屋の一覧を作る。部屋データソースとなる。
		private void  createRoomList(FortBattleRoom[] roomData)
		{
			int cols = 4;
			int startRoom = currentPage * ROOM_NUM_EACH_PAGE;
			// Rooms from this page's first index, at most 10; zero or negative for a page past the
			// list, which leaves every row empty.
			int roomNum = roomData.Length - startRoom;
			// 表示する件数は10件まで
			if (roomNum > ROOM_NUM_EACH_PAGE )
			{
				roomNum = ROOM_NUM_EACH_PAGE ;
			}
			Tools.trace("roomNum=" + roomNum);

			// Always ten rows, so the table keeps its size whatever the room count.
			uiTableRoom = new UiTableList(10, cols);
			uiTableRoom.setBackgroundType(1);

			uiTableRoom.setSelectableFlag(true);

			// タイトルをセット
			string[] strings = new String[]{"No", "人数", "ﾘｰﾀﾞｰ名", "状態"};
			uiTableRoom.setTextBox(true);
			uiTableRoom.setTitleStrings(strings);
			// Column widths are sized from sample strings.
			uiTableRoom.setColmnWidth(0, "999");
			uiTableRoom.setColmnWidth(1, "99/99");
			uiTableRoom.setColmnWidth(2, "あいうえおか");
			uiTableRoom.setColmnWidth(3, "待機中");
			uiTableRoom.setColmnAnchor(0, UiTableList.ANCHOR_HCENTER);
			uiTableRoom.setColmnAnchor(1, UiTableList.ANCHOR_HCENTER);
			uiTableRoom.setColmnAnchor(2, UiTableList.ANCHOR_LEFT);
			uiTableRoom.setColmnAnchor(3, UiTableList.ANCHOR_LEFT);
			uiTableRoom.setTitleAnchor(- 1, UiTableList.ANCHOR_LEFT);

			for (int i = 0;i < roomNum; i ++ )
			{
				int index = startRoom + i;
	
				// 1行作成
				string[] line = new String[cols];
				// Numbered by list index plus one.
				line[0] = (index + 1).ToString();
				line[1] = roomData[index].playerNumber.ToString();
				line[2] = roomData[index].leaderName;
				int textColor;
				// State 1 is drawn white as waiting; any other state is drawn gray as in battle.
				if (roomData[index].state == 1)
				{
					line[3] = "待機中";
					textColor = com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255);
				}
				else
				{
					line[3] = "対戦中";
					textColor = com.tordetra.ui.Graphics.getColorOfRGB(200, 200, 200);
				}
		 
				uiTableRoom.setLineStrings(i, line);
				for (int j = 0; j < uiTableRoom.getColmnLength(); j ++ )
				{
					uiTableRoom.getContentTableField(i, j).textColor = textColor;
				}
			}
		}
	
		private void  createMemberList(FortBattleMember[] memberList)
		{
			if (memberList == null)
			{
				Tools.trace("createMemberList: memberList==null");
				return ;
			}
		
			// カーソル位置記憶
			int cursorLine = 0;
			if (playerListTable != null)
			{
				// Keeps the cursor on the same row across the periodic rebuilds.
				cursorLine = playerListTable.getCursorLine();
			}
		
			// At 20 or more members only the master starts the countdown, and only the first such
			// rebuild sets its start time; below 20 the countdown is cancelled.
			int playerNum = memberList.Length;
		
			// 最大人数に達したら自動スタートの判定をする
			if (playerNum >= ROOM_MEMBER_MAX )
			{
				// 最初だけ、スタート時刻合わせ
				if (checkRoomMaster() )
				{
					if ( ! autoStartCountDownFlag )
					{
						autoStartCountDownStartTime = SystemTool.currentTimeMillis();
					}
					autoStartCountDownFlag = true;
				}
			}
			else
			{
				autoStartCountDownFlag = false;
			}
		
			// One row per member; ten rows are visible at once.
			playerListTable = new UiTableList(playerNum, 3);
			playerListTable.setBackgroundType(UiTableList.BACKGROUND_MENU);
			// 表示行数は10行
			playerListTable.setVisibleLines(10);
			playerListTable.setSelectableFlag(true);
			playerListTable.setContentAreaBox(true);
			playerListTable.setColmnWidth(0, "あいうえおか");
			playerListTable.setColmnWidth(1, "あいうえおかき");
			playerListTable.setColmnWidth(2, "あいうえ");
			playerListTable.setTitleStrings(new String[]{"参加者", "ｷﾞﾙﾄﾞ名", "ｿｻｴﾃｨ"});
			playerListTable.setTitleStyle(UiTableList.TITLE_BOTTOM);
		
			for (int i = 0;i < playerNum; i ++ )
			{
				// ↓１行文字列作る
				string[] strings = new String[playerListTable.getColmnLength()];
				strings[0] = memberList[i].name;
				strings[1] = memberList[i].guildName;

				string societyName;
				// Society name from master data by id; an unknown id shows as empty.
				com.garnorex.ellicia.master.MasterSociety targetSociety = com.garnorex.ellicia.master.MasterData.searchSocietyById(memberList[i].societyId);
				if (targetSociety == null)
				{
					societyName = "";
				}
				else
				{
					societyName = targetSociety.name;
				}
				strings[2] = societyName;

				playerListTable.setLineStrings(i, strings);
			
				// Members with permission 2 are drawn in yellow.
				if (memberList[i].permission == 2)
				{
					for (int j = 0; j < playerListTable.getColmnLength(); j ++ )
					{
						TableField tableField = playerListTable.getContentTableField(i, j);
						tableField.textColor = com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 0);
					}
				}
			}
		
		
			// 行数を超えていた場合最後にカーソルを置く
			if (playerListTable.getRowLength() <= cursorLine)
			{
				// E.g. the cursor on row 7 and a list shrunk to 5 rows moves the cursor to row 4.
				cursorLine = playerListTable.getRowLength() - 1;
			}
		
			// カーソル位置復元
			playerListTable.setCursorLine(cursorLine);
		}

		private bool  checkRoomMaster()
		{
			bool result = false;
		
			// Any missing data, or the player not being in the list, counts as not master.
			if ((fortBattleRoom == null) || (fortBattleRoom.Length <= selectedRoom))
			{
				return false;
			}
		
			FortBattleRoom room = fortBattleRoom[selectedRoom];
			if (room == null )
			{
				return false;
			}
		
			if (room.memberList == null)
			{
				return false;
			}

			FortBattleMember tempMyMember = getPlayerInMemberList(room);
			if (tempMyMember != null)
			{
				if (tempMyMember.permission == FortBattleMember.PERMISSION_PARTY_MASTER)
				{
					result = true;
				}
			}
					
			return result;
		}

		private FortBattleMember getPlayerInMemberList(FortBattleRoom room)
		{
			FortBattleMember[] memberList = room.memberList;
		
			if (room == null || memberList == null)
			{
				return null;
			}
			// 自分のメンバーを探す
			FortBattleMember myMember = null;
			for (int i = 0;i < memberList.Length; i ++ )
			{
				// Matched by character name against fs.pc.name; the first match wins.
				if (memberList[i].name.Equals(fs.pc.name))
				{
					myMember = memberList[i];
					break;
				}
			}
		
			return myMember;
		}

		// チャットオーバーレイ表示
		private void  chatMessage(string str)
		{
			// ﾏｸﾛ表示設定がONの場合
			if (Configuration.PARAMETERS[Configuration.ID_CHAT_DRAW_MACRO - 1].value == Configuration.ON)
			{
				// The configuration array is indexed by id minus one; the message is logged only
				// when macro display is on and the system-message type passes Chat.isFilter.
				if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
				{
					FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, str, ChatLog.TYPE_SYSTEM));
				}
			}
		}
	}
}
