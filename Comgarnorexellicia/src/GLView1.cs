/*
 * Hosts the game's OpenGL ES 1.1 drawing surface on Android and drives one game step per rendered
 * frame. OnLoad builds the shared coordinate systems, starts CommonInitialize once on a background
 * thread, rebuilds textures if TextureManager asks for it, then starts the frame loop with Run.
 * Each OnRenderFrame shows only the loading screen until initialization ends. After that it turns
 * virtual-button states into key bitmasks, then either draws the pending dialog or runs one
 * game-thread step, draws the overlays, swaps buffers and sleeps to pad the frame to
 * GameThread.SYNC_DIST milliseconds. Most state is static and read or written by other classes
 * between frames.
 */
namespace com.garnorex.ellicia
{
    using System;
    using Android.Content;
    using Android.Graphics;
    using OpenTK.Graphics.ES11;
    using OpenTK.Platform.Android;
    using com.garnorex.android;
    using com.garnorex.ellicia.framework.scene;
    
    
    internal class GLView1 : OpenTK.Platform.Android.AndroidGameView
    {
        
        /// <summary>
        /// Reset to GRAPHICSLOCKSTATE_UNLOCK at the start of every game frame in OnRenderFrame,
        /// before input and the game step run.
        /// </summary>
        public static int graphicsLockState;
        
        public const int GRAPHICSLOCKSTATE_UNLOCK = 0;
        
        public const int GRAPHICSLOCKSTATE_LOCK = 1;
        
        public const int GRAPHICSLOCKSTATE_DRAWING = 2;
        
        /// <summary>
        /// While non-null, OnRenderFrame draws this dialog in place of the game step; it is dropped
        /// once Global_each_platform reports no alert dialog is active.
        /// </summary>
        public static com.garnorex.android.AndroidDialog mDialog;
        
        /// <summary>
        /// Checked only on frames without a dialog; when set, the next such frame finishes the
        /// activity and returns before the game step.
        /// </summary>
        public static bool terminateFlag;
        
        public static com.garnorex.ellicia.CoordinateSystem coordinateSystemDocomo;
        
        public static com.garnorex.ellicia.CoordinateSystem coordinateSystemUi;
        
        public static com.garnorex.ellicia.CoordinateSystem coordinateSystemText;
        
        public static com.garnorex.ellicia.CoordinateSystem coordinateSystemGamearea;
        
        /// <summary>
        /// Milliseconds measured for the last fully drawn frame plus 3, the same value used to
        /// decide the pacing sleep.
        /// </summary>
        public static long mSpentTime;
        
        /// <summary>
        /// Static, so StartInit runs at most once per process even when OnLoad runs again on this
        /// or another instance.
        /// </summary>
        private static bool isInit;
        
        /// <summary>
        /// Lets frames render even while stoppingOnRenderFrameFlag is set; frames are skipped only
        /// when that flag is set and this one is false.
        /// </summary>
        public static bool mAfterResumeFlag;
        
        public static bool mReloginCharacterSelectHeadFlag;
        
        public static int mResumePoint;
        
        public const int RESUMEPOINT_NONE = 0;
        
        public const int RESUMEPOINT_TITLE = 1;
        
        public const int RESUMEPOINT_CHARACTERSELECT = 2;
        
        public const int RESUMEPOINT_LOGOFF = 3;
        
        public const int RESUMEPOINT_LOGOFF_AND_RECONNECT = 4;
        
        public const int RESUMEPOINT_NOJUMP = 5;
        
        /// <summary>
        /// Turned on by setCoordinateSystem when the text layer is shorter than the 640-unit UI
        /// layer; nothing here turns it off.
        /// </summary>
        public static bool doubleDrawTextFlag;
        
        public static int mOffsetLeft;
        
        public static int mOffsetRight;
        
        public static int mOffsetLeftDocomo;
        
        public static int mOffsetRightDocomo;
        
        public static int mOffsetLogic;
        
        public static bool stoppingOnRenderFrameFlag;
        
        /// <summary>
        /// One-shot request to skip the frame-pacing sleep, set by setNoWaitFrame and cleared by
        /// the first frame that would otherwise sleep.
        /// </summary>
        private static bool mNoWaitFrameFlag;
        
        public GLView1(Android.Content.Context context) : 
                base(context)
        {
        }
        
        /// <summary>
        /// Runs on each load of the view; setup that must happen once is guarded by static checks,
        /// the rest is repeated on every load.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            Tools.trace("GLView1:OnLoad()");
            base.OnLoad(e);
            Global_each_platform.mActivity.SetPauseEnabled(false);
            // Recomputed on every load so the layer widths and offsets follow the current Global
            // screen size.
            setCoordinateSystem();
            // The loading screen is created once and reused; DrawProgress and the main frame both
            // draw it.
            if ((LoadingScreen.Instance == null))
            {
                LoadingScreen.Instance = new LoadingScreen();
            }
            if ((isInit == false))
            {
                isInit = true;
                this.StartInit();
            }
            // Picks up a rebuild requested by TextureManager.onResume before the first frame is
            // drawn.
            if (TextureManager.checkNeedRebindAllTexture())
            {
                TextureManager.rebindAllTexture();
            }
            com.garnorex.ellicia.ButtonManager.reloadButtons();
            // Starts the frame loop that calls OnRenderFrame; everything above must be ready
            // before this.
            this.Run();
        }

        /// <summary>
        /// Tries four graphics modes in order and keeps the first that works: 16-bit color with a
        /// 24-bit depth buffer and 2 buffers, then a 16-bit depth buffer, then 16-bit color with
        /// depth and buffer count 0, then an empty color format with depth 4. Each failure's stack
        /// trace is printed before the next try. InitGL runs only after a successful
        /// base.CreateFrameBuffer, and if all four fail an exception ends startup.
        /// </summary>
        protected override void CreateFrameBuffer()
        {
            Tools.trace("GLView1:CreateFrameBuffer()");
            try
            {
                this.GraphicsMode = new OpenTK.Platform.Android.AndroidGraphicsMode(new OpenTK.Graphics.ColorFormat(16), 24, 0, 0, 2, false);
                base.CreateFrameBuffer();
                this.InitGL();
                return;
            }
            catch (System.Exception e)
            {
                ExMethod.printStackTrace(e);
            }
            try
            {
                this.GraphicsMode = new OpenTK.Platform.Android.AndroidGraphicsMode(new OpenTK.Graphics.ColorFormat(16), 16, 0, 0, 2, false);
                base.CreateFrameBuffer();
                this.InitGL();
                return;
            }
            catch (System.Exception e)
            {
                ExMethod.printStackTrace(e);
            }
            try
            {
                this.GraphicsMode = new OpenTK.Platform.Android.AndroidGraphicsMode(new OpenTK.Graphics.ColorFormat(16), 0, 0, 0, 0, false);
                base.CreateFrameBuffer();
                this.InitGL();
                return;
            }
            catch (System.Exception e)
            {
                ExMethod.printStackTrace(e);
            }
            try
            {
                this.GraphicsMode = new OpenTK.Platform.Android.AndroidGraphicsMode(OpenTK.Graphics.ColorFormat.Empty, 4, 0, 0, 0, false);
                base.CreateFrameBuffer();
                this.InitGL();
                return;
            }
            catch (System.Exception e)
            {
                ExMethod.printStackTrace(e);
            }
            throw new System.Exception("Can\'t load egl, aborting");
        }
        
        /// <summary>
        /// The viewport is DOCOMO_LAYER_WIDTH by 320, the layer size computed in
        /// setCoordinateSystem, so it uses whatever width that last produced.
        /// </summary>
        private void InitGL()
        {
            OpenTK.Graphics.ES11.GL.Viewport(0, 0, com.garnorex.ellicia.Global.DOCOMO_LAYER_WIDTH, 320);
            OpenTK.Graphics.ES11.GL.Fog(OpenTK.Graphics.ES11.All.FogMode, 9729F);
            OpenTK.Graphics.ES11.GL.Hint(OpenTK.Graphics.ES11.All.FogHint, OpenTK.Graphics.ES11.All.Fastest);
        }
        
        /// <summary>
        /// Initialization runs on its own highest-priority thread so the render loop can keep
        /// drawing the progress screen; OnRenderFrame polls CommonInitialize.IsInit to switch to
        /// normal frames.
        /// </summary>
        private void StartInit()
        {
            if ((CommonInitialize.IsInit() == false))
            {
                System.Threading.Thread t = new System.Threading.Thread(com.garnorex.ellicia.CommonInitialize.Init);
                t.Priority = System.Threading.ThreadPriority.Highest;
                t.Start();
            }
        }
        
        /// <summary>
        /// Builds four coordinate systems from the real screen size. The game area keeps the full
        /// screen unless it is narrower than 3:2, in which case it is letterboxed. Example, 960x720
        /// (aspect 1.33): game area 960x640 with offsetY (720-640)/2 = 40, layer width 960*320/640
        /// = 480, UI width 960*640/640 = 960, offsetX (480-240)/2 = 120. Example, 800x480 (aspect
        /// 1.67): no letterbox, layer width int(800*320/480) = 533, UI width 1066, offsetX 146, and
        /// the text height 480 &lt; 640 turns doubleDrawTextFlag on.
        /// </summary>
        public static void setCoordinateSystem()
        {
            com.garnorex.ellicia.GLView1.coordinateSystemGamearea = new com.garnorex.ellicia.CoordinateSystem();
            com.garnorex.ellicia.GLView1.coordinateSystemGamearea.mWidth = com.garnorex.ellicia.Global.ACTUAL_SCREEN_WIDTH;
            com.garnorex.ellicia.GLView1.coordinateSystemGamearea.mHeight = com.garnorex.ellicia.Global.ACTUAL_SCREEN_HEIGHT;
            com.garnorex.ellicia.GLView1.coordinateSystemGamearea.mOffsetX = 0;
            com.garnorex.ellicia.GLView1.coordinateSystemGamearea.mOffsetY = 0;
            double d;
            // The cast on the height makes this a floating-point division, so 960/720 gives 1.33
            // rather than 1.
            float aspect = Global.ACTUAL_SCREEN_WIDTH / ((float)(com.garnorex.ellicia.Global.ACTUAL_SCREEN_HEIGHT));
            // For screens narrower than 3:2 the height is cut to width/1.5 and the area is
            // centered vertically; wider screens keep full height with no horizontal offset.
            if ((aspect < 1.5F))
            {
                com.garnorex.ellicia.GLView1.coordinateSystemGamearea.mHeight = ((int)((com.garnorex.ellicia.GLView1.coordinateSystemGamearea.mWidth / 1.5)));
                com.garnorex.ellicia.GLView1.coordinateSystemGamearea.mOffsetY = ((com.garnorex.ellicia.Global.ACTUAL_SCREEN_HEIGHT - com.garnorex.ellicia.GLView1.coordinateSystemGamearea.mHeight)
                                / 2);
            }
            Tools.trace(((("actual screen size=" + com.garnorex.ellicia.Global.ACTUAL_SCREEN_WIDTH) 
                            + ("," + com.garnorex.ellicia.Global.ACTUAL_SCREEN_HEIGHT))));
            Tools.trace("information of coordinateSystemGameArea");
            Tools.trace(("width=" + com.garnorex.ellicia.GLView1.coordinateSystemGamearea.mWidth));
            Tools.trace(("height=" + com.garnorex.ellicia.GLView1.coordinateSystemGamearea.mHeight));
            Tools.trace(("offsetY=" + com.garnorex.ellicia.GLView1.coordinateSystemGamearea.mOffsetY));
            // The same factor maps the game-area height to 320 (or 640) units and scales the width
            // with it, so the aspect ratio is kept; the int casts truncate.
            d = (320F / coordinateSystemGamearea.mHeight);
            com.garnorex.ellicia.Global.DOCOMO_LAYER_WIDTH = ((int)((com.garnorex.ellicia.GLView1.coordinateSystemGamearea.mWidth * d)));
            d = (640F / coordinateSystemGamearea.mHeight);
            com.garnorex.ellicia.Global.UI_LAYER_WIDTH = ((int)((com.garnorex.ellicia.GLView1.coordinateSystemGamearea.mWidth * d)));
            com.garnorex.ellicia.GLView1.coordinateSystemDocomo = new com.garnorex.ellicia.CoordinateSystem();
            com.garnorex.ellicia.GLView1.coordinateSystemDocomo.mWidth = com.garnorex.ellicia.Global.DOCOMO_LAYER_WIDTH;
            com.garnorex.ellicia.GLView1.coordinateSystemDocomo.mHeight = 320;
            // Centers a 240-unit-wide region inside the 320-unit-high layer.
            com.garnorex.ellicia.GLView1.coordinateSystemDocomo.mOffsetX = ((com.garnorex.ellicia.Global.DOCOMO_LAYER_WIDTH - 240)
                            / 2);
            com.garnorex.ellicia.GLView1.coordinateSystemDocomo.setFontSize(12);
            com.garnorex.ellicia.GLView1.coordinateSystemUi = new com.garnorex.ellicia.CoordinateSystem();
            com.garnorex.ellicia.GLView1.coordinateSystemUi.mWidth = com.garnorex.ellicia.Global.UI_LAYER_WIDTH;
            com.garnorex.ellicia.GLView1.coordinateSystemUi.mHeight = 640;
            com.garnorex.ellicia.GLView1.coordinateSystemUi.setFontSize(24);
            com.garnorex.ellicia.GLView1.coordinateSystemText = new com.garnorex.ellicia.CoordinateSystem();
            com.garnorex.ellicia.GLView1.coordinateSystemText.mWidth = com.garnorex.ellicia.GLView1.coordinateSystemGamearea.mWidth;
            com.garnorex.ellicia.GLView1.coordinateSystemText.mHeight = com.garnorex.ellicia.GLView1.coordinateSystemGamearea.mHeight;
            com.garnorex.ellicia.GLView1.coordinateSystemText.mOffsetX = 0;
            // The text system uses real game-area pixels, so its font size is the 12-unit font
            // converted from the coordinateSystemDocomo scale.
            com.garnorex.ellicia.GLView1.coordinateSystemText.setFontSize(com.garnorex.ellicia.Tools_common.convertToTextCoords(com.garnorex.ellicia.GLView1.coordinateSystemDocomo, 12));
            Tools.trace(("coordinateSystemDocomo.mWidth=" + com.garnorex.ellicia.GLView1.coordinateSystemDocomo.mWidth));
            Tools.trace(("coordinateSystemText.mWidth=" + com.garnorex.ellicia.GLView1.coordinateSystemText.mWidth));
            Tools.trace(("coordinateSystemDocomo.mOffsetX=" + com.garnorex.ellicia.GLView1.coordinateSystemDocomo.mOffsetX));
            Tools.trace(("coordinateSystemText.mOffsetX=" + com.garnorex.ellicia.GLView1.coordinateSystemText.mOffsetX));
            // The text layer is shorter than the UI layer only when the game-area height is below
            // 640 pixels.
            if ((com.garnorex.ellicia.GLView1.coordinateSystemText.mHeight < com.garnorex.ellicia.GLView1.coordinateSystemUi.mHeight))
            {
                Tools.trace("doubleDrawTextFlag on");
                com.garnorex.ellicia.GLView1.doubleDrawTextFlag = true;
            }
            else
            {
                Tools.trace("doubleDrawTextFlag off");
            }
        }
        
        /// <summary>
        /// Frame drawn while initialization is still running: clear, loading screen in 2D mode, the
        /// per-frame texture release check, then swap. Swap exceptions go to
        /// Tools.exceptionCalledInSwapBuffers instead of leaving the render loop.
        /// </summary>
        private void DrawProgress()
        {
            OpenTK.Graphics.ES11.GL.ClearColor(0F, 0F, 0F, 1F);
            OpenTK.Graphics.ES11.GL.ClearDepth(1F);
            OpenTK.Graphics.ES11.GL.Clear((OpenTK.Graphics.ES11.ClearBufferMask.DepthBufferBit | OpenTK.Graphics.ES11.ClearBufferMask.ColorBufferBit));
            com.garnorex.ellicia.GLRenderState.Enable2D();
            if ((LoadingScreen.Instance != null))
            {
                LoadingScreen.Instance.Draw();
            }
            com.garnorex.ellicia.GLRenderState.Disable2D();
            TextureManager.checkReleaseTexture();
            try
            {
                this.SwapBuffers();
            }
            catch (System.Exception e)
            {
                com.garnorex.ellicia.Tools.exceptionCalledInSwapBuffers(e);
            }
        }
        
        /// <summary>
        /// One pass of the render loop. Early exits leave the frame undrawn and skip the pacing
        /// sleep, except the suspended case, which sleeps 100 ms itself.
        /// </summary>
        protected override void OnRenderFrame(OpenTK.FrameEventArgs e)
        {
            if ((com.garnorex.android.Activity1.mSuspendFlag == true))
            {
                // Sleeps so a suspended activity does not spin the loop at full speed.
                Thread.sleep(100);
                return;
            }
            if ((GLView1.stoppingOnRenderFrameFlag && (GLView1.mAfterResumeFlag == false)))
            {
                return;
            }
            // Timed from here, so the suspended and stopped exits above are not counted in
            // mSpentTime.
            long start = SystemTool.currentTimeMillis();
            base.OnRenderFrame(e);
            // Checked every frame as well as in OnLoad, so a rebuild requested after load is still
            // picked up.
            if (TextureManager.checkNeedRebindAllTexture())
            {
                TextureManager.rebindAllTexture();
            }
            // Until CommonInitialize finishes, only the progress screen is shown and no game code
            // runs.
            if ((CommonInitialize.IsInit() == false))
            {
                this.DrawProgress();
                return;
            }
            // Without a game thread there is nothing to draw; the frame returns without clearing
            // or swapping.
            if ((com.garnorex.ellicia.Ellicia.gameThread == null))
            {
                return;
            }
            OpenTK.Graphics.ES11.GL.ClearColor(0F, 0F, 0F, 1F);
            OpenTK.Graphics.ES11.GL.ClearDepth(1F);
            OpenTK.Graphics.ES11.GL.Clear((OpenTK.Graphics.ES11.ClearBufferMask.DepthBufferBit | OpenTK.Graphics.ES11.ClearBufferMask.ColorBufferBit));
            GLView1.graphicsLockState = GLView1.GRAPHICSLOCKSTATE_UNLOCK;
            com.garnorex.ellicia.Key.setCurrentKey(com.garnorex.ellicia.Ellicia.gameThread.canvas.getKeypadState(), com.garnorex.ellicia.Ellicia.gameThread.canvas.getKeypadState(1));
            // Only the long-down mask is rebuilt from zero here; the loop below ORs virtual-button
            // bits into currentPushKey and currentDownKey on top of what setCurrentKey left there.
            com.garnorex.ellicia.Key.smartphonelongDownKey = 0;
            com.garnorex.ellicia.TouchManager.execute();
            com.garnorex.ellicia.ButtonManager.execute();
            // While the loading display runs, a press of virtual key 3 or key 2 asks Tips.getTips
            // for tips with argument 1 or -1.
            if (LoadDisplayThread.getInstance().isRun())
            {
                if (com.garnorex.ellicia.ButtonManager.mVirtualKey.getPushState(3))
                {
                    LoadDisplayThread.getInstance().setTips(com.garnorex.ellicia.ui.Tips.getTips(1));
                }
                else
                {
                    if (com.garnorex.ellicia.ButtonManager.mVirtualKey.getPushState(2))
                    {
                        LoadDisplayThread.getInstance().setTips(com.garnorex.ellicia.ui.Tips.getTips((-1)));
                    }
                }
            }
            // Scans all 54 virtual keys. Keys whose convertToDocomoKey result is -1 are ignored;
            // the others set bit 1L << key, so key 5 sets 32. A press also goes through
            // checkDoubleKey. A long hold sets the long-down bit, and for virtual keys 0 to 3 it
            // also counts as a new press on every frame of the hold.
            for (int j = 0; (j < 54); j++)
            {
                int docomoKey = com.garnorex.ellicia.VirtualKey.convertToDocomoKey(j);
                if ((docomoKey != -1))
                {
                    if (com.garnorex.ellicia.ButtonManager.mVirtualKey.getPushState(j))
                    {
                        com.garnorex.ellicia.Key.currentPushKey = (com.garnorex.ellicia.Key.currentPushKey | (1L << docomoKey));
                        com.garnorex.ellicia.Key.checkDoubleKey(docomoKey);
                    }
                    if (com.garnorex.ellicia.ButtonManager.mVirtualKey.getPushingState(j))
                    {
                        com.garnorex.ellicia.Key.currentDownKey = (com.garnorex.ellicia.Key.currentDownKey | (1L << docomoKey));
                    }
                    if (com.garnorex.ellicia.ButtonManager.mVirtualKey.getLongPushingState(j))
                    {
                        com.garnorex.ellicia.Key.smartphonelongDownKey = (com.garnorex.ellicia.Key.smartphonelongDownKey | (1L << docomoKey));
                        if (((((j == 0) 
                                    || (j == 1)) 
                                    || (j == 2)) 
                                    || (j == 3)))
                        {
                            com.garnorex.ellicia.Key.currentPushKey = (com.garnorex.ellicia.Key.currentPushKey | (1L << docomoKey));
                        }
                    }
                }
            }
            if ((GLView1.mDialog != null))
            {
                // The dialog is drawn only once the game thread's g is non-null, and the game step
                // is not run on dialog frames.
                if ((com.garnorex.ellicia.Ellicia.gameThread.g != null))
                {
                    if ((GLView1.mDialog != null))
                    {
                        GLView1.mDialog.draw();
                    }
                    if ((Global_each_platform.isAlertDialogActive() == false))
                    {
                        GLView1.mDialog = null;
                    }
                }
            }
            else
            {
                // Termination sets isAbsolutelyFinish, finishes the activity, clears the flag so
                // it acts once, and returns without swapping.
                if (GLView1.terminateFlag)
                {
                    com.garnorex.android.Activity1.isAbsolutelyFinish = true;
                    Global_each_platform.mActivity.Finish();
                    GLView1.terminateFlag = false;
                    return;
                }
                com.garnorex.ellicia.Ellicia.gameThread.SingleRun();
            }
            // One-shot screenshot taken after the game step but before buttons, fades, sprites and
            // the loading screen are drawn; the frame then returns without swapping or pacing.
            if (com.garnorex.ellicia.Tools.isUIOffScreenShot)
            {
                com.garnorex.ellicia.Tools.isUIOffScreenShot = false;
                com.garnorex.ellicia.Tools.SaveScreenShotUiOff();
                return;
            }
            // Overlays are drawn over the game image with depth testing off, in a fixed order:
            // fade, buttons, out-of-area fill, then in 2D mode damage numbers, sprites, the
            // loading screen and the circle.
            OpenTK.Graphics.ES11.GL.Disable(OpenTK.Graphics.ES11.All.DepthTest);
            com.garnorex.ellicia.NewFadeInOut.draw();
            // Buttons are hidden when either loading check reports loading; drawButtons runs after
            // this either way.
            if (com.garnorex.ellicia.Global_each_platform.IsLoading())
            {
                com.garnorex.ellicia.ButtonManager.setHideButtons();
            }
            if (((LoadingScreen.Instance != null) 
                        && LoadingScreen.Instance.IsLoading()))
            {
                com.garnorex.ellicia.ButtonManager.setHideButtons();
            }
            com.garnorex.ellicia.ButtonManager.drawButtons();
            com.garnorex.ellicia.Tools_common.drawOutOfGameArea();
            com.garnorex.ellicia.GLRenderState.Enable2D();
            // Damage numbers are processed only when the current scene is a FieldScene.
            if ((com.garnorex.ellicia.Ellicia.gameThread.currentScene is com.garnorex.ellicia.framework.scene.FieldScene))
            {
                com.garnorex.ellicia.DamageView.Execute(((com.garnorex.ellicia.framework.scene.FieldScene)(com.garnorex.ellicia.Ellicia.gameThread.currentScene)));
            }
            com.garnorex.ellicia.SpriteManager.drawAllSprites();
            if (((LoadingScreen.Instance != null) 
                        && LoadingScreen.Instance.IsLoading()))
            {
                LoadingScreen.Instance.Draw();
            }
            com.garnorex.ellicia.Tools_common.DrawCircle();
            com.garnorex.ellicia.GLRenderState.Disable2D();
            // Called once per drawn frame, which is what gives TextureManager.checkReleaseTexture
            // its one-frame grace period for flagged textures.
            TextureManager.checkReleaseTexture();
            com.garnorex.ellicia.Tools.screenShotExecute();
            try
            {
                this.SwapBuffers();
            }
            catch (System.Exception ex)
            {
                com.garnorex.ellicia.Tools.exceptionCalledInSwapBuffers(ex);
            }
            com.garnorex.ellicia.Tools_common.checkNoTouchAutoGC();
            long end = SystemTool.currentTimeMillis();
            // Adds 3 ms to the measured time before pacing. With a SYNC_DIST of 33, a 20 ms frame
            // records 23 and then sleeps 10 ms; a frame at or above SYNC_DIST does not sleep.
            int spentTime = (((int)((end - start))) + 3);
            GLView1.mSpentTime = spentTime;
            if ((spentTime < com.garnorex.ellicia.GameThread.SYNC_DIST))
            {
                // The no-wait request is used up only on a frame fast enough to sleep; a slow
                // frame leaves it set for the next fast one.
                if (com.garnorex.ellicia.GLView1.mNoWaitFrameFlag)
                {
                    com.garnorex.ellicia.GLView1.mNoWaitFrameFlag = false;
                    return;
                }
                com.garnorex.ellicia.Tools_common.ThreadSleep((com.garnorex.ellicia.GameThread.SYNC_DIST - spentTime));
            }
        }
        
        /// <summary>
        /// Skips the pacing sleep of one upcoming fast frame.
        /// </summary>
        public static void setNoWaitFrame()
        {
            com.garnorex.ellicia.GLView1.mNoWaitFrameFlag = true;
        }
        
        public static void EnableFinish()
        {
            com.garnorex.android.Activity1.IsFinish = true;
        }
        
        public static void DisableFinish()
        {
            com.garnorex.android.Activity1.IsFinish = false;
        }
        
        /// <summary>
        /// Runs AuthenticateScene.Execute on a new thread and blocks the caller, polling isFinish
        /// every 100 ms with no timeout. Afterwards it only logs the ID and whether the token is
        /// set. A null or empty ID or token is logged but neither returned nor thrown, so callers
        /// must read Setting themselves.
        /// </summary>
        public static void StartAuth(bool selectableGoogleAccountFlag)
        {
            com.garnorex.ellicia.AuthenticateScene scene = new com.garnorex.ellicia.AuthenticateScene(selectableGoogleAccountFlag);
            System.Threading.Thread authThread = new System.Threading.Thread(scene.Execute);
            authThread.Start();
            Tools.trace("GlView1:StartAuth():start authenticate thread");
            do
            {
                Thread.sleep(100);
            }
            while (((scene != null) 
                        && (scene.isFinish == false)));
            Tools.trace("GlView1:StartAuth():authenticate thread is finished");
            Tools.trace(("garnorexId=" + com.garnorex.ellicia.Setting.garnorexID));
            // The token value is never written to the log, only "(empty)" or "(set)".
            Tools.trace(("garnorexToken=" + (string.IsNullOrEmpty(com.garnorex.ellicia.Setting.garnorexToken) ? "(empty)" : "(set)")));
            if ((((com.garnorex.ellicia.Setting.garnorexID == null) 
                        || (com.garnorex.ellicia.Setting.garnorexToken == null)) 
                        || (com.garnorex.ellicia.Setting.garnorexID.Equals("") || com.garnorex.ellicia.Setting.garnorexToken.Equals(""))))
            {
                Tools.trace("garnorexId or garnorexToken is wrong");
            }
            Tools.trace("StartAuth:end");
        }
    }
}
