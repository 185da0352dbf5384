/*
 * Holds one fort battle participant's name, guild, society id, permission level, state and team.
 */
namespace com.garnorex.ellicia.ui.dialog.field
{
	public class FortBattleMember
	{
		public string name;
		public string guildName;
		public int societyId;
		public int permission;
		public const int PERMISSION_NONE = 0;
		public const int PERMISSION_NORMAL = 1;
		public const int PERMISSION_ROOMLEADER = 2;
		/// <summary>
		/// Party master permission shares the room leader value, 2.
		/// </summary>
		public const int PERMISSION_PARTY_MASTER = PERMISSION_ROOMLEADER;
		public int state;
		public int team;
	}
}
