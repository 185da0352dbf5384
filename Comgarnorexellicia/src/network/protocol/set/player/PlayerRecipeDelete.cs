/*
 * Requests deletion of one recipe (category 5, command 75). No reply data is read, and dispose
 * does nothing.
 */
using System;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	public class PlayerRecipeDelete : DataSetProtocol
	{
		public PlayerRecipeDelete(int mstRecipeId)
		{
			category = 5;
			command = 75;
			id = mstRecipeId;
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
				// A fixed byte 1 precedes the recipe id.
				dos.writeByte(1);
				dos.writeInt(id);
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
		}
		private int id;
	}
}
