/*
 * Holds either an effect model (a Figure) or a field scene (an m3g World), chosen by the type code
 * that Loder.readD4D reports while parsing. Time, blend mode and rendering all branch on that
 * type. Every field Group draws through one shared static m3g renderer, whose camera is set for
 * all of them by setCameraPos.
 */
using com.tordetra.ui.util3d;
using com.garnorex.ellicia.m3g;
using com.garnorex.ellicia;

namespace com.tordetra.ui.graphics3d
{
	public class Group : DrawableObject3D
	{

		public const int TYPE_EFFECT = 0;

		public const int TYPE_FIELD = 1;

		private int type = -1;

		public World obj;

		public Figure figure;

		public Group()
		{

		}


		public Group(byte[] data)
		{
			sbyte[] getData = (sbyte[])(object)data;
			object ret = Loder.readD4D(getData, ref type);

			// Only type 0 yields a Figure; any other reported value, including -1 if it is left as
			// initialised, is treated as a World.
			if(type == TYPE_EFFECT)
			{
				figure = (Figure)ret;
			}
			else
			{
				obj = (World)ret;
			}
		}

		public virtual void dispose()
		{
			obj = null;
			figure = null;
		}

		public void setTime(float frame)
		{
			// Frames are truncated to whole numbers on both paths, so 2.9 plays as frame 2.
			if (type == TYPE_FIELD)
				obj.animate((int)frame);
			else
			figure.setTime((int)frame);
		}

		//< TYPE_FIELD only
		public void setBlendMode(int flag)
		{
			if (type == TYPE_FIELD) {
				// Modes 1 and 2 mark every appearance as transparent and stop depth writes while
				// keeping depth tests. Mode 0 restores opaque drawing but leaves WorldBlend
				// unchanged. Other values, and groups that are not fields, change nothing.
				if (flag == 2) {
					obj.WorldBlend = World.Blend.ALPHA_ADD;
					for (int i = 0; i < obj.mAppDataList.Count; i++) {
						obj.mAppDataList[i].transFlag = true;
						obj.mAppDataList[i].appearance.composingMode.DepthTest = true;
						obj.mAppDataList[i].appearance.composingMode.DepthWrite = false;
					}
				} else if (flag == 1) {
					obj.WorldBlend = World.Blend.ALPHA;
					for (int i = 0; i < obj.mAppDataList.Count; i++) {
						obj.mAppDataList[i].transFlag = true;
						obj.mAppDataList[i].appearance.composingMode.DepthTest = true;
						obj.mAppDataList[i].appearance.composingMode.DepthWrite = false;
					}
				} else if (flag == 0) {
					for (int i = 0; i < obj.mAppDataList.Count; i++) {
						obj.mAppDataList[i].transFlag = false;
						obj.mAppDataList[i].appearance.composingMode.DepthTest = true;
						obj.mAppDataList[i].appearance.composingMode.DepthWrite = true;
					}
				}
			}
		}
		public void setPerspectiveCorrectionEnabled(bool flag)
		{
		}

		private static com.garnorex.ellicia.m3g.Graphics3D g3d = new com.garnorex.ellicia.m3g.Graphics3D();

		public static void setCameraPos(Vector3D pos, Vector3D look)
		{
			com.garnorex.ellicia.m3g.Graphics3D.mCampos = pos;
			com.garnorex.ellicia.m3g.Graphics3D.mTarget = look;
		}

		public override void Render(Transform t)
		{
			if (type == TYPE_FIELD)
			{
				g3d.Render(obj, t);
			}
			else
			{
				if (figure != null) figure.Render(t);
			}
		}

	}
}
