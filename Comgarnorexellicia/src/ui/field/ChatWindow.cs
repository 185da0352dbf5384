/*
 * Queues incoming chat messages in a pending linked list and hands them in batches to
 * NewChatWindow, which does the display work. The array addLog appends at the tail (mesLogNew) and
 * raises mesLogCount. Each control call removes a batch from the head (mesLogTop), sized by the
 * backlog, then lets NewChatWindow update. The static chatModeList and chatMode are shared by
 * every instance and are rebuilt by createChatModeList.
 */
using com.tordetra.ui;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.configuration;

namespace com.garnorex.ellicia.ui.field
{
	/// <summary>チャット内容表示:ChatWindow</summary>
	/// <remarks>
	/// 画面最下部に配置するチャットログウィンドウ処理用クラス。
	/// (2行表示)
	/// </remarks>
	public class ChatWindow
	{
		/// <summary>チャットウィンドウの文字列描画幅</summary>
		public static int DRAW_WIDTH = 228;
		
		/// <summary>位置の距離(フレーム幅)</summary>
		private int	distance		= 2;

		/// <summary>発言名の幅(文字数から計算するよりも直値の方が良い)</summary>
		private int	modeNameW		= 60;

		/// <summary>発言名のY座標調整値</summary>
		private int	modeNameDrawY	= 5;

		/// <summary>ログの背景灰色に対する色</summary>
		private int			colorLogAlpha	= Graphics.getColorOfRGB(128, 128, 128);

		/// <summary>発言モードの種類[リソース:text 発言モード 参照]</summary>
		public static int	chatMode = 0;

		/// <summary>チャットウィンドウの発言名称(標準)</summary>
		public static int[] chatModeList;
		
		/// <summary>砦戦用チャットモードの作成</summary>	
		public static void createChatModeList(bool fortBattleFlag)
		{
			if(!fortBattleFlag)
			{
				chatModeList = new int[6];
				
				chatModeList[0] = ChatLog.TYPE_SAY;			// "いつものしゃべる";
				chatModeList[1] = ChatLog.TYPE_SHOUT;		// "ちょっと叫ぶ";
				chatModeList[2] = ChatLog.TYPE_WISPER;		// "ひそひそ話";
				chatModeList[3] = ChatLog.TYPE_PARTY;		// "パーティー内";
				chatModeList[4] = ChatLog.TYPE_GUILD;		// "ギルド内";
				chatModeList[5] = ChatLog.TYPE_TRADE;		// "叫ぶ";
			}
			else
			{
				// Because of this three-entry list, chatMode is reset below: a mode index of 3 to
				// 5 left over from the six-entry list would fall outside it.
				chatModeList = new int[3];
				
				chatModeList[0] = ChatLog.TYPE_FORTBATTLE_TEAM;		// "ﾁｰﾑ内";
				chatModeList[1] = ChatLog.TYPE_WISPER;				// "ひそひそ話";
				chatModeList[2] = ChatLog.TYPE_GUILD;				// "ギルド内";
			}
			
			// ﾁｬｯﾄ状態は0で初期化
			chatMode = 0;
		}
		
		/// <summary>背景ウィンドウのイメージ</summary>
		private Image		imgBG			= null;

		/// <summary>フレームウィンドウのイメージ</summary>
		public Image		imgFrame		= null;
		
		/// <summary>ログのイメージ</summary>
		private Image		imgLog			= null;

		/// <summary>ログ用グラフィックス</summary>
		private Graphics	gLog			= null;

		/// <summary>ログメッセージの先頭</summary>
		private MessageLog	mesLogTop		= null;
		
		/// <summary>ログメッセージの末尾</summary>
		private MessageLog	mesLogNew		= null;
		
		/// <summary>メッセージ数</summary>
		private int			mesLogCount		= 0;

		/// <summary>ChatWindow:コンストラクタ</summary>
		public ChatWindow()
		{
			// 発言モードを設定
			createChatModeList(false);
			
			chatMode			= 0;
			
			// 未表示メッセージ初期化
			mesLogTop			= null;
			mesLogNew			= null;
			mesLogCount			= 0;
		}

		/// <summary>破棄:dispose</summary>
		public void dispose()
		{
			// Each image is released and its field nulled, so a second dispose call skips images
			// that are already released.
			Tools.trace("chatWindow:dispose()");
			if( imgBG != null )
			{
				imgBG.dispose();
				imgBG = null;
			}
			
			if( imgFrame != null )
			{
				imgFrame.dispose();
				imgFrame = null;
			}

			if( imgLog != null )
			{
				imgLog.dispose();
				imgLog = null;
			}
			
			Tools_common.SystemGCCollect();
		}
		
		/// <summary>ログメッセージの作成</summary>
		/// <param name="num">生成数</param>
		private void addLog(int num)
		{
			Tools.trace("chatWindow:addLog()");
			if(num <= 0)
			{
				return;
			}
			// Clamp so the loop never walks past the queued entries. control asks for mesLogCount
			// / 20 + 1, so 45 pending gives 3 per call and 2 pending gives 1.
			if(num > mesLogCount)
			{
				num = mesLogCount;
			}

			for(int line = 0; line < num; line++)
			{
				// The head message is handed over by text and colour, then the head moves on,
				// which drops it from the queue.
				NewChatWindow.addLog(mesLogTop.message, mesLogTop.color);
				
				// 生成済みのものは先頭を削除
				mesLogTop = mesLogTop.next;
			}
			
			// 未表示メッセージが無い場合に
			if(mesLogTop == null)
			{
				// Clearing the tail when the queue empties makes the next array addLog start a
				// fresh list instead of chaining onto an entry that was already delivered.
				mesLogNew = null;
			}

			mesLogCount -= num;
		}
		
		/// <summary>ログメッセージ追加</summary>
		/// <param name="logs">表示ログメッセージ群</param>
		public void addLog(MessageLog[] logs)
		{
			Tools.trace("chatWindow:addLog( []))");
			if(logs == null || logs.Length == 0)
			{
				return;
			}
			// With an empty queue, the first element becomes both head and tail and the rest are
			// chained after it; otherwise every element is chained after the current tail.
			if(mesLogNew == null)
			{
				mesLogTop = mesLogNew = logs[0];
				for(int line = 1; line < logs.Length; line++)
				{
					mesLogNew.next	= logs[line];
					mesLogNew		= logs[line];
				}
			}
			else
			{
				for(int line = 0; line < logs.Length; line++)
				{
					mesLogNew.next	= logs[line];
					mesLogNew		= logs[line];
				}
			}
			// The count must stay equal to the number of linked pending entries, because the batch
			// loop follows next that many times.
			mesLogCount += logs.Length;
		}
		
		/// <summary>操作(ログメッセージ処理)</summary>
		public void control(FieldScene f)
		{
			// 未表示メッセージがある場合
			if( mesLogTop != null )
			{
				// メッセージログが多いほど処理を高速化する
				addLog( mesLogCount / 20 + 1 );
			}
			
			NewChatWindow.control();
		}

		/// <summary>描画:GL</summary>
		public void draw(Graphics g)
		{
			// PARAMETERS is indexed one below the setting ID. While the chat field setting is not
			// ON, nothing is drawn, but control still runs.
			if( Configuration.ON == Configuration.PARAMETERS[ Configuration.ID_UI_CHATFIELD - 1 ].value )
			{
				NewChatWindow.draw();
			}
		}
	}
}
