/*
 * Reads one weapon record from a stream: id, name, range, delay, a wait byte and two flag bytes,
 * then an embedded motion table and a counted list of hit effects, all taken from the same stream
 * in that order.
 */
namespace com.garnorex.ellicia.master
{
	using MasterHitEffect = com.garnorex.ellicia.effect.MasterHitEffect;
	using MasterWeaponMotion = com.garnorex.ellicia.character.motion.MasterWeaponMotion;
	using DataInputStream = java.io.DataInputStream;

	public class MasterWeapon
	{
		public int id;
		public string name;
		public float range;
		public bool isLongRange;
		public bool isMagicAttack;
		public int delay;
		public MasterWeaponMotion motionTable;
		public sbyte deadMotionWait;
		public MasterHitEffect[] hitEffects;

		public void read(DataInputStream dis)
		{
			id = dis.readInt();
			name = dis.readUTF();
			range = dis.readFloat();
			this.delay = dis.readInt();
			deadMotionWait = dis.readByte();
			// Only a byte value of exactly 1 counts as true.
			isLongRange = 1 == dis.readByte();
			isMagicAttack = 1 == dis.readByte();
			motionTable = new MasterWeaponMotion();
			motionTable.read(dis);
			hitEffects = new MasterHitEffect[(dis.readByte())];
			for (int i = 0; i < hitEffects.Length; i++)
			{
				hitEffects[i] = new MasterHitEffect();
				hitEffects[i].read(dis);
			}
		}

		public static int KNUCKLE = 4;
		public static int FISHING = 10;
	}
}
