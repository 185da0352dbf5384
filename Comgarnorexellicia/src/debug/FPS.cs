namespace com.garnorex.ellicia.debug
{
	/// <summary>
	/// Frame counter of the field (FPSUpdate counts, FPSView draws when isView is on).
	/// </summary>
	public class FPS
	{
		/// <summary>Frames counted since baseTime.</summary>
		public int count;
		/// <summary>Frames counted in the last full second.</summary>
		public int framerate;
		/// <summary>Start of the second being counted, in milliseconds.</summary>
		public long baseTime;
		/// <summary>Time of the last counted frame, in milliseconds.</summary>
		public long oldTime;
		public bool isView;

		public FPS()
		{
			count = 0;
			framerate = 0;
			baseTime = SystemTool.currentTimeMillis();
			oldTime = baseTime;
			isView = false;
		}
	}
}
