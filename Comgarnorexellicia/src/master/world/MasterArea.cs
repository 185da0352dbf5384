/*
 * Holds an area's number, state and party member count, each read as one signed byte; state uses
 * the STATE_ codes.
 */
namespace com.garnorex.ellicia.master.world
{
	public class MasterArea
	{
		public sbyte num;
		public sbyte state;
		public sbyte countPartyMember;
		public static sbyte STATE_STOP = 1;
		public static sbyte STATE_GOOD = 2;
		public static sbyte STATE_GREAT = 3;
		public static sbyte STATE_FULL = 4;

		public void read(java.io.DataInputStream dis)
		{
			num = dis.readByte();
			state = dis.readByte();
			countPartyMember = dis.readByte();
		}
	}
}
