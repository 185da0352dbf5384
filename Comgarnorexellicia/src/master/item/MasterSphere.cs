using java.io;

namespace com.garnorex.ellicia.master.item
{
	/// <summary>
	/// Sphere (category 4), an item set into an equipment's sphere slot. Read order after the
	/// MasterItem fields: sphereFlag (int, SPHERE_* bits), group (byte), attributeId,
	/// bonusStatusId, specialBuffId (int each). A sphere already set in an item comes with the
	/// same layout after its id (readEnchant).
	/// </summary>
	public class MasterSphere : MasterItem
	{
		public MasterSphere(int mstId) : base(mstId, 4)
		{
		}

		public override void read(DataInputStream dis)
		{
			base.read(dis);
			sphereFlag = dis.readInt();
			group = dis.readByte();
			attributeId = dis.readInt();
			bonusStatusId = dis.readInt();
			specialBuffId = dis.readInt();
		}

		/// <summary>
		/// Reads a sphere set in an item's slot, whose id the item has already read.
		/// </summary>
		public void readEnchant(DataInputStream dis)
		{
			read(dis);
		}

		/// <summary>
		/// True when the sphere can be set into equipment of the given SPHERE_* kind.
		/// </summary>
		public bool isSphereFlag(int flag)
		{
			return (sphereFlag & flag) == flag;
		}

		/// <summary>
		/// The colour the sphere's name is shown in; group 0 and unknown groups are white.
		/// </summary>
		public int getGroupColor()
		{
			if (0 < group && group < GROUP_COLORS.Length)
			{
				return GROUP_COLORS[group];
			}
			return GROUP_COLORS[0];
		}

		public MasterBonusStatus getMstBonusStatus()
		{
			return MasterData.MASTER_BONUS_STATUSES[bonusStatusId - 1];
		}

		public MasterSpecialBuff getmstSpecialBuff()
		{
			// Called only when specialBuffId is not 0.
			return MasterData.MASTER_SPECIAL_BUFFS[specialBuffId - 1];
		}

		/// <summary>
		/// Called only when attributeId is not 0, which means the sphere gives no attribute.
		/// </summary>
		public MasterAttribute getMstAttribute()
		{
			return MasterData.MASTER_ATTRIBUTES[attributeId - 1];
		}

		public const int SPHERE_WEAPON = 1;
		public const int SPHERE_HEAD = 2;
		public const int SPHERE_BODY = 4;
		public const int SPHERE_LEGS = 8;
		public const int SPHERE_SHIELD = 16;

		private static readonly int[] GROUP_COLORS = new int[]
		{
			com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255),
			com.tordetra.ui.Graphics.getColorOfRGB(255, 96, 96),
			com.tordetra.ui.Graphics.getColorOfRGB(96, 160, 255),
			com.tordetra.ui.Graphics.getColorOfRGB(96, 255, 96),
			com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 96),
			com.tordetra.ui.Graphics.getColorOfRGB(224, 128, 255),
		};

		private int sphereFlag;

		private sbyte group;

		/// <summary>
		/// MasterAttribute id given to the equipment, 0 for none.
		/// </summary>
		public int attributeId;

		public int bonusStatusId;

		public int specialBuffId;
	}
}
