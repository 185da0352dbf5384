/*
 * Holds process-wide build switches and shared state for the game client in one class made only of
 * static members. Most members are const bool or const int feature and debug switches. C# copies
 * const values into every call site that reads them at compile time, so changing one means
 * rebuilding the code that reads it. The rest are public static fields that any code may read or
 * overwrite at runtime: timing and packet counters, scratch values, login and shop flags, screen
 * sizes and URL lists. One static readonly string is built once during type initialization by
 * getKaruki.
 */
namespace com.garnorex.ellicia
{
	using System.Text;

/// <summary>
/// Not declared static, so it could be instantiated, but every member shown is const or static and
/// needs no instance.
/// </summary>
public class Global {
	
 	// サンプル用(ゲームの場合はtrue，公開時に利用するアクティビティ名と同じクラス名にする)
	public const bool RELEASE_FLAG = true;

	
	
	public const bool ENABLE_TAKE_SERVER = false;

    //サーバー処理中にウェイトマークを表示するか
    public const bool ENABLE_GRAPHICS_WAITCONNECT = true;
    //ロゴを待たずに次のシーンに移るか
    public const bool ENABLE_SKIP_GARNOREX_LOGO = true;

    //セリフに入る名前は、固定幅で表示させる
    public const bool SCRIPT_DIALOG_MESSAGE_FIXED_WIDTH = true;

	public const bool DEBUGPRINT_2DTEXTURE_INFO = false;//テクスチャの情報をデバッグ表示する

	public const bool ENABLE_LOADING_BG = false;//ローディング中に、白くてかっこ悪い画面にならないようにロゴだけ表示するか

	//装備時のアバター表示
	public const bool ENABLE_AVATAR_ON_EQUIP = true;
	
	// FieldScene表示中にサーバからダウンロードヘルプを受け取り、表示するか
	public const bool ENABLE_DOWNLOAD_HELP_IN_FIELDSCENE = true;
	
	// スマートフォンの画像ファイルを細かいファイルに分割
	public const bool ENABLE_DIVIDED_SMARTPHONE_IMAGE_FILE = true;
	
	// とりあえずTIPSを表示しないように
	public const bool NO_READ_TIPS = true;
	
	// getKeydwonがバックキーでcallされない時がある。（アップグレードインストール直後の現象。原因不明）
	// true にしてバックキーから直接dispatchKeyEvent()を呼ぶように改造する。
	public const bool ENABLE_NATIVE_BACK_KEY = true;
	
	// フィールドを左右フリックでチャット窓半透明化によるゲーム画面確認
	public const bool ENABLE_SWIPE_CHATWINDOW = true; 
	
	// チャット入力窓修正
	public const bool ENABLE_MODIFY_INPUTTEXT = true;
	
	// アプリのサスペンド対応
	public const bool ENABLE_SUSPEND_RESUME = true;
	
	// 売値・現在値などがdrawStringNumberで大文字表示になっていたので小文字(画像表記)になるように。
	public const bool AUCTION_USE_DRAWSTRINGNUMBER = true;
	
	//スーパーユーザーのチェック
	public const bool CHECK_SUPERUSER = true;

    // キャラクター選択画面でキャラクターを削除した後、バックキーでタイトルに戻れるように
    public const bool ENABLE_BACKKEY_TO_TITLE_FROM_CHARACTER_SELECT = true;

	//一時ファイルの書き出しや読み込みを禁止
	public const bool NOUSE_CREATE_TEMPFILE = false; 

    // 「ショップ」開始時にtokenをサーバから受け取るように
    public const bool CREATE_GARNOREX_TOKEN_WHEN_OPEN_SHOP = true;
    
    //ローディング二帯表示
    public const bool ENABLE_DOUBLE_LOADINGBAR = false;
    
    // 名前ラベルを毎回作る（デバッグ用）
    public const bool CREATE_NAMELABEL_EVERYFRAME = false;
        
    //ログインボーナススクリプト処理を有効にする
    public const bool ENABLE_LOGIN_SCRIPT = true;
    public const bool ENABLE_START_LOGIN_SCRIPT_TUTORIAL_FIELD = true;
    //ログインボーナススクリプトを常時実行する
    public const bool ENABLE_ALWAYS_START_LOGIN_SCRIPT = false;
    
    //ログインボーナススクリプトのファイル
    public const string LOGIN_SCRIPT_FILE = "sc_loginbonus.bin";
    
    public const bool ENABLE_SCRIPTOBJ = true;

    public const bool ENABLE_HIDE_SHOP_BUTTON = true;

    //公式サイト以外への遷移を禁止する
    public const bool ENABLE_NOUSE_WEBVIEW_OUT_OF_ELLICIA_SITE = true;

    public const bool ENABLE_BUY_MAX_BUTTON = true;

    public const bool ENABLE_CHANGE_COLOR_BUY_ITEM = true;
    public const bool ENABLE_CHANGE_COLOR_SELL_ITEM = true;

    public const bool ENABLE_ALERT_BEFORE_SELL_PRECIOUS_ITEM = true;

    //認証用
    public const bool AUTH_SERVER_ERROR_TEST = false;

    /// <summary>
    /// A ready-made user message whose three \n breaks split it into four lines of text.
    /// </summary>
    public const string TEXT_ERROR_ALREADY_LOGIN = "前回のアカウント情報が\n残っているためログインできません。\nしばらく時間をおいてから、\n再度ログインをお願いします。";

    //ガラケーのキー
    public const bool DEBUG_GARAKEKEY = false;

    //デバッグ用
    public const bool SHOW_DEBUG_INFORMATION = false;

    //カーソル座標取得
    public const bool SHOW_TOUCH_INFORMATION = false;

    //画面繰り返し
    public const bool ENABLE_TITLE_CHARACTERSELECT_LOOP = false;

    public const bool SHOW_TCP_INFORMATION = false;

    public const bool AUTOLOGINFLAG = false;

    public const bool ENABLE_PLAY_FORTBATTLE_ALONE = false;

    //ショップボタンのon/off設定
    public const bool ENABLE_SHOP = true;//falseで何も表示しない

    //UIの当たり判定表示
    public const bool DRAW_BUTTON_COLLISION = false;

    public const bool AUTORUN_AHEAD_ONLY = true;



    public const bool ENABLE_ANTIALIAS_SPRITE = true;

    public const bool NOUSE_1BYTE_PLUS_CHARACTER = false;

    public const bool ENABLE_ATTACK_SKILL_BUTTON = true;

    //プレミアムBagを無効化
    public const bool DISABLE_PREMIUM_BAG = false;

    //Google Analytics
    public const int DisAbleGAE = 0;

    //以下はデバッグ用です
    public const bool SKIP_VERSIONCHECK = false;
    /// <summary>
    /// Under the debug-only heading, this and SKIP_READ_CONFIG_DATA are the only skip switches set
    /// to true; the rest stay false.
    /// </summary>
    public const bool SKIP_REGISTRATIONCHECK = true;
    public const bool SKIP_READ_CONFIG_DATA = true;
    public const bool SKIP_PLAY_AUDIO = false;
    public const bool SKIP_CREATE_FIELD = false;
    public const bool SKIP_TCP_CONNECTION_START = false;
    public const bool SKIP_FIELD_3D = false;
    public const bool ENABLE_TEXT_COORDINATE = true;
    public const bool ENABLE_2D_TEXT = true;
    public const bool USE_DUMMY_NEWS = false;
    
    // UI（ボタン画像、戻る、OKなど）の濃さ
    public const int SMARTPHONE_UI_ALPHA = 224;
    /// <summary>
    /// TouchButton.draw uses this as the sprite alpha for a non-direction-key image button while
    /// pushing_f or push_effect_f is set, pairing it with a color value of 128. Otherwise it uses
    /// SMARTPHONE_UI_ALPHA (224) with a color value of 255.
    /// </summary>
    public const int SMARTPHONE_UI_ALPHA_PUSING = 256;//pushing_fが有効であるときの濃さ
    // スレッドプリロード機能は現在使用されていないため、機能を停止させておく
    public const bool ENABLE_LOADDISPLAYTHREAD = false;

    public const bool ENABLE_GC_IN_MAINLOOP = true;
    // GCのたびにメッセージを出すか
    public const bool ENABLE_TRACE_OUTPUT_GC = false;
    public const bool ENABLE_SYSTEM_GC_COLLECT = true;
    public const bool ENABLE_TRACE_OUTPUT_SLEEP = false;

    
    public const bool MODIFY_GARAKE_UI_COORDS = true;

    // POST送信データ表示
    public const bool ENABLE_PRINT_POST_SEND_DATA = false;
    // サーバに接続中画像を表示させるかどうか
    public const bool ENABLE_NEW_CONNECTING_WINDOW = true;
	public const bool ENABLE_UI_ICON_IMAGE = false;

    public const bool ENABLE_SPRITE = true;

    public const bool NO_DRAW_EQUIPMENTSCENE_BG = true;

	public const bool ENABLE_PERSPECTIVE = false;
	
	// UIタッチポイントエリア描画機能
	public const bool SHOW_TOUCH_POINTER = false;

	
	public const bool ACTUAL_SCREEN_SIZE_TEXTCOORDS = true;
	
	// 重要ではないレイアウトを修正
	public const bool MODIFY_NOTIMPORTANT_LAYOUT = true;
	// パーティーウィンドウサイズ変更
	public const int SIZEUP_PARTY_WINDOW_WIDTH = 36;

	// ダイアログの前に黒く下地を引くか
	public const bool DRAW_FADE_BEFORE_DIALOG = true;

	// YESNOダイアログ刷新
	public const bool ENABLE_NEW_YESNO_DIALOG = true;
	
	// 新HP/SP表示
	public const bool ENABLE_NEW_HPSP = true;
	
	// 装備詳細
	public const bool ENABLE_EQUIP_DETAIL = true;
		
	// タッチしたキャラクターを選択する
	public const bool ENABLE_TOUCH_SELECT_TARGET = true;
	
	public const bool ENABLE_DOUBLE_TOUCH_ATTACK = true;
	
	public const bool ENABLE_SELECTABLE_NUMBERS = true;

	public const bool ENABLE_TOUCH_HPSP = true;
	
	public const bool ENABLE_ALWAYS_USE_MACRO = true;
	// マクロ選択ボタンの背景色
	public const int MACRO_BOX_ALPHA = 80;

	// 空白幅を調整
	public const bool MODIFY_SPACE_WIDTH = true;
	
	// ターゲット名表示の位置を調整
	public const bool MODIFY_TARGET_NAME_POSITION = true;
	
	// ターゲット解除ボタン付ける
	public const bool ENABLE_TARGET_CLEAR_BUTTON = true;

	public const bool ENABLE_TITLE_NEWS = false;

	public const bool ENABLE_TEXT_TEXTURE_ARGB4444 = false;

	public const bool ENABLE_AUTO_GC_WHEN_LONGTIME_NO_TOUCH = true;
	//非タッチで時間が立った場合に強制GCするまでの時間(秒)
	public const int NO_TOUCH_AUTO_GC_INTERVAL = 60;


	public const bool ENABLE_OFFSET_FRIENDLIST = true;
	
	public const bool LOAD_INITIALDATA_AFTER_TITLE = true;
		
	public const bool ENABLE_SHOW_PHONE_INFORMATION = true;
	
	public const bool ENABLE_AUTO_UPDATE=true;
	
	public const bool ENABLE_GRAPHICS_ONEBYTE_CHARACTERS = false;
	

	// 絵文字を代替文字に置き換える
	public const bool ENABLE_EMOJI_EMULATION = true;

	//プレミアムアイテム購入ウィンドウのページ切り替え
	public const bool ENABLE_PAGE_IN_PREMIUM_ITEM = true;

	//メンテナンス時のメッセージ表示
	public const bool ENABLE_DOWNLOAD_MAINTENANCE_MESSAGE = false;
	
    //ローディング中にGCしない
    public const bool ENABLE_NOUSE_GC_IN_LOADING = true;

    /// <summary>
    /// At this rate one frame lasts 1000 / 30, about 33.3 ms.
    /// </summary>
    public const int FRAME_RATE = 30; // 毎秒30フレームで固定

    //画面揺れの表現
    public const bool ENABLE_CAMERA_SHAKE = true;

    //ダメージ表示のON/OFF
    public const bool ENABLE_DAMAGE_VIEW = true;

    public const bool DAMAGE_SHINING_EFFECT = true;


    //通信状態を取得してUIに表示させます
    public const bool ENABLE_SHOW_CONNECTION_CONDITION_UNSTABLE = false;


    /// <summary>
    /// Sits under the connection-state display comment, whose switch
    /// ENABLE_SHOW_CONNECTION_CONDITION_UNSTABLE is false here.
    /// </summary>
    public const int CONNECTION_CONDITION_UNSTABLE_TIME = 2000;



    //ターゲット選択可能最小範囲を設定する
    public const bool ENABLE_TARGET_TOUCH_SELECT_MINIMUM_SIZE = true;

    //マップ同期関連
    public const bool ENABLE_RESOLVE_PARTY_MAP_BUG = true;
    public const bool ENABLE_MAKE_ERROR_TEST = false;
    //リリースでもエラーログを送信する
    public const bool ENABLE_SEND_ERROR_LOG = true;
    //20億オーバーチェック
    public const bool ENABLE_20OKU_CHECK = true;
    public const bool ENABLE_IF_FAILED_DELETING_OLDFILE_NO_SAVE_FVTXT = true;

    //SDカード書き込みが失敗した時、旧式ファイルが残らないように
    public const bool ENABLE_DELETE_FILES_IF_SDCARD_IS_BROKEN = true;

    public const bool ENABLE_RESUME_AND_AUTO_RECONNECT = false;

    //リソースIDを使用しないように
    public const bool ENABLE_NOUSE_RESOURCE_ID = true;

    // 方向キーも当たり判定が無いのかと疑うほど反応しないので、修正
	public const bool ENABLE_DIRECTIONKEY_ADD_COLLISION_SIZE = false;
	
    public const bool ENABLE_SHOP_IN_GAMEFIELD = true;

    //サロゲートペア対応
    public const bool ENABLE_DELETE_SURROGATE = true;
	
	// 騎乗の際の攻撃制限
	public const bool ENABLE_RIDING_ATTACK = true;
	
	public const bool ENABLE_GUIDE_ARROW = true;
	
	public const bool ENABLE_MACADDRESS_BEFORE_CHECK_OPENBROWSER = true;
	
	// ギルド拡張機能
	public const bool ENABLE_GUILD_EXTEND_FUNCTION = true;
	
	public const bool ENABLE_MULTI_SOCIETY = true;
	
	// ギルド共有財産
	public const bool ENABLE_GUILD_CASHBOX = false;
	
	public const bool ENABLE_SHOW_GUILDICON_BYGUILDNAME = false;
	
	//プッシュ通知
	public const bool ENABLE_PUSH_NOTIFICATION = false;
	
	public const bool ENABLE_EVERYTIME_SEND_REGISTRAR_ID = false;
	
	/// <summary>
	/// Mutable, unlike the push switches around it, and null until some code assigns it;
	/// ENABLE_PUSH_NOTIFICATION and ENABLE_EVERYTIME_SEND_REGISTRAR_ID are both false.
	/// </summary>
	public static string registrationId;
	
	// 称号機能
	public const bool ENABLE_NEW_TITLE = true;
	
	public const bool ENABLE_ALWAYS_USE_SCRIPTOBJ = true;
	
	public const bool ENABLE_SOCIETY_LV_ID = true;
	
	// スキルセットガイド
	public const bool ENABLE_SKILL_SET_GUIDE = true;
	
	// 起動時自動ログインで、
	// どのプレイヤーキャラでどの鯖にログインするか
	public const int AUTOLOGIN_CHARACTER = 0;
		/// <summary>
		/// Both auto-login indexes are 0, and AUTOLOGINFLAG above is false.
		/// </summary>
		public const int AUTOLOGIN_SERVER = 0;

    public const bool ENABLE_DIRECTION_STICK_ANALOG = true;

    //ハードウェアキーボードを無効に
    public const bool ENABLE_HARDWARE_KEYBOARD = false;


    public const bool ENABLE_FIX_TEXTURE_BAG = true;

    public const bool ENABLE_CHECK_WEBVIEW_BACKGROUNDCOLOR = true;
    //レベルアップしたらHPSPを回復させる
    public const bool ENABLE_RECOVERY_HPSP_WHEN_LVUP_IN_FORTBATTLE = true;
    public const bool ENABLE_RECOVERY_HPSP_WHEN_LVUP_ALWAYS = true;
    
    public const bool ENABLE_NO_WAIT_ESCAPE = false;
    //フォーティ戦中は、トレードを開始できないようにする
    public const bool ENABLE_NO_TRADE_IN_FORTBATTLE = true;
    
    
    public const bool ENABLE_MODIFIED_ANAROG_STICK = true;
    public const int ANALOG_STICK_MINIMUM_RESPONSE = 20;//半径

    public const bool ENABLE_FIRST_ATTACK_LAST_ATTACK_PARAMETER = true;

    
    public const bool ENABLE_MODIFY_HEIGHTMAP_BUG = false;
    
    public const bool ENABLE_MODIFY_TEXT_POSITION = true;
    public const bool ENABLE_COMMAND_MOUNTOFF = false;
	
	public const bool ENABLE_CAMERA_MOVINGSPEED_LIMIT_CHECK = true;
	
	public const float ZOOMRATIO_LIMIT = 2.0f;
	
	public const bool ENABLE_APPDRIVER = false;
	
	public const bool ENABLE_NEW_AUTORETRY_GOOGLEACOUNT = true;
	
	public const int WRITING_SD_CARD_TIME_LIMIT = 8000;
	
	//フィールドシーンのメインパケットへの連番追加実装。
	public const bool ENABLE_FIELDSYNCPACKET = true;
        
	public const bool ENABLE_IMMEDIATE_EFFECT_CONFIG = true;
        
	public const bool ENABLE_SELECTWINDOW_WAIT = true;
	
	public const bool ENABLE_SHOW_ALL_PC_EQUIPMENTS = false;

	public const bool ENABLE_MODIFY_LONG_NAME_ITEM = true;

	//タイトルニュースを、WebView
	public const bool ENABLE_TITLE_WEBVIEWNOTICE = true;

	public const bool ENABLE_IOS_PUSHNOTIFICATION = false;

	public const bool ENABLE_SUMMON_TEST = true;
	/// <summary>
	/// A fixed mob id kept beside ENABLE_SUMMON_TEST, which is true.
	/// </summary>
	public const int SUMMON_TEST_MOB_ID = 14;
	public const bool ENABLE_SUMMON_BY_ALL_SKILLS = false;
	public const bool ENABLE_UNMOUNT_AND_CALL_MINION = false;
	public const bool ENABLE_SUMMON_MONSTER_DEAD_ACTION = true;
	public const bool ENABLE_USE_SKILL_TO_MYMINION = true;

	public const bool ENABLE_SHOW_RECEIVED_PACKET_LIST = false;

	public const bool ENABLE_SHOW_CHATBUTTON_ON_CHATWINDOW = false;
	public const bool ENABLE_DOUBLE_DRAW_TEXT_IN_SMALL_SCREEN = true;
	public const bool ENABLE_SHOW_OTHERMINION_LOG = false;
	public const bool ENABLE_GET_ITEM_IN_RESULT_PACKET = true;

	/// <summary>
	/// Timing accumulators shared by the whole process. They start at 0 and nothing in this class
	/// writes them, so any reset between measurements is up to the code that uses them.
	/// </summary>
	public static long spentTimeReadImage;
	public static long spentTimeDrawOtherBitmap;
	public static long spentTimePalettedImage;
	public static long spentTimeInputStream;
	public static long spentTimeReadImageFromJar;
	public static long spentTimeCreateSprite;
	public static long spentTimeDrawSprite;
	public static long spentLoadTime;

	/// <summary>
	/// Packet counts, byte totals and the last read time, all plain statics with no locking or
	/// volatile here. The byte totals are int, so in C#'s default unchecked arithmetic each wraps
	/// to a negative value after 2,147,483,647.
	/// </summary>
	public static int mPlayerProtocolStatusBytes;
	public static int mPlayerProtocolActionLogBytes;
	public static int mMonsterProtocolCount;
	public static int mPlayerProtocolCount;
	public static int mNpcProtocolCount;
	public static int mMonsterProtocolBytes;
	public static int mPlayerProtocolBytes;
	public static int mNpcProtocolBytes;
	public static int mTotalProtocolBytes;
	public static int mReadProtocolInterval;
	public static long mReadProtocolLastTime;
	public static int m401Count;
	public static int mStartAuthCount;

	/// <summary>
	/// Scratch values with no fixed meaning in this class; any code may overwrite them.
	/// </summary>
	public static int mGeneralInt0;
	public static int mGeneralInt1;
	public static float mGeneralFloat0;
	public static float mGeneralFloat1;
	
    /// <summary>
    /// A runtime flag, unlike the const switches, starting false.
    /// </summary>
    public static bool stopPeriodicConnection = false;

	public const int TIME_OUT = 15000;//15000 ミリ秒=15秒

	/// <summary>
	/// Builds its result by XORing each byte of karukiA with the byte at the same index of
	/// karukiC's UTF-8 encoding, then decoding those bytes as UTF-8. The loop runs over karukiA's
	/// length, so karukiB must be at least that long. Otherwise an IndexOutOfRangeException is
	/// thrown, surfacing as a TypeInitializationException when Global's static fields are first
	/// initialized. Any bytes of karukiB past that length are ignored.
	/// </summary>
	private static string getKaruki ()
	{
		string karukiC = "KEY_PLACEHOLDER_";
		byte[] karukiA = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};
		byte[] karukiB = Encoding.UTF8.GetBytes (karukiC);
		byte[] output = new byte[karukiA.Length];
		for (int i = 0; i < karukiA.Length; i++) {
			// The cast back to byte is required because ^ on two bytes yields an int in C#.
			output [i] = (byte)(karukiA [i] ^ karukiB [i]);
		}
		// Byte sequences that are not valid UTF-8 decode to U+FFFD, so the returned string need
		// not turn back into exactly these bytes.
		string str2 = Encoding.UTF8.GetString (output);
		return str2;
	}
	/// <summary>
	/// A static field rather than const, so its value can be changed at runtime.
	/// </summary>
	public static bool ENABLE_OFIRU_MASTERDATA = false;//露店売却アイテムフィルタ機能
	/// <summary>
	/// Filled once by getKaruki during static initialization. getKaruki reads only its own locals,
	/// so its place among the other static initializers does not matter.
	/// </summary>
	public static readonly string KARUKINUKI = getKaruki ();

    public static int STICK_OFFSET_X = 0;

    /// <summary>
    /// These three graphics switches are static fields, not const, so code can change them after
    /// startup.
    /// </summary>
    public static bool ENABLE_2_SHADOW_GRAPHICS = false;

    public static bool ENABLE_LIGHT_GRAPHICS = true;

    public static bool ENABLE_CAMERA_TOUCH_MOVE = true;

    public static int testCount = 0;

    //ショップボタンを押してすぐショップ画面に移動するかどうか
    public static bool gotoShopDirectlyFlag = false;

    //認証通信用
    public static bool ENABLE_SSL_URL = true;
    /// <summary>
    /// Like ENABLE_SSL_URL above, a mutable static starting true.
    /// </summary>
    public static bool ENABLE_ADD_USERAGENT = true;

    /// <summary>
    /// The UI layer is exactly twice this layer on each axis (960 x 640 against 480 x 320). Both
    /// widths are mutable statics while both heights are const, so only the widths can be changed
    /// at runtime.
    /// </summary>
    public static int DOCOMO_LAYER_WIDTH = 480;
    public static int UI_LAYER_WIDTH = 960;
    public const int DOCOMO_LAYER_HEIGHT = 320;
    public const int UI_LAYER_HEIGHT = 640;
    /// <summary>
    /// A 512 x 512 square; each side is a power of two.
    /// </summary>
    public const int TEXTURE_2D_WIDTH = 512;
    public const int TEXTURE_2D_HEIGHT = 512;
    /// <summary>
    /// Both stay 0 until some code assigns them.
    /// </summary>
    public static int ACTUAL_SCREEN_WIDTH;
    public static int ACTUAL_SCREEN_HEIGHT;
    public static bool openFreeCourse = false;
    /// <summary>
    /// autoReloginFlag starts false and the two names below start null; nothing here keeps the
    /// three in step, so each must be set separately.
    /// </summary>
    public static bool autoReloginFlag = false;
    public static string autoReloginServerName = null;
    public static string autoReloginCharacterName = null;

    //Shopから帰ってきたときに移動パネルを出すかどうかのフラグ
    public static bool returnToGameFromShopFlag = false;

    /// <summary>
    /// Two entries sharing the same path and query on different hosts, each ending in token= so a
    /// value can be appended directly.
    /// </summary>
    public static string[] paymentByBrowserUrlList = new string[] { "http://test-sp.game.example/shop.php?act=web_login&token=",
                                                             "http://sp.game.example/shop.php?act=web_login&token=" };

    /// <summary>
    /// Entries mix bare host roots, paths ending in a slash and full page addresses, and several
    /// hosts appear in both http and https forms.
    /// </summary>
    public static string[] webViewWhiteList = new string[] { "http://test-sp.game.example",
                                                             "http://sp.game.example",
                                                             "https://test-sp.game.example",
                                                             "https://sp.game.example",
                                                             "https://fep.sps-system.com/",
                                                             "https://stbfep.sps-system.com/",
                                                             "https://i.mydocomo.com/",
                                                             "https://cfg.smt.docomo.ne.jp/",
                                                             "https://payment1.spmode.ne.jp/",
                                                             "https://payment1.smt.docomo.ne.jp/",
                                                             "https://st.connect.auone.jp/",
                                                             "http://st.connect.auone.jp/",
                                                             "https://connect.auone.jp/",
                                                             "http://connect.auone.jp/",
                                                             "https://my.softbank.jp",
                                                             "https://id.my.softbank.jp",
                                                             "https://attribute.id.my.softbank.jp/api/",
                                                             "https://purchase.id.my.softbank.jp/api/",
                                                             "https://po.id.my.softbank.jp/",
                                                             "https://www.netcash.jp/",
                                                             "https://www.webmoney.ne.jp/",
                                                             "http://publisher.example/fanfiction_for_webview.html",
                                                             "https://publisher.example/fanfiction_for_webview.html"};
}
}
