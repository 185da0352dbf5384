/*
 * Scene that checks the SD cache in one run. It first removes empty or flagged-broken copies of
 * four known files. Then, for the field and design version files in turn, it compares the network
 * copy with the local one key by key, deletes cached files whose version is newer on the network,
 * and saves the network version file. The per-key work goes through checkEFRVersion or
 * checkEDRVersion, which both rely on checkLocalValAndNetValThenDeleteFile. When done it reserves
 * LoadNetworkDataScene.
 */
using System.IO;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.media.sd;
using com.garnorex.ellicia.network;
using Java.Lang;
using Exception=System.Exception;
using java.util;
using java.io;

namespace com.garnorex.ellicia.framework.scene
{
	public class SDDataVersionCheckScene : Scene
	{
		/// <summary>
		/// These files hold key/version pairs for field and design files; the same names are used
		/// for the network request and the SD file.
		/// </summary>
		private static System.String FIELD_VERSION_FILE = "fv.txt";
		private static System.String DESIGN_VERSION_FILE = "dv.txt";

		public void onCreate()
		{
			Tools.trace("SDDataVersionCheckScene:onCreate()");
			ErrorCode.setCodeScene(ErrorCode.CODE_SCENE_VERSIONCHECK_SD);
		}

		public void onDispose()
		{
		}

		public void onExecute(GameThread gt)
		{
			// A no-GC period of 4000 is opened here; before each heavy step and at the end of the
			// scene it is ended and followed by a forced collection.
			Tools_common.setNoGcPeriod(4000);
			Tools_common.timeMeasurerStart("SDDataVersionCheckScene:onExecute()");
			LoadDisplayThread.getInstance().setMessage(LoadDisplayThread.MES_CHECK_SD_FILE);
			SDResourceManager sdrm = SDResourceManager.getInstance();

			NetworkResourceRequest req;
			IDResource zipData;
			InputStream inStream;

			//前回の SDファイルの保存が完了する前に Game を終了してしまった場合の処置
			System.String[] checkFileList = new System.String[] { FIELD_VERSION_FILE, DESIGN_VERSION_FILE, "mst_comment.ver", "mst_comment.bin" };
			// When the saved broken flag is set, every listed file is deleted even if it has
			// content; otherwise only zero-length files are deleted, since an interrupted save
			// leaves them empty.
			bool broken = Setting.SDBrokenFlag;
			for (int i = 0; i < checkFileList.Length; i++)
			{
				System.String checkFile = checkFileList[i];
				if (sdrm.isExists(checkFile))
				{
					byte[] file = System.IO.File.ReadAllBytes(Global_each_platform.GetCachePath() + "/" + checkFile);
					if (file == null || file.Length == 0 || broken)
					{
						Tools.trace("the file [" + checkFile + "] seems a zero byte file");
						sdrm.delete(checkFile);
						if (sdrm.isExists(checkFile))
						{
							Tools.trace("the deleting file is failed, the file still exists");
						}
						else
						{
							Tools.trace("the file is deleted successfully");
						}
					}
					else
					{
						Tools.trace("the file [" + checkFile + "] already exists. and the size is bigger than 1");
					}
				}
				sdrm.close();
			}
			//異常処理判定 の保存
			if (broken)
			{
				// The flag is reset through checkAndSaveFileBrokenFlag only after every listed
				// file has been handled.
				Setting.checkAndSaveFileBrokenFlag(false);
			}

			// zipData is reused for both files, and the check and save steps read it as the
			// network copy of whichever file was just requested.
			req = new NetworkResourceRequest();
			zipData = new IDResource(0, null);

			for (int i = 0; i < 2; i++)
			{
				bool needUpdateFile = true;
				Tools_common.endNoGcPeroid();
				Tools_common.SystemGCCollect();
				Tools_common.setNoGcPeriod(4000);
				System.String fileName;
				if (i == 0)
				{
					fileName = FIELD_VERSION_FILE;
				}
				else
				{
					fileName = DESIGN_VERSION_FILE;
				}

				req.openAsGET(fileName, zipData, true);
				inStream = sdrm.open(fileName, true);
				// With no local version file, the whole field or design data set is deleted, and
				// needUpdateFile stays true so the network version file is saved.
				if (inStream == null)
				{
					if (i == 0)
					{//fvについて
						sdrm.deleteSDFieldData();
					}
					else
					{//dvについて
						sdrm.deleteSDDesignData();
					}
				}
				else
				{
					if (i == 0)
					{//fvについて
						// The check returns false only when a stale file could not be deleted; the
						// old version file is then kept, so the same difference is found again on
						// the next run.
						needUpdateFile = checkEFRVersion(inStream, zipData);
					}
					else if (i == 1)
					{//dvについて
						needUpdateFile = checkEDRVersion(inStream, zipData);
					}
					try
					{
						inStream.close();
						inStream = null;
					}
					catch (Exception e3)
					{
						ExMethod.printStackTrace(e3);
					}
					finally
					{
						if (inStream != null)
						{
							try
							{
								inStream.close();
							}
							catch (Exception e4)
							{
								ExMethod.printStackTrace(e4);
							}
							inStream = null;
						}
						Tools_common.SystemGCCollect();
					}
					sdrm.close();
					//バージョンに合わせてファイルを落とすか否か
					if (needUpdateFile)
					{
						sdrm.delete(fileName);

						//落とすのがとても重い作業なのでメモリを今のうちにできるだけ開放する
						Tools_common.endNoGcPeroid();
						Tools_common.SystemGCCollect();
						Tools_common.setNoGcPeriod(4000);
					}
				}

				//以上の処理の結果、 ファイルが存在しない場合はファイルを作る
				if (needUpdateFile)
				{
					sdrm.save(fileName, zipData.zipData);
				}
			}

			Tools_common.timeMeasurerStop();
			Tools_common.endNoGcPeroid();
			gt.reserveScene = new LoadNetworkDataScene();
		}

		/// <summary>
		/// Deletes the design file for every key that has a value in the network version data,
		/// regardless of the local version, and marks the SD manager as updated.
		/// </summary>
		private void deleteEDR(Resource netVerRes)
		{
			Configure net_conf = null;
			try
			{
				net_conf = new Configure();
				net_conf.create(netVerRes.getInputStream());
				Enumeration keys = net_conf.getKeys();
				while (keys.hasMoreElements())
				{
					System.String key = (System.String)keys.nextElement();
					System.String netVal = net_conf.getValue(key);
					if (netVal != null)
					{
						SDResourceManager.getInstance().delete(key + Extension.SD_DESIGN_FILE);
						SDResourceManager.getInstance().isUpdate = true;
					}
				}
			}
			finally
			{
				net_conf.dispose();
				net_conf = null;
				Tools_common.SystemGCCollect();
			}
		}

		/// <summary>
		/// Returns true unless a design file whose version changed could not be deleted; keys
		/// present only in the local file are not checked.
		/// </summary>
		private bool checkEDRVersion(InputStream localVerIS, Resource netVerRes)
		{
			//部分拡張
			Tools.trace("checkEDRVersion() starts");
			bool isChangedFlag = true;
			if (localVerIS == null)
			{//ファイルが存在しなかったら、新規に作った場合
				return true;
			}
			Configure local_conf = null;
			Configure net_conf = null;
			try
			{
				local_conf = new Configure();
				local_conf.create(localVerIS);
				net_conf = new Configure();
				net_conf.create(netVerRes.getInputStream());

				Enumeration keys = net_conf.getKeys();
				while (keys.hasMoreElements())
				{
					System.String key = (System.String)keys.nextElement();
					System.String netVal = net_conf.getValue(key);
					Tools.trace("checking dv.txt in network side:key=" + key + " val=" + netVal);
					if (netVal != null)
					{//ネットワーク上で存在するファイル
						System.String locVal = local_conf.getValue(key);
						Tools.trace("localside val=" + locVal);
						if (!checkLocalValAndNetValThenDeleteFile(locVal, netVal, key + Extension.SD_DESIGN_FILE))
						{
							isChangedFlag = false;
						}
					}
				}
			}
			finally
			{
				local_conf.dispose();
				local_conf = null;
				Tools_common.SystemGCCollect();
				net_conf.dispose();
				net_conf = null;
				Tools_common.SystemGCCollect();
			}
			return isChangedFlag;
		}

		/// <summary>
		/// Uses the same comparison as checkEDRVersion but for field files; a key with no network
		/// value is only traced.
		/// </summary>
		private bool checkEFRVersion(InputStream localVerIS, Resource netVerRes)
		{
			//部分拡張
			Tools.trace("checkEFRVersion() starts");
			bool isChangedFlag = true;
			if (localVerIS == null)
			{//ファイルが存在しなかったら、新規に作った場合
				return true;
			}
			Configure local_conf = null;
			Configure net_conf = null;
			try
			{
				local_conf = new Configure();
				local_conf.create(localVerIS);
				net_conf = new Configure();
				net_conf.create(netVerRes.getInputStream());

				Enumeration keys = net_conf.getKeys();
				while (keys.hasMoreElements())
				{
					System.String key = (System.String)keys.nextElement();
					System.String netVal = net_conf.getValue(key);
					Tools.trace("checking fv.txt in network side:key=" + key + " val=" + netVal);
					if (netVal == null)
					{
						Tools.trace("netval==null");
					}
					else
					{
						System.String locVal = local_conf.getValue(key);
						Tools.trace("localside val=" + locVal);
						if (!checkLocalValAndNetValThenDeleteFile(locVal, netVal, key + Extension.SD_FIELD_FILE))
						{
							isChangedFlag = false;
						}
					}
				}
			}
			finally
			{
				local_conf.dispose();
				local_conf = null;
				Tools_common.SystemGCCollect();
				net_conf.dispose();
				net_conf = null;
				Tools_common.SystemGCCollect();
			}
			return isChangedFlag;
		}

		private bool checkLocalValAndNetValThenDeleteFile(System.String locVal, System.String netVal, System.String fileName)
		{
			bool isChangedFlag = true;
			bool needDeleteFlag = false;
			// The network value is parsed first, so it must be numeric even when the local value
			// is missing.
			int networkVersion = Integer.parseInt(netVal);
			Tools.trace("checking version:" + fileName);
			// A file is deleted when its key is missing locally, the network version is -1, or the
			// network version is higher: local 3 and network 5 deletes, while 5 and 5 keeps.
			if (locVal == null)
			{
				Tools.trace("file[" + fileName + "] does not exist in local fv.txt. delete this file");
				needDeleteFlag = true;
			}
			else if (networkVersion == -1)
			{
				Tools.trace("file[" + fileName + "] network version ==-1. delete this file");
				needDeleteFlag = true;
			}
			else
			{
				int localVersion = Integer.parseInt(locVal);
				if (networkVersion > localVersion)
				{
					Tools.trace("file[" + fileName + "] is old then network version. delete this file");
					needDeleteFlag = true;
				}
			}
			if (needDeleteFlag)
			{
				Tools.trace("new version of the file exists in network");
				Tools.trace("delete the file in SD card");
				SDResourceManager.getInstance().delete(fileName);
				SDResourceManager.getInstance().isUpdate = true;
				// isUpdate is set on every deletion attempt; false is returned only if the file
				// still exists afterwards.
				if (SDResourceManager.getInstance().isExists(fileName))
				{
					Tools.trace("failed to delete file. file name=" + fileName);
					isChangedFlag = false;
				}
			}

			return isChangedFlag;
		}

		public void disposeField()
		{
		}

		public void onPause()
		{
		}
	}
}
