using java.io;

namespace com.garnorex.ellicia.master.item
{
	/// <summary>
	/// Support item for production: it raises the productive capacity and the odds cap. Read order: mstItemId (int), addProductiveCapacity (int), addOddsMax (int).
	/// </summary>
	public class MasterItemProductionSupport
	{
		public void read(DataInputStream dis)
		{
			mstItemId = dis.readInt();
			addProductiveCapacity = dis.readInt();
			addOddsMax = dis.readInt();
		}

		public MasterItem getMaster()
		{
			// mstItemId is 1-based, so item id 1 is slot 0.
			return MasterData.MASTER_ITEMS[mstItemId - 1];
		}

		public int mstItemId;

		public int addProductiveCapacity;

		public int addOddsMax;
	}
}
