/*
 * Serves a named resource by unpacking either a cached zip archive or a freshly downloaded one,
 * choosing between them with two version lists of name,date lines: one kept in the cache folder
 * and one downloaded from the server. The lists and their read flag are static and shared by every
 * call, and downloadResourceAfterCheckingSDCard loads them lazily on first use. After a download,
 * the archive replaces the cached copy and the server's date for that name is written into the
 * local list file, so a later call can use the cached copy.
 */
using System;
using com.tordetra.io;
using com.tordetra.ui;

namespace com.garnorex.ellicia
{
	
	public class CachedDataManager
	{
		private static bool serverNewestFileReadFlag;
		private const String VERSION_LIST_FILE_NAME = "versionListFile.csv";
		private static VersionListFile versionListLocal;
		private static VersionListFile versionListServer;

		/// <summary>
		/// Runs once per process: the flag is set only after both lists are read, so a failed
		/// download is retried on the next call.
		/// </summary>
		private static void readVersionListFile() {
			
			String path_to_outputLocation = Global_each_platform.GetCachePath() + "/" + VERSION_LIST_FILE_NAME;
			
			// If no local list file exists, the local pass is skipped and versionListLocal stays
			// null, which later lookups treat as not cached.
			for (int i=0;i<2;i++){ // 0:local 1:server
				byte[] buf;
				if (i==0) {
					if (!System.IO.File.Exists(path_to_outputLocation)){
						continue;
					}
					buf = System.IO.File.ReadAllBytes(path_to_outputLocation);
				} else {
					buf = Tools_common.DownloadResource (VERSION_LIST_FILE_NAME);
				}
				
				// Both sources are decoded the same way, through the stream's readUTF, before
				// parsing.
				java.io.InputStream is2 = new java.io.InputStream (buf);
				String str = is2.readUTF ();
				is2.close ();
				
				if (i==0) {
					versionListLocal = new VersionListFile (str);
				} else {
					versionListServer = new VersionListFile (str);
				}
			}
			serverNewestFileReadFlag = true;
		}

		public static byte[] downloadResourceAfterCheckingSDCard (String filename)
		{
			byte[] buf = null;
			bool isLocalFileUsed = false;
			
			String versionListFile_pathToLocation = Global_each_platform.GetCachePath() + "/" + VERSION_LIST_FILE_NAME;
			
			if (!serverNewestFileReadFlag) {
				readVersionListFile (); // ヴァージョンファイルの読み込み
			}

			int localIndex = versionListLocal == null ? -1 : versionListLocal.searchFile (filename); // ヴァージョンリストから該当する並びの番号を調べる
			// versionListServer is assumed non-null here. A file missing from the server list
			// gives -1, and its date is then not recorded in the local list.
			int serverIndex = versionListServer.searchFile (filename);
			// The cache is used only when both lists know the file and their date strings match
			// exactly; any differing date forces a download.
			if (localIndex != -1 && serverIndex != -1) {
				String localDate = versionListLocal.getFileListDate (localIndex);
				String serverDate = versionListServer.getFileListDate (serverIndex);
				if (localDate.Equals (serverDate)) { // 日付が一緒かどうか調べる
					isLocalFileUsed = true;
				} else {
					Tools.trace ("the file exists int SD card but but old version");
				}
			}

			String path_to_outputLocation = Global_each_platform.GetCachePath() + "/" + filename; // キャッシュフォルダに保存された過去データが使える場合の処理
			if (isLocalFileUsed) {
				// A missing file or any failure while reading or unpacking leaves buf null, which
				// sends control to the download branch below.
				try {
					if (System.IO.File.Exists (path_to_outputLocation)) { 				// パスが存在する場合
						Tools.trace ("the file exists in SD card");
						Tools.trace ("read the file from SD card");
						byte[] good_archive = System.IO.File.ReadAllBytes (path_to_outputLocation);
						buf = Tools_common.ReadZipArray (good_archive);
						Tools.trace ("the reading finishes successful");
					}
				} catch (System.Exception) {
					Tools.trace ("exception in reading file from SD-card");
				}
			}
			
			
			if (buf == null) {
				Tools.trace ("the file must be downloaded from server"); // 過去データがキャッシュにないので、最新版をダウンロード
				byte[] downloaded_archive = Tools_common.DownloadResource (filename);
				// A null download has no fallback, so the caller gets an exception instead of
				// data.
				if (downloaded_archive == null) {
					Tools.trace ("exception");
					throw new System.Exception ();
				}
				
				// The old archive is deleted first and the new download is written in its place
				// under the same name.
				if (System.IO.File.Exists (path_to_outputLocation)) {
					System.IO.File.Delete (path_to_outputLocation);
				}
				System.IO.File.WriteAllBytes (path_to_outputLocation, downloaded_archive); // 新ファイルをキャッシュに保存
				
				buf = Tools_common.ReadZipArray (downloaded_archive);
				// A date is recorded only for names the server list knows; without one, the next
				// call downloads again.
				if (serverIndex != -1) {
					String date = versionListServer.getFileListDate (serverIndex);
					if (versionListLocal == null) {
						versionListLocal = new VersionListFile (filename, date);
					} else {
						versionListLocal.setDate (filename, date);
					}

					String newVersionDataStr = versionListLocal.convertToString ();
					Tools.trace ("versionListFile updates"); // 新しいバージョンの日付を更新
					Tools.trace ("-------------");
					Tools.trace (newVersionDataStr);
					Tools.trace ("-------------");
					byte[] outBytes = System.Text.Encoding.UTF8.GetBytes (newVersionDataStr);
					System.IO.File.WriteAllBytes(versionListFile_pathToLocation,outBytes);
				}
			}
			return buf;
		}


		/// <summary>
		/// Keeps names and dates in two parallel arrays of equal length, so index i in one belongs
		/// with index i in the other.
		/// </summary>
		private class VersionListFile
		{
			private String[] fileListName;
			private String[] fileListDate;
			
			public String getFileListName (int index)
			{
				return this.fileListName [index];
			}

			public String getFileListDate (int index)
			{
				return this.fileListDate [index];
			}

			/// <summary>
			/// Updates the date of the first entry with that name, or appends a new entry by
			/// copying both arrays into ones longer by one; e.g. three entries and an unknown name
			/// give four, with the new one at index 3.
			/// </summary>
			public void setDate (String fileName, String dateStr)
			{
				bool flga = false;
				for(int i = 0; i < fileListName.Length; i++) {
					if(fileName.Equals(fileListName[i])) {
						flga = true;
						fileListDate[i] = dateStr;
						break;
					}
				}
				
				if(!flga) {
					String[] list1 = new String[fileListName.Length + 1];
					String[] list2 = new String[fileListDate.Length + 1];
					int i = 0;
					for(; i < fileListName.Length; i++) {
						list1[i] = fileListName[i];
						list2[i] = fileListDate[i];
					}
					list1[i] = fileName;
					list2[i] = dateStr;
					fileListName = list1;
					fileListDate = list2;
				}
			}

			/// <summary>
			/// Each entry becomes name, comma, date and a newline, so the text ends with a newline.
			/// </summary>
			public String convertToString ()
			{
				String str = "";
				for (int i = 0; i < fileListName.Length; i++) {
					str += fileListName [i] + "," + fileListDate [i] + "\n";
				}
				return str;
			}

			public VersionListFile (String fileName, String date)
			{
				readListFromText (fileName + "," + date);
			}

			public VersionListFile (String str)
			{
				readListFromText (str);
			}

			private void readListFromText (String str)
			{
				// Splits into at most 999 lines, and any lines past that stay joined in the last
				// piece. Each line is cut into at most 99 columns, and only the first two are
				// kept. A line with fewer than two columns, such as the empty piece after a
				// trailing newline, is traced and leaves null at its index.
				String[] datas = str.Split ("\n",999,StringSplitOptions.None);
				fileListName = new String[datas.Length];
				fileListDate = new String[datas.Length];
				for (int i = 0; i < datas.Length; i++) {
					String[] column = datas [i].Split (",",99,StringSplitOptions.None);
					if(column.Length >= 2){
						fileListName[i] = column[0]; // ファイル名を取得
						fileListDate[i] = column[1]; // ファイルの日付を取得
					} else {
						Tools.trace ("versionFile error.line=" + datas[i]); // エラー処理
					}
				}
			}

			/// <summary>
			/// Returns the index of the first exact match, or -1; null entries never match.
			/// </summary>
			public int searchFile (String fileName)
			{
				int i = -1;
				for (int j = 0; j < fileListName.Length; j++) {
					if (fileName.Equals (fileListName [j])) {
						Tools.trace ("the file date is found in versionList of local side");
						i = j;
						break;
					}
				}
				return i;
			}
		}
	}
}
