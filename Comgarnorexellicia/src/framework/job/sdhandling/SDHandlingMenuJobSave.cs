/*
 * Downloads design files that the server lists but the SD folder lacks, saving one per update
 * call, with retries, a progress bar and cancellation through key 32. create fetches the full
 * master list, removes ids already on the card, and compacts the rest into saveFiles, failing if
 * none remain. update then walks saveFiles by count until completion, cancellation or a
 * storage-space failure.
 */
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.framework.job.sdhandling;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.media.sd;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.protocol.request.master;
using com.garnorex.ellicia.ui;
using com.garnorex.ellicia.util;
using com.tordetra.ui;

namespace com.garnorex.ellicia.framework.job.sdhandling { 
	public class SDHandlingMenuJobSave : SDHandlingMenuJob {
		public SDHandlingMenuJobSave()
		{
			isCancel = false;

			progressBar = null;
			saveFiles = null;
			count = 0;
			retryCount = 0;

			errorCount = 0;
			saveFileNum = 0;

			nrr = new NetworkResourceRequest();
		}

		public override bool create()
		{
			GameServerHttpConnector gshc = new GameServerHttpConnector(NetworkConfig.GAME_SERVER);
			MasterSaveFileRequest msfr = new MasterSaveFileRequest();
			msfr.requestAll();
			gshc.add(msfr);
			// The request completes within this call; null datas makes create fail.
			gshc.request(false);
			if (msfr.datas == null)
				return false;

			saveFiles = (MasterSaveFile[])msfr.datas;
			com.tordetra.fs.File[] files = SDResourceManager.getInstance().getFolderFiles();
			for (int i = 0; i < files.Length; ++i)
			{
				// Only folder files with the design extension count. The text from position 1 up
				// to the extension is parsed as the id, and int.Parse throws if it is not numeric.
				int index = ExMethod.indexOf(files[i].getPath(), com.garnorex.ellicia.data.Extension.SD_DESIGN_FILE);
				if (index >= 0)
				{
					string idStr = ExMethod.substring(files[i].getPath(), 1, index);
					int id = int.Parse(idStr);

					for (int j = 0; j < saveFiles.Length; ++j)
					{
						if ((saveFiles[j] != null) && (id == saveFiles[j].id))
							saveFiles[j] = null;
					}
				}
			}

			// Example: server ids 10, 11 and 12 with 11 on the card leave 10, null, 12, so
			// saveFileNum is 2 and saveFiles becomes 10, 12.
			saveFileNum = 0;
			for (int i2 = 0; i2 < saveFiles.Length; ++i2)
			{
				if (saveFiles[i2] != null)
					++saveFileNum;
			}
			if (saveFileNum == 0)
				return false;

			{
				MasterSaveFile[] tmpMasterSaveFiles = new MasterSaveFile[saveFileNum];
				int tmpMasterSaveFilesCount = 0;
				for (int i = 0; i < saveFiles.Length; ++i)
				{
					if (saveFiles[i] != null)
					{
						tmpMasterSaveFiles[tmpMasterSaveFilesCount] = saveFiles[i];
						++tmpMasterSaveFilesCount;
					}
				}
				saveFiles = tmpMasterSaveFiles;
			}

			progressBar = new ProgressBar(240, 20, Graphics.getColorOfRGB(0, 0, 0), 0, 300, Graphics.getColorOfRGB(0, 133, 0));
			progressBar.message = "Installing ... ";
			progressBar.messageColor = Graphics.getColorOfRGB(255, 255, 255);

			return true;
		}

		public override void dispose()
		{
			if (progressBar != null)
			{
				progressBar = null;
				Tools_common.SystemGCCollect();
			}

			nrr = null;
			saveFiles = null;
		}

		public override void control()
		{
			if (Key.isKeyPush(32))
				isCancel = true;
		}

		public override bool update()
		{
			if (isCancel == true)
				return false;

			IDResource resource = new IDResource(0, saveFiles[count].id);
			nrr.openAsGET(saveFiles[count].id.ToString(), resource, true);

			// Cancel is checked again after the download, so a cancelled file is disposed instead
			// of saved.
			if (isCancel == true)
			{
				if (resource != null)
				{
					resource.dispose();
					resource = null;
					Tools_common.SystemGCCollect();
				}
				return false;
			}

			// Missing or empty data counts as a failed attempt; success saves the data as the id
			// plus the design extension and moves on.
			if ((resource != null) && (resource.data.Length != 0))
			{
				SDResourceManager.getInstance().save(saveFiles[count].id.ToString() + com.garnorex.ellicia.data.Extension.SD_DESIGN_FILE, resource.data);
				resource.dispose();
				resource = null;
				Tools_common.SystemGCCollect();

				++count;
				retryCount = 0;
			}
			else
			{
				++retryCount;
				// A file is skipped after retryNum + 1 = 6 failed calls and counted in errorCount.
				if (retryCount > retryNum)
				{
					++count;
					retryCount = 0;
					++errorCount;
				}
			}

			// 容量チェック
			if (SDResourceManager.getInstance().isMemory != true)
			{
				// When the manager's isMemory flag has gone false, the flag is set back, an info
				// dialog is shown, and the job stops without completing.
				SDResourceManager.getInstance().isMemory = true;
				DialogUtil.showInfo("INFO", "ご利用の端末のSDｶｰﾄﾞの空き容量が不足しているため、保存を続行できません。\nSDｶｰﾄﾞの空き容量を増やし、再度実行してください。");
				return false;
			}
			else
			{
				// 終了
				if (count >= saveFileNum)
				{
					// Completion is checked after each save or skip, so the last file ends the job
					// before any bar update.
					isCompleted = true;
					return false;
				}
				else
				{
					// プログレスバー更新
					progressBar.setBar(count, saveFileNum);

					// 終了
					if (isCancel == true)
						return false;
				}
			}

			return true;
		}

		public override void draw(Graphics g)
		{
			progressBar.draw(g);
			ImageManager.drawFacing(g, "Clearでキャンセル", 10, 280, Graphics.getColorOfRGB(255, 255, 255), Graphics.getColorOfRGB(0, 0, 255));
		}

		private bool isCancel;
		private ProgressBar progressBar;
		private MasterSaveFile[] saveFiles;
		private int saveFileNum;
		private int count;
		/// <summary>
		/// Extra attempts allowed per file before it is skipped.
		/// </summary>
		private int retryNum = 5;
		private int retryCount;
		/// <summary>
		/// Number of files skipped after all retries failed.
		/// </summary>
		public int errorCount;
		private NetworkResourceRequest nrr;
	}
}
