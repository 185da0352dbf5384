/*
 * Holds camera tuning values as static fields. The built-in numbers stay in place until load
 * replaces them from the local "camera.txt" through Configure, parsing each with a "." decimal
 * separator. The look-at height is private and can be read only through getFixedLookAt, or through
 * getAdjustedLookAt, which adds a user setting to it.
 */
namespace com.garnorex.ellicia.config {
	using System.Globalization;
	using com.garnorex.ellicia.util;

	public abstract class CameraConfig {
		public static float[] ROTATE_SPEEDS = {25f};
		public static string[] ROTATE_SPEED_NAMES = {"普通"};
		public static float ZOOM_SPEED_CHUNK = 0.5f;
		public static float ZOOM_SPEED_MAX = 1f;
		public static float DEFAULT_DISTANCE = 6.5f;
		public static float PC_VISIBLE_LIMIT = 2f;
		public static float ALLOWANCE = 2f;
		public static float ALLOWANCE_SPEED = 11f;
		private static float LOOKAT = 1f;
		public static float lookat_adjustment = 0.6f;
		public static float HEIGHTMAP_DISTANCE = 1f;
	
		public static void load() {
			Configure configure = null;
			try {
				configure = new Configure();
				configure.create("camera.txt", false);
				// Fixing the separator makes parsing independent of the current culture, so "0.5"
				// reads as 0.5 even where the culture uses a comma.
				NumberFormatInfo numberFormat = new NumberFormatInfo();
				numberFormat.NumberDecimalSeparator = ".";
				string[] rotateTmp = configure.getValues("ROTATE_SPEED");
				ROTATE_SPEEDS = new float[rotateTmp.Length];
				ROTATE_SPEED_NAMES = new string[rotateTmp.Length];
				// Each ROTATE_SPEED entry holds a speed and its name separated by a comma.
				// "ROTATE_SPEED1=40,Fast" gives ROTATE_SPEEDS[0] = 40 and ROTATE_SPEED_NAMES[0] =
				// "Fast", and both arrays get the same length.
				for(int i = 0; i < rotateTmp.Length; i++) {
					string[] rotates = StringUtil.split(rotateTmp[i], ',');
					ROTATE_SPEEDS[i] = float.Parse(rotates[0], numberFormat);
					ROTATE_SPEED_NAMES[i] = rotates[1];
				}
				ZOOM_SPEED_CHUNK = float.Parse(configure.getValue("ZOOM_SPEED_CHUNK"), numberFormat);
				ZOOM_SPEED_MAX = float.Parse(configure.getValue("ZOOM_SPEED_MAX"), numberFormat);
				DEFAULT_DISTANCE = float.Parse(configure.getValue("DEFAULT_DISTANCE"), numberFormat);
				PC_VISIBLE_LIMIT = float.Parse(configure.getValue("PC_VISIBLE_LIMIT"), numberFormat);
				ALLOWANCE = float.Parse(configure.getValue("ALLOWANCE"), numberFormat);
				ALLOWANCE_SPEED = float.Parse(configure.getValue("ALLOWANCE_SPEED"), numberFormat);
				LOOKAT = float.Parse(configure.getValue("LOOKAT"), numberFormat);
				HEIGHTMAP_DISTANCE = float.Parse(configure.getValue("HIEGHTMAP_DISTANCE"), numberFormat);
			} finally {
				configure.dispose();
				configure = null;
				Tools_common.SystemGCCollect();
			}
		}
		
		/// <summary>
		/// Recomputes the public lookat_adjustment on each call as the camera-height setting times
		/// 0.2. A setting of 3 gives 0.6, so with LOOKAT at 1 the result is 1.6.
		/// </summary>
		public static float getAdjustedLookAt() {
			lookat_adjustment =  (com.garnorex.ellicia.configuration.Configuration.getValue(com.garnorex.ellicia.configuration.Configuration.ID_CAMERA_HEIGHT_ADJUSTMENT) * 0.2f);
			return LOOKAT + lookat_adjustment;
		}
		
		public static float getFixedLookAt(){
			return LOOKAT;
		}
	}
}
