/*
 * Holds one weapon's motion and trace file ids and its motion indexes for waiting, running,
 * attacks and skills, filled from a binary stream.
 */
using java.io;

namespace com.garnorex.ellicia.character.motion
{
	public class MasterWeaponMotion
	{
		public Integer motionFileId;
		public Integer traceFileId;
		public int wait;
		public int run;
		public int getAClout;
		public int attack1;
		public int attack2;
		public int attack3;
		public int attack4;
		public int attack5;
		public int skill1;
		public int skill2;
		public int skill3;

		/// <summary>
		/// Reads two 4-byte ints and then eleven signed bytes, in field order; each index therefore
		/// lies in -128..127.
		/// </summary>
		public void read(DataInputStream dis)
		{
			motionFileId = new Integer(dis.readInt());
			traceFileId = new Integer(dis.readInt());
			wait = dis.readByte();
			run = dis.readByte();
			getAClout = dis.readByte();
			attack1 = dis.readByte();
			attack2 = dis.readByte();
			attack3 = dis.readByte();
			attack4 = dis.readByte();
			attack5 = dis.readByte();
			skill1 = dis.readByte();
			skill2 = dis.readByte();
			skill3 = dis.readByte();
		}
	}
}
