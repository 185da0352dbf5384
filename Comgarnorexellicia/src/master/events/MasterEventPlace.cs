using java.io;

namespace com.garnorex.ellicia.master.events
{
	/// <summary>
	/// A place on a field where something happens when the player comes within range: type 1 a
	/// script (MasterScriptPlace), 2 a warp (MasterWarpPlace), 3 fishing (MasterFishingPlace).
	/// Read order: type (byte, read by createInstance), x, y, z, range (float each), iconType
	/// (byte); the subclass's own fields follow directly.
	/// </summary>
	public class MasterEventPlace
	{
		public static MasterEventPlace createInstance(DataInputStream dis)
		{
			sbyte type = dis.readByte();
			MasterEventPlace place;
			if (1 == type)
			{
				place = new MasterScriptPlace();
			}
			else if (2 == type)
			{
				place = new MasterWarpPlace();
			}
			else if (3 == type)
			{
				place = new MasterFishingPlace();
			}
			else
			{
				place = new MasterEventPlace();
			}
			place.type = type;
			place.read(dis);
			return place;
		}

		protected virtual void read(DataInputStream dis)
		{
			x = dis.readFloat();
			y = dis.readFloat();
			z = dis.readFloat();
			range = dis.readFloat();
			iconType = dis.readByte();
			isBoot = false;
		}

		public sbyte type;

		public float x;

		public float y;

		public float z;

		public float range;

		/// <summary>
		/// The mark on the mini map: 1 and 2 are shown, anything else is not.
		/// </summary>
		public sbyte iconType;

		/// <summary>
		/// Set while the player stays within range after the place has fired, so it fires once
		/// per visit.
		/// </summary>
		public bool isBoot;
	}
}
