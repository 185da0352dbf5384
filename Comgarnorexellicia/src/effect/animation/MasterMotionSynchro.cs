namespace com.garnorex.ellicia.effect.animation
{
	/// <summary>
	/// One row of mst_effect_motion_synchro.csv (read by LoadMasterDataScene): an effect that
	/// stays on bones of its character and follows its motion.
	/// </summary>
	public class MasterMotionSynchro
	{
		public int id;
		public float scale;
		/// <summary>Trace bones the effect is drawn at, once on each.</summary>
		public int[] traceIds;
		public bool isBillbordX;
		public bool isBillbordY;
	}
}
