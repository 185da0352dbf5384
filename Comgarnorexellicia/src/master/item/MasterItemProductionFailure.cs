using java.io;

namespace com.garnorex.ellicia.master.item
{
	/// <summary>
	/// Item that keeps the materials when a production fails. Read order: mstItemId (int).
	/// </summary>
	public class MasterItemProductionFailure
	{
		public void read(DataInputStream dis)
		{
			mstItemId = dis.readInt();
		}

		public MasterItem getMaster()
		{
			// mstItemId is 1-based, so item id 1 is slot 0.
			return MasterData.MASTER_ITEMS[mstItemId - 1];
		}

		public int mstItemId;
	}
}
