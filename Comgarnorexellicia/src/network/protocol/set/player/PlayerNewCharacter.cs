/*
 * Sends a character creation request (category 5, command 1) with name, sex, hair, hair colour,
 * face and job. create fills the fields that setParameter writes; without it, name is null and the
 * ids are 0. Two public error code values are defined alongside the request.
 */
using System;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	public class PlayerNewCharacter : DataSetProtocol
	{
		public PlayerNewCharacter()
		{
			category = 5;
			command = 1;
		}
		public void create(string na, int se, int haId, int haCoId, int faId, int joId)
		{
			name = na;
			sex = se;
			hairId = haId;
			hairColorId = haCoId;
			faceId = faId;
			jobId = joId;
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
				dos.writeUTF(name);
				// sex goes out as one byte and the ids as four-byte ints.
				dos.writeByte(sex);
				dos.writeInt(hairId);
				dos.writeInt(hairColorId);
				dos.writeInt(faceId);
				dos.writeInt(jobId);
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
		public static int ERROR_NAME_DUPLICATE = 2;
		public static int ERROR_NG_WORD = 3;
		private string name;
		private int sex;
		private int hairId;
		private int hairColorId;
		private int faceId;
		private int jobId;
	}
}
