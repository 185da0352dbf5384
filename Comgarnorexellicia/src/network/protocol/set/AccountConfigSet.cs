/*
 * Sends account configuration as a periodic protocol. set marks new ids as pending; setSendData
 * moves them into the in-flight slot when request picks the protocol up, and dispose clears the
 * in-flight state after a successful round.
 */
namespace com.garnorex.ellicia.network.protocol.set
{
	using System;
	using Configuration = com.garnorex.ellicia.configuration.Configuration;

	public class AccountConfigSet : PeriodicDataSetProtocol
	{
		private bool isUpdate;

		private bool isSend;

		private int[] configIds;

		private int[] sendConfigIds;


		public AccountConfigSet()
		{
			category = 4;
			command = 8;
			isUpdate = false;
			isSend = false;
			configIds = null;
			sendConfigIds = null;
		}

		public virtual void set(int[] confIds)
		{
			isUpdate = true;
			configIds = confIds;
		}

		/// <summary>
		/// Stays true while a send is in flight as well as while ids are pending, so a batch that
		/// failed keeps the protocol due.
		/// </summary>
		public override bool isSet()
		{
			if (isSend)
			{
				return true;
			}
			if (isUpdate)
			{
				return true;
			}
			return false;
		}

		public override void setSendData()
		{
			isUpdate = false;
			isSend = true;
			sendConfigIds = configIds;
			configIds = null;
		}

		public override bool setParameter(java.io.DataOutputStream dos)
		{
			try
			{
				setRequestHeader(dos);
				// Null ids, from set(null) or when set was never called before sending, write the
				// whole configuration. Otherwise only the listed ids are written.
				if (sendConfigIds == null)
				{
					Configuration.write(dos);
				}
				else
				{
					Configuration.write(dos, sendConfigIds);
				}
				configIds = null;
			}
			catch (Exception e)
			{
				ExMethod.printStackTrace(e);
				return false;
			}
			return true;
		}

		protected override void getOriginalParameter(java.io.DataInputStream dis)
		{
		}

		public override void dispose()
		{
			isSend = false;
			sendConfigIds = null;
		}
	}
}
