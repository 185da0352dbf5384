/*
 * Base master record holding an int id. MBAC and D4D are the type codes EffectPlayer.add switches
 * on.
 */
namespace com.garnorex.ellicia.effect
{
	using JavaDataInputStream = java.io.DataInputStream;

	public abstract class MasterEffect
	{
		public int id;
		public static sbyte MBAC = 1;
		public static sbyte D4D = 2;

		public virtual void read(JavaDataInputStream dis)
		{
			id = dis.readInt();
		}
	}
}
