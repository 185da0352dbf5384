using java.io;

namespace com.garnorex.ellicia.master.item
{
	/// <summary>
	/// Insurance item for upgrading: it scales the odds by multiOdds percent and softens a failure
	/// up to its type. Read order: mstItemId (int), type (byte), multiOdds (int).
	/// </summary>
	public class MasterItemUpgradeFailure
	{
		public void read(DataInputStream dis)
		{
			mstItemId = dis.readInt();
			type = dis.readByte();
			multiOdds = dis.readInt();
		}

		public MasterItem getMaster()
		{
			return MasterData.MASTER_ITEMS[mstItemId - 1];
		}

		// What a failure does; 0 is success. A higher type is milder, so the dialog keeps the
		// higher of the odds' type and the insurance's type.
		public const sbyte TYPE_DELETE = 1;
		public const sbyte TYPE_RESET = 2;
		public const sbyte TYPE_DOWN = 3;
		public const sbyte TYPE_KEEP = 4;

		public int mstItemId;

		public sbyte type;

		/// <summary>
		/// Percent applied to the odds: 150 makes 40 into 60.
		/// </summary>
		public int multiOdds;
	}
}
