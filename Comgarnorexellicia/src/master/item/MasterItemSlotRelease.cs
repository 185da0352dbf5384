using java.io;

namespace com.garnorex.ellicia.master.item
{
	/// <summary>
	/// Item that opens a sealed sphere slot of equipment up to use level level * 10. Read order:
	/// mstItemId (int), level (byte).
	/// </summary>
	public class MasterItemSlotRelease
	{
		public void read(DataInputStream dis)
		{
			mstItemId = dis.readInt();
			level = dis.readByte();
		}

		public MasterItem getMaster()
		{
			return MasterData.MASTER_ITEMS[mstItemId - 1];
		}

		/// <summary>
		/// The highest level, which releases for free and always succeeds.
		/// </summary>
		public const int LEVEL_MAX = 10;

		public int mstItemId;

		public int level;
	}
}
