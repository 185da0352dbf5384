/*
 * Parses "key = value" text into a hashtable and serves lookups, including numbered series such as
 * NAME1, NAME2. create(string) opens the file either from the network resource manager or from the
 * local "config/" folder and hands the stream to create(InputStream). A failure is logged and
 * leaves the table null. checkLoadedSuccessful reports that case, and createInstance turns it into
 * a null result.
 */
namespace com.garnorex.ellicia.config {
	using java.io;
	using java.util;
	
	using com.garnorex.ellicia.media;	
	using com.garnorex.ellicia.network;
	using System.Text;

	//	コンフィグデータを保持
	public class Configure {
		private Hashtable hash;

		public static Configure createInstance(string path, bool isOnline) {
			Configure result = null;
			try {
				result = new Configure();
				result.create(path, isOnline);
				if (!result.checkLoadedSuccessful()) {
					result = null;
				}
			} catch (System.Exception e) {
				ExMethod.printStackTrace(e);
				if (result != null) {
					result.dispose();
				}
				result = null;
			}
			return (result);
		}

		public void create(string path, bool isOnline) {
			InputStream em = null;
			try {
				if (isOnline) {
					NetworkResouceManager nrm = NetworkResouceManager.getInstance();
					em = nrm.open(path, null);
				} else {
					em = LocalResourceManager.load("config/" + path);
				}
				create(em);
				em.close();
				em = null;
				return;
			} catch (System.Exception exception) {
				ExMethod.printStackTrace(exception);
				dispose();
				return;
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
		}

		/// <summary>
		/// Any earlier table is dropped first. A trailing "\r\n" is appended so the last line is
		/// handled like the others, and lines are split only on "\r\n". Text from '#' onward is cut
		/// and key and value are trimmed, so "A1 = 5 # note" stores A1 as "5". Lines with no key
		/// before '=' or with an empty value are skipped, and a repeated key replaces the earlier
		/// value.
		/// </summary>
		public void create(InputStream is0) {
			dispose();
			byte[] workBytes = is0.readBytes();
			string tmp = Encoding.UTF8.GetString(workBytes) + "\r\n";
			hash = new Hashtable();

			int index = ExMethod.indexOf(tmp, "\r\n");
			while (index >= 0) {
				if (index > 0) {
					string str2 = ExMethod.substring(tmp, 0, index);

					int index2 = ExMethod.indexOf(str2, "#");
					if (index2 >= 0) {
						str2 = ExMethod.substring(str2, 0, index2).Trim();
					}
					
					int sepIndex = ExMethod.indexOf(str2, "=");
					if (sepIndex >= 1) {
						string key = ExMethod.substring(str2, 0, sepIndex).Trim();
						string value = ExMethod.substring(str2, sepIndex + 1).Trim();
						if (key != null && !key.Equals("") && !ExMethod.startsWith(key, "#") && value != null && !value.Equals("")) {
							hash.put(key, value);
						}
					}
				}
				// Skips the two-character separator and moves on to the next line.
				tmp = ExMethod.substring(tmp, index + 2);
				index = ExMethod.indexOf(tmp, "\r\n");
			}
			workBytes = null;
		}

		public void dispose() {
			if (hash != null) {
				hash = null;
			}
		}

		public string getValue(string key) {
			return (string)hash.get(key);
		}
		
		/// <summary>
		/// Counts the keys name1, name2, ... up to the first missing one. With X1 and X2 set and X3
		/// absent, the result has two entries, and X4 is not read even if present.
		/// </summary>
		public string[] getValues(string name) {
			int index = 0;
			while (true) {
				if (getValue(name + (index + 1)) == null) {
					break;
				}
				index++;
			}
			string[] converter = new string[index];
			for (int i = 1; i <= index; i++) {
				converter[i - 1] = getValue(name + i);
			}
			return converter;
		}

		/// <summary>
		/// Always returns exactly limit slots, with null wherever nameN is missing, so callers must
		/// handle null entries.
		/// </summary>
		public string[] getValues(string name, int limit) {
			string[] converter = new string[limit];
			for (int i = 1; i <= limit; i++) {
				converter[i - 1] = getValue(name + i);
			}
			return converter;
		}

		public Enumeration getKeys() {
			return hash.keys();
		}

		public bool checkLoadedSuccessful() {
			if (hash != null) {
				return true;
			}
			return false;
		}
	}
}
