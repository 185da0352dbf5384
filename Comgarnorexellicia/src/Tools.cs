/*
 * Groups static Android helpers for text measurement, key mapping, bitmap decoding, screenshots,
 * device status, web views, a self-update download and push-registration bookkeeping. Most members
 * stand alone, but two groups share static state. Screenshots are armed by setScreenShot or
 * setScreenShotUiOff, which store the FieldScene used for chat messages. screenShotExecute or
 * SaveScreenShotUiOff then read the GL framebuffer, add a caption, save a JPEG and free the
 * bitmap. The update runs DownloadNewApk, then ResponceCallback and a ReadCallback loop on async
 * callbacks, while polling UpdateExcute catches stalls and shows failure dialogs, all coordinated
 * through updateState.
 */
using System;

using System.Collections.Generic;
using System.Text;
using com.garnorex.ellicia.framework.scene;
using Android.Media;
using System.Net;
using System.IO;
using Java.Security;
using Java.Net;
using com.garnorex.android;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.data.field;
using Android.App;
using Android.OS;
using Android.Graphics;
using Android.Runtime;
using Com.Example.Uuidsample;
using OpenTK.Platform.Android;
using Android.Views;
using Android.Net;
using Java.IO;
using Android.Content;
using Android.Util;
using Android.Webkit;
using Android.Widget;
using Android.Content.PM;

namespace com.garnorex.ellicia
{
    class Tools
    {
        /// <summary>
        /// Set by setScreenShot and cleared by screenShotExecute when the capture runs; while it is
        /// true, each screenShotExecute call advances screenShotFrameCount.
        /// </summary>
        private static bool mScreenShotExecuteFlag = false;
        /// <summary>
        /// Counts screenShotExecute calls since arming; the capture happens when it reaches 3, so
        /// the third call after setScreenShot saves the image.
        /// </summary>
        private static int screenShotFrameCount = 0;
        /// <summary>
        /// Raised by setScreenShotUiOff; the capture itself happens only when SaveScreenShotUiOff
        /// is called.
        /// </summary>
        public static bool isUIOffScreenShot = false;

        /// <summary>
        /// _c, _p and _b are only read by DrawBitmap, so they must be assigned before it runs.
        /// </summary>
        private static Canvas _c;
        private static Paint _p;
        private static Bitmap _b;

        /// <summary>
        /// Persists across saves so numbering continues; SaveBitmap advances it past any file name
        /// that already exists.
        /// </summary>
        private static int ssCount = 0;//スクリーンショットのカウンター
        /// <summary>
        /// Scene passed to the chat log when screenshot results are reported; either arming method
        /// sets it, so it must be set before SaveBitmap runs.
        /// </summary>
        private static FieldScene s_fs;

        /// <summary>
        /// Holds a captured bitmap only during a save; it is recycled, disposed and set back to
        /// null right after SaveBitmap.
        /// </summary>
        public static Bitmap mScreenShotBitmap;

        public static bool gpuRenderingDialogCheckFlag = true;

        public static string getPhoneName()
        {
            return Android.OS.Build.Model;
        }

        public static string getPhoneOsVersion()
        {
            return Android.OS.Build.VERSION.Release;
        }

        /// <summary>
        /// Reports false whatever the input method state is.
        /// </summary>
        public static bool checkImeOn()
        {
            return false;
        }

        /// <summary>
        /// The body is empty, so no trace call in this class produces output, although the argument
        /// strings are still built.
        /// </summary>
        public static void trace(string str)
        {
        }
        
        public static void TraceLog(string tag, string msg) {
		}

        /// <summary>
        /// 文字列の表示に必要な上部空白部の境界線を返す
        /// </summary>
        /// <param name="fontSize"></param>
        /// <returns></returns>
        public static float getAscent(int fontSize)
        {
            // Sets TextSize on the paint from GetPaint and leaves it at that size. Ascent is
            // negative, measured upward from the baseline; a result of -22 means glyphs reach 22
            // pixels above it.
            Paint paint = Global_each_platform.GetPaint();
            paint.TextSize = fontSize;
            return paint.Ascent();
        }

        /// <summary>
        /// 文字列の表示に必要な下部空白部の境界線を返す
        /// </summary>
        /// <param name="fontSize"></param>
        /// <returns></returns>
        public static float getDescent(int fontSize)
        {
            // Descent is positive, measured downward from the baseline; together with ascent it
            // bounds a line, e.g. -22 and 6 give 28 pixels.
            Paint paint = Global_each_platform.GetPaint();
            paint.TextSize = fontSize;
            return paint.Descent();
        }

        public static bool FloatEquals(float objA, float objB, float tolerance)
        {
            // Inclusive at both ends: objA 1.0, objB 1.05 and tolerance 0.05 give true. A negative
            // tolerance leaves an empty range, so the result is false.
            if (objA - tolerance <= objB && objB <= objA + tolerance)
                return true;
            return false;
        }

        public static int getTextWidth(string text, int fontSize)
        {
            Paint paint = Global_each_platform.GetPaint();
            paint.TextSize = fontSize;
            // MeasureText returns a float and the cast truncates, so 30.7 becomes 30, whereas
            // getFixedTextWidth rounds up.
            return (int)paint.MeasureText(text);
        }

        /// <summary>
        /// Sets the paint size, then defers to the Paint overload, which counts each character as
        /// either half or full width.
        /// </summary>
        public static int getFixedTextWidth(String text, int fontSize)
        {
            Paint paint = Global_each_platform.GetPaint();  // チャットの末尾スペース等の幅取得目的のPaintなのであまり影響ないかも

            paint.TextSize = fontSize;
            return getFixedTextWidth(text, paint);
        }

        /// <summary>
        /// Classifies each character as half or full width and adds the fixed width of its class
        /// instead of its real glyph width, so strings with the same mix of classes get the same
        /// width.
        /// </summary>
        public static int getFixedTextWidth(String text, Paint paint)
        {
            float two_bytes_font_width = get2BytesFontWidth(paint);        // 全角の文字幅
            float one_bytes_font_width = two_bytes_font_width / 2;         // 半角の文字幅

            // With a full width of 20, the half width is 10 and the threshold 15.
            float font_width_thereshold = (two_bytes_font_width + one_bytes_font_width) / 2;    // 全角半角の閾値

            float fontWidth = 0;
            for (int i = 0; i < text.Length; i++)
            {
                float charwidth = 0;
                int plus = 0;

                String charstr = text.Substring(i, 1);

                // checkTag looks at the text from i onward; when it returns a tag, the tag's text
                // counts as one unit and plus skips its remaining characters.
                TextTag twtext = TextTag.checkTag(text.Substring(i));
                if (twtext != null)
                {
                    plus = twtext.mText.Length - 1;
                    // An emoji tag counts as one full width; other tag kinds fall through and are
                    // measured by their first character only.
                    if (twtext.mKind.Equals("emoji"))
                    {
                        charwidth = one_bytes_font_width * 2;
                    }
                }
                if (charwidth == 0)
                {
                    float work_str_width = paint.MeasureText(charstr);
                    // With threshold 15, a character measuring 12 counts as 10 and one measuring
                    // 18 counts as 20.
                    if (work_str_width < font_width_thereshold)
                    {
                        charwidth = one_bytes_font_width;
                    }
                    else
                    {
                        charwidth = two_bytes_font_width;
                    }
                }

                fontWidth += charwidth;

                // plus is mText.Length - 1 and the loop's own increment adds the final 1, so a
                // 7-character tag moves i forward by 7 in all.
                i = i + plus;

            }

            // Rounds up to a whole pixel: 30.4 becomes 31 while 30.0 stays 30, so the result is
            // never smaller than the float sum.
            int retFontWidth = (int)fontWidth;
            if (retFontWidth < fontWidth)
            {
                ++retFontWidth;
            }
            return retFontWidth;
        }

        public static byte[] ReadByteArray(System.String fileName)
        {
            // The name is resolved under res/ in the zip read by Tools_common.
            return Tools_common.ReadBufferFromZipFile("res/" + fileName);
        }

        public static int convertKeyCodeAndroidToDocomo(Android.Views.Keycode keyCode)
        {
            // Maps digits, the D-pad and a few letter and edit keys to fixed integers; any key not
            // listed returns 0, the same value as Num0.
            int key = 0;

            switch (keyCode)
            {
                case Keycode.Num0:
                    key = 0;
                    break;
                case Keycode.Num1:
                    key = 1;
                    break;
                case Keycode.Num2:
                    key = 2;
                    break;
                case Keycode.Num3:
                    key = 3;
                    break;
                case Keycode.Num4:
                    key = 4;
                    break;
                case Keycode.Num5:
                    key = 5;
                    break;
                case Keycode.Num6:
                    key = 6;
                    break;
                case Keycode.Num7:
                    key = 7;
                    break;
                case Keycode.Num8:
                    key = 8;
                    break;
            	case Keycode.Num9:
                    key = 9;
                    break;
                case Keycode.DpadLeft:
                    key = 16;
                    break;
                case Keycode.DpadRight:
                    key = 18;
                    break;
                case Keycode.DpadUp:
                    key = 17;
                    break;
                case Keycode.DpadDown:
                    key = 19;
                    break;
                case Keycode.DpadCenter:
                    key = 20;
                    break;

                // A, S, D and F map to 21, 22, 10 and 11; Enter below also maps to 22, the same as
                // S.
                case Keycode.A:
                    key = 21;
                    break;
                case Keycode.S:
                    key = 22;
                    break;
                case Keycode.D:
                    key = 10;
                    break;
                case Keycode.F:
                    key = 11;
                    break;
                case Keycode.Del:
                    key = 32;
                    break;
                case Keycode.Enter:
                    key = 22;
                    break;

            }
            return key;
        }

        public static Android.Graphics.Bitmap createBitmapFromByteArray(byte[] byteArray)
        {
            trace(@"Tools_android:createBitmapFromArray() start");

            // A null array returns null before any decoding, so callers must handle null.
            if (byteArray == null)
            {
                trace("byteArray[] is null");
                return null;
            }

            BitmapFactory.Options opts = new BitmapFactory.Options();

            // InScaled false keeps the decoded size equal to the image's pixel size instead of
            // scaling it by screen density; ARGB_8888 is only a preference for the decoder.
            opts.InScaled = false;
            opts.InPreferredConfig = Bitmap.Config.Argb8888;
            trace("before DecodeByteArray");
            Android.Graphics.Bitmap bitmap = BitmapFactory.DecodeByteArray(byteArray, 0, byteArray.Length, opts);

            bool isConvert = false;

            //byteCountが32なら１ピクセルで使用しているバイト数が32bitとうこと
            //byteCountが16なら１ピクセルで使用しているバイト数が16bitとうこと
            int byteCount = bitmap.RowBytes / bitmap.Width;
            trace("byteCount=" + byteCount);
            // Only a value of exactly 32 keeps the decoded bitmap as is; every other value goes
            // through the copy below.
            if (byteCount == 32)
            {
                isConvert = false;
            }
            else
            {
                isConvert = true;
            }

            if (isConvert)
            {
                trace("after DecodeByteArray");
                // Redraws the image into a new ARGB_8888 bitmap so the result has a known 32-bit
                // layout, then recycles the source, since only the copy is returned.
                Android.Graphics.Bitmap bitmap2 = Android.Graphics.Bitmap.CreateBitmap(bitmap.Width, bitmap.Height, Bitmap.Config.Argb8888);
                Android.Graphics.Canvas canvas = new Android.Graphics.Canvas(bitmap2);
                Android.Graphics.Paint paint = new Android.Graphics.Paint();

                canvas.DrawBitmap(bitmap, 0, 0, paint);
                canvas.Dispose();
                paint.Dispose();
                bitmap.Recycle();
                bitmap.Dispose();
                opts.Dispose();
                trace(@"Tools_android:createBitmapFromArray() end");

                return bitmap2;
            }
            else
            {
                opts.Dispose();
                trace(@"Tools_android:createBitmapFromArray() end");
                return bitmap;
            }
        }

        private static void DrawBitmap()
        {
            // Draws _b onto _c with _p, then calls FinishAction on the platform layer.
            _c.DrawBitmap(_b, 0, 0, _p);
            Global_each_platform.FinishAction();
        }

        /// <summary>
        /// メモリの空き容量を返す
        /// </summary>
        /// <returns></returns>
        public static long getFreeMemory()
        {
            Java.Lang.Runtime runTime = Java.Lang.Runtime.GetRuntime();
            // Heap limit minus bytes in use (total minus free): max 256 MB, total 100 MB and free
            // 20 MB give 176 MB, which includes room the heap could still grow into.
            long maxM = runTime.MaxMemory() - (runTime.TotalMemory() - runTime.FreeMemory());
            return maxM;
        }

        static public void draw_rect(Canvas canvas, int x, int y, int width, int height, Paint paint)
        {
            // Converts width and height to the right and bottom edges DrawRect expects; x 10 with
            // width 5 gives a right edge of 15.
            canvas.DrawRect(x, y, x + width, y + height, paint);
        }


        static public void draw_text(Canvas canvas, string str, int x, int y , Paint paint)
        {
            // A null string draws nothing and leaves the paint untouched.
            if(str == null){
				return;
			}
            bool localPaintUsed = false;
            if (paint == null)
            {
                paint = new Android.Graphics.Paint();
                localPaintUsed = true;  // 必要以上にローカル変数でのPaintが生成されないか監視したいのでフラグを残しておく
            }

            // A paint passed in is changed: its typeface is replaced, and AntiAlias is left false
            // after drawing, whatever it was before.
            paint.SetTypeface( Global_each_platform.getTypeface());
            paint.AntiAlias = true;
            // Ascent is negative, so adding -Ascent makes y the top of the text: with y 100 and
            // ascent -20 the baseline is at 120.
            canvas.DrawText(str, x, y + -paint.Ascent(), paint);
            paint.AntiAlias = false;

            if (localPaintUsed)
            {
                paint.Dispose();
            }
        }


        /// <summary>
        /// スクリーンショット
        /// </summary>
        public static void setScreenShot(FieldScene fs)
        {
            // Arms a delayed capture; calling it again before the capture fires restarts the
            // three-call countdown.
            mScreenShotExecuteFlag = true;
            screenShotFrameCount = 0;
            s_fs = fs;
        }

        /// <summary>
        /// スクリーンショット実行
        /// </summary>
        public static void screenShotExecute()
        {
            if (mScreenShotExecuteFlag)
            {
                screenShotFrameCount++;
                if (screenShotFrameCount >= 3)
                {
                    mScreenShotExecuteFlag = false;
                    // getScreenBitmap reads the GL framebuffer, so this must run on the thread
                    // that owns the GL context.
                    mScreenShotBitmap = getScreenBitmap();
                    SaveBitmap(mScreenShotBitmap);
                    // Recycle frees the pixel memory at once, and the field is cleared so nothing
                    // can use the recycled bitmap.
                    mScreenShotBitmap.Recycle();
                    mScreenShotBitmap.Dispose();
                    mScreenShotBitmap = null;
                }
            }

        }

        /// <summary>
        /// スクリーンショット
        /// </summary>
        public static void setScreenShotUiOff(FieldScene fs)
        {
            // Records only the request and the scene, with no countdown; the image is taken when
            // SaveScreenShotUiOff is called.
            isUIOffScreenShot = true;
            s_fs = fs;
        }

        public static void SaveScreenShotUiOff()
        {
            // Captures at once, with the same save and release steps as screenShotExecute.
            mScreenShotBitmap = getScreenBitmap();
            SaveBitmap(mScreenShotBitmap);
            mScreenShotBitmap.Recycle();
            mScreenShotBitmap.Dispose();
            mScreenShotBitmap = null;
        }

        /// <summary>
        /// スクリーンショットBitmapを取得する
        /// </summary>
        /// <returns></returns>
        private static Bitmap getScreenBitmap()
        {
            trace(@"getScreenBitmap() start");

            //OpenGLから画像を取得
            int screenWidth = Global.ACTUAL_SCREEN_WIDTH;//端末によってScreenWidthの値が違う。0であることもある（s dev01）
            int screenHeight = Global.ACTUAL_SCREEN_HEIGHT;
            int[] glPixel = new int[screenWidth * screenHeight];
            // RGBA with unsigned bytes puts each pixel's R, G, B and A bytes in memory order into
            // one int; GL's origin is the bottom-left corner.
            OpenTK.Graphics.ES11.GL.ReadPixels(0, 0, screenWidth, screenHeight, OpenTK.Graphics.ES11.All.Rgba, OpenTK.Graphics.ES11.All.UnsignedByte, glPixel);

            int[] imgpix = new int[glPixel.Length];

            //OpenGLから取得した画像をreverseして画像化
            for (int x = 0; x < screenWidth; x++)
            {
                for (int y = 0; y < screenHeight; y++)
                {
                    int work;
                    int index;
                    // Flips rows: output row y takes GL row height-1-y, so with height 100, output
                    // row 0 comes from GL row 99, because bitmaps start at the top.
                    work = glPixel[x + ((screenHeight - 1 - y) * screenWidth)];
                    //上下反転になる
                    index = x + (y * screenWidth);

                    // On a little-endian device red sits in the low byte of the GL int and blue in
                    // the third; these lines move red to bits 16-23, keep green at 8-15, move blue
                    // to 0-7 and keep alpha on top, forming Android's ARGB int. imgpix starts
                    // zeroed, so the ORs build each pixel.
                    imgpix[index] |= ((255 & work)) << 16;   //R
                    imgpix[index] |= ((255 & (work >> 8)) << 8);  //G
                    imgpix[index] |= ((255 & (work >> 16)));     //B
                    imgpix[index] |= ((255 & (work >> 24)) << 24);   //padding
                }
            }
            Bitmap bmp = Bitmap.CreateBitmap(screenWidth, screenHeight, Bitmap.Config.Argb8888);

            // The stride equals screenWidth because imgpix rows are packed with no padding.
            bmp.SetPixels(imgpix, 0, screenWidth, 0, 0, bmp.Width, bmp.Height);

            Paint paint = new Paint();
            paint.TextSize = 24f;
            int margin = 8;
            Canvas canvas = new Canvas();
            canvas.SetBitmap(bmp);
            string str = "Ellicia Online (C)garnorex";
            // Draws the caption eight times in black, shifted one pixel in every direction except
            // the center, to form an outline under the white pass that follows.
            for (var x = -1; x <= 1; x++)
            {
                for (var y = -1; y <= 1; y++)
                {
                    if (x == 0 && y == 0)
                    {
                        continue;
                    }

                    paint.SetARGB(255, 0, 0, 0);

                    // Right-aligned with an 8-pixel margin, with y as the text's top: on 1080x1920
                    // with a 300-pixel caption at size 24, the text starts at x 772, y 1888.
                    draw_text(canvas,
                               str,
                                 bmp.Width - (int)paint.MeasureText(str) - margin + y,
                               bmp.Height - (int)paint.TextSize - margin + x,
                               paint);
                }
            }

            paint.SetARGB(255, 255, 255, 255);
            draw_text(canvas,
                       str,
                         bmp.Width - (int)paint.MeasureText(str) - margin,
                       bmp.Height - (int)paint.TextSize - margin,
                       paint);
            paint.Dispose();
            canvas.Dispose();

            Tools_common.SystemGCCollect();

            trace(@"getScreenBitmap() end");

            return bmp;
        }

        /// <summary>
        /// bitmap画像を任意の場所に保存
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        private static void SaveBitmap(Bitmap bmp)
        {
            //androidQ以上では/sdcard/DCIM/ElliciaSSが書き込み不可能なので、とりあえず弾く
            if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
            {
                // Reports the skipped save through the chat log of s_fs; no file is written on
                // these versions.
                MessageLog log = ChatLog.createMessageLog(null, "スクリーンショットは保存されませんでした。", ChatLog.TYPE_SYSTEM);

                FieldData.CHAT.addLog(s_fs, log);
                return;
            }

            // The folder sits at the root of external storage and is created on first use.
            string DIRECTORY_DIRECT = Android.OS.Environment.ExternalStorageDirectory.Path +
                                      "/ElliciaSS/";

            if (!Directory.Exists(DIRECTORY_DIRECT))
            {
                Directory.CreateDirectory(DIRECTORY_DIRECT);
            }

            string fileName;

            // Advances ssCount until a name is unused, so existing files are never overwritten;
            // with ss[1] and ss[2] present after a restart, the next save uses ss[3].
            do
            {
                ssCount++;
                fileName = DIRECTORY_DIRECT + "ss[" + ssCount + "].jpg";
            }
            while (System.IO.File.Exists(fileName));

            var file = new FileStream(fileName, FileMode.Create, FileAccess.Write);

            // The success message is posted before Compress runs, so it appears even if the write
            // below fails.
            MessageLog log2 = ChatLog.createMessageLog(null, "/ElliciaSS/ss[" + ssCount + "].jpgを保存しました", ChatLog.TYPE_SYSTEM);

            FieldData.CHAT.addLog(s_fs, log2);

            try
            {
                // JPEG at quality 80; the JPEG format does not keep alpha.
                bmp.Compress(Bitmap.CompressFormat.Jpeg, 80, file);
            }
            catch (Exception e)
            {
                e.printStackTrace();
            }
            finally
            {
                if (file != null)
                {
                    try
                    {
                        // The file is closed before the media scan so the scanner sees the
                        // complete file; the scan makes the image visible to gallery apps.
                        file.Close();
                        file.Dispose();
                        file = null;
                        string[] args = { fileName };
                        MediaScannerConnection.ScanFile(Global_each_platform.mActivity, args, null, null);
                    }
                    catch (Exception e)
                    {
                        e.printStackTrace();
                    }
                }
            }

            Tools_common.SystemGCCollect();
        }

        public static System.IO.Stream OpenAssets(System.String path)
        {
            try
            {
                // Any failure, including a missing asset, returns null instead of throwing, so
                // callers must check for null.
                return Global_each_platform.GetContext().Assets.Open(path);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Holds the layout from the latest OpenFreeCourseWebView call; CloseFreeCourseWebView
        /// removes that same layout.
        /// </summary>
        static LinearLayout m_freeCourseLayout;
        /*
         * WebViewを表示
         * @param x,y,w,h 表示箇所情報
         */
        public static void OpenFreeCourseWebView(int x, int y, int w, int h)
        {
            // Views must be created on the UI thread, so the whole build is posted there, and the
            // method returns before the view exists.
            Global_each_platform.RunOnUiThread(() =>
            {
                // The query carries the platform code and the current ID and token from Setting,
                // and is appended after the URL passes through replaceURLtoHTTPS.
                String _e = "platform_code=android";
                _e += "&garnorex_id=" + Setting.garnorexID;
                _e += "&garnorex_token=" + Setting.garnorexToken;

                String url = "http://sp.online-game.example/register_free?";

                //WebViewを生成
                Activity1 activity = Global_each_platform.mActivity;

                LinearLayout layout = new LinearLayout(activity);
                // The top and left padding place the web view at x, y inside mMain; w and h size
                // it when it is added.
                layout.SetPadding(x, y, 0, 0);
                activity.mMain.AddView(layout);

                Android.Webkit.WebView webView = new Android.Webkit.WebView(activity);
                url = Tools_common.replaceURLtoHTTPS(url);
                webView.LoadUrl(url + _e);

                layout.AddView(webView, w, h);

                m_freeCourseLayout = layout;
            });
        }

        public static void CloseFreeCourseWebView()
        {
            Global_each_platform.RunOnUiThread(() =>
            {
                Global_each_platform.mActivity.mMain.RemoveView(m_freeCourseLayout);
            });
        }


        public static void ExecuteAppDriver()
        {
        }

        public static string GetBundleVersion()
        {
            return "";
        }
        /// <summary>
        /// Holds the ContentLength of the latest update response, set in ResponceCallback.
        /// </summary>
        private static int size = 0;

        /// <summary>
        /// バッテリーの残量を取得する
        /// </summary>
        /// <returns></returns>
        public static int getBatteryLevel()
        {
            int battry;
            if (Activity1.mBatteryScale > 0)
            {
                // Integer percentage: level 45 of scale 200 gives 22. A scale of 0 or less returns
                // 0 instead of dividing.
                battry = Activity1.mBatteryLevel * 100 / Activity1.mBatteryScale;
            }
            else
            {
                battry = 0;
            }
            return battry;
        }

        /// <summary>
        /// バッテリーが充電中か調べる
        /// </summary>
        /// <returns></returns>
        public static bool getBatteryCharging()
        {
            // True only for the charging status; full or discharging both give false.
            return Activity1.mBatteryStatus == BatteryManager.BatteryStatusCharging;
        }



        /// <summary>
        /// EZアプリの明るさ情報を取得する
        /// </summary>
        /// <returns></returns>
        public static int getIntensityLevel()
        {
            // Returns the fixed value 75; nothing on the device is read.
            int brightness = 75;
            return brightness;
        }

        private static Android.Text.Format.Time mTime;

        /// <summary>
        /// EZアプリの時計情報を取得する
        /// </summary>
        /// <returns></returns>
        public static string getClockTime()
        {
            if (mTime == null)
            {
                // Created once and then reused; the zone is fixed, so the clock shows Tokyo time
                // whatever the device's zone.
                mTime = new Android.Text.Format.Time("Asia/Tokyo");
            }
            mTime.SetToNow();
            int hour = mTime.Hour;
            int minute = mTime.Minute;
            string time;

            // Pads both parts to two digits: 9 hours and 5 minutes give 09:05.
            if (hour < 10)
            {
                time = "0" + hour + ":";
            }
            else
            {
                time = hour + ":";
            }

            if (minute < 10)
            {
                time += "0" + minute;
            }
            else
            {
                time += "" + minute;
            }

            return time;
        }

        public static void OpenMigration()
        {

        }

        public static int GetFreeSpaceSD()
        {
            StatFs statFs = new StatFs(Global_each_platform.SD_PATH);
            // Result in kilobytes: block size in KB times available blocks, so 4096-byte blocks
            // with 1000 free give 4000.
            return statFs.BlockSize / 1024 * statFs.AvailableBlocks;

        }

        //=========================================================================================
        // アップデート用
        //=========================================================================================
        enum UPDATE_STATE
        {
            /// <summary>
            /// Initial state; ResponceCallback starts the download only while the state is still
            /// NONE.
            /// </summary>
            NONE,
            DOWNLOAD,
            TIMEOUT,
            ERROR,
            CANCEL,
            MEMORY_OVER,
        }
        /// <summary>
        /// Starts true; cleared by a cancel, or when the user presses the button on a failure
        /// dialog.
        /// </summary>
        public static bool UpdateFlag = true;

        /// <summary>
        /// fs, bufferData and pd hold the running download: the output file, the read buffer shared
        /// by every ReadCallback, and the progress dialog.
        /// </summary>
        private static FileStream fs = null;
        private static byte[] bufferData = null;
        private static ProgressDialog pd = null;

        /// <summary>
        /// lastTime marks the last read progress; UpdateExcute compares it with currentTime to
        /// detect stalls.
        /// </summary>
        private static long lastTime = 0;
        private static long currentTime = 0;
        /// <summary>
        /// Counts stalled 10-second periods in UpdateExcute; reset whenever a read completes.
        /// </summary>
        private static int retryCount = 0;
        private static UPDATE_STATE updateState = UPDATE_STATE.NONE;

        public static void DownloadNewApk(int startPos = 0)
        {
            //クライアントのダウンロードURI
            String apkUrl = "http://rs102.online-game.example/app/release/android/ellicia.apk";
            apkUrl = Tools_common.replaceURLtoHTTPS(apkUrl);
            System.Uri uri = new System.Uri(apkUrl);

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(uri);
            // A positive startPos sends an HTTP Range header, so the server answers from that byte
            // offset.
            if (startPos > 0)
            {
                request.AddRange(startPos);
            }

            // The dialog is built once; a later call while pd is set reuses it and skips the size
            // request.
            if (pd == null)
            {
                pd = new Android.App.ProgressDialog(Global_each_platform.mContext);
                pd.SetTitle("新しいｸﾗｲｱﾝﾄのﾀﾞｳﾝﾛｰﾄﾞ");
                pd.SetMessage("新しいｸﾗｲｱﾝﾄをﾀﾞｳﾝﾛｰﾄﾞしています。" + System.Environment.NewLine + "しばらくお待ちください。");
                pd.SetProgressStyle(ProgressDialogStyle.Horizontal);
                // Cancel only changes updateState; ReadCallback stops issuing reads once the state
                // is no longer DOWNLOAD, and UpdateExcute disposes the file.
                pd.SetButton("ｷｬﾝｾﾙ", (object a, DialogClickEventArgs b) =>
                {
                    updateState = UPDATE_STATE.CANCEL;
                });
                // GetResponse blocks until the server answers; its ContentLength becomes the bar's
                // maximum.
                pd.Max = (int)request.GetResponse().ContentLength;
                pd.Show();
            }

            lastTime = currentTime = SystemTool.currentTimeMillis();

            request.BeginGetResponse(new AsyncCallback(ResponceCallback), request);

            //メインスレッドを止めないよう、強制的にStop処理を行っておく
            Global_each_platform.FinishAction();
        }

        private static void ResponceCallback(IAsyncResult ar)
        {
            // Runs only from NONE, so a cancel or error that came first stops the download before
            // any file is created.
            if (updateState == UPDATE_STATE.NONE)
            {
                HttpWebRequest request = (HttpWebRequest)ar.AsyncState;

                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.EndGetResponse(ar);
                }
                catch (Exception)
                {
                    // A failed response ends in ERROR, which UpdateExcute ignores, so nothing
                    // further happens.
                    updateState = UPDATE_STATE.ERROR;
                    return;
                }

                String SDcardPath = Global_each_platform.SD_PATH;
                if (!Directory.Exists(SDcardPath))
                {
                    Directory.CreateDirectory(SDcardPath);
                }

                System.IO.Stream stream = response.GetResponseStream();


                // The output file is opened once and kept across calls; FileMode.Create starts it
                // empty.
                if (fs == null)
                {
                    fs = new FileStream(SDcardPath + "/ellicia.apk", FileMode.Create, FileAccess.Write);
                }

                bufferData = new byte[10000];

                size = (int)response.ContentLength;

                StatFs statFs = new StatFs(Android.OS.Environment.ExternalStorageDirectory.Path);
                int SDfreeMemory = statFs.BlockSize / 1024 * statFs.AvailableBlocks;
                // Needed KB is the download size plus a 1024 KB margin: 30,000,000 bytes gives
                // 29,296 + 1,024 = 30,320 KB, compared with free space on external storage in KB.
                int saveMoney = size / 1024 + 1024;

                if (saveMoney > SDfreeMemory)
                {
                    // Too little space closes the file and sets MEMORY_OVER, for which
                    // UpdateExcute shows the dialog.
                    fs.Close();
                    updateState = UPDATE_STATE.MEMORY_OVER;
                    return;
                }
                else
                {
                    updateState = UPDATE_STATE.DOWNLOAD;
                }

                IAsyncResult result = stream.BeginRead(bufferData, 0, bufferData.Length, new AsyncCallback(ReadCallback), stream);
            }
        }

        private static void ReadCallback(IAsyncResult ar)
        {
            if (updateState == UPDATE_STATE.DOWNLOAD)
            {
                System.IO.Stream stream = (System.IO.Stream)ar.AsyncState;
                retryCount = 0;//読み込みが進んだならちゃんと進んでいるので、リトライカウントをリセット

                // Each completed read restarts the stall timer.
                lastTime = SystemTool.currentTimeMillis();

                int readSize;
                try
                {
                    readSize = stream.EndRead(ar);
                }
                catch (Exception)
                {
                    updateState = UPDATE_STATE.ERROR;
                    return;
                }

                if (readSize > 0)
                {
                    fs.Write(bufferData, 0, readSize);
                    // Progress is the file length, so the bar counts bytes written against the Max
                    // set from ContentLength.
                    pd.Progress = (int)fs.Length;
                    // Each callback queues the next read into the same buffer only after the last
                    // chunk is written, so one read is in flight at a time.
                    IAsyncResult result = stream.BeginRead(bufferData, 0, bufferData.Length, new AsyncCallback(ReadCallback), stream);
                }
                else
                {
                    // A read of 0 bytes means end of stream: the installer is started, then the
                    // stream and file are closed.
                    LaunchApk();
                    stream.Close();
                    fs.Close();
                }
            }
        }

        private static void LaunchApk()
        {
            // Closes the progress dialog and clears pd, so a later DownloadNewApk builds a new
            // one.
            pd.Dismiss();
            pd = null;
            String apkPath = Global_each_platform.SD_PATH + "/ellicia.apk";
            Intent intent = new Intent();
            // A VIEW intent with the package archive MIME type on a file URI asks the system
            // installer to open the saved file.
            intent.SetAction("android.intent.action.VIEW");
            intent.SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(apkPath)), "application/vnd.android.package-archive");
            Global_each_platform.mActivity.StartActivityForResult(intent, 0);
        }

        public static void UpdateExcute()
        {
            // Polled to act on the state that the async callbacks set; all failure dialogs are
            // shown from here.
            switch (updateState)
            {
                case UPDATE_STATE.DOWNLOAD:
                    currentTime = SystemTool.currentTimeMillis();
                    // More than 10 seconds with no completed read counts one retry and restarts
                    // the timer; five such periods in a row, about 50 seconds, set ERROR and show
                    // the timeout dialog.
                    if ((currentTime - lastTime) / 1000.0f > 10.0f)
                    {
                        retryCount++;
                        //読み込みが進まない状態が続いたら、タイムアウト
                        if (retryCount >= MAX_RETRY_COUNT)
                        {
                            updateState = UPDATE_STATE.ERROR;
                            new AlertDialog.Builder(Global_each_platform.mContext)
                                .SetTitle("ﾀﾞｳﾝﾛｰﾄﾞ失敗")
                                .SetMessage("ﾀｲﾑｱｳﾄが発生しました。" + System.Environment.NewLine + "しばらく待ったのち再度実行してください")
                                .SetPositiveButton("終了", (object a, DialogClickEventArgs b) =>
                                {
                                    UpdateFlag = false;
                                })
                                .Show();
                            return;
                        }
                        lastTime = SystemTool.currentTimeMillis();
                    }
                    break;

                case UPDATE_STATE.MEMORY_OVER:
                    new AlertDialog.Builder(Global_each_platform.mContext)
                        .SetTitle("ﾀﾞｳﾝﾛｰﾄﾞ失敗")
                        .SetMessage("ご利用の端末のSDｶｰﾄﾞの空き容量が不足しているため、保存を続行できません。\nSDｶｰﾄﾞの空き容量を増やし、再度実行してください。")
                        .SetPositiveButton("終了", (object a, DialogClickEventArgs b) =>
                        {
                            UpdateFlag = false;
                        })
                        .Show();
                    // Switching to ERROR means the dialog is shown only once.
                    updateState = UPDATE_STATE.ERROR;
                    break;

                case UPDATE_STATE.CANCEL:
                    // Disposes the file and clears UpdateFlag; the state stays CANCEL, so this
                    // runs again on every call.
                    if (fs != null)
                    {
                        fs.Dispose();
                    }
                    UpdateFlag = false;
                    break;

                case UPDATE_STATE.TIMEOUT:
                // Terminal states; nothing more is done.
                case UPDATE_STATE.ERROR:
                    return;
            }

        }

        public static float frand()
        {
            Random rand = new Random();
            // Returns a value in [0, 1).
            return (float)rand.NextDouble();
        }

        /// <summary>
        /// Number of stalled 10-second periods UpdateExcute allows before giving up.
        /// </summary>
        private const int MAX_RETRY_COUNT = 5;
        public static void CheckMacAddress()
        {
            // Sends the token and the value from UUIDLib.ReadUUID as query parameters in a
            // blocking GET; the response is not read, and any exception is printed and swallowed.
            try
            {
                string url = com.garnorex.ellicia.config.NetworkConfig.PUBLISHER_API_URL + "/registerMac?";
                url = Tools_common.replaceURLtoHTTPS(url);

                String json = UUIDLib.ReadUUID();
                trace("uuid " + json);

                String param = "at=" + Setting.garnorexToken + "&ma=" + json;

                trace("GarnorexID=" + Setting.garnorexID);
                trace("Hashed Mac Address=" + json);

                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url + param);

                WebResponse response = request.GetResponse();
            }
            catch (Exception e1)
            {
                e1.printStackTrace();
            }
        }

        public static string decodeUTF8(string tmpStr)
        {
            // Decodes percent escapes: plain characters are copied, and each run of consecutive
            // %XX escapes is gathered into bytes and decoded as UTF-8 at once, so characters
            // spanning several escapes come out whole.
            string strWorks = "";
            // Each input character yields at most one byte, so tmpStr.Length bytes are always
            // enough.
            byte[] byte1 = new byte[tmpStr.Length];
            int byteCnt = 0;
            for (int vi = 0; vi < tmpStr.Length; vi++)
            {
                if (ExMethod.charAt(tmpStr, vi) != '%')
                {
                    strWorks += ExMethod.substring(tmpStr, vi, vi + 1);
                }
                else
                {
                    // Reads the two hex digits after '%' and skips them: %41 gives byte 0x41.
                    string hex = ExMethod.substring(tmpStr, vi + 1, vi + 3);
                    int dechex = Convert.ToInt32(hex, 16);
                    byte1[byteCnt] = (byte)dechex;
                    byteCnt++;
                    vi = vi + 2;
                }

                // The byte run is flushed at the end of input or before a character that is not
                // '%': for a%41b, byte 0x41 is flushed before b and decoded as A, giving aAb.
                bool isNeedConv = false;
                if (vi == tmpStr.Length - 1)
                {
                    isNeedConv = true;
                }
                else if (ExMethod.charAt(tmpStr, vi + 1) != '%')
                {
                    isNeedConv = true;
                }

                if (isNeedConv && byteCnt > 0)
                {
                    byte[] tmpByte = new byte[byteCnt];
                    for (int vj = 0; vj < byteCnt; vj++)
                    {
                        tmpByte[vj] = byte1[vj];
                    }
                    string tmpStrEncode = Encoding.UTF8.GetString(tmpByte);
                    strWorks += tmpStrEncode;
                    byteCnt = 0;
                }
            }
            return strWorks;
        }

        public static bool registerGCM()
        {
            return false;
        }

        public static void writeGCMSentFlagAndTime()
        {
            // Stores the sent flag and the current time in milliseconds since 1970 as strings;
            // Commit writes them synchronously.
            Android.Content.ISharedPreferences pref = Global_each_platform.mActivity.GetSharedPreferences("ElliciaGCM", FileCreationMode.Private);
            ISharedPreferencesEditor prefEditor = pref.Edit();
            prefEditor.PutString("GCM_ID_sended", "true");

            string nowTime = SystemTool.currentTimeMillisFrom1970().ToString() + "";

            trace("gcm send time(from1970)=" + nowTime);

            prefEditor.PutString("GCM_ID_sendedTime", nowTime);
            prefEditor.Commit();
        }

        /**
        GCM登録済みか確認する
        <returns> </returns> true:登録済み  false:未登録 */
        public static bool checkGCMAlreadyRegistered()
        {
            // Reads the values written by writeGCMSentFlagAndTime from the same preference file.
            Android.Content.ISharedPreferences pref = Global_each_platform.mActivity.GetSharedPreferences("ElliciaGCM", FileCreationMode.Private);

            string gcmRegisteredState = pref.GetString("GCM_ID_sended", "");
            bool gcmRegistered;
            if (gcmRegisteredState.Equals("true"))
            {
                gcmRegistered = true;
            }
            else
            {
                gcmRegistered = false;
            }

            if (gcmRegistered)
            {
                string time = pref.GetString("GCM_ID_sendedTime", "0");
                long sentTime;
                try
                {
                    sentTime = long.Parse(time);
                }
                catch (Exception)
                {
                    // An unparsable time becomes 0, which makes the elapsed time very large, so
                    // the check below reports not registered.
                    sentTime = 0;
                }
                trace("registerId sended time =" + sentTime);
                long nowTime = SystemTool.currentTimeMillisFrom1970();
                long sendSpentTime = nowTime - sentTime;
                trace("spentTime from sendedTime=" + sendSpentTime);
                // A day is 86,400,000 ms and the limit 864,000,000 ms; because of >=, exactly ten
                // days already counts as expired.
                long perDay = 1000 * 60 * 60 * 24;
                long refreshBoarder = perDay * 10;

                if (sendSpentTime >= refreshBoarder)
                {
                    //10日たったら、再送信するため、フラグを無視する
                    gcmRegistered = false;
                }
            }

            return gcmRegistered;
        }


        public static void exceptionCalledInSwapBuffers(Exception ex)
        {
            // trace has an empty body, so this handler has no visible effect, and the exception is
            // not rethrown.
            trace("exceptionCalledInSwapBuffers");
            trace("SwapBuffer ERROR:" + ex);
        }

        //1バイト目と2バイト目で同じ文字列でも幅が異なる事がPaintで確認出来たので、より細かく
        public static float get2BytesFontWidth(Paint paint)
        {
            // A single full-width CJK character serves as the full-width reference.
            float bigFontWidth = paint.MeasureText("亜");       // 全角の文字幅
            //2バイト目の大きさがTextSizeより小さくならないように修正
            if (bigFontWidth < paint.TextSize)
            {
                trace("bigFontWidth=" + bigFontWidth);
                trace("bigFontSizeWidth<font height");
                // Keeps the width at least the text size: TextSize 24 and a measured 22 give 24,
                // so the half width is never below 12.
                bigFontWidth = paint.TextSize;
                trace("bigFontSizeWidth is changed to " + bigFontWidth);
            }
            return bigFontWidth;
        }


        /// <summary>
        /// Androidのトーストを表示
        /// </summary>
        public static void showAndroidToast(String str, int timeLength)
        {
            ToastLength t;
            // 0 picks the short duration; any other value, negatives included, picks long.
            if (timeLength == 0)
            {
                t = ToastLength.Short;
            }
            else
            {
                t = ToastLength.Long;
            }

            // Toasts are shown from the UI thread, so the call is posted there.
            Global_each_platform.RunOnUiThread(() =>
            {
                Toast.MakeText(Global_each_platform.mActivity, str, t).Show();
            });

        }
        /// <summary>
        /// UTF8エンコード
        /// </summary>
        public static string encodeToUTF8(string str)
        {
            // Java form encoding: spaces become '+', and non-ASCII characters become %XX escapes
            // of their UTF-8 bytes.
            return URLEncoder.Encode(str, "utf-8");
        }

        public static void confirmAndOpenWeb(string url, string confirmMessage)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(Global_each_platform.mActivity);
            AlertDialog dialog = builder.Create();
            dialog.SetTitle("確認");
            dialog.SetMessage(confirmMessage);
            // Not cancelable, so the user has to choose; both buttons close the dialog, and only
            // the yes button calls openWeb.
            dialog.SetCancelable(false);
            dialog.SetButton("はい", (object s, DialogClickEventArgs e) =>
            {
                Global_each_platform.openWeb(url, true);
                return;
            });

            dialog.SetButton2("いいえ", (object s, DialogClickEventArgs e) =>
            {
                return;
            });

            dialog.Show();
        }

        //UserAgentに一部追加
        public static void addUserAgent(HttpWebRequest webRequest)
        {
            // Nothing is appended unless Global.ENABLE_ADD_USERAGENT is set.
            if (Global.ENABLE_ADD_USERAGENT)
            {
                String pkgName = Global_each_platform.mContext.PackageName;
                //端末で判断させる
                String addText = "|package:" + pkgName;
                addText += "|app:";
                try
                {
                    // If the version lookup fails, the app marker is still added, followed by
                    // unknown.
                    PackageInfo packageInfo = Global_each_platform.mContext.PackageManager.GetPackageInfo(Global_each_platform.mContext.PackageName, 0);
                    addText += packageInfo.VersionName;
                }
                catch (Exception)
                {
                    addText += "unknown";
                }

                // Appends to the request's existing UserAgent, giving text shaped like
                // original|package:name|app:version.
                webRequest.UserAgent += addText;
            }
        }
    }
}
