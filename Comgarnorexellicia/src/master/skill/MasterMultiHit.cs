/*
 * Holds one multi-hit record, read field by field from a binary stream; active skills look it up
 * by 1-based id.
 */
using java.io;

namespace com.garnorex.ellicia.master.skill
{
	public class MasterMultiHit
	{
		public void read(DataInputStream dis)
		{
			id = dis.readInt();
			count = dis.readByte();
			range = dis.readFloat();
			degree = dis.readFloat();
			magnification = dis.readFloat();
			// Only a byte of 1 sets isSplit.
			isSplit = 1 == dis.readByte();
		}

		public int id;

		public int count;

		public float range;

		public float degree;

		public float magnification;

		public bool isSplit;
	}
}
