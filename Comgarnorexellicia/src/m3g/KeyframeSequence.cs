/*
 * KeyframeSequence stores a fixed number of keys, each a time plus mComponentCount floats, and
 * evaluates them at any time. A caller builds it with counts and an interpolation kind, fills keys
 * with SetKeyFrame, picks the active span with SetValRange and, for looping, sets Duration and
 * RepeatMode. GetFrame then wraps or clamps the time, finds the two keys around it, turns the
 * position between them into a fraction t, and blends by the chosen kind. Every key read goes
 * through GetKeyFrame, whose -1 result marks a neighbour past either end of the array. GetFrame
 * has float and int overloads with matching bodies.
 */
using com.tordetra.ui.util3d;
using OpenTK;
using Java.Lang;

namespace com.garnorex.ellicia.m3g
{
	/// <summary>
	/// Keyframe curve of numComponents floats per key, sampled by GetFrame inside the range set by
	/// SetValRange.
	/// </summary>
	public class
	KeyframeSequence : D4DObject
	{
		/// <summary>
		/// Interpolation kinds (the 0xB_ group) and repeat modes (the 0xC_ group) share this one
		/// enum; the constructor takes an interpolation kind and RepeatMode takes CONSTANT or LOOP.
		/// </summary>
		public enum Field
		{
			LINEAR= 0xB0,
			SLERP=0xB1,
			SPLINE= 0xB2,
			SQUAD=0xB3,
			STEP=0xB4,
			
			CONSTANT=0xC0,
			LOOP=0xC1,
		};
		
		/// <summary>
		/// Because this is a struct held in an array, code such as mKeyframes[i].time = 0 changes
		/// the stored element in place; each key owns its own values array.
		/// </summary>
		public struct Keyframe
		{
			public int     time;
			public float[]  values;
		};
		/// <summary>
		/// GetFrame's scratch arrays are this long, so it expects mComponentCount to be at most 8.
		/// </summary>
		private const int MaxComponentCount = 8;
		private int mKeyframeCount;
		private int mComponentCount;
		private Field mInterpolation;
		/// <summary>
		/// Read only by GetFrame in LOOP mode, as the modulus for the time.
		/// </summary>
		private int mDuration;
		private Field mRepeatMode;
		/// <summary>
		/// Indices into mKeyframes, not times; both stay 0 until SetValRange accepts a range.
		/// </summary>
		private int mValidRangeFirst;
		private int mValidRangeLast;
		private Keyframe[] mKeyframes=null;
		
		/// <summary>
		/// All keys start at time 0 with zero values; the valid range is 0..0 until SetValRange is
		/// called.
		/// </summary>
		public KeyframeSequence (int numKeyframes, int numComponents, Field interpolation)
		{
			mInterpolation  = interpolation;
			mComponentCount = numComponents;
			mKeyframeCount  = numKeyframes;
			// With CONSTANT as the default, GetFrame never reads mDuration until RepeatMode is
			// switched to LOOP.
			mRepeatMode = Field.CONSTANT;
			// GetFrame reads mKeyframes at the range indices, so it needs at least one key.
			mKeyframes = new Keyframe[mKeyframeCount];
			for(int i=0; i<mKeyframeCount; i++)
			{
				mKeyframes[i].time=0;
				mKeyframes[i].values=new float[mComponentCount];
				for(int j=0; j<mComponentCount; j++)
				{
					mKeyframes[i].values[j] = 0.0f;
				}
			}

		}
		~KeyframeSequence()
		{
			for(int i=0; i<mKeyframeCount; i++)
			{
				mKeyframes [i].values = null;
			}
			mKeyframes = null;
		}
		
		/* setup functions */
		
		public	int	GetComponentCount() 
		{
			return mComponentCount;
		}
		
		public int GetKeyFrameCount()
		{
			return mKeyframeCount;
		}
		
		public Field GetInterpolationType() 
		{
			return mInterpolation;
		}		
		
		/// <summary>
		/// An out-of-range index is ignored with no error. Times are stored as given, in any order.
		/// </summary>
		public void SetKeyFrame(int index, int time, ref float[] _value)
		{
			if (index < 0 || index >= mKeyframeCount) 
			{
				return;
			}
			
			mKeyframes[index].time = time;
			// Quaternion modes normalize the first four values in the caller's array too, so
			// _value must have at least four entries.
			if(mInterpolation == Field.SLERP || mInterpolation == Field.SQUAD ) 
			{ // 正規化する
				// For example, (0, 0, 0, 2) is stored as (0, 0, 0, 1).
				Vector4 a =new Vector4( _value[0] , _value[1], _value[2], _value[3]);
				a.Normalize();
				_value[0] = a.X;
				_value[1] = a.Y;
				_value[2] = a.Z;
				_value[3] = a.W;
			}
			// Copies mComponentCount values, so _value must be at least that long.
			System.Array.Copy(_value, mKeyframes[index].values, mComponentCount);
		}
		
		/// <summary>
		/// An out-of-range index returns time -1 and leaves _value untouched; the spline code relies
		/// on this for neighbours past either end.
		/// </summary>
		public int GetKeyFrame(int index, ref float[] _value) 
		{
			if (index < 0 || index >= mKeyframeCount) 
			{
				return -1;
			}
			// The copy length is mComponentCount, so the caller's array must be at least that
			// long; GetFrame passes arrays of MaxComponentCount.
			System.Array.Copy(mKeyframes[index].values,0,_value, 0, mComponentCount);
			
			return mKeyframes[index].time;
		}
		
		/* アニメーション上の値を取得する時に使用。時刻timeにおける補間値を出力配列_valueに格納 */
		public void GetFrame(float time, ref float[] _value)
		{
			int keyFrame1 = mValidRangeFirst;
			int keyFrame2 = mValidRangeLast;
			// Casting truncates toward zero, so 2.9 becomes 2 and -0.5 becomes 0.
			int t1 = (int)time;	// 小数点以下切り捨て
			
			if (mRepeatMode == Field.LOOP)
			{
				// Looping wraps the time into 0..mDuration-1, so Duration must be non-zero before
				// LOOP is used.
				t1 = t1 % mDuration;
			}
			
			// Outside the valid range the first or last key is held, so clamping happens before
			// any interpolation.
			if (t1 <= mKeyframes[keyFrame1].time)
			{ // 開始キーフレームより前なら開始キーフレームの値を返す
				GetKeyFrame(keyFrame1, ref _value);
				return;
			}
			
			if (t1 >= mKeyframes[keyFrame2].time)
			{ // 終了キーフレームより後なら終了キーフレームの値を返す
				GetKeyFrame(keyFrame2, ref _value);
				return;
			}
			
			// 間にあるなら間の値を返す
			// 有効なキーフレームの範囲を求める
			int k1 = -1;
			// Example: keys at 0, 10 and 30 with t1 = 15 stop the loop at i = 2, giving k1 = 1 and
			// k2 = 2.
			int k2 = -1;
			// Key times must rise within the range. The first key later than t1 becomes k2 and the
			// one before it k1; the checks above ensure one is found.
			for (int i = keyFrame1; i <= keyFrame2; i++)
			{
				if (t1 < mKeyframes[i].time)
				{
					k1 = i - 1;
					k2 = i;
					break;
				}
			}
			// 割合を求める
			float t = (t1 - mKeyframes[k1].time) / (float)(mKeyframes[k2].time - mKeyframes[k1].time);
			
			if (mInterpolation == Field.LINEAR)
			{ // LINEARの場合、キーフレーム値から線形補間を行い戻り値に結果を格納
				float[] value1 = new float[MaxComponentCount];
				float[] value2 = new float[MaxComponentCount];
				GetKeyFrame(k1, ref value1);
				GetKeyFrame(k2, ref value2);
				
				for (int i = 0; i < mComponentCount; i++)
				{
					// Example: values 4 and 8 at t = 0.25 give 4 * 0.75 + 8 * 0.25 = 5.
					_value[i]=value1[i]*(1-t)+value2[i]*t;
				}			
			}
			
			else if (mInterpolation == Field.SLERP)
			{ 
				float[] value1 = new float[MaxComponentCount];
				float[] value2 = new float[MaxComponentCount];
				GetKeyFrame(k1, ref value1);
				GetKeyFrame(k2, ref value2);
	
				quaternion	q0 =new quaternion( value1[0] , value1[1] , value1[2] , value1[3] ) ;
				quaternion	q1 =new quaternion( value2[0] , value2[1] , value2[2] , value2[3] ) ;
				quaternion	q2=new quaternion() ;
	
				// Only the first four components are written; any further components in _value
				// keep what the caller passed in.
				q2=quaternion.Slerp(q0,q1,t) ;
				_value[0] = q2.GetX() ;	_value[1] = q2.GetY() ;	_value[2] = q2.GetZ();	_value[3] = q2.GetW();
			}
			else if (mInterpolation == Field.STEP)
			{ 
				float[] value1 = new float[MaxComponentCount];
				float[] value2 = new float[MaxComponentCount];
				GetKeyFrame(k1, ref value1);
				GetKeyFrame(k2, ref value2);
				for (int i = 0; i < mComponentCount; i++)
				{
					// t is always below 1 here, so STEP holds the earlier key until the next key's
					// time.
					_value[i] = (t < 1) ? value1[i] : value2[i];
				}
			}			
			else if (mInterpolation == Field.SPLINE)
			{ 
				// エルミート曲線法 
				float[] value1 = new float[MaxComponentCount];
				float[] value2 = new float[MaxComponentCount];
				float[] value3 = new float[MaxComponentCount];
				float[] value4 = new float[MaxComponentCount];
				// Neighbour keys outside the array return time -1 and keep zero values.
				float t1_2=GetKeyFrame(k1-1, ref value1);
				float t2_2=GetKeyFrame(k1, ref value2);
				float t3_2=GetKeyFrame(k2, ref value3);
				float t4_2=GetKeyFrame(k2+1, ref value4);
				
				// 開始点より前の情報は同じにしておく
				if (k1 - 1 == keyFrame1 && mRepeatMode == Field.CONSTANT)
				{
					t1_2 = -1;
				}
				// 終了点より先の情報は無い
				if (k2 + 1 == keyFrame2&& mRepeatMode == Field.CONSTANT)
				{
					t4_2 = -1;
				}
				
				// Hermite basis: h1 and h2 weight the two keys, h3 and h4 the outgoing and
				// incoming tangents. At t = 0.5 they are 0.5, 0.5, 0.125 and -0.125.
				float h1 = 2 * t*t*t - 3 * t*t + 1;
				float h2 = -2 * t*t*t + 3 * t*t;
				float h3 = t*t*t - 2 * t*t + t;
				float h4 = t*t*t - t*t;
				
				for (int i = 0; i < mComponentCount; i++)
				{
					float dout, din;

					// Example: neighbour times 0, 10, 30, 40 and values 0 and 6 for keys k1-1 and
					// k2 give dout = 2 * 20 / 30 * 6 / 2 = 4. The factor scales the central
					// difference to this segment's length.
					if(t1_2==-1) 
						dout=0;
					else 
						dout = 2 * (t3_2 - t2_2) / (t3_2 - t1_2) * (value3[i] - value1[i]) / 2;
					
					if(t4_2==-1) 
						din=0;
					else 
						din = 2 * (t3_2 - t2_2) / (t4_2 - t2_2) * (value4[i] - value2[i]) / 2;
						
					// At t = 0 this is value2 and at t = 1 it is value3, so the curve passes
					// through both keys.
					_value[i] =
						h1 * value2[i] + h2 * value3[i] + h3 * dout + h4 * din;
				}		
			}
			else if (mInterpolation == Field.SQUAD)
			{ 
				
				float[] value1 = new float[MaxComponentCount];
				float[] value2 = new float[MaxComponentCount];
				float[] value3 = new float[MaxComponentCount];
				float[] value4 = new float[MaxComponentCount];
				float t1_2=GetKeyFrame(k1-1, ref value1);
				float t2_2=GetKeyFrame(k1, ref value2);
				float t3_2=GetKeyFrame(k2, ref value3);
				float t4_2=GetKeyFrame(k2+1, ref value4);
					
				quaternion	q0=new quaternion( value1[0] , value1[1] , value1[2] , value1[3] );
				quaternion	q1=new quaternion( value2[0] , value2[1] , value2[2] , value2[3] );
				quaternion	q2=new quaternion( value3[0] , value3[1] , value3[2] , value3[3] );
				quaternion	q3=new quaternion( value4[0] , value4[1] , value4[2] , value4[3] );

				// A missing neighbour is replaced by the nearer segment key, so the span factors
				// c1 and c2 stay finite.
				if(t1_2==-1)
				{
					q0=new quaternion( value2[0] , value2[1] , value2[2] , value2[3] );
					t1_2=t2_2;
				}
				if(t4_2==-1)
				{
					q3=new quaternion( value3[0] , value3[1] , value3[2] , value3[3] );
					t4_2=t3_2;
				}
				
				// Example: times 0, 10, 30, 40 give c1 = c2 = 2 * 20 / 30, about 1.33. With a
				// missing earlier neighbour t1_2 equals t2_2, so c1 = 2 * 20 / 20 = 2.
				float	c1 = 2 * (t3_2 - t2_2) / (t3_2 - t1_2);
				float	c2 = 2 * (t3_2 - t2_2) / (t4_2 - t2_2);
				
				// Each Log takes the rotation between a pair of consecutive keys. These are scaled
				// by c1 and c2 to build the inner control quaternions p1 and p2.
				quaternion rel = quaternion.Invert(q1)*q2;
				quaternion logRel  = quaternion.Log(rel);
				quaternion logPrev = quaternion.Log(quaternion.Invert(q0)*q1);
				quaternion logNext = quaternion.Log(quaternion.Invert(q2)*q3);
				
				quaternion p1 = q1 * quaternion.Exp(((logRel + logPrev)*c1*0.5f - rel)*0.5f*0.5f);
				quaternion p2 = q2 * quaternion.Exp((logRel - (logNext + logRel))*c2*0.5f*0.5f);
				quaternion s1 = new quaternion();
				quaternion s2 = new quaternion();
				// s1 is the plain slerp along the segment. s2 runs between the control points at
				// the same t.
				s1 = quaternion.Slerp(q1,q2,t);
				s2 = quaternion.Slerp(p1,p2,t);
				quaternion p=new quaternion();
				
				// SQUAD blends the plain slerp with the slerp between the control points, weighted
				// by 2t(1-t), which is 0 at both keys.
				p=quaternion.Slerp(s1,s2,2*t*(1-t));
				_value[0] = p.GetX();		_value[1] = p.GetY();		_value[2] = p.GetZ();		_value[3] = p.GetW();
				
				value1=null;
				value2=null;
				value3=null;
				value4=null;
			}
		}				
		/* アニメーション上の値を取得する時に使用。時刻timeにおける補間値を出力配列_valueに格納 */
		public void GetFrame(int time, ref float[] _value) 
		{
			// Follows the float overload step for step, with the integer time used as given and no
			// truncation. A change to one interpolation branch needs the same change in the other
			// overload.
			int keyFrame1 = mValidRangeFirst;
			int keyFrame2 = mValidRangeLast;
			int t1 = time;
			
			if (mRepeatMode == Field.LOOP)
			{
				t1 = t1 % mDuration;
			}
			
			if (t1 <= mKeyframes[keyFrame1].time)
			{ // 開始キーフレームより前なら開始キーフレームの値を返す
				GetKeyFrame(keyFrame1, ref _value);
				return;
			}
			
			if (t1 >= mKeyframes[keyFrame2].time)
			{ // 終了キーフレームより後なら終了キーフレームの値を返す
				GetKeyFrame(keyFrame2, ref _value);
				return;
			}
			
			// 間にあるなら間の値を返す
			// 有効なキーフレームの範囲を求める
			int k1 = -1;
			int k2 = -1;
			// As in the float overload, the search expects rising key times across the valid
			// range.
			for (int i = keyFrame1; i <= keyFrame2; i++)
			{
				if (t1 < mKeyframes[i].time)
				{
					k1 = i - 1;
					k2 = i;
					break;
				}
			}
			// 割合を求める
			float t = (t1 - mKeyframes[k1].time) / (float)(mKeyframes[k2].time - mKeyframes[k1].time);
			
			
			if (mInterpolation == Field.LINEAR)
			{ // LINEARの場合、キーフレーム値から線形補間を行い戻り値に結果を格納
				float[] value1 = new float[MaxComponentCount];
				float[] value2 = new float[MaxComponentCount];
				GetKeyFrame(k1, ref value1);
				GetKeyFrame(k2, ref value2);
				for (int i = 0; i < mComponentCount; i++)
				{
					_value[i]=value1[i]*(1-t)+value2[i]*t;
				}			
				value1=null;
				value2=null;
			}
			
			else if (mInterpolation == Field.SLERP)
			{ 
				float[] value1 = new float[MaxComponentCount];
				float[] value2 = new float[MaxComponentCount];
				GetKeyFrame(k1, ref value1);
				GetKeyFrame(k2, ref value2);
	
				quaternion	q0 =new quaternion( value1[0] , value1[1] , value1[2] , value1[3] ) ;
				quaternion	q1 =new quaternion( value2[0] , value2[1] , value2[2] , value2[3] ) ;
				quaternion	q2=new quaternion() ;
	
				q2=quaternion.Slerp(q0,q1,t) ;
				_value[0] = q2.GetX() ;	_value[1] = q2.GetY() ;	_value[2] = q2.GetZ();	_value[3] = q2.GetW();
				value1=null;
				value2=null;
			}
			else if (mInterpolation == Field.STEP)
			{ 
				float[] value1 = new float[MaxComponentCount];
				float[] value2 = new float[MaxComponentCount];
				GetKeyFrame(k1, ref value1);
				GetKeyFrame(k2, ref value2);
				for (int i = 0; i < mComponentCount; i++)
				{
					_value[i] = (t < 1) ? value1[i] : value2[i];
				}
				value1=null;
				value2=null;
			}			
			else if (mInterpolation == Field.SPLINE)
			{ 
				// エルミート曲線法 
				float[] value1 = new float[MaxComponentCount];
				float[] value2 = new float[MaxComponentCount];
				float[] value3 = new float[MaxComponentCount];
				float[] value4 = new float[MaxComponentCount];
				// Keys outside the array return time -1 and keep zero values, which the tangent
				// code below treats as missing.
				float t1_2=GetKeyFrame(k1-1, ref value1);
				float t2_2=GetKeyFrame(k1, ref value2);
				float t3_2=GetKeyFrame(k2, ref value3);
				float t4_2=GetKeyFrame(k2+1, ref value4);
	
				
				
				// 開始点より前の情報は同じにしておく
				if (k1 - 1 == keyFrame1 && mRepeatMode == Field.CONSTANT)
				{
					t1_2 = -1;
				}
				// 終了点より先の情報は無い
				if (k2 + 1 == keyFrame2 && mRepeatMode == Field.CONSTANT)
				{
					t4_2 = -1;
				}
				
				float h1 = 2 * t*t*t - 3 * t*t + 1;
				float h2 = -2 * t*t*t + 3 * t*t;
				float h3 = t*t*t - 2 * t*t + t;
				float h4 = t*t*t - t*t;
				
				for (int i = 0; i < mComponentCount; i++)
				{
					
					float dout, din;

					if(t1_2==-1) 
						dout=0;
					else 
						dout = 2 * (t3_2 - t2_2) / (t3_2 - t1_2) * (value3[i] - value1[i]) / 2;
					
					if(t4_2==-1) 
						din=0;
					else 
						din = 2 * (t3_2 - t2_2) / (t4_2 - t2_2) * (value4[i] - value2[i]) / 2;
						
					_value[i] =
						h1 * value2[i] + h2 * value3[i] + h3 * dout + h4 * din;
				}
				value1=null;
				value2=null;
				value3=null;
				value4=null;
			}
			else if (mInterpolation == Field.SQUAD)
			{ 
				
				float[] value1 = new float[MaxComponentCount];
				float[] value2 = new float[MaxComponentCount];
				float[] value3 = new float[MaxComponentCount];
				float[] value4 = new float[MaxComponentCount];
				float t1_2=GetKeyFrame(k1-1, ref value1);
				float t2_2=GetKeyFrame(k1, ref value2);
				float t3_2=GetKeyFrame(k2, ref value3);
				float t4_2=GetKeyFrame(k2+1, ref value4);
					
				quaternion	q0=new quaternion( value1[0] , value1[1] , value1[2] , value1[3] );
				quaternion	q1=new quaternion( value2[0] , value2[1] , value2[2] , value2[3] );
				quaternion	q2=new quaternion( value3[0] , value3[1] , value3[2] , value3[3] );
				quaternion	q3=new quaternion( value4[0] , value4[1] , value4[2] , value4[3] );

				// Missing neighbours are replaced by the nearer segment key, so c1 and c2 below
				// never divide by a sentinel span.
				if(t1_2==-1)
				{
					q0=new quaternion( value2[0] , value2[1] , value2[2] , value2[3] );
					t1_2=t2_2;
				}
				if(t4_2==-1)
				{
					q3=new quaternion( value3[0] , value3[1] , value3[2] , value3[3] );
					t4_2=t3_2;
				}
				
				float	c1 = 2 * (t3_2 - t2_2) / (t3_2 - t1_2);
				float	c2 = 2 * (t3_2 - t2_2) / (t4_2 - t2_2);
				
				quaternion rel = quaternion.Invert(q1)*q2;
				quaternion logRel  = quaternion.Log(rel);
				quaternion logPrev = quaternion.Log(quaternion.Invert(q0)*q1);
				quaternion logNext = quaternion.Log(quaternion.Invert(q2)*q3);
				
				quaternion p1 = q1 * quaternion.Exp(((logRel + logPrev)*c1*0.5f - rel)*0.5f*0.5f);
				quaternion p2 = q2 * quaternion.Exp((logRel - (logNext + logRel))*c2*0.5f*0.5f);
				quaternion s1 = new quaternion();
				quaternion s2 = new quaternion();
				s1 = quaternion.Slerp(q1,q2,t);
				s2 = quaternion.Slerp(p1,p2,t);
				quaternion p=new quaternion();
				
				// The weight 2t(1-t) peaks at 0.5 when t = 0.5 and is 0 at both keys.
				p=quaternion.Slerp(s1,s2,2*t*(1-t));
				_value[0] = p.GetX();		_value[1] = p.GetY();		_value[2] = p.GetZ();		_value[3] = p.GetW();
				
				value1=null;
				value2=null;
				value3=null;
				value4=null;
			}
		}
		
		// アニメーション再生範囲を設定
		// first: 再生開始キーフレーム（この値を含む）
		// last : 再生終了キーフレーム（この値を含む）
		public void SetValRange(int first, int last)
		{
			// If either index is out of range, the call returns before anything is stored and the
			// previous range stays in force. The order of first and last is not checked.
			if (first < 0 || first >= mKeyframeCount)
			{
				return;
			}
			
			if (last < 0 || last >= mKeyframeCount)
			{
				return;
			}
			
			mValidRangeFirst = first;
			mValidRangeLast = last;
		}
		
		public int GetValRengeFirst() {
			return mValidRangeFirst;
		}
		
		public int GetValRangeLast() {
			return mValidRangeLast;
		}
		
		/// <summary>
		/// Stored without checks. GetFrame uses it only as the LOOP modulus, so it must be non-zero
		/// before LOOP is selected.
		/// </summary>
		public int Duration
		{
			set
			{
				mDuration = value;
			}
			get
			{return mDuration;}
		}
		/// <summary>
		/// Any Field value is accepted. GetFrame tests only for LOOP (time wrapping) and CONSTANT
		/// (spline neighbour handling).
		/// </summary>
		public Field RepeatMode
		{
			set
			{mRepeatMode = value;}
			
			get
			{return mRepeatMode;}
		}
		// オブジェクト処理
		public override int animate(int time)
		{
				// No keyframe is evaluated here; the result comes directly from the base class.
				return base.animate(time);
		}		// animate()		
	};
}
