/*
 * Reads a player's field id, x, y, z and degree from a stream in that order. area is not in the
 * stream and is always set to 0.
 */
using com.garnorex.ellicia;
using java.io;
namespace com.garnorex.ellicia.network.model
{
	public class PlayerPosition
	{
		public int mstFieldId;

		public sbyte area;

		public float x;

		public float y;

		public float z;

		public float degree;

		public void create(DataInputStream dis)
		{
			this.mstFieldId = dis.readInt();
			this.area = 0;
			this.x = dis.readFloat();
			this.y = dis.readFloat();
			this.z = dis.readFloat();
			this.degree = dis.readFloat();
		}
	}
}
