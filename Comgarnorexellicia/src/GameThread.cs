/*
 * Drives the game's per-frame work: the constructor builds the canvas and its Graphics, create()
 * loads UI images and configuration and picks the first scene, and each SingleRun() call measures
 * time, applies a pending scene change and runs the current scene followed by the shared script
 * object manager. Scene changes take two steps: code anywhere sets reserveScene, and the next
 * SingleRun() starts a separate thread running ChangeScene(). While that thread works, isLoading
 * makes every SingleRun() return early. A failure inside ChangeScene() is carried back to the
 * frame loop through errorChangeScene and reported there through ErrorCode.
 */
using System;
using System.Threading;

using com.garnorex.ellicia;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui.image;
using com.tordetra.system;
using com.tordetra.ui;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.media.sd;
using com.garnorex.ellicia.util;
 
namespace com.garnorex.ellicia
{
    public class GameThread
    {
        public static int SYNC_DIST = 50;

        public static java.util.Random random = new java.util.Random((int)SystemTool.currentTimeMillis());

        public static ScreenTransform screenTransform = new ScreenTransform();

        public GameCanvas canvas;
        private Thread thread;
        public Graphics g;
        public Scene currentScene;
        public Scene reserveScene;

        private long lastTime;

        public bool isSync;
        public long elapseTime;
        public float elapseTimeBySec;
        public int frameCount;
        private int timeCounter;

        public long currentTime;

        private bool isLoading;

        private bool errorChangeScene;

        public GameThread()
        {
            Tools.trace("GameThread:GameThread()");
            this.canvas = new GameCanvas();
            this.timeCounter = 0;
            this.lastTime = SystemTool.currentTimeMillis();

            this.isSync = true;
            this.currentScene = null;
            this.reserveScene = null;
            this.g = this.canvas.getGraphics();
            Tools.trace("GameThread:GameThread() end");
        }

        // Android版ネットワーク接続回復にかかる時間短縮テスト用（リリース時はfalse）
        public static bool isConstantLoading = false;

        public void create()
        {
            Tools.trace( "GameThread:create()" );
            
            Tools_common.timeMeasurerStart( 0, "ImageUI.init" );
            com.garnorex.ellicia.ui.image.ImageUI.init();          
            Tools_common.timeMeasurerStop();

            // The platform property decides Ellicia.isN: N903 and N904 both set it, and any other
            // value leaves it as it was.
            string type = SystemTool.getProperty( "microedition.platform" );
            
            if ( ExMethod.indexOf( type, "N903" ) >= 0 )
            {
                Ellicia.isN = true;
            }
            else if ( ExMethod.indexOf( type, "N904" ) >= 0 )
            {
                Ellicia.isN = true;
            }

            PhoneSystem.setAttribute( 0, 3 );

            Tools_common.timeMeasurerStart( 1, "CharacterConfig.load" );
            CharacterConfig.load();
            Tools_common.timeMeasurerStop();
            
            Tools_common.timeMeasurerStart( 2, "MotionConfig.load" );
            MotionConfig.load();
            Tools_common.timeMeasurerStop();
            
            Tools_common.timeMeasurerStart( 3, "CameraConfig.load" );
            CameraConfig.load();
            Tools_common.timeMeasurerStop();

            LoadingScreen.Instance.SetPercent(22);
            
            Tools_common.timeMeasurerStart( 6, "SDResourceManager.getInstance().create()" );
            // The SD check prepares the SD resource manager and also decides the first scene. With
            // SD support the data version check runs first; otherwise network data is loaded
            // directly.
            Ellicia.isSupportSD = SDResourceManager.getInstance().create();
            Tools_common.timeMeasurerStop();
			
			LoadingScreen.Instance.SetPercent(23);
            if (Ellicia.isSupportSD)
            {
                Tools_common.timeMeasurerStart( 8, "new SDDataVersionCheckScene()" );
                currentScene = new SDDataVersionCheckScene();
                Tools_common.timeMeasurerStop();
            }
            else
            {
                currentScene = new LoadNetworkDataScene();
            }
			
            Tools_common.timeMeasurerStart( 9, "this.currentScene.onCreate()" );    
            this.currentScene.onCreate();
            Tools_common.timeMeasurerStop();
            
            Tools_common.timeMeasurerStart( 10, "GameThread.screenTransform.create()" );
            screenTransform.create();
            Tools_common.timeMeasurerStop();    
        }

        /// <summary>
        /// Runs on its own thread, started by SingleRun(). The old scene is disposed before the
        /// reserved one is created, with a garbage collection on each side of the swap.
        /// reserveScene is cleared before isLoading, so the frame loop neither starts a second
        /// change nor runs the new scene before its onCreate() has finished. If any step throws,
        /// isLoading stays true and errorChangeScene makes the next SingleRun() throw into its
        /// error handler.
        /// </summary>
        public void ChangeScene()
        {
            try
            {
                this.currentScene.onDispose();
                Tools_common.SystemGCCollect();
                this.currentScene = this.reserveScene;  // ここで現在のシーンを次のシーンに切り替えている
                this.currentScene.onCreate();
                this.reserveScene = null;
                Tools_common.SystemGCCollect();
                this.isLoading = false;
            }
            catch (Exception e)
            {
                ExMethod.printStackTrace(e);
                this.errorChangeScene = true;
            }
        }

        public static ScriptObjManager mScriptObjManager = new ScriptObjManager();

        public void SingleRun()
        {
            try
            {
                this.currentTime = SystemTool.currentTimeMillis();
                this.elapseTime = this.currentTime - this.lastTime;
                this.elapseTimeBySec = elapseTime / 1000.0f;
                this.lastTime = this.currentTime;
                // Converts elapsed time into whole 100 ms steps and keeps the remainder for the
                // next frame, so no time is lost between frames. Example: a timeCounter of 30 plus
                // an elapseTime of 250 gives 280, which yields a frameCount of 2 with 80 carried
                // over.
                this.timeCounter += (int)this.elapseTime;
                this.frameCount = (this.timeCounter / 100);
                this.timeCounter -= this.frameCount * 100;
                // Checked before isLoading, so a failed scene change is reported even though
                // isLoading is still set.
                if (this.errorChangeScene)
                {
                    throw new Exception();
                }
                // Timing above is still updated during a scene change, so the first frame after it
                // gets a normal elapseTime instead of the whole loading time.
                if (this.isLoading)
                {
                    return;
                }

                // After a resume, mResumePoint picks the next scene: 1 gives TitleScene, 2 gives
                // LoadMasterDataScene with the character select flag, 3 gives LogOutScene(1), and
                // 4 gives LogOutScene(1) with automatic relogin. Any other value sets no scene.
                if (GLView1.mAfterResumeFlag)
                {
                    GLView1.mAfterResumeFlag = false;
                    Global.returnToGameFromShopFlag = false;
                    if (GLView1.mResumePoint == 1)
                    {
                        Ellicia.gameThread.reserveScene = new TitleScene();
                    }
                    else if (GLView1.mResumePoint == 2)
                    {
                        GLView1.mReloginCharacterSelectHeadFlag = true;
                        Ellicia.gameThread.reserveScene = new LoadMasterDataScene();
                    }
                    else if (GLView1.mResumePoint == 3)
                    {
                        Ellicia.gameThread.reserveScene = new LogOutScene( 1 );
                    }
                    else if (GLView1.mResumePoint == 4)
                    {
                        Ellicia.gameThread.reserveScene = new LogOutScene( 1 );
                        Global.autoReloginFlag = true;
                    }
                }

                // A reserved scene ends this frame: no scene or script work runs until
                // ChangeScene() clears isLoading.
                if (this.reserveScene != null)
                {
                    this.isLoading = true;
                    System.Threading.Thread thread = new System.Threading.Thread(new ThreadStart(ChangeScene));// => thread.run() => ChangeScene()
                    thread.Priority = ThreadPriority.Highest;
                    thread.Start();
                    return;
                }
                if (this.currentScene != null)
                {
                    this.currentScene.onExecute(this);
                }
                mScriptObjManager.execute(g);
            }
            catch (Exception e)
            {
                ErrorCode.memoryError(e);
            }
        }
    }
}
