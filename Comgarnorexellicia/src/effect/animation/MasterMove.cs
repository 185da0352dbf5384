namespace com.garnorex.ellicia.effect.animation
{
	/// <summary>
	/// One row of mst_effect_move.csv (read by LoadMasterDataScene): an effect that flies from a
	/// bone of one character to another character, growing or shrinking on the way.
	/// </summary>
	public class MasterMove
	{
		public int id;
		/// <summary>The character the move starts at: EffectAnimation.POSITION_OWNER or POSITION_TARGET.</summary>
		public sbyte from;
		/// <summary>The character the move flies to: EffectAnimation.POSITION_OWNER or POSITION_TARGET.</summary>
		public sbyte end;
		/// <summary>Scale at the start point.</summary>
		public float fromScale;
		/// <summary>Scale on arrival; the scale changes evenly with the distance covered.</summary>
		public float endScale;
		/// <summary>Distance covered per move frame, in field units.</summary>
		public float speed;
		/// <summary>Move frames per second.</summary>
		public float frameScale;
		/// <summary>Trace bones of the start character; one move is started from each.</summary>
		public int[] fromTraceBones;
		public bool isBillbordX;
		public bool isBillbordY;
		/// <summary>When true the effect ends on arrival; otherwise it stays there until its play frames run out.</summary>
		public bool isRunout;
		/// <summary>How many moves a skill effect starts, one frame apart.</summary>
		public int particleCount;
	}
}
