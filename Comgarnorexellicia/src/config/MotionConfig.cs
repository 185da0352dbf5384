/*
 * Reads the local "motion.txt" into static ids for motion and trace data. The ids cover male and
 * female characters and the magic, mount and fishing actions, with a table name stored for each of
 * the last three.
 */
namespace com.garnorex.ellicia.config {
	using java.lang;

	public abstract class MotionConfig {
		/// <summary>
		/// All fields stay null until load has run.
		/// </summary>
		public static Integer MALE_MOTION;
		public static Integer MALE_TRACE;
		public static Integer FEMALE_MOTION;
		public static Integer FEMALE_TRACE;

		public static Integer MAGIC_MOTION;
		public static string MAGIC_TABLE;
		public static Integer MAGIC_TRACE;

		public static Integer MOUNT_MOTION;
		public static string MOUNT_TABLE;
		public static Integer MOUNT_TRACE;

		public static Integer FISHING_MOTION;
		public static string FISHING_TABLE;
		public static Integer FISHING_TRACE;

		public static void load() {
			Configure configure = null;
			try {
				configure = new Configure();
				configure.create("motion.txt", false);

				// Each id is parsed to an int and then boxed as an Integer. Non-numeric text makes
				// the parse throw, which stops load and leaves the later fields unchanged.
				MALE_MOTION = new Integer(Integer.parseInt(configure.getValue("MALE_MOTION")));
				MALE_TRACE = new Integer(Integer.parseInt(configure.getValue("MALE_TRACE")));
				FEMALE_MOTION = new Integer(Integer.parseInt(configure.getValue("FEMALE_MOTION")));
				FEMALE_TRACE = new Integer(Integer.parseInt(configure.getValue("FEMALE_TRACE")));

				MAGIC_MOTION = new Integer(Integer.parseInt(configure.getValue("MAGIC_MOTION")));
				MAGIC_TRACE = new Integer(Integer.parseInt(configure.getValue("MAGIC_TRACE")));
				// Table names are stored exactly as read from the file, without parsing.
				MAGIC_TABLE = configure.getValue("MAGIC_TABLE");

				MOUNT_MOTION = new Integer(Integer.parseInt(configure.getValue("MOUNT_MOTION")));
				MOUNT_TRACE = new Integer(Integer.parseInt(configure.getValue("MOUNT_TRACE")));
				MOUNT_TABLE = configure.getValue("MOUNT_TABLE");

				FISHING_MOTION = new Integer(Integer.parseInt(configure.getValue("FISHING_MOTION")));
				FISHING_TRACE = new Integer(Integer.parseInt(configure.getValue("FISHING_TRACE")));
				FISHING_TABLE = configure.getValue("FISHING_TABLE");
			} finally {
				configure.dispose();
				configure = null;
				Tools_common.SystemGCCollect();
			}
		}
	}
}
