/*
 * Title screen scene. onCreate loads sounds, images, menus and a job pipeline while advancing the
 * loading screen's percentage; onExecute runs that pipeline under the graphics lock on each call;
 * onDispose restarts the loading display and releases what onCreate built. The state field selects
 * the title sub-screen: it starts at STATE_MENU and is switched to STATE_FREECOURSE when
 * Global.openFreeCourse is set. Static flags carry information across TitleScene instances, such
 * as whether this is the first title since the application started.
 */
using com.garnorex.ellicia.change_types_of_machine;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.job;
using com.garnorex.ellicia.framework.job.title;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.media.reference;
using com.garnorex.ellicia.ui.menu;
using com.garnorex.ellicia.ui.menu.title;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.protocol.push;
using com.garnorex.ellicia.network.protocol.set;
using com.garnorex.ellicia.ui;
using com.garnorex.ellicia.ui.dialog;
using com.tordetra.ui;
using Java.Lang;
using com.tordetra.ui.graphics3d;
using Exception = System.Exception;

namespace com.garnorex.ellicia.framework.scene
{
	public class TitleScene : Scene
	{
		/// <summary>
		/// Values for state; only STATE_MENU and STATE_FREECOURSE are set in this class.
		/// </summary>
		public static int STATE_OPENING = 0;
		public static int STATE_NEWS = 1;
		public static int STATE_MENU = 2;
		public static int STATE_CONFIG = 3;
		public static int STATE_GARNOREX_LOGO = 4;
		public static int STATE_FREECOURSE = 5;
		public static int STATE_OPEN_MENU = 6;
		/// <summary>
		/// Chosen once when the class is loaded, from Ellicia.isN.
		/// </summary>
		public static Integer TITLE_BGM = new Integer(Ellicia.isN ? 12 : 2);

		private bool isDrawing;
		private Pipline pipline;
		public GameServerHttpConnector gameServerConnector;
		private ChangeTypesOfMachine changeTypesOfMachine;

		public int state;
		public bool drawingWebViewFlag;
		public WebViewWindow m_WebViewWindow;

		private static bool isSkipLogo = false;

		/// <summary>
		/// True until the end of the first onCreate, so StartAuth is skipped for the first title
		/// screen after launch and called on later ones.
		/// </summary>
		private static bool afterStartingApplicationFlag = true;

		/// <summary>
		/// Set at the end of onCreate and consumed by the next onExecute, so the loading display
		/// stays up until the title first runs its pipeline.
		/// </summary>
		private static bool mNeedStopLoadingFlag;

		public BGM bgm;

		public static com.tordetra.ui.Image staticImgLogo;
		public com.tordetra.ui.Image garnorexLogo;
		public com.tordetra.ui.Image titleGameStart;
		public com.tordetra.ui.Image titleMenu;
		public com.tordetra.ui.Image titleElliciaShop;
		public com.tordetra.ui.Image titleNews;
		public com.tordetra.ui.Image titleCrossPromotion;

		public TitleMenu menu;
		public TitleNewsMenu newsMenu;
		public TitleConfigMenu configMenu;
		public TitleFreeCourseMenu freeCourceMenu;
		public TitleBanner titleBanner;
		
		public DialogBox dialog;

		public TitleScene()
		{
			isDrawing = false;
			state = STATE_MENU;
		}

		/// <summary>
		/// Loads the shared logo only while it is null; onDispose disposes it and sets it to null,
		/// so the next TitleScene reloads it.
		/// </summary>
		public static void loadTitleLogoImage()
		{
			if( staticImgLogo == null ){
				staticImgLogo = ImageManager.createImage("smartphone_title/title.png");
			}
		}

		public void onCreate()
		{
			Tools_common.timeMeasurerStart("titleScene:onCreate()");
			Tools.gpuRenderingDialogCheckFlag = false;
			GLView1.mResumePoint = 1;
			ErrorCode.setCodeScene(ErrorCode.CODE_SCENE_TITLE);
			LoadingScreen.Instance.SetPercent(90);

			gameServerConnector = new GameServerHttpConnector(com.garnorex.ellicia.config.NetworkConfig.GAME_SERVER);

			dialog = new DialogBox();
			try
			{
				Tips.load();
			}
			catch (Exception e)
			{
				ExMethod.printStackTrace(e);
			}
			bgm = new BGM();
			bgm.create(TITLE_BGM);

			//スタートボタンのタイトル
			loadTitleLogoImage();

			titleGameStart = ImageManager.createImage("smartphone_title/gamestart.png");
			titleMenu = ImageManager.createImage("smartphone_title/menu.png");
			titleElliciaShop = ImageManager.createImage("smartphone_title/elliciashop.png");
			titleNews = ImageManager.createImage("smartphone_title/news.png");
			titleCrossPromotion = ImageManager.createImage("smartphone_button/button_cross_promotion.png");

			menu = new TitleMenu();
			menu.create();
			// With the free course open, its menu is built and loaded, and the scene starts on
			// that sub-screen instead of the menu.
			if( Global.openFreeCourse ){
				freeCourceMenu = new TitleFreeCourseMenu();
				freeCourceMenu.create();
				freeCourceMenu.load();
				state = STATE_FREECOURSE;
			}
			newsMenu = new TitleNewsMenu();
			newsMenu.create();
			configMenu = new TitleConfigMenu();
			configMenu.create();
			
			pipline = new Pipline();
			pipline.add(new BGMControl(this));
			pipline.add(new TitleControl(this));
			pipline.add(new DialogBoxControl(this));
			pipline.add(new CleanDisplay(tordetra.ui.Graphics.getColorOfRGB(255, 255, 255)));
			pipline.add(new TitleDraw(this));
			// Kept in a field as well as in the pipeline so that onDispose can dispose it
			// separately.
			changeTypesOfMachine = new ChangeTypesOfMachine(this);
			pipline.add(changeTypesOfMachine);
			
			//お知らせ表示用
			pipline.add(new TitleWebViewNotice(this));
			titleBanner = new TitleBanner(this);
			pipline.add(titleBanner);
			pipline.add(new DialogBoxView(this));

			System.String modelName = SystemTool.getProperty("microedition.platform");
			// This is a substring match on the microedition.platform property, so any platform
			// name containing "ap" anywhere qualifies.
			if (ExMethod.indexOf(modelName, "ap") >= 0)
			{
				Configuration.isDefault = true;
				com.garnorex.ellicia.network.GameServerHttpConnector.netGuide = 0;
			}

			if (Ellicia.isDebug)
			{
				pipline.add(new TitleDebugInfo());
			}
			LoadingScreen.Instance.SetPercent(95);
			ButtonManager.readButtonImage(0);
			ButtonManager.readButtonImage(59);
			ButtonManager.readButtonImage(60);
			ButtonManager.readButtonImage(79);
			ButtonManager.readButtonImage(80);
			ButtonManager.readButtonImage(81);
			ButtonManager.readButtonImage(82);
			Global_each_platform.mActivity.PurchasePostDelayed();
			LoadingScreen.Instance.SetPercent(97);
			if (!afterStartingApplicationFlag)
				GLView1.StartAuth(false);
			LoadingScreen.Instance.SetPercent(98);
			LoadingScreen.Instance.SetPercent(100);
			mNeedStopLoadingFlag = true;
			LoadingScreen.Instance.WaitDrawPercent();
			Tools_common.timeMeasurerStop();

			afterStartingApplicationFlag = false;
		}

		public void onExecute(GameThread gt)
		{
			// The default font is set before the isDrawing check, so it is applied on every call.
			gt.g.setFont(Font.getDefaultFont());
			
			if (isDrawing)
			{
				return;
			}
			if (mNeedStopLoadingFlag)
			{
				mNeedStopLoadingFlag = false;
				LoadDisplayThread.getInstance().end();
			}
			try
			{
				gt.g.Lock();
				pipline.onExecute(gt);
			}
			catch (Exception e)
			{
				ExMethod.printStackTrace(e);
			}
			finally
			{
				gt.g.unlock(true);
				isDrawing = false;
			}
		}

		public void onDispose()
		{
			// The loading display is restarted with tips and the loading message before resources
			// are released, so it is showing while the title tears down.
			LoadDisplayThread.getInstance().setTips(Tips.getTips());
			LoadDisplayThread.getInstance().setMessage(LoadDisplayThread.MES_NOW_LOADING);
			LoadDisplayThread.getInstance().start();
			if (changeTypesOfMachine != null)
			{
				changeTypesOfMachine.dispose();
				changeTypesOfMachine = null;
			}

			if (m_WebViewWindow != null)
			{
				// The WebView is disposed through RunOnUiThread; the game thread yields until that
				// callback has set the field to null, read with Volatile.Read so the write from
				// the UI thread is seen.
				Global_each_platform.RunOnUiThread(()=>
				{
					m_WebViewWindow.dispose();
					m_WebViewWindow = null;
				});

				do { Thread.yield(); } while(System.Threading.Volatile.Read(ref m_WebViewWindow) != null);
				Thread.yield();
			}

			if (bgm != null)
			{
				bgm.dispose();
				bgm = null;
			}
			if (garnorexLogo != null)
			{
				garnorexLogo.dispose();
				garnorexLogo = null;
			}
			if (staticImgLogo != null)
			{
				staticImgLogo.dispose();
				staticImgLogo = null;
			}

			
			if (titleGameStart != null)
			{
				titleGameStart.dispose();
				titleGameStart = null;
			}
			if (titleMenu != null)
			{
				titleMenu.dispose();
				titleMenu = null;
			}
			if (titleElliciaShop != null)
			{
				titleElliciaShop.dispose();
				titleElliciaShop = null;
			}
			if (titleNews != null)
			{
				titleNews.dispose();
				titleNews = null;
			}
			if (titleCrossPromotion != null)
			{
				titleCrossPromotion.dispose();
				titleCrossPromotion = null;
			}
			
			if (menu != null)
			{
				menu.dispose();
				menu = null;
			}
			if (configMenu != null)
			{
				configMenu.dispose();
				configMenu = null;
			}
			if (pipline != null)
			{
				pipline.dispose();
				pipline = null;
			}
			if (titleBanner != null)
			{
				titleBanner.dispose();
			}
			// Reset so the next TitleScene starts on the menu unless the flag is set again before
			// its onCreate.
			Global.openFreeCourse = false;
		}

		public void disposeField()
		{
		}

		public void onPause()
		{
		}
	}
}
