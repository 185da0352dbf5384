/*
 * Sends one item upgrade request as category 5, command 44. After the base header it writes the
 * item id as a UTF string, then the odds id and the failure item id as ints. The reply fills the
 * public fields, and dispose() only sets isEnd to true.
 */
using System;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	/// <summary>
	/// Requests an upgrade of one item; failure type, new level and discarded items are read only
	/// on success.
	/// </summary>
	public class PlayerItemUpgrade : DataSetProtocol
	{
		public PlayerItemUpgrade(string id, int mstItemUpgradeOddsId, int failureItemId)
		{
			category = 5;
			command = 44;
			this.id = id;
			this.mstItemUpgradeOddsId = mstItemUpgradeOddsId;
			this.failureItemId = failureItemId;
			isEnd = false;
			isReflect = false;
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
				dos.writeUTF(id);
				dos.writeInt(mstItemUpgradeOddsId);
				dos.writeInt(failureItemId);
			}
			catch (Exception ex)
			{
				// Any exception while writing is printed and turned into a false return instead of
				// propagating to the caller.
				ex.printStackTrace();
				return false;
			}
			return true;
		}
		protected override void getOriginalParameter(DataInputStream dis)
		{
			if (result)
			{
				// Both values are read as signed bytes.
				failureType = dis.readByte();
				upgradeNum = dis.readByte();
				// The discard count is read as a signed int. A count of zero gives empty, non-null
				// arrays, and both arrays are filled in parallel, one id and one stack per entry.
				int num = dis.readInt();
				discardItemIds = new string[num];
				discardItemStacks = new int[num];
				for (int i = 0; i < num; i++)
				{
					discardItemIds[i] = dis.readUTF();
					discardItemStacks[i] = dis.readInt();
				}
			}
		}
		public override void dispose()
		{
			isEnd = true;
		}
		private string id;
		private int mstItemUpgradeOddsId;
		private int failureItemId;
		public bool isEnd;
		public sbyte failureType;
		public sbyte upgradeNum;
		public string[] discardItemIds;
		public int[] discardItemStacks;
		public bool isReflect;
	}
}
