/*
 * Hit-effect master record. It is read as one byte for effectType, then four ints for effectId,
 * effectStartFrame, effectPlayFrame and seId, in that order.
 */
namespace com.garnorex.ellicia.effect
{
    using JavaDataInputStream = java.io.DataInputStream;

    public class MasterHitEffect
	{
		public int effectType;
		public int effectId;
		public int effectStartFrame;
		public int effectPlayFrame;
		public Integer seId;

		public void read(JavaDataInputStream dis)
		{
			effectType = dis.readByte();
			effectId = dis.readInt();
			effectStartFrame = dis.readInt();
			effectPlayFrame = dis.readInt();
			seId = new Integer(dis.readInt());
		}
	}
}
