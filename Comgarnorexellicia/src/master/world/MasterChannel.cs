/*
 * Reads one channel entry: id, name, the HTTP, TCP and UDP addresses as UTF strings, a state byte
 * using the STATE_ codes, and a login flag.
 */
namespace com.garnorex.ellicia.master.world
{
	using DataInputStream = java.io.DataInputStream;

	public class MasterChannel
	{
		public int id;
		public string name;
		public string httpURL;
		public string tcpURL;
		public string udpURL;
		public sbyte state;
		public static sbyte STATE_STOP = 1;
		public static sbyte STATE_GOOD = 2;
		public static sbyte STATE_GREAT = 3;
		public static sbyte STATE_FULL = 4;
		public bool isLogin;

		public void read(DataInputStream dis)
		{
			id = dis.readInt();
			name = dis.readUTF();
			httpURL = dis.readUTF();
			tcpURL = dis.readUTF();
			udpURL = dis.readUTF();
			state = dis.readByte();
			// isLogin is true only when the byte is 1.
			isLogin = 1 == dis.readByte();
		}
	}
}
