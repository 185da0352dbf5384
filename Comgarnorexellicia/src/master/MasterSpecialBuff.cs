/*
 * Holds a special buff with execute and target codes, an odds value and a buffId that getMstBuff
 * resolves through MasterData at index buffId - 1.
 */
namespace com.garnorex.ellicia.master
{
	using DataInputStream = java.io.DataInputStream;

	public class MasterSpecialBuff
	{
		public int id;
		public sbyte execute;
		public const sbyte EXECUTE_ATTACK = 1;
		public const sbyte EXECUTE_DEFENSE = 2;
		public int odds;
		public sbyte target;
		public const sbyte TARGET_MONSTER = 1;
		public const sbyte TARGET_PLAYER = 2;
		public int buffId;

		public void read(DataInputStream dis)
		{
			id = dis.readInt();
			execute = dis.readByte();
			// Read unsigned, so odds ranges from 0 to 255.
			odds = dis.readUnsignedByte();
			target = dis.readByte();
			buffId = dis.readInt();
		}

		public MasterBuff getMstBuff()
		{
			return MasterData.MASTER_BUFFS[buffId - 1];
		}

		/// <summary>
		/// Compares only execute, target and buffId; id and odds are ignored.
		/// </summary>
		public bool equal(MasterSpecialBuff mst)
		{
			if (this.execute != mst.execute)
			{
				return false;
			}
			if (this.target != mst.target)
			{
				return false;
			}
			if (this.buffId != mst.buffId)
			{
				return false;
			}
			return true;
		}
	}
}
