/*
 * Sends a quest order request (category 5, command 57) that carries only the quest id as a
 * four-byte int. No reply data is read, and dispose does nothing.
 */
using System;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	public class PlayerQuestOrder : DataSetProtocol
	{
		public PlayerQuestOrder(int id)
		{
			category = 5;
			command = 57;
			questId = id;
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
				dos.writeInt(questId);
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
		private int questId;
	}
}
