/*
 * Application entry class. started applies one system attribute, sets the default font and shows
 * the canvas of the static gameThread, so gameThread must be assigned before started runs; the
 * other statics are shared flags.
 */
using com.garnorex.ellicia;
using com.tordetra;
using com.tordetra.system;
using com.tordetra.ui;

namespace com.garnorex.ellicia
{
	/// @cond JAPANESE
	/**
	 * Game中の大枠の機能
	 *
	 * canvasの配置やアプリチェック、状態遷移など
	 */
	/// @endcond
	public class Ellicia : StarApplication
	{
		public Ellicia ()
		{
			
		}
		
		public void started(int launchType)
		{
			PhoneSystem.setAttribute (1, 1);
			Font.setDefaultFont (Font.getFont (0, 12));
			
			Display.setCurrent (gameThread.canvas);
		}
		
		public static GameThread gameThread;
		public static bool isDebug=false;
		public static bool isSupportSD=true;
		public static bool isN=false;
		
		public static java.util.Calendar calendar=java.util.Calendar.getInstance();
		
		public static int getClientType()
		{
			int type = 5;
			return type;
		}
		
	}
}
