using System;

namespace com.tordetra.ui.util3d
{
	/// <summary>
	/// Fastmath.
	/// </summary>
	public class FastMath {
		/// <summary>
		/// Method to return the absolute value of the provided variable. 
		/// </summary>
		/// <param name="a">float</param>
		/// <returns>absolute value of a</returns>
		public static float Abs(float a) {
			return Math.Abs(a);
		}
		
		/// <summary>
		/// Method to return the Square Root of the provided variable. 
		/// </summary>
		/// <param name="a">float</param>
		/// <returns>square root of a</returns>
		public static float Sqrt(float a) {
			// Negative input yields NaN.
			return (float) Math.Sqrt((double) a);
		}
		
		/// <summary>
		/// Calculates the Tan Inverse of b by a and converts it to degrees.
		/// </summary>
		/// <param name="a">denominator</param>
		/// <param name="b">numerator</param>
		/// <returns> tan inverse of b/a in degrees</returns>
		public static float Atan2(float a, float b) {
			// Arguments reach Math.Atan2 swapped, so a is x and b is y. Atan2(1, 1) gives 45,
			// Atan2(0, 0) gives 0, and results lie in -180..180.
			float r =(float) Math.Atan2((double)b, (double) a);
			return r * 180.0f/(float)Math.PI;
		}
		
		/// <summary>
		/// Returns the sin value of a provided degree.
		/// </summary>
		/// <param name="deg">degree</param>
		/// <returns>sin(deg)</returns>
		public static float sin(float deg) {
			float radian;
			// The degree conversion runs in float, so multiples of 180 are inexact: sin(180) gives
			// about -8.7e-8, not 0.
			radian = (float)Math.PI * deg / 180f;
			return (float) Math.Sin((double)(radian));
		}
			
		/// <summary>
		/// Returns the cosin value of a provided degree.
		/// </summary>
		/// <param name="deg">degree</param>
		/// <returns>cosin(deg)</returns>
		public static float cos(float deg) {
			float radian;
			radian = (float)Math.PI * deg / 180f;
			return (float) Math.Cos((double) radian);
		}
		
		/// <summary>
		/// Returns the tan value of a provided degree.
		/// </summary>
		/// <param name="deg">degree</param>
		/// <returns>tan(deg)</returns>
		public static float tan(float deg) {
			float radian;
			// Float rounding means 90 and 270 give a large finite value rather than infinity.
			radian = (float)Math.PI * deg / 180f;
			return (float) Math.Tan((double) radian);	
		}
	}
}
