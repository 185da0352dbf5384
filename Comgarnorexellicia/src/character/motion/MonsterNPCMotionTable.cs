/*
 * Holds the motion indexes of a monster or NPC, filled by create from a stream of twenty signed
 * bytes.
 */
using java.io;

namespace com.garnorex.ellicia.character.motion
{
	public class MonsterNPCMotionTable
	{
		public int wait;
		public int walk;
		public int battleWait;
		public int battleRun;
		public int dead;
		public int attack1;
		public int attack2;
		public int attack3;
		public int attack4;
		public int attack5;
		public int motion1;
		public int motion2;
		public int motion3;
		public int motion4;
		public int motion5;
		public int motion6;
		public int motion7;
		public int motion8;
		public int motion9;
		public int motion10;

		/// <summary>
		/// The stream order is wait, walk, dead, battleWait, battleRun, so dead is read third even
		/// though it is declared after battleRun. Any change to this order shifts every later
		/// field. Each value is a signed byte, so it lies in -128..127.
		/// </summary>
		public void create(DataInputStream dis)
		{
			wait = dis.readByte();
			walk = dis.readByte();
			dead = dis.readByte();
			battleWait = dis.readByte();
			battleRun = dis.readByte();
			attack1 = dis.readByte();
			attack2 = dis.readByte();
			attack3 = dis.readByte();
			attack4 = dis.readByte();
			attack5 = dis.readByte();
			motion1 = dis.readByte();
			motion2 = dis.readByte();
			motion3 = dis.readByte();
			motion4 = dis.readByte();
			motion5 = dis.readByte();
			motion6 = dis.readByte();
			motion7 = dis.readByte();
			motion8 = dis.readByte();
			motion9 = dis.readByte();
			motion10 = dis.readByte();
		}
	}
}
