using java.io;

namespace com.garnorex.ellicia.master.skill
{
	/// <summary>
	/// One effect an active skill plays. Read order: type (byte), id (int), animationType (byte,
	/// EffectAnimation.*_ANIMATION), animationId (int), startFrame (int), playFrame (int), seId
	/// (int).
	/// </summary>
	public class SkillEffect
	{
		public void create(DataInputStream dis)
		{
			type = dis.readByte();
			id = dis.readInt();
			animationType = dis.readByte();
			animationId = dis.readInt();
			startFrame = dis.readInt();
			playFrame = dis.readInt();
			seId = new Integer(dis.readInt());
		}

		/// <summary>
		/// The effect kind handed to EffectPlayer, as MasterHitEffect.effectType.
		/// </summary>
		public int type;

		public int id;

		public sbyte animationType;

		/// <summary>
		/// MasterMove, MasterMotionSynchro or MasterParticle id, by animationType.
		/// </summary>
		public int animationId;

		/// <summary>
		/// In tenths of a motion frame.
		/// </summary>
		public int startFrame;

		public int playFrame;

		public Integer seId;
	}
}
