/*
 * Reads one rank row: lvId as an int, lv from a signed byte, and neededExp as a long.
 */
using DataInputStream = java.io.DataInputStream;

namespace com.garnorex.ellicia.master
{
	public class MasterSocietyLv
	{
		public int lvId;
		public int lv;
		public long neededExp;

		public void read(DataInputStream dis)
		{
			lvId = dis.readInt();
			lv = dis.readByte();
			neededExp = dis.readLong();
		}
	}
}
