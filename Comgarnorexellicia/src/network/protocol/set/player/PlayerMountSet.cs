using System;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	/// <summary>
	/// Sends the current mount id in periodic requests (category 5, command 61). set stores the id
	/// and marks an update, setSendData turns that into a pending send, and dispose clears it. Only
	/// the latest id is kept, so several set calls between sends give one request with the last
	/// value.
	/// </summary>
	public class PlayerMountSet : PeriodicDataSetProtocol
	{
		public PlayerMountSet()
		{
			category = 5;
			command = 61;
			mountId = 0;
			isUpdate = false;
			isSend = false;
		}
		public void set(int mountId)
		{
			this.mountId = mountId;
			isUpdate = true;
		}
		public override bool isSet()
		{
			bool result;
			if (isSend)
			{
				result = true;
			}
			else
			{
				if (isUpdate)
				{
					result = true;
				}
				else
				{
					result = false;
				}
			}
			return result;
		}
		public override void setSendData()
		{
			isUpdate = false;
			isSend = true;
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
				// mountId is read at write time, so a set call after setSendData still changes
				// what is written.
				dos.writeInt(mountId);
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
			isSend = false;
		}
		private int mountId;
		private bool isUpdate;
		private bool isSend;
	}
}
