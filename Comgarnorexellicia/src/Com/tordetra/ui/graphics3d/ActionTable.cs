/*
 * Parses motion data from raw bytes into an Mtra and reports animation frame counts;
 * Figure.setAction hands that Mtra to a model.
 */
using com.garnorex.ellicia.mascot;

namespace com.tordetra.ui.graphics3d
{
	public class ActionTable : Object3D
	{
		public Mtra mtra;

		public ActionTable()
		{
		}

		public ActionTable(byte[] data)
		{
			sbyte[] d = (sbyte[])(object)data;
			mtra = Mtra.read(d);
		}

		public void dispose()
		{
			mtra = null;
		}

		public float getMaxFrame()
		{
			return mtra.GetMaxFrame(0);
		}

		public float getMaxFrame(int i)
		{
			return mtra.GetMaxFrame(i);
		}
	}

}
