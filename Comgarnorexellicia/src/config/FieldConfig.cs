/*
 * Loads one field's settings into static fields from "<fieldName>/config.txt", read from a jar
 * resource. The settings cover start position, background colour, background and foreground land
 * model sets, sky dome, minimap, height map and camera limits. Numbered settings are read as
 * fixed-length arrays of LIMIT slots (20 by default), and each missing slot gets a neutral
 * default. Single settings are read directly. Each call overwrites the values of the previously
 * loaded field.
 */
namespace com.garnorex.ellicia.config {
	using com.garnorex.ellicia.media;
	using java.lang;
	using System.Globalization;

	//	フィールドコンフィグ
	public abstract class FieldConfig {
	
		/// <summary>
		/// LEVEL entries are folded onto these two values only.
		/// </summary>
		public static int NORMAL_LEVEL = 0;
		public static int EFFECT_LEVEL = 1;
	
		//	プレイヤーの初期並び
		public static float START_POSITION_X;
		public static float START_POSITION_Y;
		public static float START_POSITION_Z;
		public static int BACK_COLOR_R;
		public static int BACK_COLOR_G;
		public static int BACK_COLOR_B;
		//	背景モデルに使うパラメータ
		public static float LAND_DEGREE;
		public static float LAND_NEAR;
		public static float LAND_FAR;
	
		public static string[] B_LAND_MODELS;//	背景地形モデル
		public static int[] B_LAND_BLENDS;//	背景地形モデルブレンド
		public static int[] B_LAND_LEVELS;//	背景地形モデルレベル
		public static bool[] B_LAND_EFFECT_ENABLES;//	背景地形モデルエフェクト
		public static string[] B_LAND_EFFECT_ANIMS;
		public static string[] B_LAND_EFFECT_MODES;
		public static bool[] B_LAND_FOG_ENABLES;//	背景地形モデルフォグ
		public static float[] B_LAND_FOG_BEGINS;
		public static float[] B_LAND_FOG_LIMITS;
		public static int[] B_LAND_FOG_COLORS;
		
		public static string[] F_LAND_MODELS;//	その他地形モデル
		public static int[] F_LAND_BLENDS;
		public static int[] F_LAND_LEVELS;
		public static bool[] F_LAND_EFFECT_ENABLES;
		public static string[] F_LAND_EFFECT_ANIMS;
		public static string[] F_LAND_EFFECT_MODES;
		public static bool[] F_LAND_FOG_ENABLES;
		public static float[] F_LAND_FOG_BEGINS;
		public static float[] F_LAND_FOG_LIMITS;
		public static int[] F_LAND_FOG_COLORS;
	
		/// <summary>
		/// These initial values hold only until the first load, which overwrites them.
		/// </summary>
		public static string LAND_HMAP = "heightmap.bmp";
		public static float HEIGHTMAP_ACCURACY = 0.1f;
		public static float CHARACTER_DUMP_RANGE = 3.0f;
		
		public static string MINI_MAP = "minimap.bmp";
		public static float MINI_MAP_SCALE = 1.0f;
		public static int MINI_MAP_BACK_COLOR_R = 71;
		public static int MINI_MAP_BACK_COLOR_G = 58;
		public static int MINI_MAP_BACK_COLOR_B = 45;
		
		
		public static float SKYD_DEGREE;//	スカイドーム用パラメータ
		public static float SKYD_NEAR;
		public static float SKYD_FAR;
	
		public static string[] SKYD_MODELS;//	スカイドーム用モデル
		public static int[] SKYD_BLENDS;//	スカイドームブレンド
		public static int[] SKYD_LEVELS;//	スカイドームレベル
		public static bool[] SKYD_EFFECT_ENABLES;//	スカイドーム用エフェクト
		public static string[] SKYD_EFFECT_ANIMS;
		public static string[] SKYD_EFFECT_MODES;
		public static bool SKYD_FOLLOW = false;
		public static bool SKYD_FOG_ENABLE = false;
		public static int SKYD_FOG_COLOR;
		public static float SKYD_FOG_BEGIN;
		public static float SKYD_FOG_LIMIT;
		
		public static float CAMERA_ROTATE_LIMIT_UP = 30f;
		public static float CAMERA_ROTATE_LIMIT_DOWN = 45f;
		public static float CAMERA_DEFAULT_PICH = -24;
		public static float CAMERA_NEAR_LIMIT = 4f;
		public static float CAMERA_FAR_LIMIT = 50f;
	
		/// <summary>
		/// Reads through the passed JarResourceManager and Configure.create(InputStream), so the
		/// online or "config/" choice of Configure.create(string) does not apply here.
		/// </summary>
		public static void load(JarResourceManager resouceManager, string fieldName) {
			Configure configure = null;
			try {
				configure = new Configure();
				configure.create(resouceManager.open(fieldName + "/config.txt"));
				
				// LIMIT sets the slot count of every indexed array. With LIMIT=3, B_LAND_MODEL1..3
				// are read and B_LAND_MODEL4 is ignored even if present.
				int limit = 20;
				string limitStr = configure.getValue("LIMIT");
				if(limitStr != null) {
					limit = Integer.parseInt(limitStr);
					limitStr = null;
				}

				// A fixed "." separator keeps float parsing independent of the current culture.
				NumberFormatInfo numberFormat = new NumberFormatInfo();
				numberFormat.NumberDecimalSeparator = ".";
				START_POSITION_X = float.Parse(configure.getValue("START_POSITION_X"), numberFormat);
				START_POSITION_Y = float.Parse(configure.getValue("START_POSITION_Y"), numberFormat);
				START_POSITION_Z = float.Parse(configure.getValue("START_POSITION_Z"), numberFormat);

				// Model names keep null where a number is missing. The blend, level, effect and
				// fog arrays below all have the same length, so index i describes the same model
				// in each of them.
				B_LAND_MODELS = configure.getValues("B_LAND_MODEL", limit);
				
				// Blend names map to codes: "ALPHA" gives 1, "ADD" gives 2, and any other text or
				// an empty slot gives 0.
				string[] bs0 = configure.getValues("B_LAND_BLEND", limit);
				B_LAND_BLENDS = new int[bs0.Length];
				for (int i = 0; i < bs0.Length; i++) {
					if (bs0[i] == null) {
						B_LAND_BLENDS[i] = 0;
					} else {
						B_LAND_BLENDS[i] = (bs0[i].Equals("ALPHA") ? 1
								: bs0[i].Equals("ADD") ? 2 : 0);
					}
					// Clearing each slot and then bs0 only drops references as the loop goes; the
					// results live in the static arrays.
					bs0[i] = null;
				}
				bs0 = null;

				bs0 = configure.getValues("B_LAND_LEVEL", limit);
				B_LAND_LEVELS = new int[bs0.Length];
				for (int i = 0; i < bs0.Length; i++) {
					if (bs0[i] == null) {
						B_LAND_LEVELS[i] = NORMAL_LEVEL;
					} else {
						// Only the number 1 yields EFFECT_LEVEL. 0, 2 or any other number yields
						// NORMAL_LEVEL, and non-numeric text makes parseInt throw.
						B_LAND_LEVELS[i] = (Integer.parseInt(bs0[i]) == EFFECT_LEVEL ? EFFECT_LEVEL : NORMAL_LEVEL);
					}
					bs0[i] = null;
				}
				bs0 = null;

				bs0 = configure.getValues("B_LAND_EFFECT_ENABLE", limit);
				B_LAND_EFFECT_ENABLES = new bool[bs0.Length];
				for (int i = 0; i < bs0.Length; i++) {
					if (bs0[i] == null) {
						B_LAND_EFFECT_ENABLES[i] = false;
					} else {
						// An effect is enabled only by exactly "1"; "true" or "yes" read as false.
						B_LAND_EFFECT_ENABLES[i] = "1".Equals(bs0[i]);
					}
					bs0[i] = null;
				}
				bs0 = null;

				// Animation and mode names are kept as raw strings, with null in missing slots.
				B_LAND_EFFECT_ANIMS = configure.getValues("B_LAND_EFFECT_ANIM", limit);
				B_LAND_EFFECT_MODES = configure.getValues("B_LAND_EFFECT_MODE", limit);

				bs0 = configure.getValues("B_LAND_FOG_ENABLE", limit);
				B_LAND_FOG_ENABLES = new bool[bs0.Length];
				for (int i = 0; i < bs0.Length; i++) {
					if (bs0[i] == null) {
						B_LAND_FOG_ENABLES[i] = false;
					} else {
						B_LAND_FOG_ENABLES[i] = "1".Equals(bs0[i]);
					}
					bs0[i] = null;
				}
				bs0 = null;
				// Fog distances are parsed as floats, and a missing slot becomes 0.
				bs0 = configure.getValues("B_LAND_FOG_BEGIN", limit);
				B_LAND_FOG_BEGINS = new float[bs0.Length];
				for (int i = 0; i < bs0.Length; i++) {
					if (bs0[i] == null) {
						B_LAND_FOG_BEGINS[i] = 0f;
					} else {
						B_LAND_FOG_BEGINS[i] = float.Parse(bs0[i], numberFormat);
					}
					bs0[i] = null;
				}
				bs0 = null;
				bs0 = configure.getValues("B_LAND_FOG_LIMIT", limit);
				B_LAND_FOG_LIMITS = new float[bs0.Length];
				for (int i = 0; i < bs0.Length; i++) {
					if (bs0[i] == null) {
						B_LAND_FOG_LIMITS[i] = 0f;
					} else {
						B_LAND_FOG_LIMITS[i] = float.Parse(bs0[i], numberFormat);
					}
					bs0[i] = null;
				}
				bs0 = null;
				bs0 = configure.getValues("B_LAND_FOG_COLOR", limit);
				B_LAND_FOG_COLORS = new int[bs0.Length];
				for (int i = 0; i < bs0.Length; i++) {
					if (bs0[i] == null) {
						B_LAND_FOG_COLORS[i] = 0;
					} else {
						// Fog colours are read as hexadecimal without a prefix, so "FF8000" gives
						// 16744448.
						B_LAND_FOG_COLORS[i] = Integer.parseInt(bs0[i], 16);
					}
					bs0[i] = null;
				}
				bs0 = null;
				// The foreground land set is parsed the same way as the background set, slot for
				// slot, with the same LIMIT.
				F_LAND_MODELS = configure.getValues("F_LAND_MODEL", limit);

				bs0 = configure.getValues("F_LAND_BLEND", limit);
				F_LAND_BLENDS = new int[bs0.Length];
				for (int i = 0; i < bs0.Length; i++) {
					if (bs0[i] == null) {
						F_LAND_BLENDS[i] = 0;
					} else {
						F_LAND_BLENDS[i] = (bs0[i].Equals("ALPHA") ? 1
								: bs0[i].Equals("ADD") ? 2 : 0);
					}
					bs0[i] = null;
				}
				bs0 = null;

				bs0 = configure.getValues("F_LAND_LEVEL", limit);
				F_LAND_LEVELS = new int[bs0.Length];
				for (int i = 0; i < bs0.Length; i++) {
					if (bs0[i] == null) {
						F_LAND_LEVELS[i] = NORMAL_LEVEL;
					} else {
						F_LAND_LEVELS[i] = (Integer.parseInt(bs0[i]) == EFFECT_LEVEL ? EFFECT_LEVEL : NORMAL_LEVEL);
					}
					bs0[i] = null;
				}
				bs0 = null;

				bs0 = configure.getValues("F_LAND_EFFECT_ENABLE", limit);
				F_LAND_EFFECT_ENABLES = new bool[bs0.Length];
				for (int i = 0; i < bs0.Length; i++) {
					if (bs0[i] == null) {
						F_LAND_EFFECT_ENABLES[i] = false;
					} else {
						F_LAND_EFFECT_ENABLES[i] = "1".Equals(bs0[i]);
					}
					bs0[i] = null;
				}
				bs0 = null;
				F_LAND_EFFECT_ANIMS = configure.getValues("F_LAND_EFFECT_ANIM", limit);
				F_LAND_EFFECT_MODES = configure.getValues("F_LAND_EFFECT_MODE", limit);

				bs0 = configure.getValues("F_LAND_FOG_ENABLE", limit);
				F_LAND_FOG_ENABLES = new bool[bs0.Length];
				for (int i = 0; i < bs0.Length; i++) {
					if (bs0[i] == null) {
						F_LAND_FOG_ENABLES[i] = false;
					} else {
						F_LAND_FOG_ENABLES[i] = "1".Equals(bs0[i]);
					}
					bs0[i] = null;
				}
				bs0 = null;

				bs0 = configure.getValues("F_LAND_FOG_BEGIN", limit);
				F_LAND_FOG_BEGINS = new float[bs0.Length];
				for (int i = 0; i < bs0.Length; i++) {
					if (bs0[i] == null) {
						F_LAND_FOG_BEGINS[i] = 0f;
					} else {
						F_LAND_FOG_BEGINS[i] = float.Parse(bs0[i], numberFormat);
					}
					bs0[i] = null;
				}
				bs0 = null;

				bs0 = configure.getValues("F_LAND_FOG_LIMIT", limit);
				F_LAND_FOG_LIMITS = new float[bs0.Length];
				for (int i = 0; i < bs0.Length; i++) {
					if (bs0[i] == null) {
						F_LAND_FOG_LIMITS[i] = 0f;
					} else {
						F_LAND_FOG_LIMITS[i] = float.Parse(bs0[i], numberFormat);
					}
					bs0[i] = null;
				}
				bs0 = null;

				bs0 = configure.getValues("F_LAND_FOG_COLOR", limit);
				F_LAND_FOG_COLORS = new int[bs0.Length];
				for (int i = 0; i < bs0.Length; i++) {
					if (bs0[i] == null) {
						F_LAND_FOG_COLORS[i] = 0;
					} else {
						F_LAND_FOG_COLORS[i] = Integer.parseInt(bs0[i], 16);
					}
					bs0[i] = null;
				}
				bs0 = null;
				
				// From here on, single numeric keys are required. float.Parse throws on a missing
				// key, which ends load with the fields assigned so far already replaced.
				LAND_DEGREE = float.Parse(configure.getValue("LAND_DEGREE"), numberFormat);
				LAND_NEAR = float.Parse(configure.getValue("LAND_NEAR"), numberFormat);
				LAND_FAR = float.Parse(configure.getValue("LAND_FAR"), numberFormat);
				// String settings take the looked-up value as is, so a missing key sets null
				// instead of keeping the initial file name.
				LAND_HMAP = configure.getValue("LAND_HMAP");
				MINI_MAP = configure.getValue("MINI_MAP");
				MINI_MAP_SCALE = float.Parse(configure.getValue("MINI_MAP_SCALE"), numberFormat);
				// Minimap and background colour channels are decimal integers, unlike the
				// hexadecimal fog colours.
				MINI_MAP_BACK_COLOR_R = Integer.parseInt(configure.getValue("MINI_MAP_BACK_COLOR_R"));
				MINI_MAP_BACK_COLOR_G = Integer.parseInt(configure.getValue("MINI_MAP_BACK_COLOR_G"));
				MINI_MAP_BACK_COLOR_B = Integer.parseInt(configure.getValue("MINI_MAP_BACK_COLOR_B"));
				HEIGHTMAP_ACCURACY = float.Parse(configure.getValue("HEIGHTMAP_ACCURACY"), numberFormat);
				CHARACTER_DUMP_RANGE = float.Parse(configure.getValue("CHARACTER_DUMP_RANGE"), numberFormat);
				
				BACK_COLOR_R = Integer.parseInt(configure.getValue("BACK_COLOR_R"));
				BACK_COLOR_G = Integer.parseInt(configure.getValue("BACK_COLOR_G"));
				BACK_COLOR_B = Integer.parseInt(configure.getValue("BACK_COLOR_B"));

				SKYD_DEGREE = float.Parse(configure.getValue("SKYD_DEGREE"), numberFormat);
				SKYD_NEAR = float.Parse(configure.getValue("SKYD_NEAR"), numberFormat);
				SKYD_FAR = float.Parse(configure.getValue("SKYD_FAR"), numberFormat);
				// The sky dome arrays follow the same LIMIT and the same per-slot defaults as the
				// land sets.
				SKYD_MODELS = configure.getValues("SKYD_MODEL", limit);

				bs0 = configure.getValues("SKYD_BLEND", limit);
				SKYD_BLENDS = new int[bs0.Length];
				for (int i = 0; i < bs0.Length; i++) {
					if (bs0[i] == null) {
						SKYD_BLENDS[i] = 0;
					} else {
						SKYD_BLENDS[i] = (bs0[i].Equals("ALPHA") ? 1
								: bs0[i].Equals("ADD") ? 2 : 0);
						// Here a slot is cleared only after a value was mapped; empty slots are
						// already null.
						bs0[i] = null;
					}
				}
				bs0 = null;

				bs0 = configure.getValues("SKYD_LEVEL", limit);
				SKYD_LEVELS = new int[bs0.Length];
				for (int i = 0; i < bs0.Length; i++) {
					if (bs0[i] == null) {
						SKYD_LEVELS[i] = NORMAL_LEVEL;
					} else {
						SKYD_LEVELS[i] = (Integer.parseInt(bs0[i]) == EFFECT_LEVEL ? EFFECT_LEVEL : NORMAL_LEVEL);
					}
					bs0[i] = null;
				}
				bs0 = null;

				bs0 = configure.getValues("SKYD_EFFECT_ENABLE", limit);
				SKYD_EFFECT_ENABLES = new bool[bs0.Length];
				for (int i = 0; i < bs0.Length; i++) {
					if (bs0[i] == null) {
						SKYD_EFFECT_ENABLES[i] = false;
					} else {
						SKYD_EFFECT_ENABLES[i] = "1".Equals(bs0[i]);
					}
					bs0[i] = null;
				}
				bs0 = null;

				SKYD_EFFECT_ANIMS = configure.getValues("SKYD_EFFECT_ANIM", limit);
				SKYD_EFFECT_MODES = configure.getValues("SKYD_EFFECT_MODE", limit);
				// SKYD_FOLLOW and SKYD_FOG_ENABLE are true only for "1". The sky fog colour is
				// hexadecimal, like the per-model fog colours.
				SKYD_FOLLOW = "1".Equals(configure.getValue("SKYD_FOLLOW"));
				SKYD_FOG_ENABLE = "1".Equals(configure.getValue("SKYD_FOG_ENABLE"));
				SKYD_FOG_COLOR = Integer.parseInt(configure.getValue("SKYD_FOG_COLOR"), 16);
				SKYD_FOG_BEGIN = float.Parse(configure.getValue("SKYD_FOG_BEGIN"), numberFormat);
				SKYD_FOG_LIMIT = float.Parse(configure.getValue("SKYD_FOG_LIMIT"), numberFormat);

				// The camera limits replace their initial defaults on every load, so each field's
				// file must supply all five.
				CAMERA_ROTATE_LIMIT_UP = float.Parse(configure.getValue("CAMERA_ROTATE_LIMIT_UP"), numberFormat);
				CAMERA_ROTATE_LIMIT_DOWN = float.Parse(configure.getValue("CAMERA_ROTATE_LIMIT_DOWN"), numberFormat);
				CAMERA_DEFAULT_PICH = float.Parse(configure.getValue("CAMERA_DEFAULT_PICH"), numberFormat);
				CAMERA_NEAR_LIMIT = float.Parse(configure.getValue("CAMERA_NEAR_LIMIT"), numberFormat);
				CAMERA_FAR_LIMIT = float.Parse(configure.getValue("CAMERA_FAR_LIMIT"), numberFormat);
			} finally {
				configure.dispose();
				configure = null;
				Tools_common.SystemGCCollect();
			}
		}
	}
}
