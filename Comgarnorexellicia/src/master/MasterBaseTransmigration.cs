/*
 * Reads one transmigration row in stream order: count from an unsigned byte, statusPoint and
 * maxStatus from unsigned shorts, and the other three fields from ints.
 */
using DataInputStream = java.io.DataInputStream;

namespace com.garnorex.ellicia.master
{
	public class MasterBaseTransmigration
	{
		public int count;
		public int statusPoint;
		public int multiExperience;
		public int maxStatus;
		public int maxLevel;
		// 必要LV
		public int needLevel;

		public void read(DataInputStream dis)
		{
			count = dis.readUnsignedByte();
			statusPoint = dis.readUnsignedShort();
			multiExperience = dis.readInt();
			maxStatus = dis.readUnsignedShort();
			maxLevel = dis.readInt();
			needLevel = dis.readInt();
		}
	}
}
