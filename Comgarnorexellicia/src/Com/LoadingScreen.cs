/*
 * Draws a loading screen whose progress bar eases a displayed percentage toward a target
 * percentage, over a background stretched from the title logo image. Callers set the target
 * through SetPercent or AddPercent and bracket the work with Start and Finish. Each Draw call
 * rebuilds every sprite, moves drawPercent toward aimPercent, steps the bar animation, draws the
 * non-null sprites and then sleeps 100 ms. WaitDrawPercent polls until the drawn value catches up,
 * and Draw opens a quit dialog on the UI thread when progress has not moved for 30 seconds.
 */
#pragma warning disable 1591

namespace com {
namespace garnorex {
namespace ellicia {
public class LoadingScreen {
    #region Fields

    public static LoadingScreen Instance;

    /// <summary>
    /// Static, so every instance shares these images. readImages fills an empty slot only, so each
    /// image is created once.
    /// </summary>
    private static com.tordetra.ui.Image[] mImage = new com.tordetra.ui.Image[IMAGE_MAX]; // Multiple Images

    /// <summary>
    /// Row of the bar animation strip. Draw cycles it through 0 to TEXT_MAX-1.
    /// </summary>
    private int pattern;

    /// <summary>
    /// Target percentage, kept at or below 100 by SetPercent and AddPercent. drawPercent is the
    /// shown value and moves toward it only inside Draw.
    /// </summary>
    private int aimPercent;
    private int drawPercent;
    private bool isInit;
    private bool isLoading;
    private int mLoadingCount;

    private Sprite[] mSprite = new Sprite[SPRITE_MAX];

    /// <summary>
    /// Sprite slot indexes. Draw's final loop walks slots in index order, so lower slots, such as
    /// the background, are drawn beneath higher ones.
    /// </summary>
    private const int SPRITE_BG = 0;
    private const int SPRITE_BG_LEFT = 1;
    private const int SPRITE_BG_RIGHT = 2;
    private const int SPRITE_BASE = 3;
    private const int SPRITE_ANIME = 4;
    private const int SPRITE_FRAME = 5;
    private const int SPRITE_TEXT_PERCENTAGE = 6;
    private const int SPRITE_TEXT_NOW_LOADING = 7;
    private const int SPRITE_TEXT0 = 8;
    private const int SPRITE_TEXT1 = 9;
    private const int SPRITE_TEXT2 = 10;
    private const int SPRITE_TEXT3 = 11;
    private const int SPRITE_TEXT4 = 12;
    private const int SPRITE_TEXT5 = 13;
    private const int SPRITE_TEXT6 = 14;
    private const int SPRITE_TEXT7 = 15;
    private const int SPRITE_TEXT8 = 16;
    private const int SPRITE_TEXT9 = 17;
    private const int SPRITE_ANIME2 = 18;
    private const int SPRITE_MAX = 19;
    private const int TEXT_MAX = 10;

    private const int IMAGE_FRAME = 0;
    private const int IMAGE_ANIME = 1;
    private const int IMAGE_BG = 2;
    private const int IMAGE_MAX = 3;

    private Android.Graphics.Paint mPaint;
    private bool mFinishQuestionDialogOpeningFlag;
    /// <summary>
    /// Keeps loadTitleLogoImage to at most one call per instance, even if the logo is still null
    /// afterwards.
    /// </summary>
    private bool alreadyLoadBGImage; // 背景画像ロード済み
    private int mMiniGaugeAimPoint;
    private int mMiniGaugeDrawPoint;
    /// <summary>
    /// 現在表示しているヘルプの位置
    /// </summary>
    private int mHelpCount;
    /// <summary>
    /// ローディング画像表示開始時刻 0の時は表示開始前
    /// アプリのインストール直後は進行バーの表示が早すぎるためタイマーを使用する
    /// </summary>
    private long mloadingStartTime;
    /// <summary>
    /// Start wraps mHelpCount back to 0 when it reaches this length, so with this empty array the
    /// index always stays 0.
    /// </summary>
    private string[] helpTextData = new string[0];

    /// <summary>
    /// Time of the last drawPercent advance. Draw treats a gap of 30 seconds from now as a stall.
    /// Finish sets it to long.MaxValue, which makes that gap negative.
    /// </summary>
    private long mProgressLastChangedTime = SystemTool.currentTimeMillis();
    #endregion

    #region Constructors
    public LoadingScreen() {
        mPaint = new Android.Graphics.Paint();
        readImages();

        mSprite = new Sprite[SPRITE_MAX];
        isInit = true;
    }
    #endregion

    #region Destructors
    ~LoadingScreen()
    {
    }
    #endregion

    #region Methods
    public void Suspend() {
    }

    /// <summary>
    /// Called from the constructor and again at each Draw, so an image slot that is still null is
    /// retried on every frame.
    /// </summary>
    public void readImages() {
        if (com.garnorex.ellicia.framework.scene.TitleScene.staticImgLogo == null && !alreadyLoadBGImage) {
            alreadyLoadBGImage = true;
            com.garnorex.ellicia.framework.scene.TitleScene.loadTitleLogoImage();
        }
        if (mImage[IMAGE_FRAME] == null) {
            mImage[IMAGE_FRAME] = com.garnorex.ellicia.media.ImageManager.createImage("smartphone_other/progressbar_frame.png");
        }
        if (mImage[IMAGE_ANIME] == null) {
            mImage[IMAGE_ANIME] = com.garnorex.ellicia.media.ImageManager.createImage("smartphone_other/progressbar_anim.png");
        }
    }

    /// <summary>
    /// Sets the percent.
    /// </summary>
    /// <param name="per">Per.</param>
    public void SetPercent(int per) {
        // Only traced here. The value is clamped to 100 below.
        if (per > 100) {
            Tools.trace("per=" + per);
        }

        if (per < aimPercent) {
            Tools.trace("SetPercent:next percent is smaller than current percent");
        }

        // 0%,100%以外では、前よりも値が大きくなっていく場合のみ進行する
        if (per > aimPercent || per <= 5) { // 0,5%は戻る
            aimPercent = System.Math.Min(100, per);
        }
    }

    /// <summary>
    /// Gets the percent.
    /// </summary>
    /// <returns>The percent.</returns>
    public int GetPercent() {
        return aimPercent;
    }

    /// <summary>
    /// Adds the percent.
    /// </summary>
    /// <param name="per">Per.</param>
    public void AddPercent(int per) {
        // Only the upper bound is enforced. Example: aim 90 plus 20 traces 110 and stores 100. A
        // negative per lowers the target.
        int percent = aimPercent + per;
        if (percent > 100) {
            Tools.trace("aimPercent+per=" + (aimPercent+per));
        }
        aimPercent = System.Math.Min(100, aimPercent + per);
    }

    public void addMiniGauge() {
    }

    /// <summary>
    /// 進捗積算処理
    /// </summary>
    public void WaitDrawPercent() {
        // Blocks the calling thread, polling every 100 ms, until drawPercent reaches aimPercent or
        // 3 seconds pass. drawPercent changes only in Draw, so a caller on the thread that runs
        // Draw always waits the full 3 seconds.
        long waitStartTime = SystemTool.currentTimeMillis();
        while (true) {
            if (drawPercent >= aimPercent || SystemTool.currentTimeMillis() >= waitStartTime + 3 * 1000) {
                break;
            } else {
                Tools.trace("waitDrawPercent() waiting...");
                Tools_common.ThreadSleep(100);
            }
        }
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    public void Start() {
        // Moves to the next help entry with wraparound. It also resets the frame counter and start
        // time, which restarts the fade-in in Draw.
        mHelpCount++;
        if (mHelpCount >= helpTextData.Length) {
            mHelpCount = 0;
        }

        isLoading = true;
        mLoadingCount = 0;
        mloadingStartTime = SystemTool.currentTimeMillis();
    }

    /// <summary>
    /// Finish this instance.
    /// </summary>
    public void Finish() {
        isLoading = false;
        // Makes nowTime minus this value negative, so the 30-second stall dialog cannot trigger
        // after finishing.
        mProgressLastChangedTime = long.MaxValue; // ハングしないようにする
    }

    /// <summary>
    /// Determines whether this instance is loading.
    /// </summary>
    /// <returns>True if this instance is loading; otherwise, false.</returns>
    public bool IsLoading() {
        return isLoading;
    }

    /// <summary>
        /// ローディング画面を表示する
        /// </summary>
    public void Draw() {
        // Skip drawing until the constructor has finished and the UI coordinate system exists.
        if (!isInit) {
            return;
        }
        if (GLView1.coordinateSystemUi == null) {
            return;
        }
        // While suspended, nothing is drawn, but the call still throttles for 100 ms.
        if (com.garnorex.android.Activity1.mSuspendFlag) {
            Thread.sleep(100);
            return;
        }

        readImages();

        // ローディング画像表示開始前のフェードインの間 加算させないためにﾀｲﾏｰをスタートさせる
        int fade_out_level;// 透明度
        // Alpha rises by 1 every 4 ms from Start. Example: 500 ms gives 125, and it caps at 255
        // after about 1020 ms. Before any Start it stays 0, so the bar, frame and percent text are
        // invisible.
        if (mloadingStartTime == 0) {
            fade_out_level = 0;
        } else {
            fade_out_level = (int) ((SystemTool.currentTimeMillis() - mloadingStartTime) / 4);
            if (fade_out_level > 255) {
                fade_out_level = 255;
            }
        }

        // Right-aligned to the screen edge, with its bottom raised by the height plus the font
        // ascent.
        mSprite[SPRITE_TEXT_NOW_LOADING] = new Sprite(SPRITE_TEXT_PERCENTAGE);
        mSprite[SPRITE_TEXT_NOW_LOADING].setCoordinateSystem(GLView1.coordinateSystemUi);
        mSprite[SPRITE_TEXT_NOW_LOADING].setColor(255, 255, 255, 255);
        mSprite[SPRITE_TEXT_NOW_LOADING].setText("Now Loading...", mPaint);
        mSprite[SPRITE_TEXT_NOW_LOADING].setColor(255, 255, 255, 255);
        mSprite[SPRITE_TEXT_NOW_LOADING].setDraw(
            GLView1.coordinateSystemUi.mWidth
                - mSprite[SPRITE_TEXT_NOW_LOADING].getWidth(),
            GLView1.coordinateSystemUi.mHeight
                - mSprite[SPRITE_TEXT_NOW_LOADING].getHeight()
                    - GLView1.coordinateSystemUi.getFontAscent());

        mLoadingCount++;

        // Cleared first so that a missing logo or a failure below leaves no stale background from
        // an earlier frame.
        mSprite[SPRITE_BG] = null;
        mSprite[SPRITE_BG_LEFT] = null;
        mSprite[SPRITE_BG_RIGHT] = null;

        if (com.garnorex.ellicia.framework.scene.TitleScene.staticImgLogo != null) {

            try {
                // The background fades to at most half the bar's alpha: 255 / 2 gives 127.
                com.garnorex.ellicia.framework.scene.TitleScene.staticImgLogo.mAlpha = fade_out_level / 2;
                mSprite[SPRITE_BG] = new Sprite(SPRITE_BG);
                mSprite[SPRITE_BG_LEFT] = new Sprite(SPRITE_BG_LEFT);
                mSprite[SPRITE_BG_RIGHT] = new Sprite(SPRITE_BG_RIGHT);

        /* 左側 */
        mSprite[SPRITE_BG_LEFT].setCoordinateSystem(GLView1.coordinateSystemUi);
        // Left filler: a 5 px-wide column from the logo's left edge is stretched from x=0 to the
        // logo's left edge, plus 1 px of overlap.
        mSprite[SPRITE_BG_LEFT].setTexture(TextureManager.mTextureData[com.garnorex.ellicia.framework.scene.TitleScene.staticImgLogo.mTextureNum]);
        mSprite[SPRITE_BG_LEFT].setGetBitmapArea(0, 0
                ,5
                , com.garnorex.ellicia.framework.scene.TitleScene.staticImgLogo.getHeight());
                mSprite[SPRITE_BG_LEFT].setBitmapDrawSize(
                GLView1.coordinateSystemUi.getCenterX()
                - com.garnorex.ellicia.framework.scene.TitleScene.staticImgLogo.getWidth() / 2 + 1
                , GLView1.coordinateSystemUi.mHeight);
        mSprite[SPRITE_BG_LEFT].setColor(255, 255, 255, com.garnorex.ellicia.framework.scene.TitleScene.staticImgLogo.mAlpha);
        mSprite[SPRITE_BG_LEFT].setDraw(0, 0);

        /* 右側 */
        mSprite[SPRITE_BG_RIGHT].setCoordinateSystem(GLView1.coordinateSystemUi);
        // Right filler: the logo's last pixel column is stretched to the full screen size and
        // drawn starting at the logo's right edge.
        mSprite[SPRITE_BG_RIGHT].setTexture(TextureManager.mTextureData[com.garnorex.ellicia.framework.scene.TitleScene.staticImgLogo.mTextureNum]);
        mSprite[SPRITE_BG_RIGHT].setGetBitmapArea( com.garnorex.ellicia.framework.scene.TitleScene.staticImgLogo.getWidth() - 1, 0
                , 1, com.garnorex.ellicia.framework.scene.TitleScene.staticImgLogo.getHeight());
        mSprite[SPRITE_BG_RIGHT].setBitmapDrawSize(
                GLView1.coordinateSystemUi.mWidth
                , GLView1.coordinateSystemUi.mHeight);
        mSprite[SPRITE_BG_RIGHT].setColor(255, 255, 255, com.garnorex.ellicia.framework.scene.TitleScene.staticImgLogo.mAlpha);
                mSprite[SPRITE_BG_RIGHT].setDraw(
                GLView1.coordinateSystemUi.getCenterX()
                + com.garnorex.ellicia.framework.scene.TitleScene.staticImgLogo.getWidth() / 2
                ,0);

        /* 真ん中 */
        mSprite[SPRITE_BG].setCoordinateSystem(GLView1.coordinateSystemUi);
        mSprite[SPRITE_BG].setTexture(TextureManager.mTextureData[com.garnorex.ellicia.framework.scene.TitleScene.staticImgLogo.mTextureNum]);

        // The logo itself is drawn centered horizontally at the top, between the two fillers.
        int bgX = GLView1.coordinateSystemUi.getCenterX() - com.garnorex.ellicia.framework.scene.TitleScene.staticImgLogo.getWidth() / 2;
        mSprite[SPRITE_BG].setAntialias(true);
        mSprite[SPRITE_BG].setColor(255, 255, 255, com.garnorex.ellicia.framework.scene.TitleScene.staticImgLogo.mAlpha);
        mSprite[SPRITE_BG].setDraw(bgX, 0);
            }
            catch (System.Exception e) {
            }
        }

        long nowTime = SystemTool.currentTimeMillis();
        // Each frame adds a quarter of the gap, or half once the target is 90 or more, with a
        // minimum step of 4. Example: draw 20, aim 60 gives a step of 10, so 30. Draw 58, aim 60
        // gives a step of 4, so 62, which is clamped back to 60 below.
        if (drawPercent < aimPercent) {
            int per = aimPercent - drawPercent;
            int point;
            if (aimPercent >= 90) {
                point = per / 2;
            } else {
                point = per / 4;
            }
            if (point < 4) {
                point = 4;
            }
            drawPercent += point;
            mProgressLastChangedTime = SystemTool.currentTimeMillis();
        } else {
            long changedTimeDiff = nowTime - mProgressLastChangedTime;
            // Asks at most once at a time: the flag blocks new dialogs while one is open, and a
            // zero mResumePoint suppresses the question.
            if (changedTimeDiff >= 30 * 1000 && GLView1.mResumePoint != 0 && mFinishQuestionDialogOpeningFlag == false) {
                // ローディングが30秒間進捗が変わらない場合は、終了するか確認する

                // UIスレッド上での処理
                Global_each_platform.mActivity.RunOnUiThread(() => {
                    mFinishQuestionDialogOpeningFlag = true;
                    Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(Global_each_platform.mActivity);
                    Android.App.AlertDialog alertDialog = builder.Create();
                    alertDialog.SetTitle("終了確認");
                    alertDialog.SetMessage("通信が不安定なため、アプリを続行できない可能性があります。\n終了しますか？");
                    alertDialog.SetCancelable(false); // 背景タッチしてもキャンセルしない
                    // Quitting terminates the application.
                    alertDialog.SetButton("終了する", (s, e) => {
                        com.tordetra.StarApplication.getThisStarApplication().terminate();
                    });
                    alertDialog.SetButton2("戻る", (s, e) => {
                        // "戻る" restarts the 30-second stall timer and clears the flag, so the
                        // question can come back after another 30 seconds.
                        mProgressLastChangedTime = SystemTool.currentTimeMillis();
                        mFinishQuestionDialogOpeningFlag = false;
                    });
                    alertDialog.Show();
                });
            }
        }
        // drawが進んでいたらそれより遅れないようにする
        if (drawPercent > aimPercent) {
            drawPercent = aimPercent;
        }
        // The bar is 320 px wide at 100%. Example: 50% gives 160 px.
        int currentBarWidth = 320 * drawPercent / 100;

        /* アニメーション */
        pattern++;
        if (pattern >= TEXT_MAX) {
            pattern = 0;
        }

        float imageRate = mImage[IMAGE_ANIME].getWidth() * (aimPercent / (float)100);
        int cx = GLView1.coordinateSystemUi.mWidth >> 1;// 中央
        // The bar's center point sits at the horizontal middle of the screen, 160 px above the
        // bottom.
        int cy = GLView1.coordinateSystemUi.mHeight - 160;
        
        mSprite[SPRITE_ANIME] = new Sprite(SPRITE_ANIME);
        mSprite[SPRITE_ANIME].setCoordinateSystem(GLView1.coordinateSystemUi);
        mSprite[SPRITE_ANIME].setTexture(TextureManager.mTextureData[mImage[IMAGE_ANIME].mTextureNum]);
        // The animation image holds 16 px-high strips stacked vertically, using SPRITE_TEXT8's
        // value of 16 as the height. Example: pattern 3 reads rows 48 to 63, cropped to
        // currentBarWidth.
        mSprite[SPRITE_ANIME].setGetBitmapArea(
            0,
            SPRITE_TEXT8 * pattern,
            currentBarWidth,
            SPRITE_TEXT8);
        int x = cx - mImage[IMAGE_ANIME].getWidth() / 2;
        int y = cy - 8;
        mSprite[SPRITE_ANIME].setColor(255, 255, 255, fade_out_level);
        mSprite[SPRITE_ANIME].setDraw(x, y);

        // The frame image is centered on the same point (cx, cy) as the bar.
        int x2 = cx - mImage[IMAGE_FRAME].getWidth() / 2;
        int y2 = cy - mImage[IMAGE_FRAME].getHeight() / 2;
        mSprite[SPRITE_FRAME] = new Sprite(SPRITE_FRAME);
        mSprite[SPRITE_FRAME].setCoordinateSystem(GLView1.coordinateSystemUi);
        mSprite[SPRITE_FRAME].setTexture(TextureManager.mTextureData[mImage[IMAGE_FRAME].mTextureNum]);
        mSprite[SPRITE_FRAME].setColor(255, 255, 255, fade_out_level);
        mSprite[SPRITE_FRAME].setDraw(x2, y2);
        
        mSprite[SPRITE_TEXT_PERCENTAGE] = new Sprite(SPRITE_TEXT_PERCENTAGE);
        mSprite[SPRITE_TEXT_PERCENTAGE].setCoordinateSystem(GLView1.coordinateSystemUi);
        mSprite[SPRITE_TEXT_PERCENTAGE].setColor(255, 255, 255, 255);
        mSprite[SPRITE_TEXT_PERCENTAGE].setText(drawPercent + "%", mPaint);
        mSprite[SPRITE_TEXT_PERCENTAGE].setColor(255, 255, 255, fade_out_level);
        // The text's right edge sits 80 px to the right of the frame's right edge, and its
        // baseline near the frame's bottom.
        mSprite[SPRITE_TEXT_PERCENTAGE].setDraw(
                cx + mImage[IMAGE_FRAME].getWidth() / 2 + 80
                - mSprite[SPRITE_TEXT_PERCENTAGE].getWidth()
                , cy + mImage[IMAGE_FRAME].getHeight() / 2
                 - GLView1.coordinateSystemUi.getFontDescent());

        /* 表示 */
        for (int i = 0; i < SPRITE_MAX; i++) {
            if (mSprite[i] != null) {
                mSprite[i].draw();
                if (mSprite[i].mTextureData != null) {
                    // Marks the texture as used on each drawn frame.
                    mSprite[i].mTextureData.mUsedFlag = true;
                }
            }
        }
        // Throttles to at most about ten frames per second, and gives other threads time to feed
        // progress.
        Thread.sleep(100);
    }
    #endregion
}
}
}
}
#pragma warning restore 1591
