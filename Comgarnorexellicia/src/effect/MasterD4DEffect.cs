/*
 * Master record for a D4D effect: the base id, followed by one int naming the D4D file.
 */
namespace com.garnorex.ellicia.effect
{
	using JavaDataInputStream = java.io.DataInputStream;

    public class MasterD4DEffect : MasterEffect
	{
		public Integer d4dFileId;

		public override void read(JavaDataInputStream dis)
		{
			base.read(dis);
			d4dFileId = new Integer(dis.readInt());
		}
	}
}
