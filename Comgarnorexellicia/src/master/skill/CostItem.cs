using DataInputStream = java.io.DataInputStream;

namespace com.garnorex.ellicia.master.skill
{
	using MasterItem = com.garnorex.ellicia.master.item.MasterItem;

	/// <summary>
	/// スキル使用時に消費するアイテム
	/// </summary>
	public class CostItem
	{
		/// <summary>
		/// マスターアイテムの id
		/// </summary>
		public int mstItemId;

		/// <summary>
		/// 必要な数
		/// <para>※スキルカード使用数は情報として持っていないので注意</para>
		/// </summary>
		public int count;

		/// <summary>
		/// 消耗品削除フラグ
		/// <para>デフォルトは false で、回収可能アイテム</para>
		/// </summary>
		public bool isDiscard;

		public void read(DataInputStream dis)
		{
			mstItemId = dis.readInt();
			count = dis.readInt();
			// Only the byte value 1 sets the discard flag.
			isDiscard = 1 == dis.readByte();
		}

		public MasterItem getMaster()
		{
			// mstItemId is 1-based, so item id 1 is slot 0.
			return MasterData.MASTER_ITEMS[mstItemId - 1];
		}
	}
}
