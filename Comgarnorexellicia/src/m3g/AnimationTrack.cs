/*
 * Binds a KeyframeSequence to one target property, with an optional controller. animate forwards
 * the time to the base object, the sequence and the controller, skips any that are null, and
 * always returns 0.
 */
using com.garnorex.ellicia.m3g;

namespace com.garnorex.ellicia.m3g
{
	public class AnimationTrack : AnimationController
	{
	
		public enum Field {
			/// <summary>
			/// Consecutive codes from 256 to 276, one per property that a track can drive.
			/// </summary>
			ALPHA		= 256,
			AMBIENT_COLOR	= 257,
			COLOR		= 258,
			CROP 		= 259,
			DENSITY		= 260,
			DIFFUSE_COLOR	= 261,
			EMISSIVE_COLOR	= 262,
			FAR_DISTANCE	= 263,
			FIELD_OF_VIEW	= 264,
			INTENSITY	= 265,
			MORPH_WEIGHTS	= 266,
			NEAR_DISTANCE	= 267,
			ORIENTATION	= 268,
			PICKABILITY	= 269,
			SCALE		= 270,
			SHININESS	= 271,
			SPECULAR_COLOR	= 272,
			SPOT_ANGLE	= 273,
			SPOT_EXPONENT	= 274,
			TRANSLATION	= 275,
			VISIBILITY	= 276
		};
		
		private KeyframeSequence mSequence;
		private AnimationController mController;
		private AnimationTrack.Field mProperty;
		
		/// <summary>
		/// The controller starts null and is set only through Controller. A null sequence is
		/// accepted here and skipped by animate.
		/// </summary>
		public AnimationTrack (KeyframeSequence sequence, AnimationTrack.Field property)
		{
			mSequence = sequence;
			mProperty = property;
		}

		public AnimationController Controller {
			get {
				return mController;
			}
			set {
				mController = value;
			}
		}

		public KeyframeSequence Sequence {
			get {
				return mSequence;
			}
			set {
				mSequence = value;
			}
		}
		
		public AnimationTrack.Field GetTargetProperty() {
			return mProperty;
		}

        public override int animate(int time)
        {
            base.animate(time);
            if (mSequence != null)
            {
                mSequence.animate(time);
            }
            if (mController != null)
            {
                mController.animate(time);
            }
            // Returns 0 regardless of what the base, the sequence or the controller returned.
            return 0;
        }
	}

}
