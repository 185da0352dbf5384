/*
 * Sets debug switches from the local "debug.txt" and returns early, leaving every switch at its
 * default, when the file could not be loaded.
 */
namespace com.garnorex.ellicia.config {
	using java.lang;

	public abstract class DebugConfig {
		public static bool isCheckOff = false;
		public static bool isNormalDeleteInfo = false;
		public static bool isTraceInfo = false;

		public static void load() {
			Configure configure = null;
			try {
				configure = new Configure();
				configure.create("debug.txt", false);
				// Without the file the switches keep their defaults (off).
				if (!configure.checkLoadedSuccessful()) {
					return;
				}
				// A switch turns on only for the exact value "1"; any other text or a missing key
				// gives false. load never sets isCheckOff.
				isNormalDeleteInfo = "1".Equals(configure.getValue("NORMAL_DELETE_INFO"));
                isTraceInfo = "1".Equals(configure.getValue("TRACE_INFO"));

				string[] ss = configure.getValues("MONSTER_ID");
				int[] monster_id = new int[ss.Length];
				for (int i = 0; i < ss.Length; i++) {
					monster_id[i] = Integer.parseInt(ss[i]);
				}
			} finally {
				configure.dispose();
				configure.dispose();
				configure = null;
				Tools_common.SystemGCCollect();
			}
		}
	}
}
