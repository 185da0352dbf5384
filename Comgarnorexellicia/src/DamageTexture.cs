/*
 * Plain holder that pairs a texture with a screen position.
 */
using com.tordetra.ui.graphics3d;

namespace com.garnorex.ellicia
{
	public class DamageTexture
	{
		public Texture tex;
		public float posX;
		public float posY;
		public DamageTexture()
		{
		}
	}
}
