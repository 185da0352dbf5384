using java.io;

namespace com.garnorex.ellicia.master.item
{
	/// <summary>
	/// Production recipe. Read order: id (int), name (UTF), level (short), needSkillId (int),
	/// needSkillLevel (byte), mstProductionIds (int count, then one int each), mstItemNameIds
	/// (int count, then one int each).
	/// </summary>
	public class MasterItemRecipe
	{
		public void read(DataInputStream dis)
		{
			id = dis.readInt();
			name = dis.readUTF();
			level = dis.readShort();
			needSkillId = dis.readInt();
			needSkillLevel = dis.readByte();
			mstProductionIds = new int[dis.readInt()];
			for (int i = 0; i < mstProductionIds.Length; i++)
			{
				mstProductionIds[i] = dis.readInt();
			}
			mstItemNameIds = new int[dis.readInt()];
			for (int i = 0; i < mstItemNameIds.Length; i++)
			{
				mstItemNameIds[i] = dis.readInt();
			}
		}

		/// <summary>
		/// Name of the i-th item the recipe produces; item ids are 1-based.
		/// </summary>
		public string getItemName(int i)
		{
			return MasterData.MASTER_ITEMS[mstItemNameIds[i] - 1].getName();
		}

		public int id;

		public string name;

		public int level;

		/// <summary>
		/// Skill id needed to produce, 0 for none.
		/// </summary>
		public int needSkillId;

		public sbyte needSkillLevel;

		/// <summary>
		/// MasterItemProduction ids, requested when the production dialog opens.
		/// </summary>
		public int[] mstProductionIds;

		/// <summary>
		/// Ids of the items the recipe produces, for the recipe's description.
		/// </summary>
		public int[] mstItemNameIds;
	}
}
