/*
 * Adds an alpha field defaulting to 255 and blend-mode constants; drawObject and setTransparency
 * do nothing.
 */
using java.io;

namespace com.tordetra.ui.graphics3d {
	public class DrawableObject3D : Object3D {

		public float alpha = 255;

		public const int BLEND_NORMAL = 0;
		public const int BLEND_ALPHA  = 1;
		public const int BLEND_ADD    = 2;

		public void drawObject(){}
		public void setTransparency(float f){}
	}
}

/*-- End of File --*/
