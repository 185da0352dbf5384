/*
 * Shows rotating banners at the top of the title screen, using a list fetched on a background
 * thread. The first frame without a web view starts loadBanner, and until loading clears only the
 * open-menu overlay is drawn. After that a state machine runs. START slides the chosen image down
 * from above. STOP holds it for about three seconds and accepts a tap that opens its linked page.
 * MOVE scrolls the next image in and then goes back to STOP. dispose releases the images, and
 * loadBanner releases them again if it finishes after dispose.
 */
using System;
using com.garnorex.ellicia.framework.scene;
using com.tordetra.ui;
using com.garnorex.ellicia.media;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using com.garnorex.ellicia.master;


namespace com.garnorex.ellicia.framework.job.title
{
    /// <summary>
    /// タイトル画面のバナー制御クラスです。
    /// </summary>
    public class TitleBanner : Job
    {
        #region 定数
        /// <summary>バナーの状態を表します。</summary>
        enum bannerState { START, STOP, MOVE };
        #endregion 定数

        /// <summary>
        /// Scene whose state, web view flag and logo control what is drawn and when taps are read.
        /// </summary>
        private TitleScene titleScene = null;
        /// <summary>
        /// Loader thread; it stays null until the first frame with no web view, so loading starts
        /// only once.
        /// </summary>
        private Thread mThread;
        /// <summary>
        /// Room for up to 20 banners; bannerImages, URLlist and transitionFlag share the same
        /// indexes.
        /// </summary>
        private Image[] bannerImages;
        private string[] URLlist;
        private bool[] transitionFlag;
        /// <summary>
        /// Number of banners loaded; the rotation wraps back to 0 at this count.
        /// </summary>
        private int bannarMax = 0;

        /// <summary>
        /// Vertical offset: negative while sliding in during START, and from 0 up to 100 during
        /// MOVE.
        /// </summary>
        private int bannerY = 0;
        /// <summary>
        /// Every banner is drawn 100 high, and its width is scaled to match.
        /// </summary>
        private int bannerSizeY = 100;
        /// <summary>
        /// Pixels moved per frame, so a 100-pixel scroll in MOVE takes 10 frames.
        /// </summary>
        private int speed = 10;

        private bannerState state;

        /// <summary>
        /// Measures how long the current banner has been held in STOP.
        /// </summary>
        private Stopwatch timer;
        /// <summary>
        /// Index of the banner being shown; the loader picks it at random.
        /// </summary>
        private int currentImageID;
        private int nextImageID;

        /// <summary>
        /// Set by dispose so that a loader still running releases its images when it ends.
        /// </summary>
        private bool disposedFlag = false;
        /// <summary>
        /// Written on the loader thread and read in onExecute; the loader clears it only after
        /// every entry has been parsed.
        /// </summary>
        private bool loading = false;

        #region メソッド
        /// <summary>エラー番号を返します。</summary>
        public string errorName()
        {
            return "TitleBanner";
        }
        /// <summary>コンストラクタです。</summary>
        /// <param name="ts">タイトルシーンオブジェクト</param>
        public TitleBanner(TitleScene ts)
        {
            titleScene = ts;
            timer = new Stopwatch();
            state = bannerState.START;
        }

        /// <summary>機能を実行します。</summary>
        /// <param name="gt">ゲームスレッド</param>
        public bool onExecute(GameThread gt)
        {
            // While the scene draws a web view, nothing here runs: no thread start, no banner and
            // no overlay.
            if (titleScene.drawingWebViewFlag)
            {
                return true;
            }

            if (null == mThread)
            {
                // Set before the thread starts, so frames that come before the loader runs still
                // skip the banner.
                loading = true;
                mThread = new Thread(loadBanner);
                mThread.Start();
            }

            if (!loading)
            {
                switch (state)
                {
                    case bannerState.START:
                        // A missing image returns early, which also skips the open-menu overlay
                        // for that frame.
                        if (bannerImages[currentImageID] == null)
                        {
                            Tools.trace("this.bannerImages[currentImageId] is null");
                            return true;
                        }
                        int w = bannerImages[currentImageID].getWidth();
                        int h = bannerImages[currentImageID].getHeight();
                        // Slides down by speed each frame: an image 120 high starts at -120 and
                        // reaches 0 after 12 frames; the next frame keeps it at 0, starts the
                        // timer and switches to STOP.
                        if (bannerY < 0)
                        {
                            bannerY += speed;
                        }
                        else
                        {
                            bannerY = 0;
                            timer.Start();
                            state = bannerState.STOP;
                        }
                        Sprite logoSprite = SpriteManager.createSprite();
                        logoSprite.setCoordinateSystem(GLView1.coordinateSystemUi);
                        logoSprite.setTexture(TextureManager.mTextureData[bannerImages[currentImageID].mTextureNum]);
                        logoSprite.setGetBitmapArea(0, 0, w, h);
                        // Scales to a height of 100: an image 200 high gives a rate of 0.5, so it
                        // is drawn at half the sprite's width.
                        float rate = (float)100 / h;
                        float _r = logoSprite.getWidth() * rate;
                        logoSprite.setBitmapDrawSize((int)_r, bannerSizeY);
                        // Centred horizontally in UI coordinates at the current sliding Y.
                        logoSprite.setDraw(GLView1.coordinateSystemUi.getCenterX() - logoSprite.getWidth()/ 2, bannerY);
                        break;
                    case bannerState.STOP:
                        int imgW = bannerImages[currentImageID].getWidth();
                        int imgH = bannerImages[currentImageID].getHeight();
                        // The tap button is shown and read only while the menu is not open.
                        if (TitleScene.STATE_OPEN_MENU != titleScene.state)
                        {
                            SmartphoneUIFlag.show(83);
                            // Opening a page needs a pressed key, a stored URL and a true
                            // transition flag for the current banner; the scene changes through
                            // reserveScene.
                            if (ButtonManager.mVirtualKey.getPushState(46) && URLlist[currentImageID] != null && transitionFlag[currentImageID])
                            {
                                WebViewScene webViewTmp = new WebViewScene();
                                webViewTmp.SetType(WebViewScene.OpenURLType.BANNER);
                                webViewTmp.setBannerUrl(URLlist[currentImageID]);
                                Ellicia.gameThread.reserveScene = webViewTmp;
                            }
                        }
                        TimeSpan t = timer.Elapsed;
                        // Seconds is the whole-seconds part of the elapsed time; once it reaches
                        // 3, the next banner is chosen and the timer is reset.
                        if (t.Seconds >= 3)
                        {
                            nextImageID = currentImageID + 1;
                            // Wraps after the last banner: with 4 banners, index 3 goes back to 0.
                            if (nextImageID >= bannarMax)
                            {
                                nextImageID = 0;
                            }
                            timer.Reset();
                            // With one banner, or when the next image is missing, the timer
                            // restarts and the same banner is held for another 3 seconds.
                            if ((currentImageID != nextImageID) && (bannerImages[nextImageID] != null))
                            {
                                // MOVE starts at 0, so the outgoing banner is still drawn whole on
                                // its first frame.
                                bannerY = 0;
                                state = bannerState.MOVE;
                            }
                            else
                            {
                                timer.Start();
                            }
                        }
                        Sprite sp = SpriteManager.createSprite();
                        sp.setCoordinateSystem(GLView1.coordinateSystemUi);
                        sp.setTexture(TextureManager.mTextureData[bannerImages[currentImageID].mTextureNum]);
                        sp.setGetBitmapArea(0, 0, imgW, imgH);
                        float ratio = (float)100 / imgH;
                        int bitmapDrawWidth = (int)(sp.getWidth() * ratio);
                        sp.setBitmapDrawSize(bitmapDrawWidth, bannerSizeY);
                        // Always drawn at y 0, since STOP is entered only after the slide-in or a
                        // scroll has finished.
                        sp.setDraw(GLView1.coordinateSystemUi.getCenterX() - sp.getWidth() / 2, 0);
                        break;
                    case bannerState.MOVE:
                        int imgW1 = bannerImages[currentImageID].getWidth();
                        int imgH1 = bannerImages[currentImageID].getHeight();
                        int imgW2 = bannerImages[nextImageID].getWidth();
                        int imgH2 = bannerImages[nextImageID].getHeight();
                        Sprite sp1 = SpriteManager.createSprite();
                        sp1.setCoordinateSystem(GLView1.coordinateSystemUi);
                        sp1.setTexture(TextureManager.mTextureData[bannerImages[currentImageID].mTextureNum]);
                        float ratio1 = (float)100 / imgH1;
                        float bitmapDrawWidth1 = sp1.getWidth() * ratio1;
                        // The outgoing banner is cut from the bottom and pushed down: at bannerY
                        // 30 with an image 200 high, its top 140 rows are drawn 70 high at y 30.
                        sp1.setGetBitmapArea(0, 0, imgW1, imgH1 - (int)(bannerY * (imgH1 / 100.0f)));
                        sp1.setBitmapDrawSize((int)bitmapDrawWidth1, bannerSizeY - bannerY);
                        sp1.setDraw(GLView1.coordinateSystemUi.getCenterX() - sp1.getWidth() / 2, bannerY);
                        Sprite sp2 = SpriteManager.createSprite();
                        sp2.setCoordinateSystem(GLView1.coordinateSystemUi);
                        sp2.setTexture(TextureManager.mTextureData[bannerImages[nextImageID].mTextureNum]);
                        // The incoming banner shows its bottom rows: with the same numbers, rows
                        // 140 to 199 are drawn 30 high at y 0, using the outgoing banner's width.
                        sp2.setGetBitmapArea(0, imgH2 - (int)(bannerY * (imgH2 / 100.0f)), imgW2, (int)(bannerY * (imgH2 / 100.0f)));
                        sp2.setBitmapDrawSize((int)bitmapDrawWidth1, bannerY);
                        sp2.setDraw(GLView1.coordinateSystemUi.getCenterX() - sp2.getWidth() / 2, 0);
                        // Once bannerY reaches 100, the next frame keeps it there, makes the
                        // incoming banner current and restarts the hold.
                        if (bannerY < bannerSizeY)
                        {
                            bannerY += speed;
                        }
                        else
                        {
                            bannerY = bannerSizeY;
                            currentImageID = nextImageID;
                            timer.Start();
                            state = bannerState.STOP;
                        }
                        break;
                }
            }

            // In the open-menu state a translucent rectangle with alpha 178 is drawn, even before
            // any banners have loaded.
            if (TitleScene.STATE_OPEN_MENU == titleScene.state)
            {
                int logoX = GLView1.coordinateSystemUi.getCenterX() + TitleScene.staticImgLogo.getWidth() / 2;
                int sideSpace = GLView1.coordinateSystemUi.mWidth - logoX;
                Sprite sp = SpriteManager.createSprite();
                sp.setCoordinateSystem(GLView1.coordinateSystemUi);
                sp.setColor(0x4f, 0x43, 0x37, 178);
                sp.setRect(GLView1.coordinateSystemUi.mWidth, GLView1.coordinateSystemUi.mHeight);
                // logoX + sideSpace equals mWidth, so the left edge is mWidth - 208 +
                // mOffsetRight.
                sp.setDraw(logoX + sideSpace - 208 + GLView1.mOffsetRight, 0);
            }
            return true;
        }

        /// <summary>
        /// Runs on mThread. It posts the platform fields and the stored ID and token to the topic
        /// list endpoint, then reads each object in the response as one banner.
        /// </summary>
        private void loadBanner()
        {
            try
            {
                loading = true;
                String content = "platform_code=android";
                content += "&garnorex_id=" + Setting.garnorexID;
                content += "&garnorex_token=" + Setting.garnorexToken;
                content += "&distribution_code=googleplay";
                String wURL = Tools_common.replaceURLtoHTTPS(com.garnorex.ellicia.config.NetworkConfig.DOMAIN_URL + "/api/getTopicList");
                string response = CommonInitialize.GetResponse(wURL, content);
                StringReader sr = new StringReader(response);
                bannerImages = new Image[20];
                URLlist = new string[20];
                transitionFlag = new bool[20];
                string text = null;
                // Each object is taken as the text from a "{" to the first "}" after it, and that
                // text is then parsed as a table.
                string startText = "{";
                int i = 0;
                int startTextIndex = response.IndexOf(startText);
                while (0 <= startTextIndex)
                {
                    int searchIndex = startTextIndex + startText.Length;
                    // The scan stops when a "{" is the last character of the response.
                    if (searchIndex >= response.Length)
                    {
                        break;
                    }
                    int endTextIndex = response.IndexOf("}", startTextIndex);
                    text = response.Substring(startTextIndex, (endTextIndex - startTextIndex) + 1);
                    //Regexのメソッドを静的に呼び出してUnicodeを置き換える Stringで返ってくる
                    text = Regex.Replace(text, @"\\u(?<code>[0-9a-fA-F]{4})", Replace);

                    JsonParser jp = new JsonParser();
                    System.Collections.Hashtable ht = jp.Parse(text);
                    // Each entry must have banner_image_name; transition_page may be missing, and
                    // transition_flg is read as a bool.
                    string imageURL = (string)ht["banner_image_name"];
                    byte[] wDownloadData = Tools_common._DownloadResource(imageURL);
                    if (wDownloadData == null)
                    {
                        // A failed download returns at once, before loading is cleared, so no
                        // banners are shown for this run.
                        return;
                    }
                    java.io.InputStream wImageAsStream = new java.io.InputStream(wDownloadData);
                    // i goes up only after a successful download, so the matching URL and flag are
                    // stored at i - 1.
                    bannerImages[i++] = ImageManager.createImage(wImageAsStream);
                    wImageAsStream.close();
                    string url = (string)ht["transition_page"];
                    if (url != null)
                    {
                        // Every "//" becomes "/"; for example "a//b" becomes "a/b".
                        url = url.Replace("//", "/");
                        URLlist[i - 1] = url;
                    }
                    bool flag = (bool)ht["transition_flg"];
                    transitionFlag[i - 1] = flag;
                    startTextIndex = response.IndexOf(startText, searchIndex);
                }
                // If no entries were found, bannarMax is 0 and rnd.Next(0) returns 0, so the null
                // image below is only traced.
                bannarMax = i;
                loading = false;
                System.Random rnd = new System.Random();
                currentImageID = rnd.Next(bannarMax);
                if (bannerImages[currentImageID] != null)
                {
                    // The chosen banner starts one full image height above the top, ready for
                    // START to slide it down.
                    bannerY = -(bannerImages[currentImageID].getHeight());
                }
                else
                {
                    Tools.trace("the bannerImage is null");
                }
            }
            catch (Exception)
            {
                // Any exception, such as a malformed entry or a missing transition_flg, is only
                // traced.
                Tools.trace("error in loading title banner thread");
            }
            // Reached after a normal finish or a traced exception; if dispose has already run,
            // images loaded since then are released here.
            if (disposedFlag)
            {
                deleteBannerImages();
            }
        }

        private static String Replace(Match m)
        {
            //16進数を数値に置き換えてから文字コードから文字を取得し、文字列で返す
            int code = System.Convert.ToInt32(m.Groups["code"].Value, 16);
            return ((char)code).ToString();
        }

        private void imageMove(int id)
        {
        }

        /// <summary>終了処理です。</summary>
        public void dispose()
        {
            // The flag is set first, so a loader that finishes after this point releases its own
            // images too.
            disposedFlag = true;
            deleteBannerImages();
        }
        /// <summary>
        /// Static, so the lock is shared by every TitleBanner instance.
        /// </summary>
        private static object lockObject = new object();
        /// <summary>取得したバナー画像を削除します。</summary>
        private void deleteBannerImages()
        {
            try
            {
                // dispose and the loader's final release can both get here; the lock and the
                // nulling mean each image is disposed only once.
                lock(lockObject)
                {
                    if (bannerImages != null)
                    {
                        for (int i = 0; i < bannerImages.Length; i++)
                        {
                            if (bannerImages[i] != null)
                            {
                                bannerImages[i].dispose();
                                bannerImages[i] = null;
                                Tools.trace("titlebanner[" + i + "] is disposed");
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                //Do Nothing.
            }
            
        }
        #endregion メソッド
    }
}
