/*
 * Keeps a fixed table of 512 texture slots, each a TextureData holding the source bitmap, its
 * original and padded sizes and a GL texture name. Registering a bitmap pads it to power-of-two
 * sides and queues the GL upload through Global_each_platform.RunOnUiThread; release also runs as
 * a queued action. That means a slot can exist before its GL name does, and after its removal has
 * been requested. GLView1 calls checkReleaseTexture every frame to free flagged textures that went
 * a pass unused. On pause the GL names are deleted but the bitmaps are kept. onResume raises a
 * flag that GLView1 polls, and then rebindAllTexture recreates every texture from its stored
 * bitmap.
 */
namespace com.garnorex.ellicia
{
    using System;
    using Android.Graphics;
    using OpenTK.Graphics.ES11;
    
    
    public class TextureManager
    {
        
        /// <summary>
        /// Matches the array length; each scan in this class walks all 512 slots.
        /// </summary>
        public const int TEXTURE_MAX = 512;
        
        /// <summary>
        /// A slot's index is the texture number callers hold; a null slot is free.
        /// </summary>
        public static TextureData[] mTextureData = new TextureData[512];
        
        /// <summary>
        /// Highest slot index ever passed to set; it is only raised here.
        /// </summary>
        public static int mUsedTextureMax = 0;
        
        /// <summary>
        /// Guards slot allocation in searchAndRegister and the check-then-delete in release, so a
        /// slot is not handed out and freed at the same time.
        /// </summary>
        private static object lockObject = new object();
        
        /// <summary>
        /// Set when the pause deletion runs and cleared at the end of rebindAllTexture_, so GL
        /// names are deleted once per pause/rebuild cycle.
        /// </summary>
        public static bool mAllTexturedataDroppedFlag;
        
        /// <summary>
        /// Raised by onResume, read through checkNeedRebindAllTexture and cleared by
        /// rebindAllTexture.
        /// </summary>
        private static bool mNeedRebindAllTextureFlag;
        
        private static int releaseGcCount = 0;
        
        /// <summary>
        /// Held for the whole of rebindAllTexture_ so two rebuilds cannot run at once.
        /// </summary>
        public static object lockRebinding = new object();
        
        public TextureManager()
        {
        }
        
        public static void init()
        {
            OpenTK.Graphics.ES11.GL.Enable(OpenTK.Graphics.ES11.All.Texture2D);
        }
        
        /// <summary>
        /// Fills slot num at once and uploads the texture later on the UI thread. A null bitmap or
        /// negative num does nothing. mBitmapRef keeps the original bitmap for rebuilds,
        /// mWidth/mHeight hold its size, and mBufferWidth/mBufferHeight hold the padded size. An
        /// existing entry in the slot is overwritten without deleting its GL texture.
        /// </summary>
        public static void @set(int num, Android.Graphics.Bitmap bitmap)
        {
            if (((bitmap != null) 
                        && (num >= 0)))
            {
                if ((num > com.garnorex.ellicia.TextureManager.mUsedTextureMax))
                {
                    com.garnorex.ellicia.TextureManager.mUsedTextureMax = num;
                }
                com.garnorex.ellicia.TextureManager.mTextureData[num] = new com.garnorex.ellicia.TextureData();
                com.garnorex.ellicia.TextureManager.mTextureData[num].mBitmapRef = bitmap;
                com.garnorex.ellicia.TextureManager.mTextureData[num].mWidth = bitmap.Width;
                com.garnorex.ellicia.TextureManager.mTextureData[num].mHeight = bitmap.Height;
                Android.Graphics.Bitmap resizedBitmap = com.garnorex.ellicia.TextureManager.checkTextureBitmapSize(bitmap);
                // If the padded copy cannot be allocated, the slot keeps its entry and original
                // size but gets no buffer size and no GL texture.
                if ((resizedBitmap == null))
                {
                    return;
                }
                com.garnorex.ellicia.TextureManager.mTextureData[num].mBufferWidth = resizedBitmap.Width;
                com.garnorex.ellicia.TextureManager.mTextureData[num].mBufferHeight = resizedBitmap.Height;
                // GL calls are queued to the UI thread, so mNum is written only when this action
                // runs, not when set returns.
                Global_each_platform.RunOnUiThread(() => {
                    int[] newTextureNumbers;
                    newTextureNumbers = new int[1];
                    OpenTK.Graphics.ES11.GL.GenTextures(1, newTextureNumbers);
                    // A GenTextures result of 0 skips the upload, and 0 is still stored as the
                    // slot's mNum.
                    if ((newTextureNumbers[0] == 0))
                    {
                        Tools.trace("GL.GenTextures returns zero");
                    }
                    if ((newTextureNumbers[0] == 0))
                    {
                        Tools.trace(("GenTextures=0 error!!"));
                    }
                    else
                    {
                        OpenTK.Graphics.ES11.GL.BindTexture(OpenTK.Graphics.ES11.All.Texture2D, newTextureNumbers[0]);
                        Android.Opengl.GLUtils.TexImage2D(((int)(OpenTK.Graphics.ES11.All.Texture2D)), 0, resizedBitmap, 0);
                        OpenTK.Graphics.ES11.GL.TexParameter(OpenTK.Graphics.ES11.All.Texture2D, OpenTK.Graphics.ES11.All.TextureMinFilter, 9729);
                        OpenTK.Graphics.ES11.GL.TexParameter(OpenTK.Graphics.ES11.All.Texture2D, OpenTK.Graphics.ES11.All.TextureMagFilter, 9729);
                        OpenTK.Graphics.ES11.GL.BindTexture(OpenTK.Graphics.ES11.All.Texture2D, 0);
                    }
                    // The padded copy is needed only for the upload and is recycled whether or not
                    // it succeeded; rebuilds pad mBitmapRef again.
                    resizedBitmap.Recycle();
                    resizedBitmap.Dispose();
                    com.garnorex.ellicia.TextureManager.mTextureData[num].mNum = newTextureNumbers[0];
                    return;
                });
            }
        }
        
        /// <summary>
        /// Returns the first slot whose text and fixed-width flag both match, or null. Slots
        /// without text, such as bitmap textures, are skipped.
        /// </summary>
        public static com.garnorex.ellicia.TextureData searchText(string text, bool fixedWidthText)
        {
            com.garnorex.ellicia.TextureData textureData = null;
            for (int i = 0; (i < com.garnorex.ellicia.TextureManager.TEXTURE_MAX); i++)
            {
                if ((((com.garnorex.ellicia.TextureManager.mTextureData[i] != null) 
                            && (com.garnorex.ellicia.TextureManager.mTextureData[i].mText != null)) 
                            && ((com.garnorex.ellicia.TextureManager.mTextureData[i].mFixedWidthText == fixedWidthText) 
                            && com.garnorex.ellicia.TextureManager.mTextureData[i].mText.Equals(text))))
                {
                    textureData = com.garnorex.ellicia.TextureManager.mTextureData[i];
                    break;
                }
            }
            return textureData;
        }
        
        /// <summary>
        /// Returns a new ARGB bitmap whose width and height are each the smallest power of two, at
        /// least 4, that fits the source plus 2 pixels. The source is drawn at the top-left and the
        /// rest is transparent. For example, a 30x62 source becomes 32x64, and a 31x10 source
        /// becomes 64x16. The caller owns the result and must recycle it. Returns null if the
        /// bitmap cannot be allocated.
        /// </summary>
        public static Android.Graphics.Bitmap checkTextureBitmapSize(Android.Graphics.Bitmap bitmap)
        {
            // The 2 extra pixels mean an exact power of two grows: a 32-wide source needs 34 and
            // gets 64.
            int sourceWidth = (bitmap.Width + 2);
            int sourceHeight = (bitmap.Height + 2);
            int width = 4;
            for (int i = 0; (i < 100); i++)
            {
                if ((width >= sourceWidth))
                {
                    break;
                }
                width = (width * 2);
            }
            int height = 4;
            for (int i = 0; (i < 100); i++)
            {
                if ((height >= sourceHeight))
                {
                    break;
                }
                height = (height * 2);
            }
            Android.Graphics.Bitmap newBitmap = null;
            // Up to 10 allocation attempts, each failure followed by a GC and a 200 ms sleep, so a
            // caller can block for about 2 seconds before getting null.
            for (int i = 0; (i < 10); i++)
            {
                try
                {
                    newBitmap = Android.Graphics.Bitmap.CreateBitmap(width, height, Android.Graphics.Bitmap.Config.Argb8888);
                }
                catch (Java.Lang.OutOfMemoryError e)
                {
                    if ((newBitmap != null))
                    {
                        newBitmap.Recycle();
                        newBitmap.Dispose();
                    }
                    newBitmap = null;
                    Tools.trace("error in createBitmap");
                    Tools.trace((("exception:" + e) 
                                    + ""));
                    com.garnorex.ellicia.Tools_common.SystemGCCollect();
                    Thread.sleep(200);
                    continue;
                }
                break;
            }
            if ((newBitmap == null))
            {
                Tools.trace("can\'t create the bitmap. tried 10 times");
                return null;
            }
            newBitmap.EraseColor(((int)(Android.Graphics.Color.Argb(0, 0, 0, 0))));
            Android.Graphics.Canvas canvas = new Android.Graphics.Canvas(newBitmap);
            // A failed draw is only logged; the transparent bitmap is still returned and uploaded
            // blank.
            try
            {
                canvas.DrawBitmap(bitmap, 0F, 0F, null);
            }
            catch (System.Exception)
            {
                Tools.trace("exception in checkBitmapTextureSize()");
            }
            canvas.Dispose();
            return newBitmap;
        }
        
        /// <summary>
        /// Finds the slot holding this exact bitmap object by reference, or -1 if none.
        /// </summary>
        public static int searchTexture(Android.Graphics.Bitmap bitmap)
        {
            int number = -1;
            for (int i = 0; (i < com.garnorex.ellicia.TextureManager.TEXTURE_MAX); i++)
            {
                if (((com.garnorex.ellicia.TextureManager.mTextureData[i] != null) 
                            && (com.garnorex.ellicia.TextureManager.mTextureData[i].mBitmapRef == bitmap)))
                {
                    number = i;
                    break;
                }
            }
            return number;
        }
        
        /// <summary>
        /// Takes the first free slot under lockObject and registers the bitmap there. It does not
        /// look for the bitmap first: registering the same bitmap twice uses two slots. With all
        /// 512 slots taken, number stays -1, set ignores it, and -1 is returned.
        /// </summary>
        public static int searchAndRegister(Android.Graphics.Bitmap bitmap)
        {
            int number = -1;
            lock (com.garnorex.ellicia.TextureManager.lockObject)
            {
                for (int i = 0; (i < com.garnorex.ellicia.TextureManager.TEXTURE_MAX); i++)
                {
                    if ((com.garnorex.ellicia.TextureManager.mTextureData[i] == null))
                    {
                        number = i;
                        break;
                    }
                }
                com.garnorex.ellicia.TextureManager.@set(number, bitmap);
            }
            return number;
        }
        
        /// <summary>
        /// The entry is captured now, and the queued deletion runs only if the slot still holds
        /// that same entry. If the slot was refilled by set before the action ran, the new texture
        /// is left alone. Until the action runs, the slot still looks occupied to every scan.
        /// </summary>
        public static void release(int num)
        {
            com.garnorex.ellicia.TextureData data = com.garnorex.ellicia.TextureManager.mTextureData[num];
            Global_each_platform.RunOnUiThread(() => {
                lock (com.garnorex.ellicia.TextureManager.lockObject)
                {
                    if ((com.garnorex.ellicia.TextureManager.mTextureData[num] == data))
                    {
                        OpenTK.Graphics.ES11.GL.DeleteTextures(1, ref com.garnorex.ellicia.TextureManager.mTextureData[num].mNum);
                        com.garnorex.ellicia.TextureManager.mTextureData[num] = null;
                    }
                }
                return;
            });
        }
        
        /// <summary>
        /// Two-pass release for flagged slots. An unused slot is released. A used one has its
        /// mUsedFlag cleared and survives this pass, so it is freed on a later call only if nothing
        /// sets mUsedFlag again in between.
        /// </summary>
        public static void checkReleaseTexture()
        {
            for (int i = 0; (i < com.garnorex.ellicia.TextureManager.TEXTURE_MAX); i++)
            {
                if (((com.garnorex.ellicia.TextureManager.mTextureData[i] != null) 
                            && com.garnorex.ellicia.TextureManager.mTextureData[i].mCheckDeleteFlag))
                {
                    if ((com.garnorex.ellicia.TextureManager.mTextureData[i].mUsedFlag == false))
                    {
                        com.garnorex.ellicia.TextureManager.release(i);
                    }
                    else
                    {
                        com.garnorex.ellicia.TextureManager.mTextureData[i].mUsedFlag = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// Releases every flagged slot at once, ignoring mUsedFlag.
        /// </summary>
        public static void releaseDeleteFlagTexture()
        {
            for (int i = 0; (i < com.garnorex.ellicia.TextureManager.TEXTURE_MAX); i++)
            {
                if (((com.garnorex.ellicia.TextureManager.mTextureData[i] != null) 
                            && com.garnorex.ellicia.TextureManager.mTextureData[i].mCheckDeleteFlag))
                {
                    com.garnorex.ellicia.TextureManager.release(i);
                }
            }
        }
        
        /// <summary>
        /// Queues release of every occupied slot; the slots empty as the queued actions run.
        /// </summary>
        public static void releaseAllTexture()
        {
            for (int i = 0; (i < com.garnorex.ellicia.TextureManager.TEXTURE_MAX); i++)
            {
                if ((com.garnorex.ellicia.TextureManager.mTextureData[i] != null))
                {
                    com.garnorex.ellicia.TextureManager.release(i);
                }
            }
        }
        
        /// <summary>
        /// Only raises the flag; the rebuild starts when GLView1 next checks it in OnLoad or
        /// OnRenderFrame.
        /// </summary>
        public static void onResume()
        {
            com.garnorex.ellicia.TextureManager.mNeedRebindAllTextureFlag = true;
        }
        
        public static void onPause()
        {
            com.garnorex.ellicia.TextureManager.deleteTextureInOnPause();
        }
        
        /// <summary>
        /// Deletes every slot's GL name and sets it to 0 but keeps the entries and bitmaps so
        /// rebindAllTexture_ can rebuild them. The guard flag is set inside the queued action, not
        /// when it is queued.
        /// </summary>
        public static void deleteTextureInOnPause()
        {
            if ((com.garnorex.ellicia.TextureManager.mAllTexturedataDroppedFlag == false))
            {
                Global_each_platform.RunOnUiThread(() => {
                    com.garnorex.ellicia.TextureManager.mAllTexturedataDroppedFlag = true;
                    for (int i = 0; (i < com.garnorex.ellicia.TextureManager.TEXTURE_MAX); i++)
                    {
                        if ((com.garnorex.ellicia.TextureManager.mTextureData[i] != null))
                        {
                            int num = i;
                            OpenTK.Graphics.ES11.GL.DeleteTextures(1, ref com.garnorex.ellicia.TextureManager.mTextureData[num].mNum);
                            com.garnorex.ellicia.TextureManager.mTextureData[num].mNum = 0;
                        }
                    }
                    return;
                });
            }
        }
        
        public static bool checkNeedRebindAllTexture()
        {
            return com.garnorex.ellicia.TextureManager.mNeedRebindAllTextureFlag;
        }
        
        /// <summary>
        /// The flag is cleared before the work is handed to Global_each_platform.StartAction, so
        /// later frames do not start a second rebuild. rebindAllTexture_ calls FinishAction when it
        /// ends.
        /// </summary>
        public static void rebindAllTexture()
        {
            com.garnorex.ellicia.TextureManager.mNeedRebindAllTextureFlag = false;
            Global_each_platform.StartAction(rebindAllTexture_);
        }
        
        /// <summary>
        /// Rebuilds in three passes under lockRebinding: text textures are released, then remaining
        /// GL names are deleted, then each entry with a bitmap gets a new GL name and a fresh
        /// padded upload. At the end the pause guard is cleared and a GC is run.
        /// </summary>
        public static void rebindAllTexture_()
        {
            lock (com.garnorex.ellicia.TextureManager.lockRebinding)
            {
                Tools.trace("rebindAllTexture_() starts");
                // Text slots are queued for release here, not rebuilt from a bitmap.
                for (int i = 0; (i < com.garnorex.ellicia.TextureManager.TEXTURE_MAX); i++)
                {
                    if (((com.garnorex.ellicia.TextureManager.mTextureData[i] != null) 
                                && (com.garnorex.ellicia.TextureManager.mTextureData[i].mText != null)))
                    {
                        com.garnorex.ellicia.TextureManager.release(i);
                        Tools.trace(((("mTextureDAta[" + i) 
                                        + ("] is deleted , it\'a text Texture" + ""))));
                    }
                }
                // Names of 0 are skipped, which covers slots already cleared by the pause
                // deletion.
                for (int i = 0; (i < com.garnorex.ellicia.TextureManager.TEXTURE_MAX); i++)
                {
                    if ((com.garnorex.ellicia.TextureManager.mTextureData[i] != null))
                    {
                        int num = i;
                        if ((com.garnorex.ellicia.TextureManager.mTextureData[num].mNum >= 1))
                        {
                            OpenTK.Graphics.ES11.GL.DeleteTextures(1, ref com.garnorex.ellicia.TextureManager.mTextureData[num].mNum);
                            com.garnorex.ellicia.TextureManager.mTextureData[num].mNum = 0;
                        }
                    }
                }
                for (int i = 0; (i < com.garnorex.ellicia.TextureManager.TEXTURE_MAX); i++)
                {
                    if ((com.garnorex.ellicia.TextureManager.mTextureData[i] != null))
                    {
                        int num = i;
                        Android.Graphics.Bitmap bitmap = com.garnorex.ellicia.TextureManager.mTextureData[num].mBitmapRef;
                        // A slot with no stored bitmap keeps its entry but gets no new texture.
                        if ((bitmap == null))
                        {
                            Tools.trace((("mTextureData[" + num) 
                                            + ("].mBitmapRef==null" + "")));
                            continue;
                        }
                        int[] newTextureNumbers;
                        newTextureNumbers = new int[1];
                        OpenTK.Graphics.ES11.GL.GenTextures(1, newTextureNumbers);
                        // The new name is stored even when it is 0; the slot then stays without an
                        // upload.
                        if ((newTextureNumbers[0] == 0))
                        {
                            Tools.trace("GL.GenTextures returns zero");
                        }
                        com.garnorex.ellicia.TextureManager.mTextureData[num].mNum = newTextureNumbers[0];
                        Tools.trace((("rebinding mTextureData[" + num) 
                                        + ("]. mNum=" + com.garnorex.ellicia.TextureManager.mTextureData[num].mNum)));
                        if ((newTextureNumbers[0] == 0))
                        {
                            Tools.trace(("GenTextures=0 error!!"));
                            continue;
                        }
                        // Any exception during padding or upload is logged with the slot's
                        // original and buffer sizes, the slot keeps its new name, and the loop
                        // goes on.
                        try
                        {
                            Android.Graphics.Bitmap resizedBitmap;
                            resizedBitmap = com.garnorex.ellicia.TextureManager.checkTextureBitmapSize(bitmap);
                            OpenTK.Graphics.ES11.GL.BindTexture(OpenTK.Graphics.ES11.All.Texture2D, com.garnorex.ellicia.TextureManager.mTextureData[num].mNum);
                            Android.Opengl.GLUtils.TexImage2D(((int)(OpenTK.Graphics.ES11.All.Texture2D)), 0, resizedBitmap, 0);
                            OpenTK.Graphics.ES11.GL.TexParameter(OpenTK.Graphics.ES11.All.Texture2D, OpenTK.Graphics.ES11.All.TextureMinFilter, 9729);
                            OpenTK.Graphics.ES11.GL.TexParameter(OpenTK.Graphics.ES11.All.Texture2D, OpenTK.Graphics.ES11.All.TextureMagFilter, 9729);
                            OpenTK.Graphics.ES11.GL.BindTexture(OpenTK.Graphics.ES11.All.Texture2D, 0);
                            resizedBitmap.Recycle();
                            resizedBitmap.Dispose();
                        }
                        catch (System.Exception)
                        {
                            Tools.trace(((("exception to rebind texture. num=" + num) 
                                            + ("" + ""))));
                            Tools.trace((("width=" + com.garnorex.ellicia.TextureManager.mTextureData[num].mWidth) 
                                            + (" height=" + com.garnorex.ellicia.TextureManager.mTextureData[num].mHeight)));
                            Tools.trace((("bufWidth=" + com.garnorex.ellicia.TextureManager.mTextureData[num].mBufferWidth) 
                                            + (" bufHeight=" + com.garnorex.ellicia.TextureManager.mTextureData[num].mBufferHeight)));
                        }
                    }
                }
                // Lets the next onPause delete GL names again.
                com.garnorex.ellicia.TextureManager.mAllTexturedataDroppedFlag = false;
                Global_each_platform.FinishAction();
                com.garnorex.ellicia.Tools_common.SystemGCCollect();
            }
        }
    }
}
