/*
 * Base scene object holding a user ID and a list of animation tracks. addAnimation skips null and
 * tracks already present. GetAnimationTrack returns null for an out-of-range index. The virtual
 * animate returns 0 here and is overridden by subclasses. clamp is a plain numeric helper.
 */
using com.garnorex.ellicia.m3g;
using System.Collections.Generic;
using System;

namespace com.garnorex.ellicia.m3g
{
    /// <summary>
    /// D4d object.
    /// </summary>
	public class D4DObject : D4DObjctBase
	{
		protected int mUserID;
		
		public D4DObject( ) {
		}
		
		public List<AnimationTrack> mAnimationTrack = new List<AnimationTrack>();

        /// <summary>
        /// 移動・拡大・回転などのアニメーション処理をします
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
		public virtual int animate( int time ) {
			return 0;
		}
		
		public void SetUserID( int id ) {
			mUserID = id;
		}
		
		public int GetUserID( ) {
			return mUserID;
		}
		
		public void addAnimation( AnimationTrack animation ) {
			
			if (animation == null) {
				return;
			}
			
			// Duplicates are found with the list's Contains, so the same track is held at most
			// once.
			if( !mAnimationTrack.Contains( animation ) )
				mAnimationTrack.Add( animation );
		}
		
		public AnimationTrack GetAnimationTrack( int index ) {
			// Out-of-range indices return null instead of throwing.
			if( index < 0 || index >= mAnimationTrack.Count )
				return null;
			return mAnimationTrack[index];
		}
		
		public void RemoveAnimationTrack( AnimationTrack animation ) {
			// remove the track entry referencing this animation
			
			if( mAnimationTrack.Contains( animation ) )
				mAnimationTrack.Remove( animation );
		}
		
		public int GetAnimationTrackCount( ) {
			// Returns 0 if the list has been set to null.
			return mAnimationTrack != null ? mAnimationTrack.Count : 0;
		}
		
		// from m3g API
		
		public float clamp(float min, float max, float _value ) {
			// For example, clamp(0, 1, 1.5) returns 1 and clamp(0, 1, -2) returns 0. The min test
			// runs first.
			return ( _value < min ) ? min : ( _value > max ) ? max : _value;
		}
	}
}
