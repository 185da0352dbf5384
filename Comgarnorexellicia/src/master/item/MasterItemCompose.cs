using java.io;

namespace com.garnorex.ellicia.master.item
{
	/// <summary>
	/// Consumption item that opens a compose dialog: type 1 avatar compose, 2 normal compose. Read
	/// order: mstItemId (int), type (byte).
	/// </summary>
	public class MasterItemCompose
	{
		public void read(DataInputStream dis)
		{
			mstItemId = dis.readInt();
			type = dis.readByte();
		}

		public int mstItemId;

		public sbyte type;
	}
}
