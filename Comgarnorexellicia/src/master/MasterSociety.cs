/*
 * Reads one society record whose skills are stored as two parallel arrays, with skillId[i] paired
 * with skillLv[i].
 */
namespace com.garnorex.ellicia.master
{
	using DataInputStream = java.io.DataInputStream;

	public class MasterSociety
	{
		public int id;
		public string name;
		// ランクマスターへの外部キー
		public int lvId;
		// スキルID
		public int[] skillId;
		// スキルレベル
		public int[] skillLv;

		public void read(DataInputStream dis)
		{
			id = dis.readInt();
			name = dis.readUTF();
			lvId = dis.readInt();
			int skillCount = dis.readInt();
			skillId = new int[skillCount];
			skillLv = new int[skillCount];
			for (int i = 0; i < skillId.Length; i++)
			{
				skillId[i] = dis.readInt();
				// The level comes from a signed byte, so it ranges from -128 to 127.
				skillLv[i] = dis.readByte();
			}
		}
	}
}
