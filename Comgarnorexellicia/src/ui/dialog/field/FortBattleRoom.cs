/*
 * Describes a fort battle room: counts, state (waiting 1 or playing 2), leader, creation fields
 * defaulting to -1, and members.
 */
namespace com.garnorex.ellicia.ui.dialog.field
{
	public class FortBattleRoom
	{
		public const int STATE_WAITING = 1;
		public const int STATE_PLAYING = 2;
		public int roomNumber;
		public int playerNumber;
		public int playerMax;
		public int state;
		public string leaderName;
		public int createdDate = -1;
		public int createdTime = -1;
		public string roomIdStr;
		public FortBattleMember[] memberList;
		/// <summary>
		/// Returns 0 instead of failing while memberList is unset.
		/// </summary>
		public int getMemberLength()
		{
			if (memberList == null)
			{
				return 0;
			}
			return memberList.Length;
		}
	}
}
