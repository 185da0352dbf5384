using java.io;

namespace com.garnorex.ellicia.master.item
{
	/// <summary>
	/// Consumption item that opens the sphere remove dialog of its type. Read order: mstItemId
	/// (int), type (byte).
	/// </summary>
	public class MasterItemSphereRemove
	{
		public void read(DataInputStream dis)
		{
			mstItemId = dis.readInt();
			type = dis.readByte();
		}

		public int mstItemId;

		public int type;
	}
}
