/*
 * Loads a CSV config file and returns the rows that CSVUtil.getParameters builds from it. The file
 * comes from the network resource manager when isOnline is set, otherwise from the local "config/"
 * folder. Any exception is logged and yields null, and the stream is closed on both paths.
 */
namespace com.garnorex.ellicia.config {
	using java.io;
	using java.util;
	
	using com.garnorex.ellicia.media;	
	using com.garnorex.ellicia.network;
	using com.garnorex.ellicia.util;


	//	CSVファイルに書かれたコンフィグデータを取得
	public class ConfigureCSV {
		
		public static string[][] getParameters(string path, bool isOnline) {
			InputStream em = null;
			string[][] parameters = null;
			try {
				if (isOnline) {
					NetworkResouceManager nrm = NetworkResouceManager.getInstance();
					em = nrm.open(path, null);
				} else {
					em = LocalResourceManager.load("config/" + path);
				}
				parameters = CSVUtil.getParameters(em);
				em.close();
				em = null;
			} catch (System.Exception exception) {
				ExMethod.printStackTrace(exception);
				parameters = null;
			} finally {
				if (em != null) {
					try {
						em.close();
					} catch (System.Exception exception) {
						ExMethod.printStackTrace(exception);
					}
				}
				em = null;
				Tools_common.SystemGCCollect();
			}
			return parameters;
		}
	}
}
