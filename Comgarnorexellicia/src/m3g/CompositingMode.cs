/*
 * Plain holder for per-material compositing state: blending mode, alpha threshold, depth offset
 * factor and units, and the depth-test, depth-write, color-write and alpha-write switches. The
 * properties store values without validation, and the constructor sets REPLACE blending, zero
 * threshold and offsets, and all switches on. The enum's aliases reuse the numeric values of the
 * base modes.
 */
using com.garnorex.ellicia.m3g;

namespace com.garnorex.ellicia.m3g
{
	public class CompositingMode : D4DObject
	{
		public enum Field {
			/// <summary>
			/// Mode codes run from 64 to 68, and NONE is -1.
			/// </summary>
			ALPHA		=	64,
			ALPHA_ADD	=	65,
			MODULATE	=	66,
			MODULATE_X2	=	67,
			REPLACE		=	68,
			NONE		=   -1,
			// Names the renderer switches on: each is the mode with the same blend function.
			ALPHA_ALPHA		=	ALPHA,
			/// <summary>
			/// Aliases carry the same numbers as their targets, so comparing a Field with
			/// ALPHA_MODULATE is the same as comparing it with MODULATE.
			/// </summary>
			ALPHA_ALPHA_ADD	=	MODULATE_X2,
			ALPHA_MODULATE	=	MODULATE,
			ALPHA_REPLACE	=	REPLACE
		};
		
		private Field mBlendingMode;
		private float mAlphaThreshold;
		private float mDepthOffsetFactor;
		private float mDepthOffsetUnits;
		private bool mDepthTest;
		private bool mDepthWrite;
		private bool mColorWrite;
		private bool mAlphaWrite;

		public CompositingMode()
		{
			// Defaults used until a caller sets each property.
			mBlendingMode = Field.REPLACE;
			mAlphaThreshold = mDepthOffsetFactor = mDepthOffsetUnits = 0.0F;
			mDepthTest = mDepthWrite = mColorWrite = mAlphaWrite = true;
		}

		public Field BlendingMode {
			get {
				return mBlendingMode;
			}
			set {
				mBlendingMode = value;
			}
		}

		public float AlphaThreshold {
			get {
				return mAlphaThreshold;
			}
			set {
				mAlphaThreshold = value;
			}
		}

		public bool AlphaWrite {
			get {
				return mAlphaWrite;
			}
			set {
				mAlphaWrite = value;
			}
		}

		public bool ColorWrite {
			get {
				return mColorWrite;
			}
			set {
				mColorWrite = value;
			}
		}
		
		public bool DepthWrite {
			get {
				return mDepthWrite;
			}
			set {
				mDepthWrite = value;
			}
		}
		
		public bool DepthTest {
			get {
				return mDepthTest;
			}
			set {
				mDepthTest = value;
			}
		}
		
		public float DepthOffsetUnits {
			get {
				return mDepthOffsetUnits;
			}
			set {
				mDepthOffsetUnits = value;
			}
		}

		public float DepthOffsetFactor {
			get {
				return mDepthOffsetFactor;
			}
			set {
				mDepthOffsetFactor = value;
			}
		}
		
		public override int animate (int time) 
		{
			// Adds nothing to the base, so it returns 0.
			return base.animate (time);
		}
	}
}
