/*
 * Holds one region, read in stream order as an int id, a UTF name and then the two auction cost
 * ints.
 */
namespace com.garnorex.ellicia.master
{
	using DataInputStream = java.io.DataInputStream;

	public class MasterRegion
	{
		public int id;
		public string name;
		public int auctionExhibitCost;
		public int auctionToMoneyCost;

		public void read(DataInputStream dis)
		{
			id = dis.readInt();
			name = dis.readUTF();
			auctionExhibitCost = dis.readInt();
			auctionToMoneyCost = dis.readInt();
		}
	}
}
