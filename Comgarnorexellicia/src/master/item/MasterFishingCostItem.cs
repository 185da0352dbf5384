using java.io;

namespace com.garnorex.ellicia.master.item
{
	/// <summary>
	/// Fishing bait. The item master lists every bait with the skill point it needs
	/// (readMasterItem: mstItemId (int), needSkillPoint (int)); a fishing place lists the baits it
	/// takes with their bite odds (read: mstItemId (int), firstOdds (int), addOdds (int)).
	/// </summary>
	public class MasterFishingCostItem
	{
		public void readMasterItem(DataInputStream dis)
		{
			mstItemId = dis.readInt();
			needSkillPoint = dis.readInt();
		}

		public void read(DataInputStream dis)
		{
			mstItemId = dis.readInt();
			firstOdds = dis.readInt();
			addOdds = dis.readInt();
		}

		public int mstItemId;

		public int needSkillPoint;

		public int firstOdds;

		public int addOdds;
	}
}
