/*
 * Builds a request (category 5, command 80) that sends one item id and reads back rental data for
 * it. The reply lists entries of id, condition byte and a time in seconds. Only the entry whose id
 * equals the requested item's id is kept, in itemId, rentalCondition and rentalTime (in
 * milliseconds). dispose sets isEnd.
 */
using System;
using com.garnorex.ellicia.framework.scene;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	public class PlayerItemOpen : DataSetProtocol
	{
		public PlayerItemOpen(com.garnorex.ellicia.item.Item item)
		{
			category = 5;
			command = 80;
			this.item = item;
			itemId = null;
			isEnd = false;
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
				// A fixed byte 1 precedes the single id.
				dos.writeByte(1);
				dos.writeUTF(item.id);
			}
			catch (Exception ex)
			{
				ex.printStackTrace();
				return false;
			}
			return true;
		}
		protected override void getOriginalParameter(DataInputStream dis)
		{
			int num = dis.readUnsignedByte();
			for (int i = 0; i < num; i++)
			{
				string text = dis.readUTF();
				int num2 = dis.readUnsignedByte();
				// Converts seconds to milliseconds, so 90 becomes 90000. All three values are read
				// for every entry, matched or not, which keeps the stream aligned for the next
				// entry.
				long millis = dis.readLong() * 1000L;
				// If no entry matches, itemId stays null and the rental fields keep their old
				// values.
				if (item.id.Equals(text))
				{
					itemId = text;
					rentalCondition = num2;
					rentalTime = millis;
				}
			}
		}
		public override void dispose()
		{
			isEnd = true;
		}
		private com.garnorex.ellicia.item.Item item;
		public bool isEnd;
		public string itemId;
		public int rentalCondition;
		public long rentalTime;
	}
}
