using java.io;

namespace com.garnorex.ellicia.master.item
{
	/// <summary>
	/// One way of upgrading: its odds, what a failure does, the fee and the materials. Read order:
	/// id (int), odds (int), failureType (byte, MasterItemUpgradeFailure.TYPE_*), needMoney (int),
	/// material count (byte), then each material's item id (int) and stack (int).
	/// </summary>
	public class MasterItemUpgradeOdds
	{
		public void read(DataInputStream dis)
		{
			id = dis.readInt();
			odds = dis.readInt();
			failureType = dis.readByte();
			needMoney = dis.readInt();
			mstItemIds = new int[dis.readByte()];
			stacks = new int[mstItemIds.Length];
			for (int i = 0; i < mstItemIds.Length; i++)
			{
				mstItemIds[i] = dis.readInt();
				stacks[i] = dis.readInt();
			}
		}

		public string getMasterItemName(int i)
		{
			return MasterData.MASTER_ITEMS[mstItemIds[i] - 1].getName();
		}

		public int id;

		public int odds;

		public sbyte failureType;

		public int needMoney;

		public int[] mstItemIds;

		public int[] stacks;
	}
}
