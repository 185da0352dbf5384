/*
 * Plays the game's sound on Android: looping background music (BGM) goes through one MediaPlayer,
 * and short effects (SE) go through a SoundPool. Init reads an "id,name" sound table and splits
 * its entries into BGM and SE maps. It then calls CheckBGMVersion, which compares a downloaded
 * size table with the cached one and deletes outdated BGM zips. LoadBGMNetwork downloads a BGM zip
 * into the SD card cache, and PlayBGM unpacks that zip, or a bundled asset, into an app cache file
 * and plays it. CreateSE loads one pending effect at a time on a background thread into m_SETable,
 * which PlaySE reads; all state is static and shared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Media;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Java.IO;
using System.Threading;
using File = System.IO.File;

namespace com.garnorex.ellicia
{
    public class AudioManager
    {
        /// <summary>
        /// The single BGM player; it is null whenever no BGM is loaded, and IsPlayBGM relies on
        /// that.
        /// </summary>
        static MediaPlayer m_playerBGM;
        /// <summary>
        /// Only StopSE touches this player here; effects are played through m_pool.
        /// </summary>
        static MediaPlayer m_playerSE;
        /// <summary>
        /// Created once by the first Init call and shared by PlaySE, CreateSEThread, PauseBGM and
        /// ResumeBGM.
        /// </summary>
        static SoundPool m_pool;
        const string BGM_PATH = "/bgm_cache";

        /// <summary>
        /// Maps a sound id to its BGM zip file name, which is the table name with ".zip" appended.
        /// </summary>
        public static Dictionary<int, string> m_BGMfiles = new Dictionary<int, string>();
        /// <summary>
        /// Maps a sound id to the sample id that SoundPool.Load returned; only CreateSEThread fills
        /// it.
        /// </summary>
        public static Dictionary<int, int> m_SETable = new Dictionary<int, int>();
        /// <summary>
        /// Last id accepted by PlayBGM, so a repeated request for it is ignored; -1 clears it, and
        /// its starting value of 0 means PlayBGM(0) is skipped until it changes.
        /// </summary>
        static int m_oldBGM = 0;

        /// <summary>
        /// Effects not yet loaded; each id is removed once it has moved into m_SETable.
        /// </summary>
        static Dictionary<int, string> m_SEfiles = new Dictionary<int, string>();
        /// <summary>
        /// Set while CreateSEThread is loading an effect, so CreateSE returns early.
        /// </summary>
        private static bool m_SELock = false;
        /// <summary>
        /// True between PauseBGM and ResumeBGM; PlayBGM ignores every request while it is set.
        /// </summary>
        public static bool m_resume = false;
        /// <summary>
        /// Toggles between 0 and 1, so consecutive BGM extractions alternate between
        /// elliciaTempFile0.dat and elliciaTempFile1.dat.
        /// </summary>
        static int mCacheNum = 0;

        /// <summary>
        /// Keeps CreateSE from starting a second loader thread while one is still running.
        /// </summary>
        static bool threadRunningFlag = false;

        /// <summary>
        /// Records dat paths already parsed, so Init does its work only once per path.
        /// </summary>
        static java.util.Hashtable ReadPath = new java.util.Hashtable();

        static object lockObject = new object();

        /// <summary>
        /// Each table line "id,name" whose name contains "se" goes to m_SEfiles; every other name
        /// goes to m_BGMfiles with ".zip" added. For example "12,bgm005" gives m_BGMfiles[12] =
        /// "bgm005.zip", and "40,se_click" gives m_SEfiles[40] = "se_click". Lines without exactly
        /// two fields are skipped. A parse error or a duplicate id (Dictionary.Add throws) silently
        /// stops reading and keeps the entries read so far.
        /// </summary>
        public static void Init(string DatPath = "res/sound/sound.dat")
        {
            if (ReadPath.get(DatPath) == null)
            {
                if (m_pool == null)
                {
                    m_pool = new SoundPool(6, Android.Media.Stream.Music, 0);
                }
                byte[] datByte = Tools_common.ReadBufferFromZipFile(DatPath);
                MemoryStream datMS = new MemoryStream(datByte);
                StreamReader datSR = new StreamReader(datMS);

                while (true)
                {
                    try
                    {
                        if (datSR.EndOfStream)
                        {
                            break;
                        }
                        string line = datSR.ReadLine();
                        string[] temp = line.Split(',');
                        if(temp.Length == 2)
                        { 
                        if (!temp[1].Contains("se"))
                        {
                                m_BGMfiles.Add(int.Parse(temp[0]), temp[1] + ".zip");
                        }
                        else
                        {
                                m_SEfiles.Add(int.Parse(temp[0]), temp[1]);
                            }
                        }
                    }
                    catch
                    {
                        break;
                    }
                }
                try
                {
                    // A failed version check is only logged, and the path is still marked as
                    // loaded below.
                    CheckBGMVersion();
                }
                catch (Exception e)
                {
                    e.printStackTrace();
                }
                ReadPath.put(DatPath, true);
            }
        }

        /// <summary>
        /// Deletes the legacy bgm.zip, downloads bgm2.zip and extracts its table of "name=size"
        /// lines. Each size is compared with the table from the previously cached bgm2.zip; a
        /// missing name counts as 0. When the new size is larger, the cached bgm_cache/name.zip is
        /// deleted so that LoadBGMNetwork fetches it again. For example, new "bgm005=2048" against
        /// old "bgm005=1900" deletes bgm005.zip, while equal sizes keep it. A failed download
        /// returns before anything else changes.
        /// </summary>
        static void CheckBGMVersion()
        { 
            string oldPath = Global_each_platform.SD_PATH + "/bgm_cache/bgm.zip";
            if (File.Exists(oldPath))
            {
                File.Delete(oldPath);
            }
            byte[] BGMByte = Tools_common.DownloadResource("bgm2.zip");
            if (BGMByte == null)
            {
                return;
            }
            byte[] BGMTable = Tools_common.ReadZipArray(BGMByte);
            if (BGMTable != null)
            {

            Dictionary<string, int> GivenBGMTable = new Dictionary<string, int>();

            string localCachePath = Global_each_platform.SD_PATH + "/bgm_cache/bgm2.zip";
            // The old table is read first and its file deleted afterwards, so the check below
            // finds the path free and writes the fresh download there.
            if (File.Exists(localCachePath))
            {
                byte[] assetByte = Tools_common.ReadBufferFromSDZip(localCachePath);
                if (assetByte != null)
                {
                    StreamReader assetsSR = new StreamReader(new MemoryStream(assetByte));
                    while (!assetsSR.EndOfStream)
                    {
                        string assetsTemp = assetsSR.ReadLine();
                        string[] assetsVal = assetsTemp.Split('=');
                            // A duplicate name or a line without "=" throws here, and Init catches
                            // it.
                            GivenBGMTable.Add(assetsVal[0], int.Parse(assetsVal[1]));
                    }
                    assetsSR.Close();
                }
                File.Delete(localCachePath);
                }



            if (!System.IO.Directory.Exists(Global_each_platform.SD_PATH + BGM_PATH))
            {
                System.IO.Directory.CreateDirectory(Global_each_platform.SD_PATH + BGM_PATH);
            }
            if (BGMByte.Length != 0 && !File.Exists(localCachePath))
            {
                // Both values are in kilobytes; the return happens when free space is at most the
                // download size plus 1 KB. For example, a 500 KB download needs at least 502 KB
                // free.
                int localMemory = Tools.GetFreeSpaceSD();
                int netMemory = BGMByte.Length / 1024;
				if (localMemory <= netMemory + 1)
				{
					// Shows the user a notice on the UI thread that the SD card lacks free space;
					// the return also skips the size comparison, so no cached BGM is deleted on
					// this pass.
					Global_each_platform.RunOnUiThread (() => {
						Global_each_platform.Alert_Dialog ("INFO", "ご利用の端末のSDｶｰﾄﾞの空き容量が不足しているため、保存を続行できません。\nSDｶｰﾄﾞの空き容量を増やし、再度実行してください。");
					});
                    return;
                }

                // store in local memory
                System.IO.Stream strStream = null;
                try
                {
                        strStream = new System.IO.FileStream(localCachePath, FileMode.Create, FileAccess.Write);
                        strStream.Write(BGMByte, 0, BGMByte.Length);
                        strStream.Flush();
                }
                catch (Exception exp)
                {
                    exp.printStackTrace();
                }
                finally
                {
                    if (strStream != null) strStream.Close();
                }
            }
                StreamReader strmSR = new StreamReader(new MemoryStream(BGMTable));
                while (!strmSR.EndOfStream)
                {
                    string temp = strmSR.ReadLine();
                    string[] val = temp.Split('=');
                    string name = val[0];
                    int filelength = int.Parse(val[1]);
                    int assetslength = 0;
                    if (GivenBGMTable.ContainsKey(name))
                    {
                        assetslength = GivenBGMTable[name];
                    }

                    // Only a larger new size triggers deletion; a smaller or equal size keeps the
                    // cached file.
                    if (assetslength < filelength)
                    {
                        string path = Global_each_platform.SD_PATH + "/bgm_cache/" + name + ".zip";
                        if (File.Exists(path))
                        {
                            File.Delete(path);
                        }
                    }
                }
                strmSR.Close();
            }
        }

        /// <summary>
        /// The id is recorded before the old BGM stops. If the start then fails, the same id stays
        /// blocked until a FlushSavedBGMNo call. The two bundled names play from app assets. Every
        /// other BGM needs its zip already in bgm_cache; if it is missing, GetZipStream returns
        /// null and nothing plays, with no error.
        /// </summary>
        public static void PlayBGM(int id)
        {
            if (id == m_oldBGM)
            {
                return;
            }
            if (m_resume)
            {
                return;
            }
            m_oldBGM = id;
            StopBGM();
            Tools.trace("playBGM id=" + id);
            if (m_BGMfiles.ContainsKey(id))
            {
                string filename = m_BGMfiles[id];
                if (IsInnerRes(filename))
                {
                    PlayBGM_FromRes(filename);
                    return;
                }
                // Extracts the zip's first entry to a cache file and opens it; the player reads it
                // through the file descriptor.
                FileInputStream fis = GetZipStream(filename);
                if (fis != null)
                {
                    m_playerBGM = new MediaPlayer();
                    try
                    {
                        m_playerBGM.Reset();
                    }
                    catch (Exception exp)
                    {
                        exp.printStackTrace();
                        m_playerBGM = new MediaPlayer();
                    }
                    m_playerBGM.SetDataSource(fis.FD);
                    m_playerBGM.Looping = true;
                    // Prepare is synchronous, so Start can follow at once.
                    m_playerBGM.Prepare();
                    m_playerBGM.SetVolume(1f, 1f);
                    m_playerBGM.Start();
                }
            }
        }

        /// <summary>
        /// Extracts the first entry of the asset zip "res/" + filename and plays it in a loop.
        /// Exceptions are only logged, and m_playerBGM may stay null afterwards.
        /// </summary>
        public static void PlayBGM_FromRes(string filename)
        {
            try
            {
                string streamFilePath = GetZipStreamPath("res/" + filename, null, true);
                FileInputStream assetsDescriptor = new FileInputStream(streamFilePath);

                if (streamFilePath != null && streamFilePath != "")
                {
                    m_playerBGM = new MediaPlayer();
                    m_playerBGM.SetDataSource(assetsDescriptor.FD);
                    m_playerBGM.Looping = true;
                    m_playerBGM.Prepare();
                    m_playerBGM.SetVolume(1f, 1f);
                    m_playerBGM.Start();
                }
            }
            catch (Exception e) { e.printStackTrace(); }
        }

        /// <summary>
        /// Decrypts bgm_cache/filename with the password in Global.KARUKINUKI and writes only its
        /// first entry into the app cache directory. It returns a stream on that copy, or null when
        /// the zip is missing or has no entries. With BGM true the copy uses the alternating
        /// elliciaTempFile name; otherwise it is named filename + ".dat".
        /// </summary>
        public static FileInputStream GetZipStream(string filename, bool BGM = true)
        {
            string path = Global_each_platform.SD_PATH + "/bgm_cache/" + filename;
            if (!File.Exists(path))
            {
                return null;
            }
            FileStream inputStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            if (inputStream == null)
            {
                return null;
            }
            ZipInputStream zis = new ZipInputStream(inputStream);         //新建读入流
            zis.Password = Global.KARUKINUKI;
            ZipEntry ze;
            while ((ze = zis.GetNextEntry()) != null)
            {
                MemoryStream ms = new MemoryStream();
                zis.CopyTo(ms);
                byte[] bytes = ms.ToArray();
                Java.IO.File file;
                if (BGM)
                {
                    string cacheName = "elliciaTempFile" + mCacheNum + ".dat";
                    mCacheNum = mCacheNum == 0 ? 1 : 0;
                    file = new Java.IO.File(Global_each_platform.GetContext().CacheDir, cacheName);
                }
                else
                {
                    file = new Java.IO.File(Global_each_platform.GetContext().CacheDir, filename + ".dat");
                }
                // Marks the copy for deletion when the process exits; ClearSoundCache removes such
                // files earlier.
                file.DeleteOnExit();
                FileOutputStream fos = new FileOutputStream(file);
                fos.Write(bytes);
                fos.Close();
                return new FileInputStream(file);
            }
            return null;
        }

        /// <summary>
        /// Works like GetZipStream but reads from app assets. It picks the entry named filename, or
        /// the first entry when filename is null, and returns the copy's absolute path, or null if
        /// no entry matches.
        /// </summary>
        public static string GetZipStreamPath(string zipPath, string filename, bool BGM = true)
        {
            System.IO.Stream zipStream = Global_each_platform.GetContext().Assets.Open(zipPath);
            ZipInputStream zis = new ZipInputStream(zipStream);         //新建读入流
            zis.Password = Global.KARUKINUKI;
            ZipEntry ze;
            Java.IO.File file;
            while ((ze = zis.GetNextEntry()) != null)
            {
                if (filename == null || ze.Name == filename)
                {
                    MemoryStream ms = new MemoryStream();
                    zis.CopyTo(ms);
                    byte[] bytes = ms.ToArray();
                    if (BGM)
                    {
                        string cacheName = "elliciaTempFile" + mCacheNum + ".dat";
                        mCacheNum = mCacheNum == 0 ? 1 : 0;
                        file = new Java.IO.File(Global_each_platform.GetContext().CacheDir, cacheName);
                    }
                    else
                    {
                        file = new Java.IO.File(Global_each_platform.GetContext().CacheDir, filename + ".dat");
                    }
                    file.DeleteOnExit();
                    FileOutputStream fos = new FileOutputStream(file);
                    fos.Write(bytes);
                    fos.Close();
                    return file.AbsolutePath;
                }
            }
            return null;
        }

        /// <summary>
        /// Plays the sample on both channels at vol, with priority 0, no loop and rate 1. Ids that
        /// CreateSEThread has not loaded yet are only traced.
        /// </summary>
        public static void PlaySE(int id, float vol)
        {
            Tools.trace("PlaySE id=" + id);
            if (m_SETable.ContainsKey(id))
            {
                int num = m_SETable[id];
                try
                {
                    m_pool.Play(num, vol, vol, 0, 0, 1.0f);
                }
                catch (Exception exp)
                {
                    exp.printStackTrace();
                }
            }
            else
            {
                Tools.trace("the sound has not loaded yet");
            }
        }

        /// <summary>
        /// Full teardown: the released player cannot be reused, so PlayBGM always creates a new
        /// one.
        /// </summary>
        public static void StopBGM()
        {
            if (m_playerBGM != null)
            {
                m_playerBGM.Stop();
                m_playerBGM.Reset();
                m_playerBGM.Release();
                m_playerBGM.Dispose();
                m_playerBGM = null;
            }
        }

        /// <summary>
        /// Pauses the BGM and all pool streams. Setting m_resume blocks PlayBGM until ResumeBGM
        /// clears it.
        /// </summary>
        public static void PauseBGM()
        {
            if (m_playerBGM != null && IsPlayBGM())
            {
                m_playerBGM.Pause();
            }
            if (m_pool != null)
            {
                m_pool.AutoPause();
            }
            m_resume = true;
        }
        public static void ResumeBGM()
        {
            if (m_playerBGM != null)
            {
                m_playerBGM.Start();
            }
            if (m_pool != null)
            {
                m_pool.AutoResume();
            }
            m_resume = false;
        }
        /// <summary>
        /// After this, the next PlayBGM call proceeds even when it repeats the last id (unless that
        /// id is itself -1).
        /// </summary>
        public static void FlushSavedBGMNo()
        {
            m_oldBGM = -1;
        }
        /// <summary>
        /// Stops and forgets the BGM only when the given id differs from the remembered one; a
        /// matching id keeps playing and stays remembered.
        /// </summary>
        public static void FlushSavedBGMNo(int BGM)
        {
            if (BGM != m_oldBGM)
            {
                AudioManager.StopBGM();
                m_oldBGM = -1;
            }
        }
        /// <summary>
        /// Reports true whenever a player exists, including while it is paused.
        /// </summary>
        public static bool IsPlayBGM()
        {
            if (m_playerBGM != null)
            {
                return true;
            }
            return false;
        }

        public static void StopSE()
        {
            if (m_playerSE != null)
            {
                m_playerSE.Stop();
                m_playerSE.Reset();
                m_playerSE.Release();
                m_playerSE.Dispose();
                m_playerSE = null;
            }
        }

        public static void Dispose()
        {
            StopBGM();
            StopSE();
            if (m_pool != null)
            {
                m_pool.Release();
                m_pool.Dispose();
            }
        }

        /// <summary>
        /// Synchronously downloads a missing BGM zip into bgm_cache. Bundled names and files
        /// already present are skipped. It uses the same 1 KB free-space margin and notice as
        /// CheckBGMVersion, and a failed download is only traced.
        /// </summary>
        public static void LoadBGMNetwork(int id)
        {
            Tools.trace("LoadBGMNetwork id=" + id);
            if (m_BGMfiles.ContainsKey(id))
            {
                string fileName = m_BGMfiles[id];
                if (IsInnerRes(fileName))
                {
                    return;
                }
                string path = Global_each_platform.SD_PATH + "/bgm_cache/" + fileName;
                Tools.trace("LoadBGMNetwork check path=" + path);
                if (!File.Exists(path))
                {
                    System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                    sw.Start();         //计时开始
                    byte[] temp = Tools_common.DownloadResource(fileName);
                    sw.Stop();         //计时结束
                    Tools.trace("BGM DOWNLOAD time=" + sw.ElapsedMilliseconds);
                    if (temp != null)
                    {
                        int localMemory = Tools.GetFreeSpaceSD();
                        int netMemory = temp.Length / 1024;
						if (localMemory <= netMemory + 1)
						{
							Global_each_platform.RunOnUiThread (() => {
								Global_each_platform.Alert_Dialog ("INFO", "ご利用の端末のSDｶｰﾄﾞの空き容量が不足しているため、保存を続行できません。\nSDｶｰﾄﾞの空き容量を増やし、再度実行してください。");
							});
							return;
                        }
                        System.IO.Stream strStream = null;
                        try
                        {
                            if (!System.IO.Directory.Exists(Global_each_platform.SD_PATH + BGM_PATH))
                            {
                                System.IO.Directory.CreateDirectory(Global_each_platform.SD_PATH + BGM_PATH);
                            }
                            strStream = new System.IO.FileStream(path, FileMode.Create, FileAccess.Write);
                            strStream.Write(temp, 0, temp.Length);
                            strStream.Flush();
                            Tools.trace("LoadBGMNetwork download success");
                        }
                        catch (Exception exp)
                        {
                            exp.printStackTrace();
                        }
                        finally
                        {
                            if(strStream != null)
                            strStream.Close();
                        }
                    }
                    else
                    {
                        Tools.trace("LoadBGMNetwork download failed");
                    }
                }
            }
        }

        /// <summary>
        /// Starts at most one loader thread. It returns early while loading is in progress, while a
        /// thread is running, or when nothing is pending. An id of -1 means "load the first pending
        /// effect". Each call loads at most one effect, so callers must call it repeatedly to load
        /// every effect.
        /// </summary>
        public static void CreateSE(int id = -1)
        {
            if (m_SELock || m_SEfiles.Count == 0)
            {
                return;
            }
            if (threadRunningFlag)
            {
                return;
            }
            threadRunningFlag = true;
            Thread thread = new Thread(() =>
            {
                CreateSEThread(id);
                threadRunningFlag = false;
            });
            thread.Start();
        }

        /// <summary>
        /// Extracts the effect's ".ogg" entry from res/se.zip to the cache, loads it into the pool,
        /// then records it in m_SETable and removes it from the pending map. If extraction finds no
        /// entry, the id stays pending.
        /// </summary>
        public static void CreateSEThread(int id)
        {
            lock (lockObject)
            {
                if (id == -1)//ID固定なら、IDがセットされてる状態で呼ばれるので、-1の場合はデフォルトリストから音素材作成
                {
                    // Takes the first key the dictionary enumerates; CreateSE has already checked
                    // that the map is not empty.
                    id = m_SEfiles.Keys.ToArray()[0];
                }
                if (m_SEfiles.ContainsKey(id))
                {
                    m_SELock = true;
                    string filepath = GetZipStreamPath("res/se.zip", m_SEfiles[id] + ".ogg", false);

                    if (filepath != null)
                    {
                        int index = m_pool.Load(filepath, 1);

                        // Load returns before decoding ends, so a silent Play is retried up to 100
                        // times, 500 ms apart (about 50 s), until it returns a nonzero stream id.
                        // After 100 failures the sample is recorded anyway.
                        for (int i = 0; i < 100; i++)
                        {
                            int i2 = m_pool.Play(index, 0f, 0f, 0, 0, 1f);
                            if (i2 != 0)
                            {
                                break;
                            }
                            Tools_common.ThreadSleep(500);
                            Tools.trace("now decoding sound");
                        }
                        m_SETable.Add(id, index);
                        Tools.trace("se path=res/sound/" + m_SEfiles[id] + " (id=" + id + ")");
                        m_SEfiles.Remove(id);
                    }

                }
                m_SELock = false;
            }
        }

        public static void SetBGMVolume(float vol)
        {
            if (m_playerBGM != null)
            {
                m_playerBGM.SetVolume(vol, vol);
            }
        }

        /// <summary>
        /// Only these two BGM zips ship inside the app's assets; every other BGM comes from the
        /// network.
        /// </summary>
        private static bool IsInnerRes(string filename)
        {
            if (filename == "bgm001.zip") return true;
            if (filename == "bgm034.zip") return true;
            return false;
        }

        /// <summary>
        /// Deletes every file in the app cache directory. With OnlySE set, the two alternating BGM
        /// copies are kept, so the file of the current BGM remains.
        /// </summary>
        public static void ClearSoundCache(bool OnlySE = false)
        {
            Java.IO.File file = Global_each_platform.mContext.CacheDir;
            string dirPath = file.CanonicalPath;
            if (file.Exists())
            {
                Java.IO.File[] fileList = file.ListFiles();
                if(OnlySE)
                {
                    for (int i = 0; i < fileList.Length; i++)
                    {
                        if (fileList[i].CanonicalPath.Contains("elliciaTempFile0.dat") || fileList[i].CanonicalPath.Contains("elliciaTempFile1.dat"))
                        {
                            continue;
                        }
                        fileList[i].Delete();
                        Tools.trace(fileList[i].Path + " delete");
                    }
                    
                }
                else
                {
                        for (int i = 0; i < fileList.Length; i++)
                    {
                        fileList[i].Delete();
                        Tools.trace(fileList[i].Path + " delete");
                    }
                }
                
            }
            string[] files = System.IO.Directory.GetFiles(dirPath);
        }
    }
}
