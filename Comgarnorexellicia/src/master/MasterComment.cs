/*
 * Holds one comment record, read from a stream as an int id and a UTF string.
 */
namespace com.garnorex.ellicia.master
{
	using DataInputStream = java.io.DataInputStream;

	public class MasterComment
	{

		public int id;
		public string comment;

		public void read(DataInputStream dis)
		{
			id = dis.readInt();
			comment = dis.readUTF();
		}
	}
}
