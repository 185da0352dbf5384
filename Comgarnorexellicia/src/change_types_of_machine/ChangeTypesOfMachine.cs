/*
 * Runs a device-migration flow on the title scene as a state machine that advances once per frame.
 * The button's tap calls Start, and onExecute then steps through three stages: authentication on a
 * worker thread, loading migration_config.txt into urlList, and an intro message. After the
 * intro's OK, a chain of Android dialogs (msgAndroidOrIPhone, then msgStart, then msgIorP) sets
 * flags that later frames act on. One path fetches a code to show to the player. The other reads a
 * code from the keyboard, checks it in IMEEvent and sends a ChangeTypesOfMachinePacket. Dialog
 * callbacks, the worker thread and the frame loop share state only through plain fields, and Reset
 * returns all of them to idle.
 */
using System;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Webkit;
using Android.OS;
using Android.Text;
using Android.Widget;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.framework.job;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.protocol.set;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.ui;
using com.tordetra;
using com.tordetra.ui;

namespace com.garnorex.ellicia.change_types_of_machine
{
    /// <summary>
    /// 機種移行管理クラス
    /// </summary>
    public class ChangeTypesOfMachine : IMEEventJob, Job
    {
        /// <summary>
        /// Androidの場合、通信用スレッドをすべて別スレッドで動かすか
        /// </summary>
        private const bool ENABLE_DOWNLOAD_THREAD_ON_ANDROID = false;

        /// <summary>
        /// 機種変設定ファイルのURL
        /// </summary>
        private String[] urlList = new String[URL_MAX];

        /// <summary>
        /// 機種変換設定ファイル名
        /// </summary>
        private const string MIGRATION_CONFIG_FILE = "migration_config.txt";

        /// <summary>
        /// ウィンドウの大きさ
        /// </summary>
        private const int WEBVIEW_WIDTH  = 848;
        private const int WEBVIEW_HEIGHT = 464;
        private const int WEBVIEW_Y      = 48;

        /// <summary>
        /// URLの中身
        /// </summary>
        private const int URL_EXPLANATION_SAME_OS = 0;
        private const int URL_EXPLANATION_DIFFERENT_OS_PREPARATION = 1;
        private const int CONFIG_TEXT_ID_PUBLISH_MESSAGE = 2;
        private const int CONFIG_TEXT_FOR_MIGRATION_USER_MESSAGE = 3;
        private const int CONFIG_TEXT_FINAL_MESSAGE = 4;
        /// <summary>
        /// Sizes urlList and bounds the loop in LoadConfig. Indices 2 to 4 hold message texts
        /// rather than URLs.
        /// </summary>
        private const int URL_MAX = 5;

        /// <summary>
        /// false = コードの確認未完了
        /// true  = コードの確認完了
        /// </summary>
        public static bool sm_MigrationPacket = false;
        /// <summary>
        /// false = コードが不正
        /// true  = コードは正常
        /// </summary>
        public static bool sm_PacketResult = false;

        /// <summary>
        /// Start sets this so that the next Certification call launches the authentication thread
        /// exactly once.
        /// </summary>
        private bool certificationInitFlag = false;
        private Thread m_thread;//認証用スレッド
        /// <summary>
        /// The worker thread writes the result flag before the finished flag, so the result is in
        /// place when Certification sees the thread is finished.
        /// </summary>
        private bool certificationResultFlag = false;//認証結果
        private bool certificationFinishedFlag = false;
        private Thread downloadThread = null;
        private Configure mCnf = null;

        /// <summary>
        /// Stage of the start-up sequence in onExecute: 0 authenticates, 1 loads the config, and 2
        /// shows the intro. Any higher value falls through to normal handling.
        /// </summary>
        private int ExeCount = 0;
        private String m_MigrationCode = null;//サーバから発行されたOneTimeコード

        //ダイアログを表示したらダイアログがなくなるまで、もう一度表示しないようにするフラグ
        private bool[] m_DialogFlg = null;
        /// <summary>
        /// Indexes into m_DialogFlg. ResetDialogFlg sets all entries to true, and each dialog's
        /// choice handler clears its own entry, so a second tap does nothing until the next Reset.
        /// </summary>
        private const int DialogMsgAndroidOrIPhone = 0;
        private const int DialogMsgIorP = 1;
        private const int DialogMsgStart = 2;

        private WebViewWindow m_WebViewWindow = null;

        /// <summary>
        /// Set by the start button in msgStart. While it is true, onExecute calls Migration instead
        /// of drawing the button.
        /// </summary>
        private bool m_MigrationFlg = false;	//移行中判定
        /// <summary>
        /// LoadConfig leaves this true unless enable_migration_android is exactly "on". When true,
        /// the other-procedures choice opens the preparation page instead of msgStart.
        /// </summary>
        private bool m_isStanby = false;//準備中

        /// <summary>
        /// Reset does not clear this, so once it is set, the next OK press terminates the
        /// application.
        /// </summary>
        private bool Complete = false;	//完了判定

        private bool m_IsStart = false;

        private const String COMPLETE_MESSAGE = "移行は完了しました。\r\nアプリケーションを終了します。";

        /// <summary>
        /// Index 0 records the first button of a msgShowText dialog and index 1 the second. Both
        /// are cleared whenever a new message is shown.
        /// </summary>
        private bool[] m_msgWindowButtonPushed = null; // メッセージウィンドウのボタンを押したか

        /// <summary>
        /// Becomes true once the packet is queued, so case 2 of InputCode sends the packet once and
        /// only polls on later frames.
        /// </summary>
        private bool pakcet = false; // パケット送信したか
        private bool m_MessageEnable = false;//メッセージを出しているか
        /// <summary>
        /// Step inside InputCode: 0 shows the prompt, 1 waits for input and the final confirmation,
        /// 2 sends the packet and waits. onExecute zeroes it on every frame outside migration.
        /// </summary>
        private int m_MessageCount = 0;

        private const byte IPHONE = 1;
        private const byte ANDROID = 2;

        /// <summary>
        /// True selects the publish-code path and false selects the enter-code path.
        /// </summary>
        private bool m_isPublish = false;//発行モードか入力モードか
        /// <summary>
        /// 0 means nothing is chosen yet. msgIorP sets 2 for publish and 1 for input; Migration
        /// needs at least 1 and PublishCode needs at least 2.
        /// </summary>
        private int m_isSelected = 0;
        /// <summary>
        /// Frame counter where 0 means off. Any positive value rises by one per frame and fires at
        /// 10. From 1 it fires nine frames later. While a message is up it is pinned at 5, so it
        /// fires five frames after the message closes.
        /// </summary>
        private int m_PopupShow = 0;//ポップアップを表示するか
        /// <summary>
        /// Null means no keyboard result yet, and an empty string means the input was cancelled.
        /// </summary>
        private String m_InputCode = null;//入力されたコード
        private TitleScene Tscene = null;
        private ChangeTypesOfMachineButton m_button = null;

        public static String sm_ErrorCode = null;//エラーメッセージ

        public ChangeTypesOfMachine(TitleScene scene)
        {
            m_button = new ChangeTypesOfMachineButton();
            m_button.M_message = this;
            Tscene = scene;
            m_msgWindowButtonPushed = new bool[2];
            m_DialogFlg = new bool[3];
            Complete = false;
            m_MigrationCode = null;
            // Reset must run after the arrays are allocated, since it loops over both of them.
            Reset();
        }

        /// <summary>
        /// コードを発行または入力する選択肢を表示
        /// </summary>
        public void Start() {
            // WEBVIEW表示中か
            if (Tscene.drawingWebViewFlag) {
                return;
            }
            // Ignored while a run is active. Reset clears m_IsStart, and so does onExecute once
            // the intro's OK has been handled.
            if (m_IsStart) // 二重起動防止
                return;
            m_IsStart = true;
            // Restarts the sequence at authentication. certificationInitFlag makes the next
            // Certification call spawn its thread.
            ExeCount = 0;
            certificationInitFlag = true;

            Global_each_platform.ENABLE_CROSS_PROMOTION = false;
        }

        /// <summary>
        /// メインループで呼ばれる
        /// </summary>
        public bool onExecute(GameThread gt)
        {
            com.garnorex.ellicia.ui.ImageButton.Reset();
            // While the scene is in this state, nothing below runs, including drawing the button.
            if (Tscene.state == TitleScene.STATE_OPEN_MENU) { // ゲーム起動中の場合
                return true;
            }
            if (m_IsStart)
            {
                // Case 0 repeats each frame until Certification either advances ExeCount or calls
                // Reset, which clears m_IsStart and stops the sequence.
                switch (ExeCount)
                {
                    case 0:
                        //認証
                        Certification(gt.g);
                        return true;
                    case 1:
                        //認証後ここからメッセージ表示
                        LoadConfig();
                        ++ExeCount;
                        return true;
                    case 2:
                        // After this step ExeCount is 3, so later frames skip the switch and the
                        // branch below waits for the intro's OK.
                        msgShowText("変更する機種によって、操作方法が異なります\r\n希望する方法を選択してください。", "機種変更するには？", "次へ");
                        ++ExeCount;
                        return true;
                }
            }
            if (m_MigrationFlg)
            {//移行作業中か
                Migration();
            }
            else
            {//通常動作
                m_button.MultipleTouchDetection();
                m_button.Draw(100, 100);
                // These are zeroed every frame only while no migration is running. Once msgStart
                // sets m_MigrationFlg, the choices made in msgIorP survive to Migration.
                m_isSelected = 0;
                m_MessageCount = 0;
                // Index 0 is set only by the intro's OK here. It opens the platform dialog and
                // ends the start sequence.
                if (m_IsStart && m_msgWindowButtonPushed[0])
                {
                    msgAndroidOrIPhone();
                    ResetMsgWindowButtonPushed();
                    m_IsStart = false;
                }
            }
            //Popを表示
            if (m_PopupShow > 0)
            {
                ++m_PopupShow;
                if (m_MessageEnable)
                {
                    // Pinned while a message is showing, so the countdown resumes only after that
                    // dialog closes.
                    m_PopupShow = 5;
                }
                else if (m_PopupShow >= 10)
                {//少し待ってからメッセージを出すように
                    m_PopupShow = 0;
                    // A null code means the enter-code path has just begun, so the keyboard opens.
                    // A non-null code means InputCode saw the migration succeed.
                    if (m_InputCode == null)
                    {//入力開始
                        SetKeyBord();
                    }
                    else
                    {//完了
                        //発行状態に戻す
                        Reset();
                        Complete = true;
                        // msgShowText clears the button flags, so the terminate branch below waits
                        // for this dialog's own OK.
                        msgShowText(COMPLETE_MESSAGE, "移行完了", "OK");
                    }
                }
            }
            else if (Complete && m_msgWindowButtonPushed[0])
            {
                StarApplication.getThisStarApplication().terminate();
            }

            // ウィンドウ表示中はじゃまな画像を表示
            if (m_WebViewWindow != null)
            {
                // Draws the frame and close button on every frame while the web view is open.
                TitleWebViewNotice.drawWebViewFrame(gt.g);
                TitleWebViewNotice.drawCloseButton();
            }
            // ウィンドウ表示中に閉じるボタンを押された場合はウィンドウを閉じる
            if (m_WebViewWindow != null)
            {
                // Closing the web view also runs Reset, which ends the run so the button can start
                // it again.
                if (ButtonManager.mVirtualKey.getPushState(52))
                {
                    m_WebViewWindow.dispose();
                    m_WebViewWindow = null;
                    Tscene.drawingWebViewFlag = false;
                    Reset();
                }
            }

            return true;

        }

        public String errorName()
        {
            return "ChangeTypesOfMachine";
        }

        /// <summary>
        /// Tears down only an open web view and resets the flow. With no window open, nothing
        /// changes.
        /// </summary>
        public void dispose()
        {
            if (m_WebViewWindow != null)
            {
                m_WebViewWindow.dispose();
                m_WebViewWindow = null;
                Tscene.drawingWebViewFlag = false;
                Reset();
            }
        }

        /// <summary>
        /// キーボード入力結果を受け取る
        /// </summary>
        public void IMEEvent(int type, String text) {
            // The text is stored whatever the type is. InputCode watches this field to move on.
            m_InputCode = text;

            // Null or empty text skips the server check. InputCode then treats an empty string as
            // a cancel.
            if (m_InputCode != null && m_InputCode != "") {
                //入力したコードを送信
                var url = Get_URL("checkMigrationCode");
                // The request runs synchronously on the thread that delivers the keyboard event.
                url = Tools_common.replaceURLtoHTTPS(url);
                var post = GetPost_InputCode();
                var json = CommonInitialize.GetResponse(url, post);
                if (json != null && json != "") {
                    JsonParser parser = new JsonParser();
                    var hashtable = parser.Parse(json);
                    // When the response does not parse, the raw response text is shown as the
                    // message.
                    if(hashtable == null){
                        msgShowText(json);
                        return;
                    }

                    if (hashtable.Contains("migration_check_result_code") == true) {
                        switch ((String)hashtable["migration_check_result_code"]) {
                            // On success no message is shown, and InputCode goes on to the final
                            // confirmation because m_InputCode is now set.
                            case "00000"://正常
                                //メッセージは別途表示
                                return;
                            case "10000":							sm_ErrorCode = "処理済のコードです"; break;
                            case "10001":							sm_ErrorCode = "無効なコードです"; break;
                            case "10002":							sm_ErrorCode = "期限切れのコードです"; break;
                            case "10003":							sm_ErrorCode = "月額コース未退会です"; break;
                            case "10004":							sm_ErrorCode = "移行ができません"; break;
                            case "10005":							sm_ErrorCode = "移行処理が実施中です"; break;
                            // An unknown result code leaves sm_ErrorCode null, so ErrorMssage
                            // shows the generic error.
                            default:								sm_ErrorCode = null; break;
                        }
                        // ErrorMssage also calls Reset, which ends the input flow.
                        ErrorMssage();
                    }
                }
            }
        }

        /// <summary>
        /// 移行作業中
        /// </summary>
        private void Migration() {
            
            // Does nothing until a choice in msgIorP sets m_isSelected.
            if (m_isSelected >= 1) {
                if (m_isPublish) {//コード発行
                    PublishCode();
                }
                else {//コード入力
                    InputCode();
                }
            }
        }

        /// <summary>
        /// コード発行
        /// </summary>
        private void PublishCode()
        {
            //コードを取得してメッセージ出す
            if (m_isSelected >= 2)
            {
                // Reset right after showing the code clears m_MigrationFlg, so the fetch runs only
                // once. The dialog stays open on its own.
                ShowCodeToUser();
                Reset();
            }
        }

        /// <summary>
        /// 入力されたコードを送信
        /// </summary>
        private void InputCode() {
            switch (m_MessageCount) {
	        // はじめにこの処理
	        case 0:
		        // The keyboard countdown started by msgIorP is pinned while this prompt is up, so
		        // the keyboard opens only after OK is pressed.
		        m_MessageCount = 1;
		        msgShowText("移行コードを入力してください", null, "OK");
		        break;
	        // メッセージ表示中に入力が行われた時
	        case 1:
		        if (m_InputCode != null) {
			        if (m_InputCode == "") {
				        msgShowText("入力はキャンセルされました", null, "OK");
				        Reset();
			        }
			        else {
				        // 入力後OKボタンが押されたらこの処理を行う
				        if (m_msgWindowButtonPushed[0]) {
					        ResetMsgWindowButtonPushed();
					        m_MessageCount = 2;
				        }
                        // キャンセルが押された
				        else if(m_msgWindowButtonPushed[1]){
					        Reset();
				        }
                        // 最終確認に代わる新メッセージを出す
                        else if (m_MessageEnable == false)
                        {
                            msgShowText(urlList[CONFIG_TEXT_FINAL_MESSAGE], "最終確認", "移行", "キャンセル");
                        }
			        }
		        }
                // 入力にキャンセルが押された
		        else {
			        ResetMsgWindowButtonPushed();
		        }
		        break;
	        case 2:
		        // The first frame in this case queues the packet, and later frames poll the two
		        // static flags.
		        if (pakcet) { // まだ判断がおりていない
			        if (sm_MigrationPacket) // 判断が下りた
			        {
				        // Clearing m_MigrationFlg and starting the countdown with m_InputCode
				        // still set leads onExecute to Reset and the completion message.
				        if (sm_PacketResult) { // 移行が開始された
					        // コード発行者に戻す(使われないだけ)
					        m_PopupShow = 1;
					        m_MigrationFlg = false;
				        }
				        else { // 移行に失敗した
					        // エラーメッセージ
					        ErrorMssage();
				        }
			        }
		        }
                else
		        {
			        Tscene.gameServerConnector.add(new ChangeTypesOfMachinePacket(m_InputCode));
			        Tscene.gameServerConnector.request(false);
			        pakcet = true;
		        }
                break;
            }
        } 
        
        /// <summary>
        /// エラーメッセージ
        /// </summary>
        private void ErrorMssage() {
            // The error text must be read before Reset, because Reset clears it.
            if (sm_ErrorCode == null || sm_ErrorCode == "")
            {
                msgShowText("エラーが発生しました", null, "OK");
            }
            else
            {
                msgShowText(sm_ErrorCode, null, "OK");
                sm_ErrorCode = null;
            }
            // Reset runs whichever step failed, so the whole flow returns to idle.
            Reset();
        }

        private void SetKeyBord() {
            Ellicia.gameThread.canvas.imeOn("", 0, 1);
            // Registering this object as the job lets IMEEvent receive the typed text.
            Ellicia.gameThread.canvas.job = this;
        }

        /// <summary>
        /// For example, "getMigrationCode" becomes GAME_API_URL + "/api/getMigrationCode". Callers
        /// then pass the result through replaceURLtoHTTPS.
        /// </summary>
        private String Get_URL(String ApiUrl) {
            return NetworkConfig.GAME_API_URL + "/api/" + ApiUrl;
        }
        private String GetPost_PublishCode() {
            // Form-encoded body with the stored id and token, and a platform and distribution that
            // are fixed to android and googleplay.
            return "garnorex_id=" + Setting.garnorexID + "&garnorex_token=" + Setting.garnorexToken + 
				    "&platform_code=android&"+
				    "distribution_code=googleplay";
        }

        private String GetPost_InputCode() {
            // The check request and the packet path both identify the code by the text typed into
            // the keyboard.
            return GetPost_PublishCode() + "&migration_code=" + m_InputCode;
        }

        /// <summary>
        /// Returns the flow to idle. Complete, ExeCount, m_MigrationCode, m_MessageEnable,
        /// m_isStanby and the web view are left untouched.
        /// </summary>
        private void Reset()
        {
            m_isPublish = false;//コード発行
            m_isSelected = 0;
            m_PopupShow = 0;
            m_InputCode = null;
            m_MessageCount = 0;
            m_MigrationFlg = false;
            sm_MigrationPacket = false;//コード状態の判断が下りたか
            pakcet = false;//パケット通信を行ったか
            ResetMsgWindowButtonPushed();//メッセージが出ている状態のボタンがすべて押されていなかった状態に戻す
            ResetDialogFlg();
            sm_PacketResult = false;//コード状態を正常な状態に戻す
            m_IsStart = false;
            sm_ErrorCode = null;
        }

        /// <summary>
        /// フラグをメッセージが出ている状態のボタンがすべて押されていなかった状態に戻す
        /// </summary>
        private void ResetMsgWindowButtonPushed() {
            for( int i = 0; i < m_msgWindowButtonPushed.Length; ++i )
	        {
		        m_msgWindowButtonPushed[i] = false;
	        }
        }

        private void ResetDialogFlg()
        {
            for (int i = 0; i < m_DialogFlg.Length; ++i )
            {
                // True means that dialog's choice may still be taken.
                m_DialogFlg[i] = true;
            }
        }

        //コードを取得してメッセージ出す
        private void ShowCodeToUser() {
            var url = Get_URL("getMigrationCode");
            url = Tools_common.replaceURLtoHTTPS(url);
            var post = GetPost_PublishCode();
            // Synchronous request made from the frame thread via PublishCode.
            var json = CommonInitialize.GetResponse(url, post);
            if(json != null && json != ""){
                JsonParser parser = new JsonParser();
                var hashtable = parser.Parse(json);
                
                // When the response does not parse, the raw response is shown. When migration_code
                // is absent, nothing is shown.
                if(hashtable == null){
                    msgShowText(json);
                    return;
                }
                
                if (hashtable.Contains("migration_code")) {
                    m_MigrationCode = (String)hashtable["migration_code"];
                    // The body comes from the config text and the title carries the code.
                    // m_MigrationCode keeps the code after the dialog is shown.
                    msgShowText(urlList[CONFIG_TEXT_ID_PUBLISH_MESSAGE], "移行コード :" + m_MigrationCode, "OK");
                }
            }
        }

        /// <summary>
        /// contentsのconfigファイルをスレッドで取得する
        /// </summary>
        private void downloadConfigFile() {
            mCnf = new Configure();
            mCnf.create(MIGRATION_CONFIG_FILE, true);
        }

        /// <summary>
        /// 読み込んだ設定ファイルのURLをマッチさせる
        /// </summary>
        private void LoadConfig() {
            Configure cnf = new Configure();
            String stanby = null;
            String key = "";

            if (cnf == null) {
                Tools.trace("the config file of migration is not found in resource server");
            }
            else {
                // Reads migration_config.txt into cnf before any lookup.
                cnf.create(MIGRATION_CONFIG_FILE, true);
                // 機種移行 dataが入っている
                String platform_code = "android";
                // With the platform fixed, the key is "enable_migration_android".
                key = "enable_migration_" + platform_code;
                stanby = cnf.getValue(key);
                Tools.trace(key + ":" + stanby);
                // For indices 0 and 1 the platform is appended, as in
                // "url_explanation_same_os_android". The other keys are used as written.
                for (int i = 0; i < URL_MAX; i++) {
                    String keyName = "";
                    bool os = false;
                    switch(i) {
                        case URL_EXPLANATION_SAME_OS:
                            keyName = "url_explanation_same_os_";
                            os = true;
                            break;
                        case URL_EXPLANATION_DIFFERENT_OS_PREPARATION:
                            keyName = "url_explanation_different_os_preparation_";
                            os = true;
                            break;
                        case CONFIG_TEXT_ID_PUBLISH_MESSAGE:
                            keyName = "text_id_publish_message";
                            break;
                        case CONFIG_TEXT_FOR_MIGRATION_USER_MESSAGE:
                            keyName = "text_for_migration_user_message";
                            break;
                        case CONFIG_TEXT_FINAL_MESSAGE:
                            keyName = "text_final_message";
                            break;
                    }

                    String data;
                    if (os) {
                        data = cnf.getValue(keyName + platform_code);
                    }
                    else {
                        data = cnf.getValue(keyName);
                    }
                    if (data == null) {
                        Tools.trace("failed to get the content in config data.keyName=" + keyName);
                    }
                    // A missing entry becomes an empty string, so the dialogs get empty text
                    // instead of null.
                    if (data == null) {
                        data = "";
                    }
                    // For example, "a<br>b" is stored as "a\nb".
                    urlList[i] = data.Replace("<br>", "\n");
                }
            }
            // Defaults to preparation mode. Only an exact, case-sensitive "on" clears it, and a
            // missing key keeps it true.
            m_isStanby = true;
            if (stanby == null) {
                Tools.trace(key + "==null");
                return;
            }
            if (stanby.Equals("on")) {
                Tools.trace("migration on");
                m_isStanby = false;
            }
            
        }

        /// <summary>
        /// 機種変画面(ボタンなど)を表示させるための認証
        /// </summary>
        private void Certification(global::com.tordetra.ui.Graphics g) {

            // Only the first call after Start spawns the thread. Later frames just poll.
            if (certificationInitFlag) {
                certificationInitFlag = false;
                certificationFinishedFlag = false;
                m_thread = new Thread(new ThreadStart(certificationWhenStartingMigration));
                m_thread.Start();
            }

            // Success moves onExecute to the config step. Failure calls Reset, which clears
            // m_IsStart and stops the sequence.
            if (certificationFinishedFlag) {
                m_thread = null;
                if (certificationResultFlag) {
                    ++ExeCount;
                }
                else {
                    Reset();
                }
            }
            // Drawn on every frame of this step, including the frame on which the result is
            // handled.
            Tools_common.drawConnectingImage(g);
        }

        /// <summary>
        /// ゲームで使用する認証を行います。
        /// </summary>
        private void certificationWhenStartingMigration() {
            // Uses its own connector rather than the scene's gameServerConnector.
            GameServerHttpConnector connector = new GameServerHttpConnector(NetworkConfig.GAME_SERVER);

            AccountCertification certification = new AccountCertification();
            connector.add(certification);
            connector.request(false);

            if (certification.result) {
                certificationResultFlag = true;
            }
            else {
                // The error is reported through the scene's menu from this worker thread.
                Tscene.menu.certificationError(certification.error);
                certificationResultFlag = false;
            }
            // Set last so that Certification reads a result that is already stored.
            certificationFinishedFlag = true;
        }

        private void CopyToClipboard() {
            Android.Content.ClipboardManager clm = (Android.Content.ClipboardManager)Global_each_platform.mActivity.GetSystemService(Context.ClipboardService);
            clm.Text = m_MigrationCode;
            msgShowText("クリップボードにコピーしました", null, "OK");
            m_MigrationCode = null;
        }


        private void msgAndroidOrIPhone() {
            Android.App.AlertDialog.Builder builderDialog;
            var dlg = new Android.App.AlertDialog.Builder(Global_each_platform.mContext);
            builderDialog = dlg;

            Android.App.AlertDialog ad = builderDialog.Create();
            ad.SetCancelable(false);
            ad.SetTitle("キャラクター移行メニュー");
            ad.SetIcon(Android.Resource.Drawable.IcDialogInfo);
            ad.SetMessage("どれかを選択してください");

            // The same-OS page opens in a web view. drawingWebViewFlag makes Start ignore taps
            // until the window closes.
            ad.SetButton2("AndroidからAndroidへ", (s, e) =>
            {
                if (m_DialogFlg[DialogMsgAndroidOrIPhone])
                {
                    m_DialogFlg[DialogMsgAndroidOrIPhone] = false;
                    string url = urlList[URL_EXPLANATION_SAME_OS];
                    m_WebViewWindow = new WebViewWindow(url, WEBVIEW_WIDTH, WEBVIEW_HEIGHT, WEBVIEW_Y);
                    m_WebViewWindow.setOpenLinkAutomaticallyFlag(true);
                    Tscene.drawingWebViewFlag = true;
                }
            });

            // In preparation mode this opens the explanation page and resets. Otherwise it goes on
            // to msgStart.
            ad.SetButton3("その他移行手続き", (s, e) =>
            {
                if (m_DialogFlg[DialogMsgAndroidOrIPhone])
                {
                    m_DialogFlg[DialogMsgAndroidOrIPhone] = false;
                    if (m_isStanby)
                    {
                        string url = urlList[URL_EXPLANATION_DIFFERENT_OS_PREPARATION];
                        m_WebViewWindow = new WebViewWindow(url, WEBVIEW_WIDTH, WEBVIEW_HEIGHT, WEBVIEW_Y);
                        m_WebViewWindow.setOpenLinkAutomaticallyFlag(true);
                        Tscene.drawingWebViewFlag = true;
                        Reset();
                    }
                    else
                    {
                        msgStart();
                    }
                }
            });

            ad.SetButton("閉じる", (s, e) =>
            {
                Reset();
            });
            ad.Show();
        }

        private void msgIorP()
        {
            Android.App.AlertDialog.Builder builderDialog;
            var dlg = new Android.App.AlertDialog.Builder(Global_each_platform.mContext);
            builderDialog = dlg;

            Android.App.AlertDialog ad = builderDialog.Create();
            // Cancelling this dialog, unlike the others, runs Reset through CancelEvent.
            ad.SetCancelable(true);
            ad.SetTitle("キャラクター移行メニュー");
            ad.SetIcon(Android.Resource.Drawable.IcDialogInfo);
            ad.SetMessage("どちらかを選択してください");

            ad.SetButton("移行を準備する", (s, e) =>
            {
                if (m_DialogFlg[DialogMsgIorP])
                {
                    m_DialogFlg[DialogMsgIorP] = false;
                    m_isPublish = true;
                    // Publish needs m_isSelected at 2, and PublishCode fetches the code on the
                    // next frame.
                    m_isSelected = 2;
                }
            });

            ad.SetButton2("移行を実行する", (s, e) =>
            {
                if (m_DialogFlg[DialogMsgIorP])
                {
                    m_DialogFlg[DialogMsgIorP] = false;
                    m_isPublish = false;
                    m_isSelected = 1;
                    // Starts the countdown with m_InputCode null, so onExecute opens the keyboard.
                    m_PopupShow = 1;
                }
            });

            ad.CancelEvent += (sender,e) =>
            {
                Reset();
            };

            ad.Show();
        }

        private void msgStart()
        {
            Android.App.AlertDialog.Builder builderDialog;
            var dlg = new Android.App.AlertDialog.Builder(Global_each_platform.mContext);
            builderDialog = dlg;

            Android.App.AlertDialog ad = builderDialog.Create();
            ad.SetCancelable(false);
            ad.SetTitle("機種変更の方へ");
            ad.SetIcon(Android.Resource.Drawable.IcDialogInfo);
            ad.SetMessage(urlList[CONFIG_TEXT_FOR_MIGRATION_USER_MESSAGE]);

            ad.SetButton2("移行開始", (s, e) =>
            {
                if (m_DialogFlg[DialogMsgStart])
                {
                    m_DialogFlg[DialogMsgStart] = false;
                    // Migration mode is set before msgIorP opens, so the frame loop stops zeroing
                    // the choice made there.
                    m_MigrationFlg = true;
                    msgIorP();
                }
            });
            ad.SetButton("キャンセル", (s, e) =>
            {
                Reset();
            });
            ad.Show();
        }

        /// <summary>
        /// 機種変メッセージ表示設定
        /// </summary>
        /// <param name="_text"></param>
        /// <param name="_title"></param>
        /// <param name="_button"></param>
        /// <param name="_button2"></param>
        private void msgShowText(String _text, String _title = null, String _button = null, String _button2 = null) {
            Android.App.AlertDialog.Builder builderDialog;
            var dlg = new Android.App.AlertDialog.Builder(Global_each_platform.mContext);
            builderDialog = dlg;

            Android.App.AlertDialog ad = builderDialog.Create();
            if (_title != null)
            {
                ad.SetTitle(_title);
            }
            ad.SetIcon(Android.Resource.Drawable.IcDialogInfo);
            ad.SetMessage(_text);

            // Stays true until a button is pressed or, for a dialog without buttons, the dialog is
            // cancelled.
            m_MessageEnable = true;
            // Clears earlier presses so that only this dialog's buttons count.
            ResetMsgWindowButtonPushed();
            // With no button label, the dialog can be dismissed but sets no button flag. This is
            // how IMEEvent and ShowCodeToUser show raw responses.
            if(_button == null){
                ad.SetCancelable(true);
                ad.CancelEvent += (sender,e) =>
                {
                    m_MessageEnable = false;
                };
            }else{
                ad.SetCancelable(false);
                // The first button sets index 0, which onExecute and InputCode treat as OK.
                ad.SetButton(_button, ( s, e ) =>
                {
                    m_MessageEnable = false;
                    m_msgWindowButtonPushed[0] = true;
                });
            }
            if(_button2 != null){
                // The second button sets index 1, which InputCode treats as cancel.
                ad.SetButton2(_button2, (s, e) => {
                    m_MessageEnable = false;
                    m_msgWindowButtonPushed[1] = true;
                });
            }

            ad.Show();

        }
    }
}
