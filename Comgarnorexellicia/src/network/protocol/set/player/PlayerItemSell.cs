/*
 * Sends a sell request (category 5, command 54) listing item ids, each with a stack count; no
 * reply data is read. isSet starts true and dispose clears it.
 */
using System;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	public class PlayerItemSell : DataSetProtocol
	{
		public PlayerItemSell(string[] id, int[] stack)
		{
			category = 5;
			command = 54;
			ids = id;
			stacks = stack;
			isSet = true;
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
				// The count is written as a single byte. stacks must be at least as long as ids,
				// because pair i is ids[i] with stacks[i].
				dos.writeByte(ids.Length);
				for (int i = 0; i < ids.Length; i++)
				{
					dos.writeUTF(ids[i]);
					dos.writeInt(stacks[i]);
				}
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
		}
		public override void dispose()
		{
			isSet = false;
		}
		public bool isSet;
		private string[] ids;
		private int[] stacks;
	}
}
