/*
 * Sends a job change (category 5, command 22) with the job's id. The two returned skill slot
 * values are written straight into the same JobLevelData object that was passed in. dispose sets
 * isEnd.
 */
using System;
using com.garnorex.ellicia.character.status;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	public class PlayerJobChange : DataSetProtocol
	{
		public PlayerJobChange(JobLevelData jobData)
		{
			category = 5;
			command = 22;
			this.jobData = jobData;
			isEnd = false;
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
				dos.writeInt(jobData.id);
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
			// Read without checking result: the current slot value comes first, then the preserved
			// slot value.
			jobData.skillSlotCurrent = dis.readInt();
			jobData.skillSlotPreserve = dis.readInt();
		}
		public override void dispose()
		{
			isEnd = true;
		}
		private JobLevelData jobData;
		public bool isEnd;
	}
}
