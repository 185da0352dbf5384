/*
 * Holds one buff category, read as an int id and then a UTF name.
 */
namespace com.garnorex.ellicia.master
{
	using DataInputStream = java.io.DataInputStream;

	public class MasterBuffCategory
	{
		public int id;
		public string name;

		public void read(DataInputStream dis)
		{
			id = dis.readInt();
			name = dis.readUTF();
		}
	}
}
