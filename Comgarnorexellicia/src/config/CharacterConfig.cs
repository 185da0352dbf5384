/*
 * Reads the player character settings from the local "character.txt": running speed, a scale list,
 * four id tables for body and leg models and textures, and five LOD file names. Numbered keys are
 * gathered with Configure.getValues, which stops at the first missing number, so each array's
 * length follows the file. The Configure instance is released in the finally block whether or not
 * parsing succeeds.
 */
namespace com.garnorex.ellicia.config {
	using java.lang;
	using System.Globalization;

	//	主人公に関するコンフィグ
	public abstract class CharacterConfig {
		/// <summary>
		/// These fields hold 0 or null until load has run.
		/// </summary>
		public static float RUNNING_SPEED;
		public static float[] SCALES;
		public static Integer[][] BODY_MODEL_IDS;
		public static Integer[][] BODY_TEXTURE_IDS;
		public static Integer[][] LEGS_MODEL_IDS;
		public static Integer[][] LEGS_TEXTURE_IDS;
		public static string LOD_MONSTER_FILE;
		public static string LOD_NPC_FILE;
		public static string LOD_NON_FILE;
		public static string LOD_PARTY_FILE;
		public static string LOD_GUILD_FILE;

		public static void load() {
			Configure configure = null;
			try {
				configure = new Configure();
				configure.create("character.txt", false);

				NumberFormatInfo numberFormat = new NumberFormatInfo();
				numberFormat.NumberDecimalSeparator = ".";
				RUNNING_SPEED = float.Parse(configure.getValue("RUNNING_SPEED"), numberFormat);
				string[] s = configure.getValues("SCALE");
				SCALES = new float[s.Length];
				for (int i = 0; i < s.Length; i++) {
					SCALES[i] = float.Parse(s[i], numberFormat);
				}

				// Each BODY_MODELn value is a comma-separated id list that becomes one row, so
				// "BODY_MODEL1=10,11,12" gives BODY_MODEL_IDS[0] = {10, 11, 12}. Rows may differ
				// in length, and text that is not a number makes parseInt throw out of load.
				s = configure.getValues("BODY_MODEL");
				BODY_MODEL_IDS = new Integer[s.Length][];
				for (int i = 0; i < s.Length; i++) {
					string[] p = com.garnorex.ellicia.util.StringUtil.split(s[i], ',');
					BODY_MODEL_IDS[i] = new Integer[p.Length];
					for (int j = 0; j < p.Length; j++) {
						BODY_MODEL_IDS[i][j] = new Integer(Integer.parseInt(p[j]));
					}
				}

				// The texture and leg tables use the same format. Each table is counted on its
				// own, so nothing here makes the row counts of model and texture tables match.
				s = configure.getValues("BODY_TEXTURE");
				BODY_TEXTURE_IDS = new Integer[s.Length][];
				for (int i = 0; i < s.Length; i++) {
					string[] p = com.garnorex.ellicia.util.StringUtil.split(s[i], ',');
					BODY_TEXTURE_IDS[i] = new Integer[p.Length];
					for (int j = 0; j < p.Length; j++) {
						BODY_TEXTURE_IDS[i][j] = new Integer(Integer.parseInt(p[j]));
					}
				}

				s = configure.getValues("LEGS_MODEL");
				LEGS_MODEL_IDS = new Integer[s.Length][];
				for (int i = 0; i < s.Length; i++) {
					string[] p = com.garnorex.ellicia.util.StringUtil.split(s[i], ',');
					LEGS_MODEL_IDS[i] = new Integer[p.Length];
					for (int j = 0; j < p.Length; j++) {
						LEGS_MODEL_IDS[i][j] = new Integer(Integer.parseInt(p[j]));
					}
				}

				s = configure.getValues("LEGS_TEXTURE");
				LEGS_TEXTURE_IDS = new Integer[s.Length][];
				for (int i = 0; i < s.Length; i++) {
					string[] p = com.garnorex.ellicia.util.StringUtil.split(s[i], ',');
					LEGS_TEXTURE_IDS[i] = new Integer[p.Length];
					for (int j = 0; j < p.Length; j++) {
						LEGS_TEXTURE_IDS[i][j] = new Integer(Integer.parseInt(p[j]));
					}
				}

				// LOD_MONSTER_FILE is read from the key LOD_ENEMY, while the other four keys match
				// their field names.
				LOD_MONSTER_FILE = configure.getValue("LOD_ENEMY");
				LOD_NPC_FILE = configure.getValue("LOD_NPC");
				LOD_NON_FILE = configure.getValue("LOD_NON");
				LOD_PARTY_FILE = configure.getValue("LOD_PARTY");
				LOD_GUILD_FILE = configure.getValue("LOD_GUILD");
			} finally {
				configure.dispose();
				configure = null;
				Tools_common.SystemGCCollect();
			}
		}
	}
}
