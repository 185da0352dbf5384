/*
 * Stores the fishing bait item id and the auto-fishing flag, written as a 4-byte int and then one
 * byte that is 1 for auto. getMasterItem indexes by itemId - 1, so ids start at 1.
 */
using System;

namespace com.garnorex.ellicia.fieldwork
{
	using MasterData = com.garnorex.ellicia.master.MasterData;
	using MasterItem = com.garnorex.ellicia.master.item.MasterItem;

	public class FishingConfig
	{
		public static int SKILL_ID = 225;

		public int itemId;
		public bool isAuto;

		public FishingConfig()
		{
			itemId = 0;
			isAuto = false;
		}

		public virtual void read(java.io.DataInputStream dis)
		{
			itemId = dis.readInt();
			isAuto = 1 == (dis.readByte());
		}

		public virtual void write(java.io.DataOutputStream dos)
		{
			dos.writeInt(itemId);
			dos.writeByte(isAuto ? 1 : 0);
		}

		public virtual MasterItem getMasterItem()
		{
			return MasterData.MASTER_ITEMS[itemId - 1];
		}

	}

}
