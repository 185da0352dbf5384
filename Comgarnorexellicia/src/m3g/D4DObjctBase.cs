/*
 * Base class storing a type tag, TYPE_NULL until set, which GetType returns.
 */
namespace com.garnorex.ellicia.m3g
{
	public class D4DObjctBase
	{
		public const int MAX_TEXTURE_UNITS = 16;
		public const float EPS	= 1e-08f;
		protected D4D_OBJTYPE	mType;

		public D4DObjctBase()
		{
			mType = D4D_OBJTYPE.TYPE_NULL;
		}
		~D4DObjctBase()
		{

		}

		/// <summary>
		/// Hides object.GetType, so calls through an object-typed reference still return the
		/// runtime Type.
		/// </summary>
		public D4D_OBJTYPE GetType()
		{
			return mType;
		}
	}
}
