/*
 * Reads a save-file master entry: an Integer id followed by an int category id.
 */
using com.garnorex.ellicia;
using java.io;
namespace com.garnorex.ellicia.network.model
{
	public class MasterSaveFile
	{
		public Integer id;

		public int categoryId;

		public void read(DataInputStream dis)
		{
			this.id = new Integer(dis.readInt());
			this.categoryId = dis.readInt();
		}
	}
}
