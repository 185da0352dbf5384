using java.io;

namespace com.garnorex.ellicia.master.item
{
	/// <summary>
	/// One product of a recipe and the materials it takes. Requested once the item master is
	/// loaded, so the product is looked up there. Read order: id (int), product item id (int),
	/// odds (int), oddsMax (int), material count (byte), then each material's item id (int) and
	/// stack (int).
	/// </summary>
	public class MasterItemProduction
	{
		public void read(DataInputStream dis)
		{
			id = dis.readInt();
			mstItem = MasterData.MASTER_ITEMS[dis.readInt() - 1];
			odds = dis.readInt();
			oddsMax = dis.readInt();
			needMstItemIds = new int[dis.readByte()];
			needStacks = new int[needMstItemIds.Length];
			for (int i = 0; i < needMstItemIds.Length; i++)
			{
				needMstItemIds[i] = dis.readInt();
				needStacks[i] = dis.readInt();
			}
		}

		public string getNeedMstItemName(int i)
		{
			return MasterData.MASTER_ITEMS[needMstItemIds[i] - 1].getName();
		}

		public int id;

		public MasterItem mstItem;

		/// <summary>
		/// Base success percent; skill and support items raise it up to oddsMax.
		/// </summary>
		public int odds;

		public int oddsMax;

		public int[] needMstItemIds;

		public int[] needStacks;
	}
}
