namespace com.garnorex.ellicia.debug
{
	/// <summary>
	/// The debug overlay's state (DebugInfoView draws it): the switches set by the debug chat
	/// commands and the log lines gathered for this frame.
	/// </summary>
	public class DebugInfo
	{
		/// <summary>Lines the overlay can hold; lines added past this are dropped.</summary>
		private static int MAX_LOG = 32;

		private static DebugInfo instance;

		/// <summary>/debuginfo: position and camera lines.</summary>
		public bool isView;
		/// <summary>/showflag: the flags of quest flagQuestId.</summary>
		public bool isFlagView;
		public int flagQuestId;
		/// <summary>/showcache: use of the reference containers.</summary>
		public bool isRefBaseContainerView;
		/// <summary>Height map height of the cell the player steps to next.</summary>
		public float nextHeight;
		/// <summary>This frame's lines, in order; the first null ends them.</summary>
		public string[] logs;
		private int logCount;

		private DebugInfo()
		{
			logs = new string[MAX_LOG];
			logCount = 0;
		}

		public static DebugInfo getInstance()
		{
			if (instance == null)
			{
				instance = new DebugInfo();
			}
			return instance;
		}

		public void addLog(string log)
		{
			if (logCount < logs.Length)
			{
				logs[logCount] = log;
				logCount++;
			}
		}

		/// <summary>
		/// Clears the lines after they are drawn; the switches stay.
		/// </summary>
		public void dispose()
		{
			for (int i = 0; i < logs.Length; i++)
			{
				logs[i] = null;
			}
			logCount = 0;
		}
	}
}
