/*
 * Fog with only a constructor and private get and set methods for color, density, near and far
 * distance, and mode. Each getter returns zero, and no setter stores its argument.
 */
using com.garnorex.ellicia.m3g;

namespace com.garnorex.ellicia.m3g
{
	public class Fog
	{
		public Fog( ) {

		}
		
		private int getColor() {
			return 0;
		}
		
		private float getDensity() {
			return 0.0F;
		}
		
		private float getFarDistance() {
			return 0.0F;
		}
		
		private int getMode() {
			return 0;
		}
		
		private float getNearDistance() {
			return 0.0F;
		}
		
		private void setColor(int RGB) {
		}
		
		private void setDensity (float density) {
		}
		
		private void setLinear(float near, float far) {
		}
		
		private void setMode(int mode) {
		}
	}

}
