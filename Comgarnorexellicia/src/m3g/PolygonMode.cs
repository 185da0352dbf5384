/*
 * Stores how polygons are drawn: culling, shading and winding modes chosen from Field, plus three
 * boolean switches. Every member is a plain get/set with no validation, so any Field value can be
 * put into any of the three mode properties. animate has no animated state of its own and returns
 * whatever the inherited animate returns.
 */
namespace com.garnorex.ellicia.m3g
{
    public class PolygonMode : D4DObject
    {
        public PolygonMode()
        {

        }

        /// <summary>
        /// The three groups use separate number ranges, so a stored value shows which group it came
        /// from.
        /// </summary>
        public enum Field
        {
            CULL_BACK = 160,
            CULL_FRONT = 161,
            CULL_NONE = 162,
            SHARE_FLAT = 164,
            SHADE_SMOOTH = 165,
            WINDING_CCW = 168,
            WINDING_CW = 169,
        };

        public PolygonMode.Field Culling
        {
            get { return mCulling; }
            set { mCulling = value; }
        }

        public PolygonMode.Field Shading
        {
            get { return mShading; }
            set { mShading = value; }
        }

        public PolygonMode.Field Winding
        {
            get { return mWinding; }
            set { mWinding = value; }
        }

        public bool TwoSidedLighting
        {
            get { return mTwoSidedLighting; }
            set { mTwoSidedLighting = value; }
        }

        public bool LoculCameraLighting
        {
            get { return mLoculCameraLighting; }
            set { mLoculCameraLighting = value; }
        }

        public bool PerspectibeCorrection
        {
            get { return mPerspectibeCorrection; }
            set { mPerspectibeCorrection = value; }
        }

        public override int animate(int time)
        {
            return base.animate(time);
        }

        private PolygonMode.Field mCulling;
        private PolygonMode.Field mShading;
        private PolygonMode.Field mWinding;
        private bool mTwoSidedLighting;
        private bool mLoculCameraLighting;
        private bool mPerspectibeCorrection;
    }
}
