/*
 * Turns field key presses into chat input. Each pass, onExecute steps the shared
 * ChatWindow.chatMode through chatModeList. On key code 22 it either opens the whisper menu or
 * switches the canvas IME on and registers this object as the canvas job, so IMEEvent receives the
 * typed text. startIme does the same IME hand-off but first records a start mode, which IMEEvent
 * reads once and resets. On a type 3 event the text loses emoji and surrogates; non-empty text
 * then runs as a field command when it starts with the command prefix in normal mode, and is
 * otherwise logged, queued for the periodic connection and possibly shown as popup chat.
 */
using System;
using System.Globalization;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.macro;
using com.garnorex.ellicia.ui.field;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
	 * チャット送信.
	 */
    public class ChatControl : Job, IMEEventJob
    {
        public const int STARTMODE_NORMAL = 0;

        public const int STARTMODE_FORTBATTLEROOM = 1;

        /// <summary>
        /// Read by IMEEvent to pick the chat type and whether commands are parsed; IMEEvent resets
        /// it to STARTMODE_NORMAL on every type 3 event, so a fort-battle-room start covers one
        /// input only.
        /// </summary>
        private int startMode = 0;

        private FieldScene fieldScene;

        public string errorName()
        {
            return "ChatControl";
        }

        /**
		 * コンストラクタ.
		 * @param	fieldScene フィールドシーン
		 */
        public ChatControl(FieldScene fs)
        {
            fieldScene = fs;
        }

        /**
		 * メイン処理.
		 * @param	gt ゲームスレッド
		 * @return	継続するなら true / 継続しないなら false
		 */
        public bool onExecute(GameThread gt)
        {
			// Input is ignored while the field menu, a dialog or the macro box is active;
			// returning true keeps the job running for the next pass.
			if (fieldScene.fieldMenu.isActive || fieldScene.dialog.isActive() || fieldScene.fieldMacroBox.isActive)
            {
                return true;
            }
			if (Key.isKeyPush(Configuration.KEY_CHAT_MODE)) {
				ChatWindow.chatMode++;
				// Wraps the index: with a list of length 3, a press at index 2 gives 3, which
				// equals the length, so it goes back to 0.
				if (ChatWindow.chatMode >= ChatWindow.chatModeList.Length) {
					ChatWindow.chatMode = 0;
				}
			}
            if (Key.isKeyPush(22))
            {
                // Whisper mode opens the whisper menu and reserves it instead of switching the IME
                // on here.
                if (ChatWindow.chatModeList[ChatWindow.chatMode] == ChatLog.TYPE_WISPER)
                {
                    fieldScene.fieldMenu.fieldMenuChatWisper.open(null);
                    fieldScene.fieldMenu.setReserveMenu(fieldScene.fieldMenu.fieldMenuChatWisper);
                }
                else
                {
                    // Exceptions from the canvas are swallowed; if imeOn throws, job is not set
                    // and no IMEEvent reaches this object.
                    try
                    {
						Ellicia.gameThread.canvas.imeOn("", 0, 1);
                        Ellicia.gameThread.canvas.job = this;
                    }
                    catch (Exception)
                    {
                        // pass.
                    }
                }
            }
			
            return true;
        }

        //==============================================================================
        //【キャンバス起動】
        //==============================================================================
        public void startIme(int _startMode)
        {
            // Stored before imeOn so the coming IMEEvent sees the requested mode.
            startMode = _startMode;
            try
            {
				Ellicia.gameThread.canvas.imeOn("", 0, 1);
                Ellicia.gameThread.canvas.job = this;
            }
            catch (Exception)
            {
                // pass.
            }
        }

        /**
		 * IME のイベント.
		 * @param	type	ｲﾍﾞﾝﾄの種類
		 * @param	text	入力された文字列
		 */
        public void IMEEvent(int type, String text)
        {
            if (type == 3)
            {
                int chatType = 0;
                bool isAddLog = true;
                switch(startMode)
                {
                    case STARTMODE_NORMAL:
                        chatType = ChatWindow.chatModeList[ChatWindow.chatMode];
                        isAddLog = true;
                        break;

                    case STARTMODE_FORTBATTLEROOM:
                        chatType = ChatLog.TYPE_FORTBATTLE_ROOM;
                        isAddLog = false;
                        break;
                }

                // Reset before the text is checked, so even empty input returns later calls to
                // normal mode.
                startMode = STARTMODE_NORMAL;

				text = Tools_common.deleteEmoji( text );
				text = Tools_common.deleteSurrogate( text );

                // Length is counted in text elements, so input that became empty after emoji and
                // surrogate removal is dropped with no log entry.
                StringInfo si = new StringInfo( text );
				if (si.LengthInTextElements > 0) {
					// Only normal mode treats prefixed text as a command; in fort-battle-room mode
					// the same text is sent as a room chat line.
					if (isAddLog && ExMethod.startsWith(text, FieldCommandExecute.COMMAND_PREFIX)) {
                        // The error line is logged only when execute returns false and
                        // Chat.isFilter passes system messages.
                        if (!FieldCommandExecute.execute(fieldScene, text)
                            &&Chat.isFilter(ChatLog.TYPE_SYSTEM))
                        {
                            FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, "ｺﾏﾝﾄﾞが間違っています。", ChatLog.TYPE_SYSTEM));
                        }
					} else {
						ChatLog chatLog = new ChatLog (chatType, text, "");
                        FieldData.CHAT.addLog(fieldScene, chatLog.toMessageLog());

                        // The same ChatLog is handed to the periodic connection's chat set as well
                        // as the local log.
                        fieldScene.periodicConnect.playerChatLogSet.set(chatLog);

                        // ﾎﾟｯﾌﾟﾁｬｯﾄに表示するﾒｯｾｰｼﾞを設定する。
                        if (PopupChatManager.checkChatType(chatLog.type))
                        {
                            fieldScene.pc.popupChatManager.add(text);
                        }
					}
				}
			}
		}
	}
}
