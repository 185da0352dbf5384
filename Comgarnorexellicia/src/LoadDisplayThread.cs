/*
 * Shows loading progress. start() and end() drive the shared LoadingScreen. The singleton also
 * keeps a message, optional tips lines and a progress bar, which run() draws on the game canvas
 * every 100 ms along with an animated icon. The bar moves up one percent per drawn frame toward
 * the last value given to setProgressBar(). end() asks run() to stop and waits for isEnd before
 * clearing key input.
 */
using System;
using com.garnorex.ellicia.ui;
using com.tordetra.ui;

namespace com.garnorex.ellicia
{
    public class LoadDisplayThread : Runnable
    {
        private static LoadDisplayThread loadDisplayThread = new LoadDisplayThread();

        private Thread thread;

        private bool isTerminate;
        /// <summary>
        /// Set true by the constructor and at the end of run(); end() polls it before returning.
        /// </summary>
        private bool isEnd;

        private static Image imgLogo;
        private static Image[] imgIcons;
        private int iconNum = 4;

        public static string MES_NOW_LOADING = "Now Loading ...";
        public static string MES_CHECK_SD_FILE = "SD Card File Check ...";
        public static string MES_SD_ACCESSING = "SD Card Accessing ...";
        public static string MES_VERSION_CHECK = "Version Check ...";
        public static string MES_COURSE_CHECK = "Course Check ...";

        private string message;
        private string[] tips;

        private static Image imgProgressBar;
        private bool isProgressBar;
        private bool isOffProgressBar;
        /// <summary>
        /// percent is the target set by callers; drawPercent is the value drawn, which run() steps
        /// toward percent.
        /// </summary>
        private int percent;

        private int drawPercent;

        private static ImagePageCursor imgPageCursor;

        public static LoadDisplayThread getInstance()
        {
            return loadDisplayThread;
        }

        private LoadDisplayThread()
        {
            Tools.trace("loadDisplayThread():constructor");
            this.isTerminate = false;
            this.isEnd = true;
            this.message = "";
            this.tips = null;
            this.isProgressBar = false;
            this.isOffProgressBar = false;
            this.percent = 0;
            this.drawPercent = 0;
        }

        private void Init()
        {
        }

        public void setMessage(string mes)
        {
            this.message = mes;
        }

        public void setTips(string[] tips)
        {
            this.tips = tips;
        }

        /// <summary>
        /// Starts a new bar at 0 and cancels any pending switch-off.
        /// </summary>
        public void progressBarOn()
        {
            this.percent = 0;
            this.drawPercent = 0;
            this.isOffProgressBar = false;
            this.isProgressBar = true;
        }

        /// <summary>
        /// Clamps the value to 0..100. A rise keeps drawPercent at the old value so run() animates
        /// the bar upward, while a drop moves drawPercent straight to the new value. Example: 40
        /// then 70 draws 41, 42 and so on, one step per 100 ms frame, up to 70.
        /// </summary>
        public void setProgressBar(int percent)
        {
            if (percent < 0)
            {
                percent = 0;
            }
            else if (percent > 100)
            {
                percent = 100;
            }
            if (this.percent < percent)
            {
                this.drawPercent = this.percent;
            }
            else
            {
                this.drawPercent = percent;
            }
            this.percent = percent;
        }

        /// <summary>
        /// Jumps the drawn bar to its target and lets run() draw one more frame before turning the
        /// bar off.
        /// </summary>
        public void progressBarOff()
        {
            this.drawPercent = this.percent;
            this.isOffProgressBar = true;
        }

        public bool isRun()
        {
            if ((this.thread != null) && (this.thread.isAlive()))
            {
                return true;
            }
            return false;
        }

        public void start()
        {
            LoadingScreen.Instance.Start();
            LoadingScreen.Instance.SetPercent(0);
        }

        public override void run()
        {
            // Each loop clears the screen to black and draws the logo, placed higher when tips are
            // shown and lower otherwise. It then draws the tips box with its page cursor, the
            // progress bar, the icon and the message, and waits 100 ms.
            Graphics localGraphics = Ellicia.gameThread.canvas.getGraphics();
            int n = 0;
            for (; ; )
            {
                Tools.trace("LoadDisplayThread:run()");

                localGraphics.Lock();
                localGraphics.setColor(Graphics.getColorOfRGB(0, 0, 0));
                localGraphics.fillRect(0, 0, Display.getWidth(), Display.getHeight());
                if (this.tips != null)
                {
                    localGraphics.drawImage(imgLogo, 20, 3);
                    string[] arrayOfString = this.tips;
                    localGraphics.setPictoColorEnabled(true);

                    localGraphics.setColor(Graphics.getColorOfRGB(50, 50, 50));
                    localGraphics.fillRect(45, 115, 149, 160);
                    localGraphics.setColor(Graphics.getColorOfRGB(255, 255, 255));
                    localGraphics.drawRect(45, 115, 149, 160);
                    for (int i = 0; i < arrayOfString.Length; i++)
                    {
                        localGraphics.drawString(arrayOfString[i], 48, 118 + (Font.getDefaultFont().getAscent() + i * 13));
                    }
                    LoadDisplayThread.imgPageCursor.next();
                    LoadDisplayThread.imgPageCursor.draw(localGraphics,  120, 190, 85);
                }
                else
                {
                    localGraphics.drawImage(imgLogo, 20, 84);
                }
                if (this.isProgressBar)
                {
                    if (this.isOffProgressBar)
                    {
                        this.isProgressBar = false;
                    }
                    int i1 = this.drawPercent;

                    localGraphics.drawImage(imgProgressBar, 15, 304);
                    localGraphics.setColor(Graphics.getColorOfRGB(39, 158, 72));
                    // The inner bar is 184 px wide at 100 percent, so 50 percent gives 92 px.
                    localGraphics.fillRect(18, 307, 184 * i1 / 100, 2);
                    if (this.drawPercent <= this.percent - 1)
                    {
                        this.drawPercent += 1;
                    }
                    else
                    {
                        this.drawPercent = this.percent;
                    }
                }
                // n / 2 keeps each icon for two loops, about 200 ms, before moving to the next of
                // the iconNum icons.
                localGraphics.drawImage(imgIcons[(n / 2 % this.iconNum)], 209, 286);
                string str2 = this.message;
                localGraphics.setColor(Graphics.getColorOfRGB(255, 255, 255));
                // Right-aligns the message so it ends at x 207, just left of the icon at 209.
                localGraphics.drawString(str2, 207 - Font.getDefaultFont().getBBoxWidth(str2), 291 + Font.getDefaultFont().getAscent());
                localGraphics.unlock(true);
                try
                {
                    Thread.sleep(100L);
                    Thread.@yield();
                }
                catch (Exception localException2)
                {
                    ExMethod.printStackTrace(localException2);
                }
                // Leaves once end() has asked to stop and any bar has had its final frame drawn,
                // so the last frame shows the final percent.
                if ((this.isTerminate) && (!this.isProgressBar))
                {
                    break;
                }
                n++;
            }
            this.isEnd = true;
        }

        /// <summary>
        /// Polls isEnd every 25 ms; Key.reset() then drops any input gathered while loading.
        /// </summary>
        public void end()
        {
            LoadingScreen.Instance.Finish();
            progressBarOff();
            this.isTerminate = true;

            for (; ; )
            {
                if (this.isEnd)
                {
                    Key.reset();
                    return;
                }
                try
                {
                    Thread.sleep(25L);
                    Thread.@yield();
                }
                catch (Exception localException1)
                {
                    ExMethod.printStackTrace(localException1);
                }
            }
        }
    }
}
