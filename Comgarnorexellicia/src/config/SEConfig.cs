/*
 * Reads sound effect numbers from se.txt into the static fields of SEConfig. Each key holds a
 * comma-separated list, and one entry is taken from it: index 1 when Ellicia.isN is true,
 * otherwise index 0. The fields stay unassigned until load has run and parsed their key, so load
 * must run before any of them is read.
 */
namespace com.garnorex.ellicia.config
{

	using Ellicia = com.garnorex.ellicia.Ellicia;

	using StringUtil = com.garnorex.ellicia.util.StringUtil;

	/// <summary>
	/// Only static members, and abstract, so it is never instantiated; load fills every field in
	/// one pass.
	/// </summary>
	public abstract class SEConfig
	{
		/// <summary>
		/// Each field is one sound number chosen from its key's list for the current mode.
		/// </summary>
		public static Integer MENU_MOVE;
		public static Integer MENU_SELECT;
		public static Integer LEVEL_UP;
		public static Integer UPGRADE;
		public static Integer UPGRADE_S;
		public static Integer UPGRADE_F;
		public static Integer COUNTDOWN;
		public static Integer CRYSTAL_DESTROY2SEC;
		public static Integer CRYSTAL_DESTROY5SEC;
		public static Integer JINGLE_WIN;
		public static Integer JINGLE_LOSE;
		public static Integer CRYSTALBATTLE_START;

		public static void load()
		{
			Configure configure = null;
			try
			{
				configure = new Configure();
				configure.create("se.txt", false);

	//        	ノーマルかリラックスかで聞こえるＳＥが違う
				int index = Ellicia.isN == true ? 1 : 0;

				// A missing key, a line with fewer than two entries or a non-numeric entry throws
				// here, leaving this and all later sound numbers unassigned.
				MENU_MOVE = new Integer(Integer.parseInt(StringUtil.split(configure.getValue("MENU_MOVE"), ',')[index]));
				// For example, a value of "4,9" gives 9 when isN is true and 4 otherwise.
				MENU_SELECT = new Integer(Integer.parseInt(StringUtil.split(configure.getValue("MENU_SELECT"), ',')[index]));
				LEVEL_UP = new Integer(Integer.parseInt(StringUtil.split(configure.getValue("LEVEL_UP"), ',')[index]));
				UPGRADE = new Integer(Integer.parseInt(StringUtil.split(configure.getValue("UPGRADE"), ',')[index]));
				UPGRADE_S = new Integer(Integer.parseInt(StringUtil.split(configure.getValue("UPGRADE_S"), ',')[index]));
				UPGRADE_F = new Integer(Integer.parseInt(StringUtil.split(configure.getValue("UPGRADE_F"), ',')[index]));
				COUNTDOWN = new Integer(Integer.parseInt(StringUtil.split(configure.getValue("COUNTDOWN"), ',')[index]));
				CRYSTAL_DESTROY2SEC = new Integer(Integer.parseInt(StringUtil.split(configure.getValue("CRYSTAL_DESTROY2SEC"), ',')[index]));
				CRYSTAL_DESTROY5SEC = new Integer(Integer.parseInt(StringUtil.split(configure.getValue("CRYSTAL_DESTROY5SEC"), ',')[index]));
				JINGLE_WIN = new Integer(Integer.parseInt(StringUtil.split(configure.getValue("JINGLE_WIN"), ',')[index]));
				JINGLE_LOSE = new Integer(Integer.parseInt(StringUtil.split(configure.getValue("JINGLE_LOSE"), ',')[index]));
				CRYSTALBATTLE_START = new Integer(Integer.parseInt(StringUtil.split(configure.getValue("CRYSTALBATTLE_START"), ',')[index]));
			}
			finally
			{
				// Runs even on failure; if the constructor threw, configure is still null at this
				// point.
				configure.dispose();
				configure = null;
				// Runs after dispose, once the parsed configuration is no longer referenced.
				Tools_common.SystemGCCollect();
			}
		}
	}
}
