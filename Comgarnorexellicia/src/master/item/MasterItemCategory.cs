using java.io;

namespace com.garnorex.ellicia.master.item
{
	/// <summary>
	/// Item category. Read order: id (int), name (UTF), the sub-category count (byte), then each
	/// sub-category (MasterItemCategorySub.read). subCategories is indexed by sub-category number
	/// minus 1, so numbers 1 and 3 give a length of 3 with index 1 null.
	/// </summary>
	public class MasterItemCategory
	{
		public void read(DataInputStream dis)
		{
			id = dis.readInt();
			name = dis.readUTF();
			MasterItemCategorySub[] subs = new MasterItemCategorySub[dis.readByte()];
			int max = 0;
			for (int i = 0; i < subs.Length; i++)
			{
				subs[i] = new MasterItemCategorySub();
				subs[i].read(dis);
				if (subs[i].number > max)
				{
					max = subs[i].number;
				}
			}
			subCategories = new MasterItemCategorySub[max];
			for (int i = 0; i < subs.Length; i++)
			{
				subCategories[subs[i].number - 1] = subs[i];
			}
		}

		public int id;

		public string name;

		public MasterItemCategorySub[] subCategories;
	}
}
