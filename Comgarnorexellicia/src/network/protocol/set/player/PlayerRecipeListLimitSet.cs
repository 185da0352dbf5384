/*
 * Sends a new recipe list limit (category 5, command 42) as a four-byte int, written as given with
 * no range check here. Nothing is read back, and dispose does nothing.
 */
using System;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	public class PlayerRecipeListLimitSet : DataSetProtocol
	{
		public PlayerRecipeListLimitSet(int limit)
		{
			category = 5;
			command = 42;
			this.limit = limit;
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
				dos.writeInt(limit);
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
		private int limit;
	}
}
