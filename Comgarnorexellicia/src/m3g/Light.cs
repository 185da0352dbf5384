/*
 * Stores a scene light's parameters: its kind, color, intensity, attenuation factors and spot
 * cone. The constructor gives a directional light with color 0x00FFFFFF, intensity 1, a 45 degree
 * spot angle and constant attenuation 1, and each property reads or writes its field without
 * checks.
 */
using OpenTK.Graphics.ES11;

namespace com.garnorex.ellicia.m3g
{
	public class 
		Light : Node
	{
		public enum Field
		{
			AMBIENT=128,
			DIRECTIONAL=129,
			OMNI=130,
			SPOT=131,
		};
		private Field mMode;
		private int  mColor;
		private float mIntensity;
		private float mConstantAttenuation;
		private float mLinearAttenuation;
		private float mQuadraticAttenuation;
		private float mSpotAngle;          /* in degrees */
		private float mSpotExponent;
		
		public Light ()
		{
			mMode					= Field.DIRECTIONAL;
			mColor					= 0x00FFFFFF;
			mIntensity				= 1.0f;
			mSpotAngle				= 45.0f;
			mSpotExponent			= 0.0f;
			mConstantAttenuation	= 1.0f;
			mLinearAttenuation		= 0.0f;
			mQuadraticAttenuation = 0.0f;
			// The type tag set here lets code that tests node types tell a light from other nodes.
			mType               =D4D_OBJTYPE.TYPE_LIGHT;
		}
	
		/* setup functions */
		
		public Field Mode
		{
			set
			{
				mMode=value;
			}
			get
			{return mMode;}
		}
		
		public float Intensity
		{
			set
			{
				mIntensity=value;
			}
			get
			{return mIntensity;}
		}
		
		public int Color
		{
			set
			{
				mColor=value;
			}
			get
			{return mColor;}
		}
		
		public float SpotAngle
		{
			set
			{
				mSpotAngle=value;
			}
			get
			{return mSpotAngle;}
		}
		
		public float SpotExponent
		{
			set
			{
				mSpotExponent=value;
			}
			get
			{return mSpotExponent;}
		}
		public float ConstantAttenuation
		{
			set
			{mConstantAttenuation=value;}
			
			get
			{return mConstantAttenuation;}
		}
		
		public float LinearAttenuation
		{
			set
			{mLinearAttenuation=value;}
			
			get
			{return mLinearAttenuation;}
		}
		
		public float QuadraticAttenuation
		{
			set
			{mQuadraticAttenuation=value;}
			
			get
			{return mQuadraticAttenuation;}
		}
		
		public void SetAttenuation(float constant, float linear, float quadratic)
		{
			// Any negative factor or the all-zero triple is rejected and the old values are kept;
			// the single attenuation properties do no such check, so they can still store such
			// values.
			if (constant<0.0 || linear<0.0 || quadratic<0.0) return;
			if (constant==0 && linear==0 && quadratic==0) return;
			
			ConstantAttenuation  = constant;
			LinearAttenuation    = linear;
			QuadraticAttenuation = quadratic;
		}		
	}
}
