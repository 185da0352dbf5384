namespace com.garnorex.ellicia.effect.animation
{
	/// <summary>
	/// One row of mst_effect_particle.csv (read by LoadMasterDataScene): where a particle starts,
	/// how big it is, and how it is thrown out and falls.
	/// </summary>
	public class MasterParticle
	{
		public int id;
		/// <summary>The character the particle starts at: EffectAnimation.POSITION_OWNER or POSITION_TARGET.</summary>
		public sbyte position;
		/// <summary>Trace bones of that character; one particle is started for each.</summary>
		public int[] traceIds;
		public float scale;
		/// <summary>Up to this much is added to scale at random.</summary>
		public float randomScale;
		/// <summary>Starting speed, in field units per second.</summary>
		public float speed;
		/// <summary>Fall acceleration, in field units per second per second.</summary>
		public float gravity;
		/// <summary>Random turn, in degrees either way, of the heading away from the character's facing.</summary>
		public float randomDegree;
		/// <summary>Upward angle of the throw, in degrees above the ground.</summary>
		public float baseAngle;
		/// <summary>Random change, in degrees either way, of baseAngle.</summary>
		public float randomAngle;
		public bool isBillbordX;
		public bool isBillbordY;
		/// <summary>How many particles a skill effect starts, one frame apart.</summary>
		public int particleCount;
	}
}
