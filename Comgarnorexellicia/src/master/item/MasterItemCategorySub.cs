using java.io;

namespace com.garnorex.ellicia.master.item
{
	/// <summary>
	/// Item sub-category. Read order: number (byte), name (UTF), type (byte). type names the status
	/// that helps producing items of this sub-category (TYPE_STR..TYPE_LUK).
	/// </summary>
	public class MasterItemCategorySub
	{
		public void read(DataInputStream dis)
		{
			number = dis.readByte();
			name = dis.readUTF();
			type = dis.readByte();
		}

		public const sbyte TYPE_STR = 1;
		public const sbyte TYPE_VIT = 2;
		public const sbyte TYPE_INT = 3;
		public const sbyte TYPE_AGI = 4;
		public const sbyte TYPE_DEX = 5;
		public const sbyte TYPE_LUK = 6;

		/// <summary>
		/// The sub-category number of consumption items that summon a monster.
		/// </summary>
		public const sbyte TYPE_SUMMON = 8;

		public sbyte number;

		public string name;

		public sbyte type;
	}
}
