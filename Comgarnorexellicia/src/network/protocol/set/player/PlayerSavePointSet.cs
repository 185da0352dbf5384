/*
 * Sends a chosen save point id (category 5, command 50) as a four-byte int. No reply data is read,
 * and dispose does nothing.
 */
using System;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	public class PlayerSavePointSet : DataSetProtocol
	{
		public PlayerSavePointSet(int id)
		{
			category = 5;
			command = 50;
			this.id = id;
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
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
