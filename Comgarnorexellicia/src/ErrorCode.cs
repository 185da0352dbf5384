/*
 * Keeps a global error code made of a scene value plus a per-screen value, along with a reason and
 * an error location, and reports exceptions to the game server. A scene sets its base with
 * setCodeScene and then the narrower part with setCode; errorLog adds the two and sends the sum
 * with device and exception text. memoryError logs, marks the save data as possibly broken, shows
 * the code in a dialog and ends the app. All state is static, so the last setter wins across the
 * whole app.
 */
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.protocol.set;
using com.garnorex.ellicia.util;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
using com.tordetra;

namespace com.garnorex.ellicia {
/**
 * エラーコード(各場所独自の)
 * 16進数の下3桁用。上1桁はシーン番号、右端の下1桁(4bit)は画面ごとの数値。
 * ジョグレス(NetworkThread#jogress)の to_stateの記憶とかがここにないのは、
 * 他で使っていて固定して欲しいという都合から別管理にしてあるため。
 */
public class ErrorCode {

	public static int CODE_SCENE_VERSIONCHECK = 0x100;

	public static int CODE_SCENE_VERSIONCHECK_SD = 0x200;

	public static int CODE_SCENE_LOAD_NETWORKDATA = 0x300;

	public static int CODE_SCENE_TITLE = 0x400;

	public static int CODE_SCENE_LOAD_MASTERDATA = 0x500;

	public static int CODE_SCENE_CHARACTER_SELECT = 0x600;

	public static int CODE_SCENE_CHARACTER_CREATE = 0x700;

	public static int CODE_SCENE_FIELD = 0x800;

	public static int CODE_SCENE_EVENT = 0x900;

    public static int CODE_SCENE_SDHANDLING = 0xA00;

	public static int CODE_SCENE_WEBVIEW = 0xB00;

	private static int codeScene = 0;

	private static int code = 0;

	/** なんらかの理由があるという時 */
	public static int reson;

	/** 理由の詳細 */
	public static string resonDetailStr;

	/** 理由無し */
	private const int RESON_NONE = 0;
	/** 汎用 */
	public const int RESON_GENERAL = 1;
	/** スキルの先生用 */
	public const int RESON_MASTERCOMMENT_SKILL = 2;
	/** getQuestFlag */
	public const int RESON_GETQUESTFLAG = 3;

	/// <summary>
	/// Also resets the screen part to 0, so setCode must be called after this, not before. For
	/// example, setCodeScene(CODE_SCENE_FIELD) then setCode(3) gives 0x803, shown in decimal as
	/// 2051.
	/// </summary>
	public static void setCodeScene(int code){
		codeScene = code;
		ErrorCode.code = 0;
	}

	public static void setCode(int code){
		ErrorCode.code = code;
	}

	private static int errorPoint = 0;
	private static string errorClassName = "";

	public static void setErrorPoint(int argPoint){
		ErrorCode.errorPoint = argPoint;
	}

	public static void setErrorName(string argStr){
		ErrorCode.errorClassName = argStr;
	}

	/**
	 * エラーログ
	 * サーバにエラーを返して記録する。
	 *
	 * 機種依存により、例外発生後、1秒以内に実行されないとうまく動かないかもしれない。
	 * タイトルバックのあと、GameThreadを動かして返すとうまくいかなかった。。(NetworkThreadのsetTitle内参照)
	 */
	private static void errorLog(System.Exception e) {
		e.printStackTrace ();
		//ダイアログでエラーコード表示
		if (MasterData.GM_LEVEL > 0) {
			Tools.trace("ｱﾌﾟﾘｴﾗｰ");
			Tools.trace ("ｴﾗｰｺｰﾄﾞ:" + (codeScene + code));
			Tools.trace ("内容:"+e.ToString());
		}

		// 通信中だったら終わるまで待つようにする
		if (Ellicia.gameThread.currentScene is FieldScene) {
			// In the field scene this blocks the calling thread, polling every 100 ms, until the
			// game server TCP connector reports it has ended. This keeps the error request from
			// overlapping a running exchange.
			while(true) {
				if(!NetworkThread.gameServerTCPConnector.isEnd()) {
					Thread.yield();
					try {
						Thread.sleep(100);
					} catch(System.Exception err) {
						ExMethod.printStackTrace(err);
					}
				} else {
					break;
				}
			}
		}

		try{
			string URL = null;
			// Uses the current channel's HTTP URL when there is a channel, else the default game
			// server.
			if (com.garnorex.ellicia.data.field.FieldData.CHANNEL != null) {
				URL = com.garnorex.ellicia.data.field.FieldData.CHANNEL.httpURL;
			}
			
			if (URL == null) {
				URL = NetworkConfig.GAME_SERVER;
			}
			
			GameServerHttpConnector gsh = new GameServerHttpConnector(URL);
			string errorInfoStr = "";
			//端末情報の取得
			errorInfoStr += "phone:" + Tools.getPhoneName() + " ";
			//SDKのバージョン
			errorInfoStr += "SDKVer:" + Tools.getPhoneOsVersion() + " ";
            //エラー発生箇所
            errorInfoStr += "class:" + ErrorCode.errorClassName + " ";
            //エラーコード（エラー箇所）
            errorInfoStr += "point:" + ErrorCode.errorPoint.ToString() + " ";

			string exceptionStr = e.ToString();
			//改行コードを空白に置換
			exceptionStr = exceptionStr.Replace("\r", " ");
			exceptionStr = exceptionStr.Replace("\n", " ");
			if (exceptionStr != null) {
				//文字の量が長い時は、切り取る
				if (exceptionStr.Length >= 160)
				{
					exceptionStr = exceptionStr.Substring(0, 160);
				}
				errorInfoStr += "exception:" + exceptionStr;
			}
			Tools.trace("errorInfoStr = " + errorInfoStr);
			gsh.add (new EtcErrorLogSet(codeScene+code, errorInfoStr));
			gsh.request (false);
		}catch(System.Exception err) {
			err.printStackTrace();
		}
	}

	/// <summary>
	/// The log is sent before termination, and the broken flag is saved before the dialog appears.
	/// </summary>
	public static void memoryError(System.Exception e){
		errorLog (e);
		
		// 落ちる前にあふぇかもしれないので記録しておく
		Setting.checkAndSaveFileBrokenFlag (true);
		
		string mess = "ｴﾗｰが発生したため、\n" + "ｱﾌﾟﾘを終了します。\n"
			+ "ｴﾗｰｺｰﾄﾞ:"+(codeScene+code);
		DialogUtil.showError ("Error", mess);

		StarApplication.getThisStarApplication ().terminate ();
	}

	public static void setReson(int resonNumber, string detailStr = null) {
		ErrorCode.reson = resonNumber;
		ErrorCode.resonDetailStr = detailStr;
	}
	public static void resetReson() {
		ErrorCode.reson = RESON_NONE;
		ErrorCode.resonDetailStr = null;
	}
	/// <summary>
	/// Maps reson to a text: unknown values give a default text and RESON_GENERAL an empty one. The
	/// detail is appended in parentheses, so reson 3 with detail "x" gives the getQuestFlag text
	/// followed by "(x)".
	/// </summary>
	private static string getResonStr() {
		string retStr = "不明";
		switch (reson) {
		case RESON_GENERAL:	retStr = "";break;
		case RESON_MASTERCOMMENT_SKILL: retStr = "スキルのマスターコメントが見つからない";break;
		case RESON_GETQUESTFLAG: retStr = "スクリプトのgetQuestFlagでエラー";break;
		}
		if (resonDetailStr != null) {
			retStr += "(" + resonDetailStr + ")";
		}
		return retStr;
	}
}
}
