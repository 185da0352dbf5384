/*
 * Holds the field-work settings, currently only the fishing config, and moves them to and from
 * data streams; read loads fishing only when the first byte is 1.
 */
namespace com.garnorex.ellicia.fieldwork
{

	public class FieldWorkConfig
	{
		public FishingConfig fishing;

		public FieldWorkConfig()
		{
			fishing = new FishingConfig();
		}

		public virtual void read(java.io.DataInputStream dis)
		{
			sbyte hexa_data = dis.readByte();
			if(1 == (hexa_data))
			{
				fishing.read(dis);
			}
		}

		public virtual void write(java.io.DataOutputStream dos)
		{
			dos.writeByte(1);
			dos.writeByte(1); // 種類の数
			fishing.write(dos);
		}
	}

}
