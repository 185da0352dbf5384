/*
 * Sends the id of a targeted monster (category 5, command 17); no reply data is read.
 */
using System;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	public class PlayerMonsterTarget : DataSetProtocol
	{
		public PlayerMonsterTarget(string monsId)
		{
			monsterId = monsId;
			category = 5;
			command = 17;
		}
		public override void dispose()
		{
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
				// Two fixed bytes, 1 then 2, precede the id, and they are constant in this class.
				dos.writeByte(1);
				dos.writeByte(2);
				dos.writeUTF(monsterId);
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
		private string monsterId;
	}
}
