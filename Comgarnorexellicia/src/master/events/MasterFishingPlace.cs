using java.io;
using com.garnorex.ellicia.master.item;

namespace com.garnorex.ellicia.master.events
{
	/// <summary>
	/// A fishing spot. Read order after the MasterEventPlace fields: mstFieldWorkId (int),
	/// hitDelay (int), bait count (byte), then each bait (MasterFishingCostItem.read).
	/// </summary>
	public class MasterFishingPlace : MasterEventPlace
	{
		protected override void read(DataInputStream dis)
		{
			base.read(dis);
			mstFieldWorkId = dis.readInt();
			hitDelay = dis.readInt();
			costItems = new MasterFishingCostItem[dis.readByte()];
			for (int i = 0; i < costItems.Length; i++)
			{
				costItems[i] = new MasterFishingCostItem();
				costItems[i].read(dis);
			}
		}

		public int mstFieldWorkId;

		/// <summary>
		/// Frames, in tens, before a bite can come.
		/// </summary>
		public int hitDelay;

		public MasterFishingCostItem[] costItems;
	}
}
