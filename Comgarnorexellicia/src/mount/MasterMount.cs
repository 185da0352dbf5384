/*
 * Fills one mount master record from a DataInputStream by reading each field in a fixed sequence,
 * so the stream layout must match the read order exactly: scalars first, then one required skill,
 * trace and model ids, a counted texture list and the motion values.
 */
using com.garnorex.ellicia;
using java.io;
namespace com.garnorex.ellicia.mount
{
	/// <summary>
	/// Mount master record read from the stream in fixed order.
	/// </summary>
	public class MasterMount
	{
		public int id;

		public string name;

		public int itemId;

		public Integer mbacId;

		public Integer[] textureIds;

		public Integer motionId;

		public Integer traceId;

		public float speedMultiply;

		public float scale;

		public int jointId;

		public int masterCastingId;

		public int castTime;

		public float delay;

		public int constraintLevel;

		public MountNecessarySkill[] necessarySkills;

		public int motionWait;

		public int motionRun;

		public void read(DataInputStream dis)
		{
			this.id = dis.readInt();
			this.name = dis.readUTF();
			this.itemId = dis.readInt();
			this.speedMultiply = dis.readFloat();
			this.scale = dis.readFloat();
			// A single byte is signed, so jointId, constraintLevel and both motion values range
			// from -128 to 127.
			this.jointId = dis.readByte();
			this.masterCastingId = dis.readInt();
			this.castTime = dis.readInt();
			this.delay = dis.readFloat();
			this.constraintLevel = dis.readByte();
			// The stream carries exactly one required skill per mount.
			this.necessarySkills = new MountNecessarySkill[1];
			this.necessarySkills[0] = new MountNecessarySkill();
			this.necessarySkills[0].id = dis.readInt();
			this.necessarySkills[0].level = dis.readByte();
			// The stream order differs from the declaration order: the trace id comes before the
			// mbac id.
			this.traceId = new Integer(dis.readInt());
			this.mbacId = new Integer(dis.readInt());
			// Texture count is a signed byte.
			this.textureIds = new Integer[(dis.readByte())];
			for (int i = 0; i < this.textureIds.Length; i++)
			{
				this.textureIds[i] = new Integer(dis.readInt());
			}
			// This is read after the texture list, so a wrong texture count shifts every remaining
			// field.
			this.motionId = new Integer(dis.readInt());
			this.motionWait = dis.readByte();
			this.motionRun = dis.readByte();
		}
	}
}
