/*
 * Wraps a parsed mascot model (MObj) so it can be textured, given an animation from an
 * ActionTable, posed at a frame and drawn through MRender. Texture alpha processing is queued onto
 * the UI thread rather than run inline.
 */
using OpenTK.Graphics.ES11;
using com.tordetra.ui.util3d;
using com.garnorex.ellicia;
using com.garnorex.ellicia.mascot;


namespace com.tordetra.ui.graphics3d
{
	public class Figure : DrawableObject3D
	{

		private MObj mobj;

		public float r = 1.0f;

		public const float scaleNum = 0.015625f;

		public Figure()
		{
		}

		public Figure(byte[] data)
		{
			// The cast through object makes the runtime treat this same byte array as signed
			// bytes, which is the type the parsers take.
			sbyte[] s = (sbyte[])(object)data;
			Mbac mbac = Mbac.create(s);
			mobj = MObj.create(ref mbac);
			r = mobj.r;

		}

		public Vector3D GetCenter()
		{
			return mobj.center;
		}

		public Vector3D GetBottom()
		{
			return mobj.bottom;
		}

		public void setTextures(Texture[] tex)
		{
			mobj.m_textures = tex;
			Global_each_platform.RunOnUiThread(mobj.addAlpha);
			
		}

		

		public void dispose()
		{
			mobj = null;
		}


		public void setMObject(MObj obj)
		{
			mobj = obj;
		}

		public void setAction(ActionTable action, int index)
		{
			mobj.mtra = new Mtra();
			mobj.mtra = action.mtra;
			// An index outside 0 to anim_num - 1 falls back to animation 0; with anim_num 3, both
			// 5 and -1 select 0.
			if (mobj.mtra.anim_num <= index || index < 0) mobj.AnimeIndex = 0;
			else mobj.AnimeIndex = index;
			// One fresh scratch transform per bone is allocated each time an action is set.
			mobj.tmp_mat = new Transform[mobj.BoneNum];
			for (int i = 0; i < mobj.tmp_mat.Length; i++)
			{
				mobj.tmp_mat[i] = new Transform();
			}
		}

		public void setTime(float frame)
		{
			mobj.cn_frame(frame, true);
		}

		public void setTexture(Texture tex)
		{
			mobj.m_textures = new Texture[1];
			mobj.m_textures[0] = tex;

			Global_each_platform.RunOnUiThread(mobj.addAlpha);
		}

		public void setPerspectiveCorrectionEnabled(bool flag)
		{
		}

		public override void Render(Transform t)
		{
			MRender.RenderMascotModel(mobj, t);
		}
	}

}
