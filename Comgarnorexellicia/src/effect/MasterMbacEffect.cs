/*
 * MBAC effect master record. After the base id it reads the model file id, the action table file
 * id, and then a count-prefixed list of texture file ids.
 */
namespace com.garnorex.ellicia.effect
{
	using DataInputStream = java.io.DataInputStream;

	public class MasterMbacEffect : MasterEffect
	{
		public Integer mbacFileId;
		public Integer mtraFileId;
		public Integer[] texFileIds;

		public override void read(DataInputStream dis)
		{
			base.read(dis);
			mbacFileId = new Integer(dis.readInt());
			mtraFileId = new Integer(dis.readInt());
			int arrayLength = dis.readInt();
			texFileIds = new Integer[arrayLength];
			for (int i = 0; i < arrayLength; i++)
			{
				texFileIds[i] = new Integer(dis.readInt());
			}
		}
	}
}
