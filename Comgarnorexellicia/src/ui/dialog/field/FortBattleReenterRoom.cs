/*
 * Holds a room id string and two destroyed-crystal values.
 */
namespace com.garnorex.ellicia.ui.dialog.field
{
	public class FortBattleReenterRoom
	{
		public string roomIdStr;
		public int[] destroyedCrystal;
		public FortBattleReenterRoom()
		{
			destroyedCrystal = new int[2];
		}
	}
}
