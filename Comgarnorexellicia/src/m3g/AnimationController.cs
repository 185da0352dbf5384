/*
 * Playback parameters for an animation: active interval, blending weight, speed, and a reference
 * pair that maps world time to sequence time. The position is linear, equal to mSequenceTime +
 * mSpeed × (worldTime − mWorldTime). SetSpeed rebases the reference at the current position, so a
 * speed change does not make the position jump. SetPosition sets the reference pair directly.
 */
using com.garnorex.ellicia.m3g;

namespace com.garnorex.ellicia.m3g
{
	public class AnimationController : D4DObject
	{
		private int mActiveIntervalStart;
		private int mActiveIntervalEnd;
		private float mBlendingWeight;
		private float mSpeed;
		private int mWorldTime;
		private float mSequenceTime;
		
		public AnimationController() {
			mActiveIntervalEnd = mActiveIntervalStart = mWorldTime = 0;
			mSequenceTime = 0;
			mSpeed = mBlendingWeight = 1;
		}
		
		~AnimationController() {
			
		}
		
		public void SetActiveInterval(int start, int end) {
			
			// A reversed interval is ignored, and the previous interval stays in place.
			if( start > end )
			{ // エラー処理
				return;
			}
			
			mActiveIntervalStart = start;
			mActiveIntervalEnd = end;
		}
		
		public int GetActiveIntervalStart() {
			return mActiveIntervalStart;
		}
		
		public int GetActiveIntervalEnd() {
			return mActiveIntervalEnd;
		}
		
		public void SetSpeed(float speed, int worldTime) {
			// Example: with reference (0, 0) and speed 1, the position at world time 100 is 100.
			// SetSpeed(2, 100) stores 100 at 100, so world time 150 gives 200.
			mSequenceTime = GetPosition(worldTime);
			mWorldTime = worldTime;
			mSpeed = speed;
		}
		
		public float GetSpeed() {
			return mSpeed;
		}
		
		public void SetPosition(float sequenceTime, int worldTime) {
			mWorldTime = worldTime;
			mSequenceTime = sequenceTime;
		}
		
		public float GetPosition(int worldTime) {
			return (mSequenceTime + mSpeed * (worldTime - mWorldTime));
		}
		
		public int GetRefWorldTime() {
			return mWorldTime;
		}
		
		
		public void SetWeight(float weight) {
			
			// Negative weights are ignored, while zero is accepted.
			if ( weight < 0.0F )
			{ // エラー処理
				return;
			}
			mBlendingWeight = weight;
		}
		
		public override int animate (int time) 
		{
			return base.animate (time);
		}
		
		public float GetWeight() {
			return mBlendingWeight;
		}
	}
}
