/*
 * Holds one integer percentage for each of the two teams in a public array.
 */
namespace com.garnorex.ellicia.fieldwork
{
	public class CrystalBalanceGauge
	{
		public CrystalBalanceGauge()
		{
		}

		public int[] eachTeamPercentage = new int[2];
	}
}
