using java.io;

namespace com.garnorex.ellicia.master.item
{
	/// <summary>
	/// Upgrade route of an equipment: for each upgrade level, the MasterItemUpgradeOdds ids to
	/// choose from. Read order: id (int), level count (byte), then per level an id count (byte)
	/// and one int each; a level with no ids has no route and stays null.
	/// </summary>
	public class MasterItemUpgrade
	{
		public void read(DataInputStream dis)
		{
			id = dis.readInt();
			upgradeOddsIds = new int[dis.readByte()][];
			for (int i = 0; i < upgradeOddsIds.Length; i++)
			{
				int count = dis.readByte();
				if (0 < count)
				{
					upgradeOddsIds[i] = new int[count];
					for (int j = 0; j < count; j++)
					{
						upgradeOddsIds[i][j] = dis.readInt();
					}
				}
			}
		}

		public int id;

		public int[][] upgradeOddsIds;
	}
}
