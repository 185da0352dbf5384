/*
 * Reads slash-prefixed text typed in the field scene and carries out the matching action on the
 * FieldScene: targeting, emotes, skill and item use, equipment changes, opening menus, and camera
 * and configuration toggles, plus extra commands that need Ellicia.isDebug or a positive
 * MasterData.GM_LEVEL. execute looks only at the character after the prefix and hands the whole
 * text to one of 26 per-letter handlers. Each handler compares the text, or its first
 * space-separated token, with the static FieldCommand strings above. A handler returns true when
 * it consumed the text and false when nothing matched. Handlers change state shared through
 * FieldScene, the static Configuration.PARAMETERS table and FieldData, or queue protocol sets on
 * NetworkThread.gameServerTCPConnector and fs.periodicConnect.
 */
using System;
using com.garnorex.ellicia;
using com.garnorex.ellicia.ui;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.util;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.master.item;
using com.garnorex.ellicia.master.skill;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.character.action;
using com.garnorex.ellicia.character.action.field;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.network.protocol.set;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.mount;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.debug;
using com.garnorex.ellicia.party;
using com.garnorex.ellicia.media.reference;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.framework.job;
using com.tordetra.ui.util3d;


namespace com.garnorex.ellicia.macro {

/// <summary>
/// フィールドシーンにおいて、コマンドを実行するクラス。
/// コマンド文字列をここに入れて処理する。コマンドEditTextを共用
/// </summary>
public class FieldCommandExecute {
	
	
	public string command;
	
	public FieldCommandExecute() {
		command = null;
	}
	
	
	/// <summary>
	/// フィールドシーンで使用できるコマンド接頭語
	/// </summary>
	public static string COMMAND_PREFIX = "/";
	
	
	/// <summary>
	/// ターゲット（ﾄﾚｰｼ）
	/// </summary>
	private static FieldCommand TARGET = new FieldCommand("/target", "");
	
	/// <summary>
	/// 自分をﾀｰｹﾞｯﾄ
	/// </summary>
	public static FieldCommand TARGET_PC = new FieldCommand("/targetself", "自分をﾀｰｹﾞｯﾄ");
	
	/// <summary>
	/// 敵をﾀｰｹﾞｯﾄ
	/// </summary>
	public static FieldCommand TARGET_MONSTER = new FieldCommand("/targetmonster", "敵をﾀｰｹﾞｯﾄ");
	
	/// <summary>
	/// 他人をﾀｰｹﾞｯﾄ
	/// </summary>
	public static FieldCommand TARGET_OPC = new FieldCommand("/targetopc", "他人をﾀｰｹﾞｯﾄ");
	
	/// <summary>
	/// NPCをﾀｰｹﾞｯﾄ
	/// </summary>
	public static FieldCommand TARGET_NPC = new FieldCommand("/targetnpc", "NPCをﾀｰｹﾞｯﾄ");
	
	/// <summary>
	/// PTMをﾀｰｹﾞｯﾄ
	/// </summary>
	public static FieldCommand TARGET_PARTY = new FieldCommand("/targetptm", "PTMをﾀｰｹﾞｯﾄ");
	
	/// <summary>
	/// ﾀｰｹﾞｯﾄｱｼｽﾄ
	/// </summary>
	public static FieldCommand TARGET_ASSIST = new FieldCommand("/assist", "ﾀｰｹﾞｯﾄｱｼｽﾄ");
	
	/// <summary>
	/// ﾀｰｹﾞｯﾄを次に進める
	/// </summary>
	public static FieldCommand TARGET_NEXT = new FieldCommand("/targetnext", "ﾀｰｹﾞｯﾄを次に進める");

	/// <summary>
	/// ミニオンをﾀｰｹﾞｯﾄ
	/// </summary>
	public static FieldCommand TARGET_MINION = new FieldCommand("/targetminion", "ﾐﾆｵﾝをﾀｰｹﾞｯﾄ");
	
	
	/// <summary>
	/// ｽｷﾙ使用
	/// </summary>
	public static FieldCommand SKILL = new FieldCommand("/skill", "ｽｷﾙ使用");
	
	/// <summary>
	/// ｱｲﾃﾑ使用
	/// </summary>
	public static FieldCommand ITEM = new FieldCommand("/item", "ｱｲﾃﾑ使用");
	
	/// <summary>
	/// 装備変更
	/// </summary>
	public static FieldCommand EQUIP = new FieldCommand("/equip", "装備変更");

	
	/// <summary>
	/// ｽﾃｰﾀｽ情報を開く
	/// </summary>
	public static FieldCommand MENU_STATUS = new FieldCommand("/menustatus", "ｽﾃｰﾀｽ情報を開く");
	
	/// <summary>
	/// ﾏｸﾛ設定を開く
	/// </summary>
	public static FieldCommand MENU_MACRO = new FieldCommand("/menumacro", "ﾏｸﾛ設定を開く");
	
	/// <summary>
	/// ｱｲﾃﾑ欄を開く
	/// </summary>
	public static FieldCommand MENU_ITEM = new FieldCommand("/menuitem", "ｱｲﾃﾑ欄を開く");
	
	/// <summary>
	/// 装備情報を開く
	/// </summary>
	public static FieldCommand MENU_EQUIP = new FieldCommand("/menuequip", "装備情報を開く");
	
	/// <summary>
	/// ｽｷﾙ情報を開く
	/// </summary>
	public static FieldCommand MENU_SKILL = new FieldCommand("/menuskill", "ｽｷﾙ情報を開く");
	
	/// <summary>
	/// 過去ﾛｸﾞを開く
	/// </summary>
	public static FieldCommand MENU_CHATLOG = new FieldCommand("/menulog", "過去ﾛｸﾞを開く");
	
	/// <summary>
	/// 状態変化情報を開く
	/// </summary>
	public static FieldCommand MENU_BUFF = new FieldCommand("/menubuff", "状態変化情報を開く");
	
	/// <summary>
	/// 設定を開く
	/// </summary>
	public static FieldCommand MENU_CONFIG = new FieldCommand("/menuconfig", "設定を開く");
	
	/// <summary>
	/// ｸｴｽﾄ一覧を開く
	/// </summary>
	public static FieldCommand MENU_QUEST = new FieldCommand("/menuquest", "ｸｴｽﾄ一覧を開く");
	
	/// <summary>
	/// 釣り設定を開く
	/// </summary>
	public static FieldCommand MENU_FISHING = new FieldCommand("/menufishing", "釣り設定を開く");
	
	/// <summary>
	/// ﾌﾚﾝﾄﾞﾘｽﾄを開く
	/// </summary>
	public static FieldCommand MENU_FRIEND = new FieldCommand("/menufriend", "ﾌﾚﾝﾄﾞﾘｽﾄを開く");

	
	/// <summary>
	/// 攻撃開始
	/// </summary>
	public static FieldCommand ATTACK = new FieldCommand("/attack", "攻撃開始");
	
	/// <summary>
	/// ｶﾒﾗﾛｯｸ
	/// </summary>
	public static FieldCommand LOCK = new FieldCommand("/lock", "ｶﾒﾗﾛｯｸ");
	
	
	/// <summary>
	/// ﾛｸﾞｱｳﾄ
	/// </summary>
	public static FieldCommand LOGOUT = new FieldCommand("/logout", "ﾛｸﾞｱｳﾄ");

	
	/// <summary>
	/// 現在位置
	/// </summary>
	public static FieldCommand WHERE = new FieldCommand("/where", "現在位置");
	
	/// <summary>
	/// 座る/立つ
	/// </summary>
	public static FieldCommand SIT = new FieldCommand("/sit", "座る/立つ");
	
	/// <summary>
	/// ﾀｰｹﾞｯﾄに追従
	/// </summary>
	public static FieldCommand PURSUIT = new FieldCommand("/pursuit", "ﾀｰｹﾞｯﾄに追従");
	
	/// <summary>
	/// ﾀｰｹﾞｯﾄの方を向く
	/// </summary>
	public static FieldCommand AIM = new FieldCommand("/aim", "ﾀｰｹﾞｯﾄの方を向く");
	
	/// <summary>
	/// ｽｸﾘｰﾝｼｮｯﾄ
	/// </summary>
	public static FieldCommand SCREENSHOT = new FieldCommand("/ss", "ｽｸﾘｰﾝｼｮｯﾄ");
	
	/// <summary>
	/// ｽｸﾘｰﾝｼｮｯﾄ(UI無し)
	/// </summary>
	public static FieldCommand SCREENSHOT_UIOFF = new FieldCommand("/ss uioff", "ｽｸﾘｰﾝｼｮｯﾄ(UI無し)");
	
	/// <summary>
	/// UI全非表示ON/OFF
	/// </summary>
	public static FieldCommand UI_ALL = new FieldCommand("/uiall", "UI全非表示ON/OFF");
	
	/// <summary>
	/// ﾌｨｰﾙﾄﾞｴﾌｪｸﾄON/OFF
	/// </summary>
	public static FieldCommand FIELD_EFFECT = new FieldCommand("/fieldeffect", "ﾌｨｰﾙﾄﾞｴﾌｪｸﾄON/OFF");
	
	/// <summary>
	/// 復活ﾎﾟｲﾝﾄに戻る
	/// </summary>
	public static FieldCommand ESCAPE = new FieldCommand("/escape", "復活ﾎﾟｲﾝﾄに戻る");
	
	/// <summary>
	/// ｶﾒﾗ追従
	/// </summary>
	public static FieldCommand CAMERA_FOLLOW = new FieldCommand("/camerafollow", "ｶﾒﾗ追従");
	
	/// <summary>
	/// ｶﾒﾗ固定
	/// </summary>
	public static FieldCommand CAMERA_FIXED = new FieldCommand("/camerafixed", "ｶﾒﾗ固定");
	
	/// <summary>
	/// ｶﾒﾗ回転
	/// </summary>
	public static FieldCommand CAMERA_ROTATE = new FieldCommand("/camerarotate", "ｶﾒﾗ回転");
	
	/// <summary>
	/// ｶﾒﾗの背後移動
	/// </summary>
	public static FieldCommand CAMERA_BEHIND = new FieldCommand("/camerabehind", "ｶﾒﾗの背後移動");
	
	/// <summary>
	/// 手を振る
	/// </summary>
	public static FieldCommand EMOTION_BYEBYE = new FieldCommand("/byebye", "手を振る");
	
	/// <summary>
	/// やれやれのﾎﾟｰｽﾞ
	/// </summary>
	public static FieldCommand EMOTION_GREAT = new FieldCommand("/great", "やれやれのﾎﾟｰｽﾞ");
	
	/// <summary>
	/// ｶﾞｯﾂﾎﾟｰｽﾞ
	/// </summary>
	public static FieldCommand EMOTION_GUTSPOSE = new FieldCommand("/gutspose", "ｶﾞｯﾂﾎﾟｰｽﾞ");
	
	/// <summary>
	/// がっかり
	/// </summary>
	public static FieldCommand EMOTION_DISAPPONTED = new FieldCommand("/disappointed", "がっかり");
	
	/// <summary>
	/// びっくり
	/// </summary>
	public static FieldCommand EMOTION_SURPRISED = new FieldCommand("/surprised", "びっくり");
		
	/// <summary>
	/// 飛び上がって喜ぶ
	/// </summary>
	public static FieldCommand EMOTION_JUMP = new FieldCommand("/jump", "飛び上がって喜ぶ");

	/// <summary>
	/// もの凄くがっかり
	/// </summary>
	public static FieldCommand EMOTION_KNEEDOWN = new FieldCommand("/kneedown", "もの凄くがっかり");
	
	/// <summary>
	/// ﾒｯｾｰｼﾞ
	/// </summary>
	public static FieldCommand GM_MESSAGE = new FieldCommand("/gmmessage", "ﾒｯｾｰｼﾞ");
	
	
	/// <summary>
	/// 騎乗
	/// </summary>
	public static FieldCommand MOUNT = new FieldCommand("/mount", "騎乗");
	
	/// <summary>
	/// 騎乗解除
	/// </summary>
	public static FieldCommand MOUNTOFF = new FieldCommand("/mountoff", "騎乗解除");
	

	/// <summary>
	/// 入力されたコマンドの判別と実行を行う。
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns>通常チャット切替や終了する文字ならtrue</returns>
	public static bool execute(FieldScene fs, String text)
	{
		//コマンドが空白の場合、処理しない
		if (2 > text.Length) {
			// Text shorter than two characters has no letter after the prefix, so it is rejected
			// before charAt(1) is read. For example, a lone "/" has length 1 and returns false
			// here.
			return false;
		}
		
		
		// Dispatch uses only the second character, and the first character is never checked. Every
		// command string is lowercase ASCII, so an uppercase or Japanese second character skips
		// all 26 handlers and falls through to the debug checks below. For "/target foo",
		// charAt(1) is 't', and tCommand receives the whole text, not just the rest of it.
		if ('a' == text.charAt(1)) {
			return aCommand(fs, text);
		} else if ('b' == text.charAt(1)) {
			return bCommand(fs, text);
		} else if ('c' == text.charAt(1)) {
			return cCommand(fs, text);
		} else if ('d' == text.charAt(1)) {
			return dCommand(fs, text);
		} else if ('e' == text.charAt(1)) {
			return eCommand(fs, text);
		} else if ('f' == text.charAt(1)) {
			return fCommand(fs, text);
		} else if ('g' == text.charAt(1)) {
			return gCommand(fs, text);
		} else if ('h' == text.charAt(1)) {
			return hCommand(fs, text);
		} else if ('i' == text.charAt(1)) {
			return iCommand(fs, text);
		} else if ('j' == text.charAt(1)) {
			return jCommand(fs, text);
		} else if ('k' == text.charAt(1)) {
			return kCommand(fs, text);
		} else if ('l' == text.charAt(1)) {
			return lCommand(fs, text);
		} else if ('m' == text.charAt(1)) {
			return mCommand(fs, text);
		} else if ('n' == text.charAt(1)) {
			return nCommand(fs, text);
		} else if ('o' == text.charAt(1)) {
			return oCommand(fs, text);
		} else if ('p' == text.charAt(1)) {
			return pCommand(fs, text);
		} else if ('q' == text.charAt(1)) {
			return qCommand(fs, text);
		} else if ('r' == text.charAt(1)) {
			return rCommand(fs, text);
		} else if ('s' == text.charAt(1)) {
			return sCommand(fs, text);
		} else if ('t' == text.charAt(1)) {
			return tCommand(fs, text);
		} else if ('u' == text.charAt(1)) {
			return uCommand(fs, text);
		} else if ('v' == text.charAt(1)) {
			return vCommand(fs, text);
		} else if ('w' == text.charAt(1)) {
			return wCommand(fs, text);
		} else if ('x' == text.charAt(1)) {
			return xCommand(fs, text);
		} else if ('y' == text.charAt(1)) {
			return yCommand(fs, text);
		} else if ('z' == text.charAt(1)) {
			return zCommand(fs, text);
		}
		

		// These checks are reached only when the second character is not a to z, which is why the
		// commands with Japanese names sit here. They work only while Ellicia.isDebug is set.
		if (Ellicia.isDebug) {
			if ("/クリア".Equals(text)) {
				// Sets the fade overlay with five zeros, but there is no return, so execution
				// continues through the checks below and execute still returns false for this
				// text.
				fs.displayFadeInOut.set(0, 0, 0, 0, 0);
			}
			
			if ("/ｵｰｸｼｮﾝ".Equals(text)) {
				// Each debug dialog below follows the same order: construct it with the scene,
				// call create, then add it to fs.dialog. Returning true marks the text as
				// consumed.
				FieldAuctionSearchDialog dialog = new FieldAuctionSearchDialog(fs);
				dialog.create();
				fs.dialog.add(dialog);
				return true;
			}
			if ("/倉庫".Equals(text)) {
				FieldWarehouseDialog dialog = new FieldWarehouseDialog(fs, new WarehouseSearchCondition());
				dialog.create();
				fs.dialog.add(dialog);
				return true;
			}
			if ("/解放".Equals(text)) {
				FieldItemSlotReleaseDialog dialog = new FieldItemSlotReleaseDialog(fs);
				dialog.create();
				fs.dialog.add(dialog);
				return true;
			}
			if ("/強化".Equals(text)) {
				FieldItemUpgradeDialog dialog = new FieldItemUpgradeDialog(fs);
				dialog.create();
				fs.dialog.add(dialog);
				return true;
			}
			// Takes a production number after a space, e.g. "/生産 12" opens the production dialog
			// for 12. A missing number still returns true. A non-numeric number throws in Parse,
			// is printed, and the command is still consumed.
			if (text.startsWith("/生産")) {
				string[] texts = StringUtil.split(text, ' ');
				if (texts.Length < 2) {
					return true;
				}
				try {
					int productionNo = System.Int32.Parse(texts[1]);
					FieldItemProductionDialog dialog = new FieldItemProductionDialog(fs, productionNo, true);
					dialog.create();
					fs.dialog.add(dialog);
					
				} catch (System.Exception ex) {
					ex.printStackTrace();
				}
				return true;
			}
			if ("/合成".Equals(text)) {
				FieldItemComposeNormalDialog dialog = new FieldItemComposeNormalDialog(fs);
				dialog.create();
				fs.dialog.add(dialog);
				return true;
			}

		}

		// False tells the caller that nothing in this class handled the text.
		return false;
	}
	

	/// <summary>
	/// /aから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool aCommand(FieldScene fs, String text)
	{
		// /attack acts only when the target exists and has a position, the PC condition is 1 or 2,
		// the target type is 2, and isEnemy() is true. If any check fails, the text is still
		// consumed and returns true with nothing changed.
		if (ATTACK.command.Equals(text)) {	//攻撃開始
			// While fishing is active the command is swallowed: returning true keeps it from being
			// treated as unhandled text, but nothing happens. The same guard appears in most
			// handlers below.
			if (fs.fieldFishing.isActive) {
				return true;
			}
			if (fs.target.character != null && fs.target.character.position != null) {
				if (1 == fs.pc.condition || 2 == fs.pc.condition) {
					if (2 == fs.target.character.type) {
						if (fs.target.character.isEnemy()) {
							// Moves the PC to condition 2, turns auto-run on and makes the current
							// target the action target.
							fs.pc.condition = 2;
							fs.pc.autoRunFlag = 1;
							fs.pc.actionTarget = fs.target.character;
							// Configuration.PARAMETERS is indexed by ID minus one here and
							// everywhere else in this file. When the attack-pursuit option is ON,
							// isPursuitActionTarget is also set.
							if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_ATTACK_PURSUIT - 1].value) {
								//常に敵を追跡
								fs.pc.isPursuitActionTarget = true;
							}
							// A reserved pursuit action is discarded only when no action is
							// currently running. A running action and any other kind of
							// reservation are left untouched.
							if ((null == fs.pc.action) && (null != fs.pc.reserveAction) && com.garnorex.ellicia.character.action.Action.TYPE_PURSUIT == fs.pc.reserveAction.type) {
								fs.pc.reserveAction = null;
							}
							// Clearing isAuto marks the target as chosen by command. Most
							// targeting commands in this file do the same.
							fs.target.isAuto = false;
						}
					}
				}
			}
		} else if (TARGET_ASSIST.command.Equals(text)) {	//ﾀｰｹﾞｯﾄｱｼｽﾄ
			fs.target.isAuto = false;
			// Assist picks the new target by passing every character in fs.allCharacterList to
			// changeAssist.
			fs.target.changeAssist(fs.allCharacterList);
		} else if (AIM.command.Equals(text)) {	//ﾀｰｹﾞｯﾄの方を向く
			if (fs.fieldFishing.isActive) {
				return true;
			}
			if (fs.target.character != null && fs.target.character.position != null) {
				if (1 == fs.pc.condition) {
					// Only in condition 1 does /aim turn the PC. The new heading is the 2D angle
					// from the PC position to the target position, as computed by
					// VectorUtil.get2DDegree.
					fs.pc.degree = VectorUtil.get2DDegree(fs.pc.position, fs.target.character.position);
					fs.target.isAuto = false;
				}
			}
		} else {
			// False tells execute that the text matched no /a command.
			return false;
		}
		
		return true;
		
	}
	
	
	/// <summary>
	/// /bから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool bCommand(FieldScene fs, String text)
	{
		if (EMOTION_BYEBYE.command.Equals(text)) {	//手を振る
			if (fs.fieldFishing.isActive) {
				return true;
			}
			// playEmotion decides whether the emote plays. Only when it returns true is an
			// EmotionLog of the same type queued on fs.periodicConnect, so a refused emote is
			// never reported. Every emote command in this file follows this pattern.
			if (fs.pc.playEmotion(EmotionLog.TYPE_BYEBYE)) {
				EmotionLog log = new EmotionLog();
				log.type = EmotionLog.TYPE_BYEBYE;
				fs.periodicConnect.playerEmotionLogSet.set(log);
			}
		
		} else if (Ellicia.isDebug) {
			// Debug fort-battle commands. /battlestart starts only when no battle is active;
			// /battleend and /battlequit act only while one is active. All three return true
			// either way.
			if ("/battlestart".Equals(text)) {
				if (!fs.fieldFortBattle.isActive) {
					fs.fieldFortBattle.start(null, null);
				}
				return true;
			}
			if ("/battleend".Equals(text)) {
				if (fs.fieldFortBattle.isActive) {
					fs.fieldFortBattle.gameQuit();
				}
				return true;
			}
			if ("/battlequit".Equals(text)) {
				if (fs.fieldFortBattle.isActive) {
					FieldFortBattleQuitDialog dialog = new FieldFortBattleQuitDialog(fs);
					dialog.create();
					fs.dialog.add(dialog);
				}
				return true;
			}
			// Any other /b text in debug mode is left unhandled.
			return false;
		} else {
			return false;
		}
		
		return true;
		
	}
	

	/// <summary>
	/// /cから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool cCommand(FieldScene fs, String text)
	{
		if (CAMERA_FOLLOW.command.Equals(text)) {	//ｶﾒﾗ追従
			// The three camera-mode commands only store the mode in the shared configuration slot
			// for ID_CAMERA_MODE. Nothing is applied to the camera in this method.
			Configuration.PARAMETERS[Configuration.ID_CAMERA_MODE - 1].value = Configuration.CAMERA_MODE_FOLLOW;
			
		} else if (CAMERA_FIXED.command.Equals(text)) {	//ｶﾒﾗ固定
			Configuration.PARAMETERS[Configuration.ID_CAMERA_MODE - 1].value = Configuration.CAMERA_MODE_FIXED;
			
		} else if (CAMERA_ROTATE.command.Equals(text)) {	//ｶﾒﾗ回転
			Configuration.PARAMETERS[Configuration.ID_CAMERA_MODE - 1].value = Configuration.CAMERA_MODE_ROTATE;
			
		} else if (CAMERA_BEHIND.command.Equals(text)) {	// ｶﾒﾗの背後移動
			// Computes how far the camera heading must turn to face the PC's direction minus 180,
			// then wraps the difference once into the range -180 to 180. Examples: degree 30 and
			// heading 0 give -150, already in range; degree 10 and heading 200 give -370, which
			// becomes -10.
			float degree = fs.pc.degree - 180 - fs.fieldCamera.heading;
			if (degree > 180) {
				degree -= 360;
			} else if (degree < -180) {
				degree += 360;
			}
			// AddHeading receives the relative turn, not an absolute heading.
			fs.fieldCamera.AddHeading(degree);
			
		} else if (Ellicia.isDebug) {
			if ("/checkoff".Equals(text)) {
				// Only sets the debug flag to true. No command in this file clears it.
				DebugConfig.isCheckOff = true;
				return true;
			}
			// "/cjob N" makes N the current job. If slot N-1 is empty, a new JobLevelData is made
			// for it. The job change is then sent, both skill states are rebuilt, all equipment is
			// taken off and the new equipment list is queued. A non-numeric or out-of-range N
			// throws, is printed, and still returns true.
			if (text.startsWith("/cjob")) {
				string[] texts = StringUtil.split(text, ' ');
				if (texts.Length < 2) {
					return true;
				}
				try {
					int job = System.Int32.Parse(texts[1]);
					JobLevelData jobLevel = FieldData.PLAYER_JOBLEVEL.jobs[job-1];
					if (jobLevel == null) {
						jobLevel = new JobLevelData(job);
						FieldData.PLAYER_JOBLEVEL.jobs[jobLevel.id-1] = jobLevel;
					}
					FieldData.PLAYER_JOBLEVEL.setCurrentId(job);
					PlayerJobChange set = new PlayerJobChange(jobLevel);
					NetworkThread.gameServerTCPConnector.add(set);
					
					// ｽｷﾙ再構築
					FieldData.PLAYER_SKILL_INVENTORY.resetSkill(fs, Skill.STATE_CURRENT);
					FieldData.PLAYER_SKILL_INVENTORY.resetSkill(fs, Skill.STATE_PRESERVE);
					
					// 装備解除
					PCModel model = (PCModel)fs.pc.model;
					model.takeOffEquipment();
					fs.periodicConnect.playerEquipSet.set(model.getEquipments());
			
				} catch (System.Exception ex) {
					ex.printStackTrace();
				}
				return true;
			}
			if ("/cameratest".Equals(text)) {
				// /cameratest logs the target's facing and position. It also logs two points
				// computed from that position and the target's facing, each raised 1.5 in Y, as
				// the camera and look-at coordinates. Footstep w only holds the three numbers for
				// each message. Without a target only true is returned.
				if (fs.target != null && fs.target.character != null) {
					Vector3D now = fs.target.character.position;
					FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, "----------------", ChatLog.TYPE_SYSTEM));
					Footstep w = new Footstep();
					w.x = now.getX();
					w.y = now.getY();
					w.z = now.getZ();
					w.time = 0;
					w.isWarp = false;
					
					FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, "対象("+fs.target.character.name+") degree=" + fs.target.character.degree + " 座標 x=" + w.x + " y=" + w.y + " z=" + w.z, ChatLog.TYPE_SYSTEM));

					// 背後 posRearOpponent相当
					Vector3D rear = new Vector3D(0, 0, 2);
					// rotate2D turns the offset in place by the target's degree before the target
					// position is added, so the offset follows the target's facing.
					VectorUtil.rotate2D(rear, fs.target.character.degree);
					rear.add(now);
					w.x = rear.getX();
					w.y = rear.getY() + 1.5f;
					w.z = rear.getZ();
					w.time = 0;
					w.isWarp = false;
					FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, "ｶﾒﾗ座標 x=" + w.x + " y=" + w.y + " z=" + w.z, ChatLog.TYPE_SYSTEM));

					// 注視点 posCam、後ろから見る
					Vector3D cam = new Vector3D(0.3f, 0, 0);
					// Same method as the rear point, but with a 0.3 offset along X instead of 2
					// along Z.
					VectorUtil.rotate2D(cam, fs.target.character.degree);
					cam.add(now);
					w.x = cam.getX();
					w.y = cam.getY() + 1.5f;
					w.z = cam.getZ();
					w.time = 0;
					w.isWarp = false;
					FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, "注視座標 x=" + w.x + " y=" + w.y + " z=" + w.z, ChatLog.TYPE_SYSTEM));
				}
				return true;
			}
			if ("/clearscript".Equals(text)) {
				bool isSucc = false;
				// Calls clearAll up to 20 times and stops as soon as getUsingSize reports zero. If
				// it never reaches zero, the failure is traced and also shown in chat.
				for (int i = 0 ; i < 20 ; i++) {
					RefBaseContainer.script.clearAll();
					int usingSize = RefBaseContainer.script.getUsingSize();
					Tools.trace("delete scripts");
					Tools.trace("using Size=" + usingSize);		
					if (usingSize == 0) {
						isSucc = true;
						break;
					}
				}
				if (!isSucc) {
					Tools.trace("failed to delete all scripts");
					FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, "スクリプト削除に失敗しました。", ChatLog.TYPE_SYSTEM));
				} else {
					Tools.trace("all scripts are deleted");
				}
				return true;
			}
			// Unknown /c text in debug mode is left unhandled.
			return false;
		
		} else {
			return false;
		}
		
		return true;
		
	}


	/// <summary>
	/// /dから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool dCommand(FieldScene fs, String text)
	{
		if (Ellicia.isDebug) {
			// The debug check runs before the emote check in this handler. /debuginfo flips the
			// view flag on the DebugInfo singleton.
			if ("/debuginfo".Equals(text)) {
				DebugInfo info = DebugInfo.getInstance();
				info.isView = !info.isView;
				return true;
			}
		}
		
		// Same emote pattern as /byebye, with TYPE_DISAPPONTED.
		if (EMOTION_DISAPPONTED.command.Equals(text)) {	//がっかり
			if (fs.fieldFishing.isActive) {
				return true;
			}
			if (fs.pc.playEmotion(EmotionLog.TYPE_DISAPPONTED)) {
				EmotionLog log = new EmotionLog();
				log.type = EmotionLog.TYPE_DISAPPONTED;
				fs.periodicConnect.playerEmotionLogSet.set(log);
			}
		} else {
			return false;
		}

		return true;
	}
	

	/// <summary>
	/// /eから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool eCommand(FieldScene fs, String text)
	{
		// Matches /equip anywhere in the text, not just at the start, and takes the item name from
		// the second space-separated token. With no name it returns false, so the text stays
		// unhandled.
		if (-1 != text.IndexOf(EQUIP.command)) {	//装備
			string[] texts = StringUtil.split(text, ' ');
			if (texts.Length < 2) {
				return false;
			}
			// The token-count check runs before the fishing check, so a bare "/equip" returns
			// false even while fishing.
			if (fs.fieldFishing.isActive) {
				return true;
			}
			
			// 同じｱｲﾃﾑを持っている場合は順に着替える処理
			Item[] items = FieldData.PLAYER_ITEMBAG.findsName(texts[1]);
			
			// message stays null until a branch below decides the outcome. It is filled in every
			// path that reaches the chat log.
			String message = null;
			if (0 == items.Length) {
				message = texts[1] + "を持っていません";
			} else {
				PCModel model = (PCModel)fs.pc.model;
				
				// Finds the first matching item that is already equipped and starts the search
				// just after it, so repeating /equip with the same name cycles through duplicates.
				// Example: three matches with index 1 equipped give start 2, and items are tried
				// in the order 2, 0, 1. If none is equipped, start stays 0.
				int start = 0;				
				for (int i = 0 ; i < items.Length ; i++) {
					if (model.isEquipment(items[i])) {
						start = i+1;
						break;
					}
				}
				
				bool isAvatar = false;
				for (int i = 0 ; i < items.Length ; i++) {
					Item item = items[(start+i)%items.Length];
					// Items that the bag's isEquip rejects are skipped. One that passes but is an
					// avatar item is only remembered in isAvatar. The first other match is
					// equipped, its list is queued, and the loop ends.
					if (FieldData.PLAYER_ITEMBAG.isEquip(item)) {
						if (model.isAvatar(item)) {
							isAvatar = true;
						} else {
							model.setEquipment(item);
							fs.periodicConnect.playerEquipSet.set(model.getEquipments());
							message = item.getName() + "を装備しました";
							break;
						}
					}
				}
				
				// When nothing was equipped, the message says why: on the avatar if any candidate
				// was an avatar item, otherwise that it cannot be equipped.
				if (null == message) {
					if (isAvatar) {
						message = texts[1] + "はｱﾊﾞﾀｰに装備中です";
					} else {
						message = texts[1] + "は装備できません";
					}
				}
				
			}
			// The message is logged only when Chat.isFilter allows system messages. Any equipment
			// change has already been made by this point.
			if(Chat.isFilter(ChatLog.TYPE_SYSTEM)){
				FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, message, ChatLog.TYPE_SYSTEM));
			}

		} else if (ESCAPE.command.Equals(text)) {	//復活ﾎﾟｲﾝﾄに戻る
			// Escape is handed to fs.sitdownJob, which takes care of the rest.
			fs.sitdownJob.setEscape();
			
		} else {
			return false;
		}
		
		return true;
	}
	

	/// <summary>
	/// /fから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool fCommand(FieldScene fs, String text)
	{
		if (FIELD_EFFECT.command.Equals(text)) {	//ﾌｨｰﾙﾄﾞｴﾌｪｸﾄON/OFF
			// Toggles the field-effect slot. Any value other than ON becomes ON.
			if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_FIELDEFFECT - 1].value) {
				Configuration.PARAMETERS[Configuration.ID_FIELDEFFECT - 1].value = Configuration.OFF;
			} else {
				Configuration.PARAMETERS[Configuration.ID_FIELDEFFECT - 1].value = Configuration.ON;
			}
		
		} else if (0 < MasterData.GM_LEVEL || Ellicia.isDebug) {
			// FIELD_EFFECT is tested first because "/fieldeffect" also contains "/field". "/field
			// N" reserves master field N (stored at index N-1) and sets isFieldWarp. "/field N X Y
			// Z" instead writes that field and point into the stored player position. In both
			// forms reservedMasterFieldId is set.
			if (-1 != text.IndexOf("/field")) {
				string[] texts = StringUtil.split(text, ' ');
				if (texts.Length < 2) {
					return true;
				}
				try {
					// A bad N, or a missing Y or Z after X, throws and is printed. Any assignments
					// made before the throw are kept.
					MasterField field = MasterData.MASTER_FIELDS[Int32.Parse(texts[1])-1];
					if (null != field) {
						fs.reservedMasterFieldId = field.id;
						if (texts.Length > 2) {
							FieldData.PLAYER_POSITION.mstFieldId = field.id;
							FieldData.PLAYER_POSITION.x = float.Parse(texts[2]);
							FieldData.PLAYER_POSITION.y = float.Parse(texts[3]);
							FieldData.PLAYER_POSITION.z = float.Parse(texts[4]);
						} else {
							fs.isFieldWarp = true;
						}
					}
				} catch (System.Exception ex) {
					ex.printStackTrace();
				}
				return true;
			}
			// /fps flips the frame-rate display. Other /f text is left unhandled.
			if ("/fps".Equals(text)) {
				fs.fps.isView = !fs.fps.isView;
			} else {
				return false;
			}
		} else {
			return false;
		}
		
		return true;
	}
	

	/// <summary>
	/// /gから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool gCommand(FieldScene fs, String text)
	{
		// 一般ｺﾏﾝﾄﾞも有効なのでその後にGMｺﾏﾝﾄﾞ判定を行う
        if (EMOTION_GREAT.command.Equals(text)) {	//やれやれのﾎﾟｰｽﾞ
			if (fs.fieldFishing.isActive) {
				return true;
			}
			if (fs.pc.playEmotion(EmotionLog.TYPE_GREAT)) {
				EmotionLog log = new EmotionLog();
				log.type = EmotionLog.TYPE_GREAT;
				fs.periodicConnect.playerEmotionLogSet.set(log);
			}

		} else if (EMOTION_GUTSPOSE.command.Equals(text)) {	//ｶﾞｯﾂﾎﾟｰｽﾞ
			if (fs.fieldFishing.isActive) {
				return true;
			}
			if (fs.pc.playEmotion(EmotionLog.TYPE_GUTSPOSE)) {
				EmotionLog log = new EmotionLog();
				log.type = EmotionLog.TYPE_GUTSPOSE;
				fs.periodicConnect.playerEmotionLogSet.set(log);
			}
		} else if (MasterData.GM_LEVEL > 0) {		//gmﾚﾍﾞﾙ以上なら有効
			// The second token becomes the dialog's initial text, or an empty string when there is
			// none.
			if (text.startsWith(GM_MESSAGE.command)) {
				string[] texts = StringUtil.token(text, ' ');
				string message;
				if (texts.Length > 1) {
					message = texts[1];
				} else {
					message = "";
				}
				FieldGMMessageSendDialog dialog = new FieldGMMessageSendDialog(fs);
				dialog.create(message);
				fs.dialog.add(dialog);
				return true;
			} else if ("/gmlvoff".Equals(text)) {	//gmﾚﾍﾞﾙを通常状態に戻す
				// Setting GM_LEVEL to 0 closes every branch in this file that requires a positive
				// GM level.
				MasterData.GM_LEVEL = 0;
				return true;
			}
			
			// "/getitem ID [COUNT]" requests COUNT of item ID, with COUNT defaulting to 1. It
			// queues PlayerItemBuy and then blocks this thread, polling every 100 ms until isSet
			// becomes false. Any items and money received are then merged into the bag and wallet.
			if (text.startsWith("/getitem")) {	//ｱｲﾃﾑを増やす

				string[] texts = StringUtil.split(text, ' ');
				// startsWith("/getitem") is also true for "/getitems", so the first token is
				// compared exactly and "/getitems" falls through to the next block.
				if ("/getitem".Equals(texts[0])) {
					if (texts.Length < 2) {
						return false;
					}
					try {
						int itemId = System.Int32.Parse(texts[1]);
						int count = 1;
						if (texts.Length >= 3) {
							count = System.Int32.Parse(texts[2]);
						}
						PlayerItemBuy http = new PlayerItemBuy(new int[]{itemId}, new int[]{count});
						NetworkThread.gameServerTCPConnector.add(http);
						while (true) {
							if (http.isSet == false) {
								if (http.receivedItems != null) {
									FieldData.PLAYER_ITEMBAG.merge(fs, http.receivedItems);
									http.receivedItems = null;
								}
								if (http.addMoney != null) {
									FieldData.PLAYER_MONEY.merge(fs, http.addMoney);
									http.addMoney = null;
								}
								http = null;
								break;
							}
							Tools_common.ThreadSleep(100);
						}
					} catch (System.Exception ex) {
						ex.printStackTrace();
						// Any parse or network exception is printed and the text is reported as
						// unhandled.
						return false;
					}
					return true;
				}
			}
			
			// "/getitems FROM TO [COUNT]" repeats the /getitem request for every ID from FROM to
			// TO inclusive, one at a time, waiting for each reply before sending the next.
			// Example: "/getitems 100 102 5" sends three requests of 5 each. If FROM is greater
			// than TO, nothing is sent and true is still returned.
			if (text.startsWith("/getitems")) {	//ｱｲﾃﾑを増やす

				string[] texts = StringUtil.split(text, ' ');
				if ("/getitems".Equals(texts[0])) {
					if (texts.Length < 3) {
						return false;
					}
					try {
						int itemIdS = System.Int32.Parse(texts[1]);
						int itemIdE = System.Int32.Parse(texts[2]);
						int count = 1;
						if (texts.Length >= 4) {
							count = System.Int32.Parse(texts[3]);
						}

						for (int i = itemIdS; i <= itemIdE; i++){
							PlayerItemBuy http = new PlayerItemBuy(new int[] { i }, new int[] { count });
							NetworkThread.gameServerTCPConnector.add(http);
							while (true) {
								if (http.isSet == false) {
									if (http.receivedItems != null) {
										FieldData.PLAYER_ITEMBAG.merge(fs, http.receivedItems);
										http.receivedItems = null;
									}
									if (http.addMoney != null) {
										FieldData.PLAYER_MONEY.merge(fs, http.addMoney);
										http.addMoney = null;
									}
									http = null;
									break;
								}
								Tools_common.ThreadSleep(100);
							}
						}
					} catch (System.Exception ex) {
						ex.printStackTrace();
						return false;
					}
					return true;
				}
			}
			
			// /gminfo flips the GM info view. Other GM text is left unhandled.
			if ("/gminfo".Equals(text)) {	//ﾃﾞﾊﾞｯｸﾞ情報表示
				fs.gmInfoView.isView = !fs.gmInfoView.isView;
				return true;
			}
			return false;
		} else {
			return false;
		}
		
		return true;
	}
	

	/// <summary>
	/// /hから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool hCommand(FieldScene fs, String text)
	{
		if (Ellicia.isDebug) {
			// Debug only: sets current HP and SP to their maximums.
			if ("/hpmax".Equals(text)) {
				fs.pc.statusNow.hp = fs.pc.statusMax.hp;
				fs.pc.statusNow.sp = fs.pc.statusMax.sp;
				return true;
			}
		}
		
		return false;
	}


	/// <summary>
	/// /iから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool iCommand(FieldScene fs, String text)
	{
			// "/item NAME [HQ]" matches /item anywhere. When the third token is exactly "HQ",
			// findName is called with true, otherwise with false. A name-only findName is the
			// fallback when that lookup finds nothing.
			if (-1 != text.IndexOf(ITEM.command)) {	//ｱｲﾃﾑを使う
				string[] texts = StringUtil.split(text, ' ');
				if (texts.Length < 2) {
					return false;
				}
				if (fs.fieldFishing.isActive) {
					return true;
				}
				
				Item item = null;
				
				// HQ
				if ((texts.Length > 2) && "HQ".Equals(texts[2])) {
					item = FieldData.PLAYER_ITEMBAG.findName(texts[1], true);
				} else {
					item = FieldData.PLAYER_ITEMBAG.findName(texts[1], false);
				}
				if (null == item) {
					item = FieldData.PLAYER_ITEMBAG.findName(texts[1]);
				}
				
				// Each /item on a category-2 item raises useCount. Once it would exceed stack, it
				// is held at stack and the item is treated as not found. Example: with useCount 3
				// and stack 3, the call makes 4, which is set back to 3, and the "not owned"
				// message is shown.
				if (null != item && item.getMaster().categoryId == 2) {	//ｱｲﾃﾑﾏﾏ対応。ここのuseCountは管理用なので回数指定使用には非対応とする
					item.useCount++;
					if(item.stack < item.useCount) {
						item.useCount = item.stack;
						item = null;
					}
				}
				if (null != item) {
					// When useConsumption refuses the item, useCount is lowered by one.
					if (!FieldData.PLAYER_ITEMBAG.useConsumption(fs, item)) {	//使用出来ない場合は使用数をリセット
						item.useCount--;
					}
				} else if(Chat.isFilter(ChatLog.TYPE_SYSTEM)){
					MessageLog log = null;
					log = ChatLog.createMessageLog(null, texts[1] + "を持っていません", ChatLog.TYPE_SYSTEM);
					FieldData.CHAT.addLog(fs, log);
				}
            } else {
                return false;
            }
			return true;
		
	}
	

	/// <summary>
	/// /jから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool jCommand(FieldScene fs, String text)
	{
		// Same emote pattern as /byebye, with TYPE_JUMP.
		if (EMOTION_JUMP.command.Equals(text)) {	//飛び上がって喜ぶ
			if (fs.fieldFishing.isActive) {
				return true;
			}
			if (fs.pc.playEmotion(EmotionLog.TYPE_JUMP)) {
				EmotionLog log = new EmotionLog();
				log.type = EmotionLog.TYPE_JUMP;
				fs.periodicConnect.playerEmotionLogSet.set(log);
			}

		} else {
			return false;
		}
		
		return true;
		
	}
	

	/// <summary>
	/// /kから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool kCommand(FieldScene fs, String text)
	{
		// Same emote pattern as /byebye, with TYPE_KNEEDOWN.
		if (EMOTION_KNEEDOWN.command.Equals(text)) {	//もの凄くがっかり
			if (fs.fieldFishing.isActive) {
				return true;
			}
			if (fs.pc.playEmotion(EmotionLog.TYPE_KNEEDOWN)) {
				EmotionLog log = new EmotionLog();
				log.type = EmotionLog.TYPE_KNEEDOWN;
				fs.periodicConnect.playerEmotionLogSet.set(log);
			}

		} else {
			return false;
		}
			
		return true;
		
	}
	

	/// <summary>
	/// /lから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool lCommand(FieldScene fs, String text)
	{
		if (LOCK.command.Equals(text)) {	//ｶﾒﾗﾛｯｸ
			// Lock toggles only for a target whose subType is not 1 and whose distance is at most
			// 30. A target at 30.5 gets the "too far" message instead. Locking clears isAuto;
			// unlocking leaves it as it is.
			if (fs.target.character != null && 1 != fs.target.character.subType) {	//PC以外
				if (30f >= fs.target.character.distance) {	//ﾛｯｸｵﾝ範囲内なら
					fs.target.isLock = !fs.target.isLock;
					if (fs.target.isLock) {	//ﾛｯｸしたらﾀｰｹﾞｯﾄ自動では無い
						fs.target.isAuto = false;
					}
				} else {
					//範囲外なら表示
					if(Chat.isFilter(ChatLog.TYPE_SYSTEM)){
						FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, "距離が離れているためｶﾒﾗﾛｯｸできません", ChatLog.TYPE_SYSTEM));
					}
				}
			}
			
		} else if (LOGOUT.command.Equals(text)) {	//ﾛｸﾞｱｳﾄ
			// Logout is handed to fs.sitdownJob. The text is consumed at once.
			fs.sitdownJob.setLogout();
			
		} else {
			return false;
		}
		
		return true;
	}
	

	/// <summary>
	/// /mから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool mCommand(FieldScene fs, String text)
	{
		// Each /menu command is ignored while fishing. The page is opened and reserved only when
		// no field menu is active, so a command given while a menu is open is consumed with no
		// effect.
		if (MENU_STATUS.command.Equals(text)) {	//ｽﾃｰﾀｽ情報を開く
			if (fs.fieldFishing.isActive) {
				return true;
			}
			if (!fs.fieldMenu.isActive) {
				fs.fieldMenu.fieldMenuStatus.open(null);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuStatus);
			}
			
		} else if (MENU_MACRO.command.Equals(text)) {	//ﾏｸﾛ設定を開く
			if (fs.fieldFishing.isActive) {
				return true;
			}
			if (!fs.fieldMenu.isActive) {
				fs.fieldMenu.fieldMenuMacro.open(null);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuMacro);
			}
			
		} else if (MENU_ITEM.command.Equals(text)) {	//ｱｲﾃﾑ欄を開く
			if (fs.fieldFishing.isActive) {
				return true;
			}
			if (!fs.fieldMenu.isActive) {
				fs.fieldMenu.fieldMenuItemBag.open(null);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuItemBag);
			}
			
		} else if (MENU_EQUIP.command.Equals(text)) {	//装備情報を開く
			if (fs.fieldFishing.isActive) {
				return true;
			}
			if (!fs.fieldMenu.isActive) {
				fs.fieldMenu.fieldMenuEquip.open(null);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuEquip);
			}
			
		} else if (MENU_SKILL.command.Equals(text)) {	//ｽｷﾙ情報を開く
			if (fs.fieldFishing.isActive) {
				return true;
			}
			if (!fs.fieldMenu.isActive) {
				fs.fieldMenu.fieldMenuSkill.open(null);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuSkill);
			}
		
		} else if (MENU_CHATLOG.command.Equals(text)) {	//過去ﾛｸﾞを開く
			if (fs.fieldFishing.isActive) {
				return true;
			}
			if (!fs.fieldMenu.isActive) {
				fs.fieldMenu.fieldMenuChatLog.open(null);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuChatLog);
			}
			
		} else if (MENU_BUFF.command.Equals(text)) {	//状態変化情報を開く
			if (fs.fieldFishing.isActive) {
				return true;
			}
			if (!fs.fieldMenu.isActive) {
				fs.fieldMenu.fieldMenuBuff.open(null);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuBuff);
			}
			
		} else if (MENU_CONFIG.command.Equals(text)) {	//設定を開く
			if (fs.fieldFishing.isActive) {
				return true;
			}
			if (!fs.fieldMenu.isActive) {
				fs.fieldMenu.fieldMenuConfiguration.open(null);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuConfiguration);
			}
			
		} else if (MENU_QUEST.command.Equals(text)) {	//ｸｴｽﾄ一覧を開く
			if (fs.fieldFishing.isActive) {
				return true;
			}
			// The quest and fishing menus are also blocked during a fort battle.
			if (fs.fieldFortBattle.isActive) {
				return true;
			}
			if (!fs.fieldMenu.isActive) {
				fs.fieldMenu.fieldMenuQuest.open(null);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuQuest);
			}
			
		} else if (MENU_FISHING.command.Equals(text)) {	//釣り設定を開く
			if (fs.fieldFishing.isActive) {
				return true;
			}
			if (fs.fieldFortBattle.isActive) {
				return true;
			}
			if (!fs.fieldMenu.isActive) {
				fs.fieldMenu.fieldMenuFishing.open(null);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuFishing);
			}
			
		} else if (MENU_FRIEND.command.Equals(text)) {	//ﾌﾚﾝﾄﾞﾘｽﾄを開く
			if (fs.fieldFishing.isActive) {
				return true;
			}
			if (!fs.fieldMenu.isActive) {
				fs.fieldMenu.fieldMenuFriend.open(null);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuFriend);
			}
		} else if (-1 != text.IndexOf(MOUNT.command)) {	//乗る
			string[] texts = StringUtil.split(text, ' ');
			if (texts.Length < 2) {
				return true;
			}

			if (fs.fieldFishing.isActive) {
				return true;
			}
			if (fs.pc.isMounting()) {
				fs.pc.condition = 1;
				fs.pc.unmount();
				return true;
			}
			// Conditions 4 and 3, or a PCMountAction already running, block mounting. The text is
			// still consumed.
			if (4 == fs.pc.condition) {
				return true;
			}
			if (3 == fs.pc.condition) {
				return true;
			}
			if ((null != fs.pc.action) && (fs.pc.action is PCMountAction)) {
				return true;
			}
			MasterMount mst = null;
			// Looks up the mount by exact name through MASTER_MOUNTS, skipping null entries. An
			// unknown name is consumed without any message.
			for (int i = 0 ; i < MasterData.MASTER_MOUNTS.Length ; i++) {
				if ((null != MasterData.MASTER_MOUNTS[i]) && texts[1].Equals(MasterData.MASTER_MOUNTS[i].name)) {
					mst = MasterData.MASTER_MOUNTS[i];
					break;
				}
			}
			if (null == mst) {
				return true;
			}

			// Condition is set to 1 and checkUnmount is called before the mount action is
			// reserved.
			fs.pc.condition = 1;
			fs.pc.checkUnmount();
			fs.pc.reserveAction = new PCMountAction(fs, mst);

		} else if (MasterData.GM_LEVEL > 0 || Ellicia.isDebug) {
			string[] texts = StringUtil.split(text, ' ');
			if (texts.Length < 1) {
				return false;
			}
			// "/mob ID [COUNT [X Z [AREA]]]" spawns monsters. A bad ID stops with a chat message.
			// A bad COUNT falls back to 1, and a bad AREA to 5. Example: "/mob 10 3 100 200"
			// spawns three of monster 10 around (100, 200) within area 5. With only X given, the
			// random form is used.
			if ("/mob".Equals(texts[0])) {
				//Debug mobの召喚
				if (texts.Length < 2) {
					return false;
				}
				int SetMobID;
				int SetNum;

				try {
					//Mobの入力チェック
					SetMobID = System.Int32.Parse(texts[1]);
				} catch {
					DrawText_ChatWindow(fs, "IDの入力が不正です");
					return false;
				}

				try {
					//個数入力のチェック
					SetNum = (texts.Length >= 3) ? System.Int32.Parse(texts[2]) : 1;
				} catch {
					DrawText_ChatWindow(fs, "出現数の入力が不正です");
					SetNum = 1;
				}

				if (texts.Length >= 5) {
					//座標指定のチェック
					int SetX;
					int SetZ;
					int SetArea;
					try {
						SetArea = (texts.Length >= 6) ? System.Int32.Parse(texts[5]) : 5;
					} catch {
						SetArea = 5;
					}
					try {
						SetX = System.Int32.Parse(texts[3]);
						SetZ = System.Int32.Parse(texts[4]);
					} catch {
						// Bad coordinates still spawn COUNT monsters through the random MobSet,
						// but the text is reported as unhandled.
						DrawText_ChatWindow(fs, "座標の入力が不正です");
						MobSet(fs, SetMobID, SetNum);
						return false;
					}
					MobSet(fs, SetMobID, SetNum, SetX, SetZ, SetArea);
				}
				else {
					MobSet(fs, SetMobID, SetNum);
				}
				
			} else if ("/memory".Equals(texts[0])) {
				// /memory flips the memory-check overlay.
				MemoryCheck.isDraw = !MemoryCheck.isDraw;
			} else {
				return false;
			}
		} else {
			return false;
		}
		return true;
	}
	

	/// <summary>
	/// /nから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool nCommand(FieldScene fs, String text)
	{
		// No /n command exists; every such text is unhandled.
		return false;
	}
	

	/// <summary>
	/// /oから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool oCommand(FieldScene fs, String text)
	{
		// No /o command exists.
		return false;
	}
	

	/// <summary>
	/// /pから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool pCommand(FieldScene fs, String text)
	{
		if (PURSUIT.command.Equals(text)) {	//ﾀｰｹﾞｯﾄに追従
			if (fs.fieldFishing.isActive) {
				return true;
			}
			// /pursuit starts only when no action is running. It sets the pursuit target and
			// auto-run and clears isPursuitActionTarget, which /attack may set.
			if (fs.target.character != null && fs.target.character.position != null && null == fs.pc.action) {
				fs.pc.pursuitTarget = fs.target.character;
				fs.pc.autoRunFlag = 1;
				fs.pc.isPursuitActionTarget = false;
				if ((null == fs.pc.action) && (null != fs.pc.reserveAction) && com.garnorex.ellicia.character.action.Action.TYPE_PURSUIT == fs.pc.reserveAction.type) {
					fs.pc.reserveAction = null;
				}
				fs.target.isAuto = false;
			}

		} else if (MasterData.GM_LEVEL > 0 && "/pcdraw".Equals(text)) {
			// GM only: flips GM_PC_DRAW between ON and OFF. Any value other than ON becomes ON.
			Configuration.GM_PC_DRAW = Configuration.GM_PC_DRAW == Configuration.ON ? Configuration.OFF : Configuration.ON;

		} else {
			return false;
		}
		return true;
	}
	

	/// <summary>
	/// /qから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool qCommand(FieldScene fs, String text)
	{
		// No /q command exists.
		return false;
	}
	

	/// <summary>
	/// /rから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool rCommand(FieldScene fs, String text)
	{
		// No /r command exists.
		return false;
	}
	

	/// <summary>
	/// /sから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool sCommand(FieldScene fs, String text)
	{
		// Both screenshot commands only set isSnap on their snap object. "/ss uioff" contains a
		// space and must match the whole text exactly.
		if (SCREENSHOT.command.Equals(text)) {	//ｽｸﾘｰﾝｼｮｯﾄ
			//スクリーンショットを撮る
			fs.snapScreenShot.isSnap = true;
			return true;
		
		} else if (SCREENSHOT_UIOFF.command.Equals(text)) {	//ｽｸﾘｰﾝｼｮｯﾄ(UI無し)
			//スクリーンショットを撮る(UI盤二OFF)
			fs.snapScreenShotUiOff.isSnap = true;
			return true;

		} else if (SIT.command.Equals(text)) {	//座る/立つ
			if (fs.fieldFishing.isActive) {
				return true;
			}
			// /sit toggles. In condition 1 it reserves a sit-down. In condition 4 it reserves a
			// stand-up unless a StandupAction is already running. In any other condition the text
			// is consumed with no effect.
			if (1 == fs.pc.condition) {
				fs.pc.reserveAction = new PCSitdownAction(fs.pc);
			} else if (4 == fs.pc.condition) {
				if (null != fs.pc.action) {
					if (fs.pc.action is StandupAction) {
						return true;
					}
				}
				fs.pc.reserveAction = new StandupAction(fs.pc);
			}
			return true;
			
		} else if (-1 != text.IndexOf(SKILL.command)) {
			//ｽｷﾙを使う
			string[] texts = StringUtil.split(text, ' ');
			// The first token must be exactly /skill, so "/skillset" falls through to the GM
			// section below. A /skill whose name matches nothing also falls through and ends as
			// unhandled.
			if (SKILL.command.Equals(texts[0])) {
				if (texts.Length < 2) {
					return false;
				}
				if (fs.fieldFishing.isActive) {
					return true;
				}
				// Skill use stops silently when the status change forbids skills or there is no
				// target.
				if (!fs.pc.changeStatus.isSkill()) {
					return true;
				}
				if (null == fs.target.character) {
					return true;
				}
				// Scans every master skill, skipping null and passive entries, and uses the first
				// active skill named texts[1]. A zero casting time reserves the action for that
				// skill's type directly; any other casting time reserves PCCastAction. For an
				// instant skill of a type not listed, reserveAction is left as it was.
				for (int i = 0 ; i < MasterData.MASTER_SKILLS.Length ; i++) {
					if ((null != MasterData.MASTER_SKILLS[i]) && (!MasterData.MASTER_SKILLS[i].isPassive)) {
						MasterActiveSkill master = (MasterActiveSkill)MasterData.MASTER_SKILLS[i];
						if (texts[1].Equals(master.name)) {
							//詠唱時間がことなる
							if (0 == master.castingTime) {
								if (MasterSkill.TYPE_ATTACK == master.type) {
									fs.pc.reserveAction = new PCActiveSkillAttackAction(fs, master, fs.target.character);
								} else if (MasterSkill.TYPE_RECOVERY == master.type) {
									fs.pc.reserveAction = new PCActiveSkillHealAction(fs, master, fs.target.character);
								} else if (MasterSkill.TYPE_BUFF == master.type) {
									fs.pc.reserveAction = new PCActiveSkillBuffAction(fs, master, fs.target.character);
								} else if (MasterSkill.TYPE_SUMMON == master.type) {
									fs.pc.reserveAction = new PCActiveSkillSummonAction(fs, master, fs.target.character);
								}
							} else {
								fs.pc.reserveAction = new PCCastAction(fs, fs.target.character, master);
							}
							fs.pc.autoRunFlag = 1;
							fs.target.isAuto = false;
							return true;
						}
					}
				}
			}

		}
		// GM or debug commands are matched on the exact first token.
		if (0 < MasterData.GM_LEVEL || Ellicia.isDebug) {
			string[] texts = StringUtil.split(text, ' ');
			if (texts.Length < 1) {
				return false;
			}
			if ("/sync".Equals(texts[0])) {	//同期処理設定
				Ellicia.gameThread.isSync = !Ellicia.gameThread.isSync;
				return true;
			} else if ("/skillset".Equals(texts[0])) {
				if (texts.Length < 3) {
					return false;
				}
				try {
					// "/skillset A B" sends the two parsed numbers as a PlayerSkillPointSet. A bad
					// number is printed and the text is reported as unhandled.
					PlayerSkillPointSet http = new PlayerSkillPointSet(System.Int32.Parse(texts[1]), System.Int32.Parse(texts[2]));
					NetworkThread.gameServerTCPConnector.add(http);
				} catch (System.Exception ex) {
					ex.printStackTrace();
					return false;
				}

				return true;
			} else if ("/script".Equals(texts[0])) {
				if (texts.Length < 2) {
					return false;
				}
				// "/script NAME" opens a ScriptDialog for NAME with null as the third argument.
				ScriptDialog dialog = new ScriptDialog(fs, texts[1], null);
				dialog.create();
				fs.dialog.add(dialog);
				
				// In C#, string == compares contents, so this matches the same way as the Equals
				// calls around it.
				return true;
			} else if ("/server" == texts[0]) {
				//付いているｻｰﾊﾞｰのIPをﾛｸﾞに書く
				FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, FieldData.CHANNEL.tcpURL, ChatLog.TYPE_SYSTEM));
				return true;
			} else if ("/showcache".Equals(texts[0])) {
				DebugInfo info = DebugInfo.getInstance();
				// /showcache flips the container view flag on the DebugInfo singleton.
				info.isRefBaseContainerView = !info.isRefBaseContainerView;
				return true;
			} else if ("/summon".Equals(texts[0])) {
				// With no argument the skill stays 14. The other arguments are passed to
				// summonMinion unchanged.
				int skillId = 14;	// ｽｹﾙﾄﾝの大軍
				if (texts.Length >= 2) {
					skillId = Int32.Parse(texts[1]);
				}
				fs.pc.summonMinion(fs, skillId, 1.0f, 180000, false);
				return true;
			}
		}
		
		// The commands below need debug mode; a GM level alone is not enough.
		if (Ellicia.isDebug) {
			string[] texts = StringUtil.split(text, ' ');
			if (texts.Length < 1) {
				return false;
			}
			// "/speed F" sets the PC speed multiplier. When parsing fails, the error is printed
			// and control falls out to the surprised-emote check, which returns false.
			if ("/speed".Equals(texts[0])) {
				//プレイヤーの移動速度を変更する
				if (texts.Length < 2) {
					return false;
				}
				try {
					fs.pc.speedMagnificate = float.Parse(texts[1]);
					return true;
				} catch (System.Exception ex) {
					ex.printStackTrace();
				}

			} else if ("/status".Equals(texts[0])) {	//ｽﾃｰﾀｽﾎﾟｲﾝﾄを振る
				// "/status STR DEX INT VIT AGI LUK" needs all six numbers. calcStatusPoint returns
				// the points left for the current base level and transmigration count. A result of
				// zero or more is applied and queued. A negative result shows the shortfall, e.g.
				// -5 prints 5.
				if (texts.Length < 7) {
					return false;
				}
				try {
					BaseStatus status = new BaseStatus(BaseStatus.TYPE_ADD);
					status.str = Int32.Parse(texts[1]);
					status.dex = Int32.Parse(texts[2]);
					status.inte = Int32.Parse(texts[3]);
					status.vit = Int32.Parse(texts[4]);
					status.agi = Int32.Parse(texts[5]);
					status.luk = Int32.Parse(texts[6]);
					
					int leftStatusPoint = StatusUtil.calcStatusPoint(status, FieldData.PLAYER_BASELEVEL.level, FieldData.PLAYER_BASELEVEL.transmigrationCount);
					if (0 <= leftStatusPoint) {
						FieldData.PLAYER_BASE_STATUS.set(status);
						fs.periodicConnect.playerBaseStatusSet.set(FieldData.PLAYER_BASE_STATUS);	//StatusPointSetﾌﾟﾛﾄｺﾙのかわり
					} else {
						DrawText_ChatWindow(fs, "ｽﾃｰﾀｽﾎﾟｲﾝﾄが " + (leftStatusPoint * -1) + " 足りません。");
					}
				} catch (System.Exception ex) {
					ex.printStackTrace();
					return false;
				}
				return true;

			} else if ("/statusreset".Equals(texts[0])) {	//ｽﾃｰﾀｽﾎﾟｲﾝﾄを初期化する
				// Resets all six base stats to 1 and queues the result, with no point check.
				FieldData.PLAYER_BASE_STATUS.str = 1;
				FieldData.PLAYER_BASE_STATUS.dex = 1;
				FieldData.PLAYER_BASE_STATUS.inte = 1;
				FieldData.PLAYER_BASE_STATUS.vit = 1;
				FieldData.PLAYER_BASE_STATUS.agi = 1;
				FieldData.PLAYER_BASE_STATUS.luk = 1;
				fs.periodicConnect.playerBaseStatusSet.set(FieldData.PLAYER_BASE_STATUS);	//StatusPointSetﾌﾟﾛﾄｺﾙのかわり
				return true;

			} else if (text.startsWith("/setflag")) {
				//指定したquestIdのflagIdのflagに値を設定する
				if (texts.Length < 4) {
					return true;
				}
				
				int questId = 0;
				int flagId = 0;
				int flagValue = -1;
				// A parse or index failure sets isException, and the message then reports the ids
				// parsed so far. Example: "/setflag 3 x 1" reports questId=3 flagId=0.
				bool isException = false;
				
				try {
					questId = System.Int32.Parse(texts[1]);
					flagId = System.Int32.Parse(texts[2]);
					flagValue = System.Int32.Parse(texts[3]);
					
					FieldData.QUESTS[questId-1].flags[flagId-1].value = flagValue;
					fs.periodicConnect.playerQuestFlag.set(FieldData.QUESTS[questId-1].flags[flagId-1].copy());
				} catch (System.Exception) {
					isException = true;
				}
				
				
				string message;
				if (isException) {
					message = "ｴﾗｰ。questId=" + questId + " flagId=" + flagId + "を、設定できませんでした。";
				} else {
					message = "questId=" + questId + " flagId=" + flagId + "を、" + FieldData.QUESTS[questId-1].flags[flagId-1].value + "に設定しました。";
				}
				
				FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, message, ChatLog.TYPE_SYSTEM));
				return true;

			} else if ("/showflag".Equals(texts[0])) {
				DebugInfo info = DebugInfo.getInstance();
				// The flag view is on for any nonzero quest ID. An ID of 0, or no argument, turns
				// it off.
				if (texts.Length >= 2) {
					info.flagQuestId = Int32.Parse(texts[1]);
					if (info.flagQuestId == 0) {
						info.isFlagView = false;
					} else {
						info.isFlagView = true;
					}
				} else {
					info.isFlagView = false;
				}
				return true;
			}
		}
		
		// Reached after every GM and debug check, so GM or debug text that matched nothing ends
		// here as unhandled.
		if (EMOTION_SURPRISED.command.Equals(text)) {	//びっくり
			if (fs.fieldFishing.isActive) {
				return true;
			}
			if (fs.pc.playEmotion(EmotionLog.TYPE_SURPRISED)) {
				EmotionLog log = new EmotionLog();
				log.type = EmotionLog.TYPE_SURPRISED;
				fs.periodicConnect.playerEmotionLogSet.set(log);
			}

		} else {
			return false;
		}
		
		return true;
		
	}
	

	/// <summary>
	/// /tから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool tCommand(FieldScene fs, String text)
	{
		// Every target command except /assist contains "/target", so this single IndexOf check
		// sends them all here. Any text containing "/target" is consumed, even when no branch
		// below matches it.
		if (-1 < text.IndexOf(TARGET.command)) {	//ﾀｰｹﾞｯﾄ操作
			if (fs.fieldFishing.isActive) {
				return true;
			}
			// isAuto is cleared before any branch runs, so even a failed lookup turns automatic
			// targeting off.
			string[] texts = StringUtil.token(text, ' ');
			fs.target.isAuto = false;
			// Self-targeting needs no search. It sets the PC directly and applies the PC fog
			// color.
			if (TARGET_PC.command.Equals(texts[0])) {
				fs.target.character = fs.pc;
				fs.target.setFogColor(Target.PC_FOG_COLOR);
			} else if (TARGET_MONSTER.command.Equals(texts[0])) {
				// Switching to a different mode clears the current character before change runs.
				// The name in texts[1], or an empty string, is passed with the mode. Monster is 2,
				// OPC 4, NPC 5 and party 3. Minion stores mode 0 but calls change with 10.
				if (2 != fs.target.mode) {
					fs.target.mode = 2;
					fs.target.character = null;
				}
				if (texts.Length > 1) {
					fs.target.change(fs.allCharacterList, texts[1], 2);
				} else {
					fs.target.change(fs.allCharacterList, "", 2);
				}
			} else if (TARGET_OPC.command.Equals(texts[0])) {
				if (4 != fs.target.mode) {
					fs.target.mode = 4;
					fs.target.character = null;
				}
				if (texts.Length > 1) {
					fs.target.change(fs.allCharacterList, texts[1], 4);
				} else {
					fs.target.change(fs.allCharacterList, "", 4);
				}
			} else if (TARGET_MINION.command.Equals(texts[0])) {
				if (fs.target.mode != 0) {
					fs.target.mode = 0;
					fs.target.character = null;
				}
				if (texts.Length > 1) {
					fs.target.change(fs.allCharacterList, texts[1], 10);
				} else {
					fs.target.change(fs.allCharacterList, "", 10);
				}
			} else if (TARGET_NEXT.command.Equals(texts[0])) {
				// "/targetnext N" steps the target N times, 1 by default. A non-numeric N keeps 1,
				// anything above 99 is capped at 99, and zero or a negative number does not step
				// at all.
				int bai = 1;
				if (texts.Length >= 2) {
					try {
						bai = Int32.Parse(texts[1]);
					} catch (System.Exception) {
					}
				}
				if (bai > 99) {	// 100以上は不正なのでないものとする
					bai = 99;
				}
				for (int i = 0 ; i < bai ; i++) {
					fs.target.change(fs.allCharacterList, "", -1);
				}
				
			} else if (TARGET_NPC.command.Equals(texts[0])) {
				if (5 != fs.target.mode) {
					fs.target.mode = 5;
					fs.target.character = null;
				}
				if (texts.Length > 1) {
					fs.target.change(fs.allCharacterList, texts[1], 5);
				} else {
					fs.target.change(fs.allCharacterList, "", 5);
				}
			} else if (TARGET_PARTY.command.Equals(texts[0])) {
				if (3 != fs.target.mode) {
					fs.target.mode = 3;
					fs.target.character = null;
				}
				if (texts.Length > 1) {
					if ((null != FieldData.PARTY.data) && (null != FieldData.PARTY.data.members)) {
						bool isException = false;
						try {
							int partyIndex = int.Parse(texts[1]);
							// The party index is 1-based and must be no greater than
							// Party.MAX_PARTY_MEMBER. An index outside that range or an empty slot
							// changes nothing. A non-numeric argument takes the exception path and
							// is tried as a member name instead.
							if ((0 < partyIndex) && (partyIndex <= Party.MAX_PARTY_MEMBER) && (null != FieldData.PARTY.data.members[partyIndex - 1])) {
								fs.target.change(fs.allCharacterList, FieldData.PARTY.data.members[partyIndex - 1].name, 3);
							}
						} catch (System.Exception ex) {
							ex.printStackTrace();
							isException = true;
						}
						try {
							if (isException) {
								fs.target.change(fs.allCharacterList, texts[1], 3);
							}
						} catch (System.Exception ex) {
							ex.printStackTrace();
						}
					}
				} else {
					fs.target.change(fs.allCharacterList, "", 3);
				}
			} else {	//自分以外のときは名前指定されている
				if (texts.Length > 1) {
					fs.target.change(fs.allCharacterList, texts[1], 0);
				}
			}
			
			// Whichever branch ran, a missing target ends with "no target" in chat when system
			// messages are allowed.
			if (fs.target.character == null) {
				if(Chat.isFilter(ChatLog.TYPE_SYSTEM)){
					FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, "対象がいません", ChatLog.TYPE_SYSTEM));
				}
			}
		} else {
			return false;
		}
			
		return true;
		
	}
	

	/// <summary>
	/// /uから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool uCommand(FieldScene fs, String text)
	{
		if (UI_ALL.command.Equals(text)) {	//UI全非表示ON/OFF
			// Flips the hide-all-UI slot. Any value other than ON becomes ON.
			Configuration.PARAMETERS[Configuration.ID_UI_NODRAW - 1].value = Configuration.PARAMETERS[Configuration.ID_UI_NODRAW - 1].value == Configuration.ON ? Configuration.OFF : Configuration.ON;
	
		} else {
			return false;
		}
		
		return true;
	}
	

	/// <summary>
	/// /vから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool vCommand(FieldScene fs, String text)
	{
		// No /v command exists.
		return false;
	}
	

	/// <summary>
	/// /wから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool wCommand(FieldScene fs, String text)
	{
		// /where logs the field name and the PC coordinates. The int casts truncate toward zero,
		// e.g. 12.7 becomes 12 and -3.9 becomes -3.
		if (WHERE.command.Equals(text)) {	//ﾏｯﾌﾟ名を表示し座標を出力する
			
			//接続中のﾌｨｰﾙﾄﾞ名
			FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, fs.masterField.name + " : X " + ((int)fs.pc.position.getX()) + " Y " + ((int)fs.pc.position.getY()) + " Z " + ((int)fs.pc.position.getZ()), ChatLog.TYPE_SYSTEM));
			return true;

		} else if (MasterData.GM_LEVEL > 0 || Ellicia.isDebug) {
			// "/warp X Y Z" moves the PC and puts the camera behind it using the field height map.
			// It then queues a Footstep with isWarp true for both the save-position and
			// summon-position sets. Fewer than three coordinates are consumed silently; bad
			// numbers are printed.
			if (-1 != text.IndexOf("/warp")) {	//指定座標へﾜｰﾌﾟ

				string[] texts = StringUtil.split(text, ' ');
				if (texts.Length < 4) {
					return true;
				}
				
				try {
					fs.pc.setPosition(float.Parse(texts[1]), float.Parse(texts[2]), float.Parse(texts[3]));
					fs.fieldCamera.setBehind(fs.field.hmap, fs.pc);
					
					Footstep log = new Footstep();
					log.x = fs.pc.position.getX();
					log.y = fs.pc.position.getY();
					log.z = fs.pc.position.getZ();
					log.degree = fs.pc.degree;
					log.isWarp = true;
					fs.periodicConnect.playerSavePosition.set(log);
					fs.periodicConnect.playerSummonPositionSet.set(log, -1, -1);

				} catch (System.Exception ex) {
					ex.printStackTrace();
				}
				return true;
			}
		}
		
		// Reached for unmatched /w text, or when the user has neither a GM level nor debug mode.
		return false;
	}
	

	/// <summary>
	/// /xから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool xCommand(FieldScene fs, String text)
	{
		// No /x command exists.
		return false;
	}
	

	/// <summary>
	/// /yから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool yCommand(FieldScene fs, String text)
	{
		// No /y command exists.
		return false;
	}
	

	/// <summary>
	/// /zから始まるﾒｯｾｰｼﾞに対する処理
	/// </summary>
	/// <param name="fs"></param>
	/// <param name="text"></param>
	/// <returns></returns>
	private static bool zCommand(FieldScene fs, String text)
	{
		// No /z command exists.
		return false;
	}
	
	
	/// <summary>
	/// チャットウィンドウに文章を表示します
	/// </summary>
	/// <param name="_fs"></param>
	/// <param name="_str"></param>
	private static void DrawText_ChatWindow(FieldScene _fs, string _str) {
		// Unlike most messages in this file, this helper does not consult Chat.isFilter, so its
		// text is always passed to addLog.
		MessageLog log = ChatLog.createMessageLog(null, _str, ChatLog.TYPE_SYSTEM);
		FieldData.CHAT.addLog(_fs, log);
	}


	/// <summary>
	/// モブセットを行う。ランダムな位置に召喚する場合
	/// </summary>
	/// <param name="_fs"></param>
	/// <param name="_MobId"></param>
	/// <param name="_Num"></param>
	private static void MobSet(FieldScene _fs, int _MobId, int _Num) {
		// Checks the ID against the master monster data before anything is sent, then queues one
		// MonsterCreateSet per monster. A count of zero or less sends none.
		var Mst = MasterData.masterMonster(_MobId);
		if (null == Mst) {
			//テーブルになかったらエラー
			DrawText_ChatWindow(_fs, "存在しないMobIDです");
			return;
		}

		try {
			for (int i = 0; i < _Num; i++) {
				MonsterCreateSet Http = new MonsterCreateSet(_MobId);
				NetworkThread.gameServerTCPConnector.add(Http);
			}
		} catch {
			// An exception from queuing is reported in chat. Requests queued before it stay
			// queued.
			DrawText_ChatWindow(_fs, "通信エラーです");
		}
	}



	/// <summary>
	/// モブセットを行う。指定座標を指定する場合
	/// </summary>
	/// <param name="_fs"></param>
	/// <param name="_MobId"></param>
	/// <param name="_Num"></param>
	/// <param name="_X"></param>
	/// <param name="_Z"></param>
	/// <param name="_Area"></param>
	private static void MobSet(FieldScene _fs, int _MobId, int _Num, float _X, float _Z, int _Area= 5) {
		var Mst = MasterData.masterMonster(_MobId);
		if (null == Mst) {
			//テーブルになかったらエラー
			DrawText_ChatWindow(_fs, "存在しないMobIDです");
			return;
		}
		try
		{
			float RanX, RanZ;
			// A new Random is made for each call. The offsets for every monster in the batch come
			// from this one instance.
			System.Random rnd = new System.Random();
			// Area counts tenths of a unit, so each offset is Next(Area)/10 minus _Area. With
			// _Area 5, Area is 100, Next gives 0 to 99, and the offsets run from -5.0 to 4.9
			// around X and Z. An _Area of 0 puts every monster on the exact point.
			int Area = _Area * 20;
			
			for (int i = 0; i < _Num; i++) {
				RanX = rnd.Next(Area) / 10.0f;
				RanZ = rnd.Next(Area) / 10.0f;
				RanX -= _Area;
				RanZ -= _Area;
				// The jittered X and Z are sent with 1 as the last argument, one request per
				// monster.
				MonsterCreate2Set Http = new MonsterCreate2Set(_MobId, (_X+ RanX), (_Z+RanZ), 1);		
				NetworkThread.gameServerTCPConnector.add(Http);
			}
		}
		catch
		{
			// This message also appears when Random.Next throws, for example for a negative area.
			DrawText_ChatWindow(_fs, "通信エラーです");
		}
	}
	
}

}
