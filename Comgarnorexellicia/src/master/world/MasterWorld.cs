/*
 * Reads a world's id and name, then an int count and that many channels, each parsed in turn by
 * MasterChannel.read from the same stream.
 */
namespace com.garnorex.ellicia.master.world
{
	using DataInputStream = java.io.DataInputStream;

	public class MasterWorld
	{
		public int id;
		public string name;
		public MasterChannel[] channels;

		public void read(DataInputStream dis)
		{
			id = dis.readInt();
			name = dis.readUTF();
			int channelCount = dis.readInt();
			channels = new MasterChannel[channelCount];
			for (int i = 0; i < channels.Length; i++)
			{
				channels[i] = new MasterChannel();
				channels[i].read(dis);
			}
		}
	}
}
