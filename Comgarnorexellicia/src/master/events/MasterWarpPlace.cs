using java.io;

namespace com.garnorex.ellicia.master.events
{
	/// <summary>
	/// A place that warps to another field. Read order after the MasterEventPlace fields:
	/// nextFieldId (int), nextX, nextY, nextZ, nextDegree (float each).
	/// </summary>
	public class MasterWarpPlace : MasterEventPlace
	{
		protected override void read(DataInputStream dis)
		{
			base.read(dis);
			nextFieldId = dis.readInt();
			nextX = dis.readFloat();
			nextY = dis.readFloat();
			nextZ = dis.readFloat();
			nextDegree = dis.readFloat();
		}

		public int nextFieldId;

		public float nextX;

		public float nextY;

		public float nextZ;

		public float nextDegree;
	}
}
