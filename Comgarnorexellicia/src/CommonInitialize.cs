/*
 * Runs app startup as a step-by-step state machine. Init starts the loading display thread and
 * calls Execute until it returns false, and each Execute call does the work of the current state
 * and picks the next one. The steps load network settings and check connectivity, permissions and
 * storage. They then query game server endpoints through GetResponse and JsonParser, and at the
 * end they build the game thread and managers. A hard failure shows a dialog and stops the loop. A
 * connection error parks state in a *_RETRY value, which Execute passes over until Reconnect,
 * handed to the reconnect dialog, moves it back; the static state is shared by both.
 */
using System;
using com.garnorex.ellicia.config;
using System.IO;
using System.Net;
using System.Text;
using com.garnorex.android;
using com.garnorex.android.android.Billing2020_sou;

namespace com.garnorex.ellicia
{
	class CommonInitialize
	{
		/// <summary>
		/// Set by Init once its loop ends, whether the last step was INIT_GAME or a step that
		/// showed an error dialog or opened a web page.
		/// </summary>
		private static bool m_isInit = false;
		static System.Action retAction;

		public static bool IsInit()
		{
			return m_isInit;
		}
		/// <summary>
		/// Blocks the calling thread. Execute is called back-to-back with no delay, so polling
		/// states such as CHECK_PERMISSONS_WAIT or any *_RETRY state keep spinning until something
		/// outside this loop changes.
		/// </summary>
		public static void Init()
		{
			LoadDisplayThread loadDisplayThread = LoadDisplayThread.getInstance();
			loadDisplayThread.start();
			while (Execute());

			m_isInit = true;
			return;
		}
		/// <summary>
		/// When true, CheckMaintenance reports TRUE, CheckOpenBrowser FALSE and CheckFreeCourse
		/// false, with no request sent.
		/// </summary>
		static bool skipCheck = false;
		/// <summary>
		/// Time from which REGISTER_GCM_WAIT measures its 5000 ms limit.
		/// </summary>
		static long registerGCMStartTime;
        /// <summary>
        /// Numeric values do not follow run order. DOWNLOAD_CONFIG (30) runs right after
        /// CONNECT_CHECK, and CHECK_MAC_ADDRESS (24) runs before CHECK_OPENBROWSER (22); only the
        /// assignments in Execute decide the order.
        /// </summary>
        private enum STATE{
			GET_SCREEN_SIZE = 0,
			FIRST = 1,
			CONNECT_CHECK = 2,
			CHECK_PERMISSONS = 3,
			CHECK_PERMISSONS_WAIT = 4,
			SD_CHECK = 5,
			REGISTER_GCM = 6,
			REGISTER_GCM_WAIT = 7,
			START_AUTH = 8,
			CHECK_REVIEW_INFO = 9,
			CHECK_REVIEW_INFO_RETRY = 10,
			APP_REGISTER_REVIEW_USER = 11,
			APP_REGISTER_REVIEW_USER_RETRY = 12,
			APP_DRIVER_CHECK = 13,
			PARTY_TRACK = 14,
			APP_UPDATE_CHECK = 15,
			APP_UPDATE_CHECK_RETRY = 16,
			VERSION_CHECK = 17,
			VERSION_CHECK_RETRY = 18,
			INIT_BILLING2020SOU = 19,
			CHECK_MAINTENANCE = 20,
			CHECK_MAINTENANCE_RETRY = 21,
			CHECK_OPENBROWSER = 22,
			CHECK_OPENBROWSER_RETRY = 23,
			CHECK_MAC_ADDRESS = 24,
			CHECK_FREECOURSE = 25,
			CHECK_PURCHASE = 26,
			WAIT_PURCHASE = 27,
			INIT_GAME = 28,
			WAIT_UPDATE = 29,
			DOWNLOAD_CONFIG = 30
		};
		/// <summary>
		/// Three-way result of the server checks. What TRUE means depends on the check: for
		/// CheckMaintenance TRUE means no maintenance, so startup may continue.
		/// </summary>
		private enum RESPONSE{
			TRUE=0,
			FALSE=1,
			ERROR=2
		};

        /// <summary>
        /// Current step, written by Execute on the loop thread and by Reconnect from the dialog
        /// callback.
        /// </summary>
        static CommonInitialize.STATE state = STATE.GET_SCREEN_SIZE;
		/// <summary>
		/// Returns true to be called again and false to end Init's loop. It returns false after
		/// INIT_GAME, after a blocking dialog, or after opening a web page. Each call adds 1 to the
		/// loading bar while it is below 20, so the early steps fill it gradually before INIT_GAME
		/// jumps to 21.
		/// </summary>
		static bool Execute()
		{
			if (LoadingScreen.Instance.GetPercent() < 20)
			{
                LoadingScreen.Instance.AddPercent(1);
            }
            switch(state){
			case STATE.GET_SCREEN_SIZE:
				// Waits 600 ms before reading the actual screen size, and the coordinate system is
				// set only after that size has been read.
				Thread.sleep(600);
				Global_each_platform.getActualScreenSize();
				GLView1.setCoordinateSystem();
				state = STATE.FIRST;
				break;
			case STATE.FIRST:
				NetworkConfig.load();
				state = STATE.CONNECT_CHECK;
				break;
			case STATE.CONNECT_CHECK:
				// Without a connection a dialog is shown and the loop ends, and state stays
				// CONNECT_CHECK.
				if (!Global_each_platform.ConnectCheck())
				{
					Global_each_platform.RunOnUiThread(() => {
						Global_each_platform.Alert_Dialog("Error", "通信設定をオンにしてください。");
						});
					return false;
				}
				state = STATE.DOWNLOAD_CONFIG;
				break;
			// Downloaded settings overwrite those read by NetworkConfig.load in FIRST, so later
			// uses of GAME_API_URL see the downloaded values. The immediate-effect config is
			// loaded only when this download succeeded; a failure shows a dialog and ends the
			// loop.
			case STATE.DOWNLOAD_CONFIG:
				{
					bool hasFailed = false;
					Configure ownloadedConfig = new Configure();
					ownloadedConfig.create("overwrite_network_a.txt", true);
					if (ownloadedConfig != null && ownloadedConfig.checkLoadedSuccessful())
					{
						NetworkConfig.setParametersFromConfigure(ownloadedConfig);
					}
					else
					{
						Tools.trace("failed to download networkConfigFile");
						hasFailed = true;
					}
					if (!hasFailed)
					{
						ImmediateEffectConfig.loadConfigFile("immediate_effect_config_file_a.txt");
						bool returnedCheckEnableGuideArrow = ImmediateEffectConfig.checkEnableGuideArrow();
						Tools.trace("--------------------------------");
						Tools.trace("enable_guide_arrow_result=" + returnedCheckEnableGuideArrow.ToString());
						Tools.trace("--------------------------------");
					}
					if (hasFailed)
					{
						Global_each_platform.RunOnUiThread(() => {
							Global_each_platform.Alert_Dialog("Error", "必要なデータのダウンロードに失敗しました。");
							});
						return false;
					}

					state = STATE.CHECK_PERMISSONS;
					break;
				}
			case STATE.CHECK_PERMISSONS:
				Global_each_platform.mActivity.CheckPermissionNecessary();
				state = STATE.CHECK_PERMISSONS_WAIT;
				break;
			// Polls couldGetPermission, and the state stays here with Execute returning true until
			// permission is granted.
			case STATE.CHECK_PERMISSONS_WAIT:
				bool isAuthenticated = false;
				if (Global_each_platform.mActivity.couldGetPermission())
				{
					isAuthenticated = true;
				}
				if (isAuthenticated)
				{
					state = STATE.SD_CHECK;
				}
				break;
			case STATE.SD_CHECK:
				if (!Global_each_platform.SDCardCheck())
				{
					Global_each_platform.RunOnUiThread(() => {
						Global_each_platform.Alert_Dialog("Error", "SDカードが見つかりません。");
						});
					return false;
				}
				state = STATE.REGISTER_GCM;
				break;
			case STATE.REGISTER_GCM:
				// ready_register_gcm is a local set to false, so this step moves straight to
				// START_AUTH.
				bool ready_register_gcm = false;
				if (ready_register_gcm)
				{
					registerGCMStartTime = SystemTool.currentTimeMillis();
					state = STATE.REGISTER_GCM_WAIT;
				}
				else
				{
					state = STATE.START_AUTH;
				}
				break;
			case STATE.REGISTER_GCM_WAIT:
				// Leaves once registration is reported or 5000 ms have passed. For example, with
				// registerGCMStartTime at 1000 it leaves no later than the first call at or after
				// 6000.
				if (Tools.checkGCMAlreadyRegistered() || SystemTool.currentTimeMillis() - registerGCMStartTime >= 5000)
				{
					state = STATE.START_AUTH;
				}
				break;
			case STATE.START_AUTH:
				// firstCheckFlag is raised only for the StartAuth call and lowered right after it.
				// With ENABLE_NEW_AUTH set, this step only advances.
				if (!Global_each_platform.ENABLE_NEW_AUTH)
				{
					AuthenticateScene.firstCheckFlag = true;
					GLView1.StartAuth(true);
					AuthenticateScene.firstCheckFlag = false;
				}
				state = STATE.CHECK_REVIEW_INFO;
				break;
			case STATE.CHECK_REVIEW_INFO:
				{
					mIsAppleReviewFlag = false;
					RESPONSE thisRsp;
					bool isChecked = false;
					// thisRsp is fixed to FALSE, so this step clears mIsAppleReviewFlag and moves
					// on to APP_REGISTER_REVIEW_USER. The ERROR branch parks the machine in
					// CHECK_REVIEW_INFO_RETRY.
					thisRsp = RESPONSE.FALSE;
					switch (thisRsp) {
						case RESPONSE.TRUE:
							mIsAppleReviewFlag = true;
							isChecked = true;
							break;
						case RESPONSE.FALSE:
							isChecked = true;
							break;
						case RESPONSE.ERROR:
							state = STATE.CHECK_REVIEW_INFO_RETRY;
							Global_each_platform.RunOnUiThread( () => {
								retAction = new System.Action(Reconnect);
								Global_each_platform.Alert_Dialog_Reconnect("Error", "サーバーへの接続に失敗しました。", retAction);
							});
							break;
					}
					if (isChecked) {
						state = STATE.APP_REGISTER_REVIEW_USER;
					}
				}
				break;
			case STATE.APP_REGISTER_REVIEW_USER:
				{
					bool isRegisteredFinished = false;
					// A request is sent only while mIsAppleReviewFlag is set. TRUE and FALSE both
					// count as finished, and only ERROR (no reply) waits for Reconnect.
					if (mIsAppleReviewFlag) {
						RESPONSE thisRsp = RegisterReviewUser ();
						switch (thisRsp) {
							case RESPONSE.TRUE:
								isRegisteredFinished = true;
								break;
							case RESPONSE.FALSE:
								isRegisteredFinished = true;
								break;
							case RESPONSE.ERROR:
								state = STATE.APP_REGISTER_REVIEW_USER_RETRY;
								Global_each_platform.RunOnUiThread( () => {
									retAction = new System.Action(Reconnect);
									Global_each_platform.Alert_Dialog_Reconnect("Error", "サーバーへの接続に失敗しました。", retAction);
								});
								break;
						}
					} else {
						isRegisteredFinished = true;
					}
					if (isRegisteredFinished) {
						state = STATE.PARTY_TRACK;
					}
				}
				break;
			// PARTY_TRACK and APP_DRIVER_CHECK only advance to the next step.
			case STATE.PARTY_TRACK:
                {
					state = STATE.APP_DRIVER_CHECK;
				}
				break;
			case STATE.APP_DRIVER_CHECK:
                {
					state = STATE.APP_UPDATE_CHECK;
				}
				break;
			case STATE.APP_UPDATE_CHECK:
                // AppUpdateCheck returns NONE, so this step goes on to VERSION_CHECK. VERSION
                // would end the loop with a new-app dialog, and CONNECTION would wait in
                // APP_UPDATE_CHECK_RETRY.
                switch (AppUpdateCheck()){
					case VersionCheck.ERROR.VERSION:
						Global_each_platform.RunOnUiThread( () => {
							Global_each_platform.Alert_Dialog_NewApp("お知らせ", "最新のアプリをダウンロードしてください。");
						});
						return false;
					case VersionCheck.ERROR.CONNECTION:
						Global_each_platform.RunOnUiThread( () => {
							retAction = new System.Action(Reconnect);
							Global_each_platform.Alert_Dialog_Reconnect("Error", "サーバーへの接続に失敗しました。", retAction);
						});
						state = STATE.APP_UPDATE_CHECK_RETRY;
						break;
					case VersionCheck.ERROR.NONE:
					default:
						state = STATE.VERSION_CHECK;
						break;
					}
					break;
			case STATE.VERSION_CHECK:
				VersionCheck.ERROR result = VersionCheck.execute ();
				// Any result other than VERSION or CONNECTION, NONE included, goes on to billing
				// setup.
				switch (result)
				{
					case VersionCheck.ERROR.VERSION:
						Global_each_platform.RunOnUiThread( () => {
							Global_each_platform.Alert_Dialog_WebCancel("お知らせ", "ｹﾞｰﾑｱﾌﾟﾘが更新されました。" + System.Environment.NewLine + "WEBｻｲﾄへ進んで" + System.Environment.NewLine + "新しいｱﾌﾟﾘをﾀﾞｳﾝﾛｰﾄﾞして下さい。");
						});
						return false;
					case VersionCheck.ERROR.CONNECTION:
						Global_each_platform.RunOnUiThread( () => {
							retAction = new System.Action(Reconnect);
							Global_each_platform.Alert_Dialog_Reconnect("Error", "サーバーへの接続に失敗しました。", retAction);
						});
						state = STATE.VERSION_CHECK_RETRY;
						break;
					default:
						state = STATE.INIT_BILLING2020SOU;
						break;
				}
				break;
			case STATE.INIT_BILLING2020SOU:
				// Runs after both version checks, passing the stored id and token.
				BillingSou2020.getInstance().initialize(Setting.garnorexID, Setting.garnorexToken, "android", "googleplay");
				state = STATE.CHECK_MAINTENANCE;
				break;
			case STATE.CHECK_MAINTENANCE:
				// TRUE leads to CHECK_MAC_ADDRESS, which in turn leads to CHECK_OPENBROWSER. The
				// MAC check therefore runs between maintenance and browser checks, whatever their
				// enum values.
				switch(CheckMaintenance()){
					case RESPONSE.TRUE:
						state = STATE.CHECK_MAC_ADDRESS;
						break;
					case RESPONSE.FALSE:
						Global_each_platform.RunOnUiThread( () => {
							Global_each_platform.Alert_Dialog("Error", "メンテナンス中です。");
						});
						return false;
					case RESPONSE.ERROR:
						state = STATE.CHECK_MAINTENANCE_RETRY;
						Global_each_platform.RunOnUiThread( () => {
							retAction = new System.Action(Reconnect);
							Global_each_platform.Alert_Dialog_Reconnect("Error", "サーバーへの接続に失敗しました。", retAction);
						});
						break;
				}
				break;
			case STATE.CHECK_OPENBROWSER:
                {
					RESPONSE thisRsp;
					// During review the server is not asked, and the answer is taken as FALSE.
					if (mIsAppleReviewFlag) {
						thisRsp = RESPONSE.FALSE;
					} else {
						thisRsp = CheckOpenBrowser();
					}
					switch (thisRsp) {
						case RESPONSE.TRUE:
							// The register page gets the id and token unencoded, while the scheme
							// and the Android intent URI are percent-encoded with EscapeDataString
							// because they contain characters such as ':', '/', '#' and ';'.
							// Returning false ends Init's loop once the browser is opened.
							string param = "platform_code=android";
							param += "&garnorex_id=" + Setting.garnorexID;
							param += "&garnorex_token=" + Setting.garnorexToken;
							param += "&scheme=" + System.Uri.EscapeDataString("garnorexcall://sp.game.example/gp_jp");
							string packageName = Global_each_platform.mActivity.PackageName;
							param += "&intent=";
							string intent = "intent://sp.game.example/gp_jp#Intent;scheme=garnorexcall;package=" + packageName + ";end";
							param += System.Uri.EscapeDataString(intent);
							try {
								Thread.sleep(500);
							} catch (System.Exception) {
							}
							string url = Tools_common.replaceURLtoHTTPS("http://sp.game.example/register?");
							Global_each_platform.openWeb(url + param, true);
							return false;
						case RESPONSE.FALSE:
							state = STATE.CHECK_FREECOURSE;
							break;
						case RESPONSE.ERROR:
							state = STATE.CHECK_OPENBROWSER_RETRY;
							Global_each_platform.RunOnUiThread( () => {
								retAction = new System.Action(Reconnect);
								Global_each_platform.Alert_Dialog_Reconnect("Error", "サーバーへの接続に失敗しました。", retAction);
							});
							break;
					}
				}
				break;
			case STATE.CHECK_MAC_ADDRESS:
				Tools.CheckMacAddress();
				state = STATE.CHECK_OPENBROWSER;
				break;
			case STATE.CHECK_FREECOURSE:
				// Sets Global.openFreeCourse only when CheckFreeCourse is true. A failed request
				// counts as false, so this step has no retry path.
				if (CheckFreeCourse())
				{
					Global.openFreeCourse = true;
				}
				state = STATE.CHECK_PURCHASE;
				break;
			case STATE.CHECK_PURCHASE:
				Global_each_platform.InitPurchase();
				state = STATE.WAIT_PURCHASE;
				break;
			case STATE.WAIT_PURCHASE:
				// Polls ExecPurchase after InitPurchase and stays here until it returns true.
				if (Global_each_platform.ExecPurchase())
				{
					state = STATE.INIT_GAME;
				}
				break;
			case STATE.WAIT_UPDATE:
				// Queues Tools.UpdateExcute on the UI thread on every pass and finishes the
				// activity while Tools.UpdateFlag is false. The state is not changed here, so the
				// loop keeps calling it.
				Global_each_platform.RunOnUiThread( () => {
					Tools.UpdateExcute();
				});
				if (!Tools.UpdateFlag)
				{
					Global_each_platform.FinishActivity();
				}
				break;
			case STATE.INIT_GAME:
				// Creates the game thread and stores it in Ellicia.gameThread, then sets up file
				// ids, audio and buttons. Along the way the loading bar moves through 21, 24, 25,
				// 30, 40 and 50. Returning false ends Init's loop so Init can mark initialization
				// done.
				LoadingScreen.Instance.SetPercent(21);
				GLView1.EnableFinish();
				TextureManager.init();
				Ellicia.gameThread = new GameThread();
				Ellicia.gameThread.create();
				LoadingScreen.Instance.SetPercent(24);
				com.garnorex.ellicia.network.NetworkResourceRequest.createFileIdList();
				if (LoadingScreen.Instance != null)
				{
					LoadingScreen.Instance.SetPercent(25);
				}
				// The measurer brackets each call with an id (11 for audio, 12 for buttons) and a
				// label.
				Tools_common.timeMeasurerStart(11, "AudioManager.Init()");
				AudioManager.Init("res/sound/sound.dat");
				Tools_common.timeMeasurerStop();
				if (LoadingScreen.Instance != null)
				{
					LoadingScreen.Instance.SetPercent(30);
				}
				Tools_common.timeMeasurerStart(12, "ButtonManager.Init()");
				ButtonManager.init();
				Tools_common.timeMeasurerStop();
				if (LoadingScreen.Instance != null)
				{
					LoadingScreen.Instance.SetPercent(40);
				}
				if (LoadingScreen.Instance != null)
				{
					LoadingScreen.Instance.SetPercent(50);
				}

				return false;
			// The *_RETRY states land here. Execute returns true without doing anything until
			// Reconnect restores the matching check.
			default:
				break;
			}

			return true;

		}
		/// <summary>
		/// Always reports NONE.
		/// </summary>
		private static VersionCheck.ERROR AppUpdateCheck()
        {
			VersionCheck.ERROR result = VersionCheck.ERROR.NONE;
			return result;
		}
		/// <summary>
		/// Maps is_game_maintenance false to TRUE and true to FALSE; an empty or unparsable reply,
		/// or a missing key, gives ERROR. For example, {"is_game_maintenance":true} returns FALSE,
		/// so Execute shows the maintenance dialog and ends the loop. A value that is not JSON true
		/// or false makes the cast throw.
		/// </summary>
		private static RESPONSE CheckMaintenance()
		{
			if (skipCheck)
			{
				return RESPONSE.TRUE;
			}
			string param = "platform_code=android";
			string response = GetResponse(NetworkConfig.GAME_API_URL + "/api/checkGameMaintenance", param);
			if (response != null && response != "")
			{
				com.garnorex.ellicia.JsonParser parser = new com.garnorex.ellicia.JsonParser();
				System.Collections.Hashtable hash = parser.Parse(response);
				if (hash != null)
				{
					if (hash.Contains("is_game_maintenance"))
					{
						bool is_maintenance = (bool)hash["is_game_maintenance"];
						if (is_maintenance)
						{
							return RESPONSE.FALSE;
						}
						else
						{
							return RESPONSE.TRUE;
						}
					}
				}
			}
			return RESPONSE.ERROR;
		}
		/// <summary>
		/// is_open_browser true gives TRUE, which sends the player to the register page. False
		/// gives FALSE, and anything unreadable gives ERROR.
		/// </summary>
		private static RESPONSE CheckOpenBrowser()
		{
			if (skipCheck)
			{
				return RESPONSE.FALSE;
			}
			string param = "platform_code=android";
			param += "&garnorex_id=" + Setting.garnorexID;
			param += "&garnorex_token=" + Setting.garnorexToken;
			param += "&distribution_code=googleplay";
			string url = Tools_common.replaceURLtoHTTPS (NetworkConfig.GAME_API_URL + "/api/checkOpenBrowser");
			string response = GetResponse(url, param);
			if (response != null && response != "")
			{
				com.garnorex.ellicia.JsonParser parser = new com.garnorex.ellicia.JsonParser();
				System.Collections.Hashtable hash = parser.Parse(response);
				if (hash != null)
				{
					if (hash.Contains("is_open_browser"))
					{
						bool is_open_browser = (bool)hash["is_open_browser"];
						if (is_open_browser) {
							return RESPONSE.TRUE;
						} else {
							return RESPONSE.FALSE;
						}
					}
				}
			}
			return RESPONSE.ERROR;
		}

		/// <summary>
		/// Filled by CheckAppleReview from review_version and sent by RegisterReviewUser as
		/// review_version.
		/// </summary>
		static string mReviewingVersion;
		/// <summary>
		/// Set only in CHECK_REVIEW_INFO. When set, APP_REGISTER_REVIEW_USER registers the user and
		/// CHECK_OPENBROWSER skips its request.
		/// </summary>
		public static bool mIsAppleReviewFlag = false;
		/// <summary>
		/// Builds plain http URLs on a fixed host, and every caller passes the result through
		/// replaceURLtoHTTPS.
		/// </summary>
		private static string createWebApiUrl(string apiName)
		{
			return "http://sp.game.example/api/" + apiName;
		}
		/// <summary>
		/// Gives ERROR only when no reply arrived. A reply whose result is missing or false gives
		/// FALSE, and result true gives TRUE.
		/// </summary>
		private static RESPONSE RegisterReviewUser()
		{
			RESPONSE returnRsp;
			string url = createWebApiUrl("registerReviewUser");
			url = Tools_common.replaceURLtoHTTPS (url);
			string param = "platform_code=android";
			param += "&garnorex_id=" + Setting.garnorexID;
			param += "&garnorex_token=" + Setting.garnorexToken;
			param += "&review_version=" + mReviewingVersion;
			string response = GetResponse(url, param);
			if (response != null && response != "")
			{
				com.garnorex.ellicia.JsonParser parser = new com.garnorex.ellicia.JsonParser();
				System.Collections.Hashtable hash = parser.Parse(response);
				bool is_success = false;
				if (hash != null)
				{
					if (hash.Contains("result"))
					{
						is_success = (bool)hash["result"];
					}
				}
				if (is_success)
				{
					returnRsp = RESPONSE.TRUE;
				} else {
					returnRsp = RESPONSE.FALSE;
				}
			} else {
				returnRsp = RESPONSE.ERROR;
			}
			return returnRsp;
		}
		/// <summary>
		/// TRUE only when is_under_review is true and review_version equals the local bundle
		/// version, e.g. server 1.4.0 and bundle 1.4.0. A different version or no review flag gives
		/// FALSE, and an empty reply gives ERROR. mReviewingVersion is updated whenever the reply
		/// carries review_version.
		/// </summary>
		private static RESPONSE CheckAppleReview()
		{
			RESPONSE returnRsp;
			string url = createWebApiUrl("getReviewInformation");
			url = Tools_common.replaceURLtoHTTPS (url);
			string param = "platform_code=android";
			param += "&garnorex_id=" + Setting.garnorexID;
			param += "&garnorex_token=" + Setting.garnorexToken;
			string response = GetResponse(url, param);
			if (response != null && response != "")
			{
				com.garnorex.ellicia.JsonParser parser = new com.garnorex.ellicia.JsonParser();
				System.Collections.Hashtable hash = parser.Parse(response);
				bool is_under_review = false;
				string review_version = "";
				if (hash != null)
				{
					if (hash.Contains("is_under_review"))
					{
						is_under_review = (bool)hash["is_under_review"];
					}
					if (hash.Contains("review_version")) {
						review_version = (string)hash["review_version"];
						mReviewingVersion = review_version;
					}
				}
				returnRsp = RESPONSE.FALSE;
				if (is_under_review)
				{
					Tools.trace("api returns reviewing flag == true");
					string thisBundleVersion = Tools.GetBundleVersion();
					Tools.trace("local bundleVersion=" + thisBundleVersion);
					Tools.trace("api returns reviewing version=" + review_version);
					if (review_version.Equals(thisBundleVersion)) {
						Tools.trace("the Apple reviewing this version");
						returnRsp = RESPONSE.TRUE;
					}
				}
			} else {
				returnRsp = RESPONSE.ERROR;
			}
			return returnRsp;
		}
		/// <summary>
		/// True only when is_display_title is present and false. Errors, empty replies and missing
		/// keys all give false.
		/// </summary>
		private static bool CheckFreeCourse()
		{
			if (skipCheck)
			{
				return false;
			}
			string param = "platform_code=android";
			param += "&garnorex_id=" + Setting.garnorexID;
			param += "&garnorex_token=" + Setting.garnorexToken;
			string url = NetworkConfig.GAME_API_URL + "/api/checkDisplayTitle";
			url = Tools_common.replaceURLtoHTTPS (url);
			string response = GetResponse(url, param);
			if (response != null && response != "")
			{
				com.garnorex.ellicia.JsonParser parser = new com.garnorex.ellicia.JsonParser();
				System.Collections.Hashtable hash = parser.Parse(response);
				if (hash != null)
				{
					if (hash.Contains("is_display_title"))
					{
					 	bool is_not_display_title = !(bool)hash["is_display_title"];
						if (is_not_display_title)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Makes up to three form POST attempts, each with a 15-second timeout, and stops at the
		/// first one that reads a full reply. If every attempt fails the result is the empty
		/// string, which every caller here treats as no reply. The post body is sent as given, in
		/// UTF-8, with no further encoding.
		/// </summary>
		public static string GetResponse(string url, string post)
		{
			Tools.trace("GetResponse()");
			Tools.trace("url=" + url);
			string result = "";
			for (int i = 0; i < 3; i++)
            {
				Stream stream = null;
				Stream webResponse = null;
				StreamReader sr = null;
				try
				{
					byte[] data = Encoding.UTF8.GetBytes(post);

					WebRequest req = WebRequest.Create(url);
					req.Method = "POST";
					req.ContentType = "application/x-www-form-urlencoded";

					// ContentLength is the UTF-8 byte count, which differs from the character
					// count for non-ASCII text.
					req.ContentLength = data.Length;
					req.Timeout = 15000;

                    stream = req.GetRequestStream();

					stream.Write(data, 0, data.Length);
					webResponse = req.GetResponse().GetResponseStream();
					sr = new StreamReader(webResponse);
					result = sr.ReadToEnd();
					// Reached only after ReadToEnd succeeds, so a failed attempt leaves result as
					// it was.
					break;
				}
				catch (System.Exception e)
				{
					ExMethod.printStackTrace(e);
				}
				finally
				{
					// Each attempt closes its own streams before the next one starts.
					if (stream != null)
					{
						stream.Close();
						stream.Dispose();
					}
					if (webResponse != null)
					{
						webResponse.Close();
						webResponse.Dispose();
					}
					if (sr != null)
					{
						sr.Close();
						sr.Dispose();
					}
				}
			}
			return result;
		}
        /// <summary>
        /// Moves each *_RETRY state back to the check that set it, so Init's loop runs that check
        /// again. Any other state is left as is.
        /// </summary>
        private static void Reconnect()
        {
			switch(state){
				case CommonInitialize.STATE.APP_UPDATE_CHECK_RETRY:
					state = CommonInitialize.STATE.APP_UPDATE_CHECK;
					return;
				case CommonInitialize.STATE.CHECK_MAINTENANCE_RETRY:
					state = CommonInitialize.STATE.CHECK_MAINTENANCE;
					return;
				case CommonInitialize.STATE.VERSION_CHECK_RETRY:
					state = CommonInitialize.STATE.VERSION_CHECK;
					return;
				case CommonInitialize.STATE.CHECK_OPENBROWSER_RETRY:
					state = CommonInitialize.STATE.CHECK_OPENBROWSER;
					return;
				case CommonInitialize.STATE.CHECK_REVIEW_INFO_RETRY:
					state = CommonInitialize.STATE.CHECK_REVIEW_INFO;
					return;
				case CommonInitialize.STATE.APP_REGISTER_REVIEW_USER_RETRY:
					state = CommonInitialize.STATE.APP_REGISTER_REVIEW_USER;
					return;
			}
		}
	}
}
