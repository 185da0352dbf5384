using java.io;

namespace com.garnorex.ellicia.master.item
{
	/// <summary>
	/// Item master record, the base of every item kind. The stream holds the category as one
	/// signed byte first, which createMaster reads to choose the class; read then takes the rest.
	/// Read order of read: subCategoryNumber (byte), name (UTF), commentId (int), buyPrice (int),
	/// sellPrice (int), useFlag (int); a subclass's own fields follow directly.
	/// </summary>
	public class MasterItem
	{
		public MasterItem(int id, int categoryId)
		{
			this.id = id;
			this.categoryId = categoryId;
		}

		/// <summary>
		/// Category 1 is equipment, 2 consumption and 4 sphere; any other category (3 trove, 6
		/// event...) has only the base fields.
		/// </summary>
		public static MasterItem createMaster(int mstId, DataInputStream dis)
		{
			int categoryId = dis.readByte();
			MasterItem mst;
			if (1 == categoryId)
			{
				mst = new MasterEquipment(mstId);
			}
			else if (2 == categoryId)
			{
				mst = new MasterConsumption(mstId);
			}
			else if (4 == categoryId)
			{
				mst = new MasterSphere(mstId);
			}
			else
			{
				mst = new MasterItem(mstId, categoryId);
			}
			mst.read(dis);
			return mst;
		}

		public virtual void read(DataInputStream dis)
		{
			subCategoryNumber = dis.readByte();
			name = dis.readUTF();
			commentId = dis.readInt();
			buyPrice = dis.readInt();
			sellPrice = dis.readInt();
			useFlag = dis.readInt();
		}

		public string getName()
		{
			return name;
		}

		/// <summary>
		/// commentId 0 means no comment and yields an empty string; other ids are 1-based indexes.
		/// </summary>
		public string getComment()
		{
			if (commentId == 0)
			{
				return "";
			}
			ErrorCode.setReson(2, null);
			string comment = MasterData.MASTER_COMMENTS[commentId - 1].comment;
			ErrorCode.resetReson();
			return comment;
		}

		/// <summary>
		/// True when every bit of flag is set in the item's use flags.
		/// </summary>
		public bool isUseFlag(int flag)
		{
			return (useFlag & flag) == flag;
		}

		public const int USE_DISCARD = 1;
		public const int USE_SELL = 2;
		public const int USE_WAREHOUSE = 4;
		public const int USE_TRADE = 8;
		public const int USE_AUCTION = 16;
		public const int USE_AVATAR = 32;

		public int id;

		public int categoryId;

		public int subCategoryNumber;

		private string name;

		private int commentId;

		public int buyPrice;

		public int sellPrice;

		private int useFlag;
	}
}
