/*
 * Turns Android touch events into per-slot pointer records and simple gestures. onTouchEvent
 * writes contacts into mUnsyncTouchPointer, sets pending flags, then updates swipe and pinch roles
 * from those slots. execute copies the slots into mTouchPointer, drops pointers whose release it
 * has copied, and turns pending flags into flags that stay true for one execute call. Swipe and
 * pinch getters read live state rather than that copy. The first finger not on a button starts a
 * single swipe, a second turns it into a pinch, and a short, nearly still swipe ends as a tap
 * release.
 */
using System;

namespace com.garnorex.ellicia{	
public class TouchManager
{
	/// <summary>
	/// Size of both pointer arrays; a Down that finds every slot taken is dropped, so a sixth
	/// simultaneous finger is not tracked.
	/// </summary>
	public const int TOUCHPOINTER_MAX = 5;
	
	/// <summary>
	///  描画する最後のキー入力の座標
	/// </summary>
	internal static float m_last_touched_x;
	internal static float m_last_touched_y;
	
	/// <summary>
	///  タッチイベント同期用のバッファ配列
	/// </summary>
	public static TouchPointer[] mTouchPointer = new TouchPointer[TOUCHPOINTER_MAX];
	/// <summary>
	/// Written by onTouchEvent as events arrive and copied into mTouchPointer by execute, which
	/// also removes entries once their release has been copied. Slots fill in the order fingers
	/// went down, so a slot index is not the Android pointer id.
	/// </summary>
	public static TouchPointer[] mUnsyncTouchPointer = new TouchPointer[TOUCHPOINTER_MAX];
	
	public static int m_touchpointer_count = 0;
	
	public static bool getTouchScreenFlag() {
		return mTouchScreenFlag;
	}
	public static bool getTouchNonButton() {
		// True only for the execute call after a short tap that held the swipe role and ended off
		// every button; the two getters below give its position.
		return mSingleSwipeReleaseFlag;
	}
	public static int getTouchNonButtonReleaseX()
	{
		return mSingleSwipeReleaseX;
	}
	public static int getTouchNonButtonReleaseY()
	{
		return mSingleSwipeReleaseY;
	}
	public static bool getSingleSwipeFlag()
	{
		// Unlike the two flags above, the swipe and pinch values are read straight from state that
		// onTouchEvent updates, not from the execute copy.
		return mSingleSwipeFlag;
	}
	public static int getSingleSwipeStartX()
	{
		return mSingleSwipeStartX;
	}
	public static int getSingleSwipeStartY()
	{
		return mSingleSwipeStartY;
	}
	public static int getSingleSwipeMovedX()
	{
		return mSingleSwipeMovedX;
	}
	public static int getSingleSwipeMovedY()
	{
		return mSingleSwipeMovedY;
	}
	public static bool getPinchFlag()
	{
		return mPinchFlag;
	}
	public static float getPinchDistance()
	{
		return mPinchDistance;
	}
	public static float getPinchChangedDistance()
	{
		// Positive when the fingers have spread since the pinch began and negative when they have
		// closed: a start of 150 and a current 200 gives 50.
		return mPinchDistance - mPinchStartDistance;
	}
	public static void execute() {
		for(int i=0; i<TOUCHPOINTER_MAX; i++) {
			TouchPointer src = mUnsyncTouchPointer[i];
			if(src != null) {
				// A fresh object per slot keeps later onTouchEvent changes from altering the copy
				// read after this call.
				mTouchPointer[i]=new TouchPointer();
				mTouchPointer[i].mId=src.mId;
				mTouchPointer[i].mX=src.mX;
				mTouchPointer[i].mY=src.mY;
				mTouchPointer[i].mStartX=src.mStartX;
				mTouchPointer[i].mStartY=src.mStartY;
				mTouchPointer[i].mEndX=src.mEndX;
				mTouchPointer[i].mEndY=src.mEndY;
				mTouchPointer[i].mReleased=src.mReleased;
				mTouchPointer[i].mPushed=src.mPushed;
				mTouchPointer[i].mTotalMovedX=src.mTotalMovedX;
				mTouchPointer[i].mTotalMovedY=src.mTotalMovedY;
				mTouchPointer[i].mTouchStartTime=src.mTouchStartTime;
				mTouchPointer[i].mTouchEndTime=src.mTouchEndTime;
				
				// Clearing the push after copying means a new press shows up in exactly one copy.
				src.mPushed=false;
				// A released pointer stays in the unsync array until its release has been copied
				// once, so mTouchPointer shows mReleased true for one execute call before the slot
				// empties.
				if(src.mReleased) {
					mUnsyncTouchPointer[i] = null;
				}
			} else {
				mTouchPointer[i]=null;
			}
		}
		
		// Both latches work the same way: the synced flag is true only for the execute call right
		// after an event set the unsync flag, and the unsync flag is consumed here.
		mSingleSwipeReleaseFlag = false;
		if (mSingleSwipeUnsyncReleaseFlag)
		{
			mSingleSwipeReleaseFlag = true;
			mSingleSwipeReleaseX = mSingleSwipeUnsyncReleaseX;
			mSingleSwipeReleaseY = mSingleSwipeUnsyncReleaseY;
			mSingleSwipeUnsyncReleaseFlag = false;
		}
		mTouchScreenFlag = false;
		if (mUnsyncTouchScreenFlag)
		{
			mTouchScreenFlag = true;
			mUnsyncTouchScreenFlag = false;
		}
	}
	
	/// <summary>
	/// タッチポインタをリリースする
	/// </summary>
	public static void releaseAllPointer() {
		// Forgets every tracked pointer and gesture role; mTouchPointer empties on the next
		// execute, and the pending tap-release latch is left as it is.
		for(int i=0; i<TOUCHPOINTER_MAX; i++) {
			if(mUnsyncTouchPointer[i] != null) {
				mUnsyncTouchPointer[i] = null;
				Tools.trace("touchpointer["+i+"] is released absolutely in loading");
			}
		}
		mPinchFlag = false;
		mSingleSwipeFlag = false;
		mSingleSwipePointer = -1;
		mPinchPointer[0] = -1;
		mPinchPointer[1] = -1;
	}
	
	/// <summary>
	/// Updates the unsync slots first and then the gesture state from them, so the gesture part
	/// already sees this event's coordinates. Every path returns false.
	/// </summary>
	public static bool onTouchEvent(Android.Views.MotionEvent touchevent){
		
		// Runs before the null check, so even a null event counts as touch activity.
		Tools_common.resetNoTouchAutoGCCount();
		
		if(touchevent==null) {
			return false;
		}
		//Action
		int motionAction=(int) touchevent.ActionMasked;
		int motionActionIndex=touchevent.ActionIndex;
		//Pointer ID
		int pointerId;
		// An action index with no pointer throws here, and the whole event is then ignored.
		try {
			pointerId=touchevent.GetPointerId(motionActionIndex);
		} catch (Exception) {
			Tools.trace("exception in touchManager");
			Tools.trace("index="+motionActionIndex);
		return false;
		}
		//Coordinate
		int x;
		int y;
		x=(int)touchevent.GetX(motionActionIndex);
		y=(int)touchevent.GetY(motionActionIndex);
		// Only new contacts are bounds-checked; a finger that slides off screen still produces
		// Move and Up coordinates outside the screen.
		if(touchevent.ActionMasked==Android.Views.MotionEventActions.Down || touchevent.ActionMasked==Android.Views.MotionEventActions.PointerDown){
			if(x<0||y<0||x>=Global.ACTUAL_SCREEN_WIDTH||y>=Global.ACTUAL_SCREEN_HEIGHT) {
					return false;
			}
		}
		switch(touchevent.ActionMasked){
		case Android.Views.MotionEventActions.Down:
		case Android.Views.MotionEventActions.PointerDown:
			mUnsyncTouchScreenFlag = true;
			//同じポインタがまだ処理されてなかったらリセットする
			for(int i=0; i<TOUCHPOINTER_MAX; i++) {
	  			// A Down for an id still in a slot means its release was never copied; the old
	  			// entry is discarded so the id is not tracked twice.
	  			if(mUnsyncTouchPointer[i] != null && mUnsyncTouchPointer[i].mId==pointerId) {
	  				mUnsyncTouchPointer[i] = null;
	  			}
	  		}
			
			//TouchEvent検出順に詰める
			int touchpointer=-1;
  			for(int i=0; i<TOUCHPOINTER_MAX; i++) {
  				// The first empty slot wins; with all five full, touchpointer stays -1 and the
  				// contact is not tracked.
  				if(mUnsyncTouchPointer[i] == null) {
  					touchpointer = i;
  					break;
				}
  			}
  			
			if(touchpointer!=-1) {
				mUnsyncTouchPointer[touchpointer] = new TouchPointer();
				mUnsyncTouchPointer[touchpointer].mId=pointerId;
				mUnsyncTouchPointer[touchpointer].mX=x;
				mUnsyncTouchPointer[touchpointer].mY=y;
				mUnsyncTouchPointer[touchpointer].mStartX=x;
				mUnsyncTouchPointer[touchpointer].mStartY=y;
				mUnsyncTouchPointer[touchpointer].mTouchStartTime=SystemTool.currentTimeMillis();
				mUnsyncTouchPointer[touchpointer].mPushed = true;
			}
			break;
		case Android.Views.MotionEventActions.Up:
		case Android.Views.MotionEventActions.PointerUp:
			for(int i=0; i<TOUCHPOINTER_MAX; i++) {
				// The slot is only marked here; execute removes it after copying, and the gesture
				// part below still finds it by id during this call.
				if(mUnsyncTouchPointer[i] != null && mUnsyncTouchPointer[i].mId==pointerId) {
					mUnsyncTouchPointer[i].mEndX=x;
					mUnsyncTouchPointer[i].mEndY=y;
					mUnsyncTouchPointer[i].mTouchEndTime = SystemTool.currentTimeMillis();
					mUnsyncTouchPointer[i].mReleased=true;
					break;
				}
			}
			break;
		case Android.Views.MotionEventActions.Move:
			// j counts matched tracked pointers, not event indices. Coordinates are read at the
			// event index i of the matched pointer.
			// If that index is invalid, the coordinates of pointer 0 are used.
			int j=0;
			for(int i=0; i<touchevent.PointerCount; i++) {
				pointerId=touchevent.GetPointerId(i);
				for(int k=0; k<TOUCHPOINTER_MAX; k++) {
					if(mUnsyncTouchPointer[k]!=null && mUnsyncTouchPointer[k].mId==pointerId) {
						int previousX=mUnsyncTouchPointer[k].mX;
						int previousY=mUnsyncTouchPointer[k].mY;
						try {
							mUnsyncTouchPointer[k].mX=(int)touchevent.GetX(i);
							mUnsyncTouchPointer[k].mY=(int)touchevent.GetY(i);
							j++;
						} catch (Exception) {
							Tools.trace("exception i="+k);
							Tools.trace("touchevent.GetX(0)="+((int)touchevent.GetX(0)));
							Tools.trace("touchevent.GetY(0)="+((int)touchevent.GetY(0)));
							mUnsyncTouchPointer[k].mX=(int)touchevent.GetX(0);
							mUnsyncTouchPointer[k].mY=(int)touchevent.GetY(0);
						}
						// Travel is summed per axis per event, so back-and-forth motion builds up:
						// 100 to 110 to 105 adds 15 to mTotalMovedX although the net move is 5.
						mUnsyncTouchPointer[k].mTotalMovedX += System.Math.Abs(mUnsyncTouchPointer[k].mX - previousX);
						mUnsyncTouchPointer[k].mTotalMovedY += System.Math.Abs(mUnsyncTouchPointer[k].mY - previousY);
						break;
					}
				}
			}
			break;
		}
		
		
		// 主にタッチポインタの操作に関する、分岐を用いて判定をおこなう構造をもつ部分
		switch(touchevent.ActionMasked){
		case Android.Views.MotionEventActions.Down:
		case Android.Views.MotionEventActions.PointerDown:
			// touchCount rebuilds how many gesture roles are taken: one if a swipe or first pinch
			// finger exists, one more for a second pinch finger.
			int touchCount = 0;
			if(mSingleSwipePointer != -1 || mPinchPointer[0] != -1){
				touchCount++;
			} 
			if(mPinchPointer[1] != -1) {
				touchCount++;
			}
			int pointIndex = TouchManager.searchPointer(pointerId, mUnsyncTouchPointer);
			if (pointIndex != -1) {
				// A contact that lands on a button takes no gesture role.
				if (!ButtonManager.check_push_any_button_for_swipe(pointIndex)) {
					// The first non-button finger becomes both the swipe pointer and pinch pointer
					// 0, so a second finger can turn the swipe into a pinch.
					if(touchCount==0 && !mSingleSwipeFlag){
						mSingleSwipePointer = pointerId;
						mPinchPointer[0] = pointerId;
						mSingleSwipeStartX = mUnsyncTouchPointer[pointIndex].mX;
						mSingleSwipeStartY = mUnsyncTouchPointer[pointIndex].mY;
						mSingleSwipeMovedX = 0;
						mSingleSwipeMovedY = 0;
						mSingleSwipeFlag = true;
					} else if(touchCount==1 && !mPinchFlag) {
						mPinchPointer[1] = pointerId;
						int pointIndex0 = TouchManager.searchPointer(mPinchPointer[0], mUnsyncTouchPointer);
						int pointIndex1 = pointIndex;
						if (pointIndex0 != -1 && pointIndex1 != -1) {
							mPinchStartDistance = TouchManager.requestDistance(mUnsyncTouchPointer[pointIndex0].mX, mUnsyncTouchPointer[pointIndex0].mY, mUnsyncTouchPointer[pointIndex1].mX, mUnsyncTouchPointer[pointIndex1].mY);
							mPinchDistance = mPinchStartDistance;
						}
						mSingleSwipeFlag = false;
						mSingleSwipePointer = -1;
						mPinchFlag = true;
					}
					touchCount++;
				}
			}
			break;
		case Android.Views.MotionEventActions.Move:
			int pointer0 = TouchManager.searchPointer(mPinchPointer[0], mUnsyncTouchPointer);
			int pointer1 = TouchManager.searchPointer(mPinchPointer[1], mUnsyncTouchPointer);
			// Swipe movement is measured on pinch pointer 0, which is the swipe finger while a
			// swipe is active.
			if(mSingleSwipeFlag && pointer0 != -1){
				mSingleSwipeMovedX = mUnsyncTouchPointer[pointer0].mX - mSingleSwipeStartX;
				mSingleSwipeMovedY = mUnsyncTouchPointer[pointer0].mY - mSingleSwipeStartY;
			}
			if(pointer0 != -1 && pointer1 != -1){
				mPinchDistance = TouchManager.requestDistance(mUnsyncTouchPointer[pointer0].mX, mUnsyncTouchPointer[pointer0].mY, mUnsyncTouchPointer[pointer1].mX, mUnsyncTouchPointer[pointer1].mY);
			}
			break;
		case Android.Views.MotionEventActions.Up:
		case Android.Views.MotionEventActions.PointerUp:
			int pointIndex_up = TouchManager.searchPointer(pointerId, mUnsyncTouchPointer);
			if (pointIndex_up >= 0) {
				if (mSingleSwipeFlag && mSingleSwipePointer == mUnsyncTouchPointer[pointIndex_up].mId) {
					int targetIndex = pointIndex_up;
					mSingleSwipeFlag = false;
					mSingleSwipePointer = -1;
					if(!ButtonManager.check_push_any_button(x, y)) {
						int moved = mUnsyncTouchPointer[targetIndex].mTotalMovedX + mUnsyncTouchPointer[targetIndex].mTotalMovedY;
						long time_dif = (mUnsyncTouchPointer[targetIndex].mTouchEndTime - mUnsyncTouchPointer[targetIndex].mTouchStartTime);
						// A swipe ending off every button counts as a tap only if summed per-axis
						// travel is under 40 and the press lasted under 500 ms: travel 12+9=21
						// over 300 ms qualifies, 30+15=45 does not.
						if (moved < 40 && time_dif < 500) {
							mSingleSwipeUnsyncReleaseFlag = true;
							// The tap position is the last Move position stored in mX/mY, not the
							// x and y of this Up event.
							mSingleSwipeUnsyncReleaseX = mUnsyncTouchPointer[targetIndex].mX;
							mSingleSwipeUnsyncReleaseY = mUnsyncTouchPointer[targetIndex].mY;
						}
					}
				}
				// Lifting either pinch finger ends the pinch and clears both roles; this also
				// clears pinch pointer 0 when it was the swipe finger, so the next Down can start
				// a new swipe.
				if (mPinchPointer[0] == mUnsyncTouchPointer[pointIndex_up].mId || mPinchPointer[1] == mUnsyncTouchPointer[pointIndex_up].mId) {
					mPinchFlag = false;
					mPinchPointer[0] = -1;
					mPinchPointer[1] = -1;
				}
			}
			break;
		default:
			break;
		}
		// Recorded for every event that got past the early returns, Move and Up included.
		m_last_touched_x = x;
		m_last_touched_y = y;
		return false;
	}
	
	/// <summary>
	/// Linear scan giving the first slot whose id matches, or -1.
	/// </summary>
	private static int searchPointer(int searchId, TouchPointer[] tpArray) {
		int searchIndex = -1;
		for(int i=0; i<tpArray.Length; i++){
			if(tpArray[i] != null && tpArray[i].mId==searchId){
				searchIndex = i;
				break;
			}
		}
		return searchIndex;
	}
	/// <summary>
	/// Straight-line distance between the points: (0,0) and (3,4) give 5.
	/// </summary>
	private static float requestDistance(int x0, int y0, int x1, int y1) {
		float dist;
		float d0 = System.Math.Abs(x0-x1);
		float d1 = System.Math.Abs(y0-y1);
		dist = (float)System.Math.Sqrt(d0 * d0 + d1 * d1);
		return dist;
	}
	public static bool checkSwiping() {
		return mSingleSwipeFlag;
	}
	public static bool checkPinching() {
		return mPinchFlag;
	}
	
	/// <summary>
	/// Set by any accepted Down and moved into mTouchScreenFlag by execute.
	/// </summary>
	private static bool mUnsyncTouchScreenFlag;
	
	private static bool mTouchScreenFlag;
	
	/// <summary>
	/// シングルスワイプ管理
	/// </summary>
	private static int mSingleSwipePointer;
	/// <summary>
	/// mSingleSwipePointer holds an Android pointer id, not a slot index, and is set to -1 when no
	/// finger holds the swipe.
	/// </summary>
	private static bool mSingleSwipeFlag;//シングルスワイプ管理
	private static int mSingleSwipeStartX;
	private static int mSingleSwipeStartY;
	private static int mSingleSwipeEndX;
	private static int mSingleSwipeEndY;
	private static int mSingleSwipeMovedX;
	private static int mSingleSwipeMovedY;
	
	/// <summary>
	/// ピンチ操作管理
	/// </summary>
	private static int[] mPinchPointer=new int[2];
	/// <summary>
	/// mPinchPointer holds pointer ids as well, with -1 written for an empty role.
	/// </summary>
	private static bool mPinchFlag;
	private static float mPinchStartDistance;
	private static float mPinchDistance;
	private static float mLastCameraZoom;
	
	/// <summary>
	/// The tap release passes through two stages: onTouchEvent fills the unsync trio, and execute
	/// copies it into the synced trio and clears the unsync flag.
	/// </summary>
	private static bool mSingleSwipeUnsyncReleaseFlag;
	private static int mSingleSwipeUnsyncReleaseX;
	private static int mSingleSwipeUnsyncReleaseY;
	private static bool mSingleSwipeReleaseFlag;
	private static int mSingleSwipeReleaseX;
	private static int mSingleSwipeReleaseY;
	
	// Android用座標変換
	public static int convert_to_buffer_point_x(int actual_x) {
		return convert_to_buffer_point_x(GLView1.coordinateSystemUi, actual_x);
	}
	
	public static int convert_to_buffer_point_x(CoordinateSystem coords, int actual_x) {
		float _u = 0;
		
		if (coords != null && coords.mWidth > 0) {
			// Removes the game-area offset, divides by the ratio of game-area width to target
			// width, then removes the target's own offset. With offset 40, game width 1920 and
			// target width 960, actual 1040 gives (1040-40)/2 = 500. A null or zero-width target
			// gives 0.
			_u = ((float)actual_x - GLView1.coordinateSystemGamearea.mOffsetX) / (GLView1.coordinateSystemGamearea.mWidth / (float)coords.mWidth);
			_u -= coords.mOffsetX;
		}
		
		return (int)_u;
	}
	
	public static int convert_to_buffer_point_y(int actual_y) {
		return convert_to_buffer_point_y(GLView1.coordinateSystemUi, actual_y);
	}
	
	public static int convert_to_buffer_point_y(CoordinateSystem coords, int actual_y) {
		float _v = 0;
		
		if (coords != null && coords.mHeight > 0) {
			// Same mapping as the x version, on the vertical axis.
			_v = ((float)actual_y - GLView1.coordinateSystemGamearea.mOffsetY) / (GLView1.coordinateSystemGamearea.mHeight / (float)coords.mHeight);
			_v -= coords.mOffsetY;
		}
		
		return (int)_v;
	}
	
	/// <summary>
	///  Sに格納された TouchPointerの表示
	/// </summary>
	public static void draw_touchpointer() {
		int[] colors=new int[4];
		colors[0]=(int)Android.Graphics.Color.Argb(120, 255, 0, 0);
		colors[1]=(int)Android.Graphics.Color.Argb(120, 0, 0, 255);
		colors[2]=(int)Android.Graphics.Color.Argb(120, 0, 255, 0);
		colors[3]=(int)Android.Graphics.Color.Argb(120, 255, 255, 0);
		for(int i=0; i<TOUCHPOINTER_MAX; i++) {
			if(mUnsyncTouchPointer[i]!=null) {
				int j=i%4;
				Sprite spr_x = SpriteManager.createSprite();
				Sprite spr_y = SpriteManager.createSprite();

				spr_x.setCoordinateSystem(GLView1.coordinateSystemUi);
				spr_y.setCoordinateSystem(GLView1.coordinateSystemUi);
				switch(i) {
				case 0:
					spr_x.setColor(255, 0, 0, 120);
					spr_y.setColor(255, 0, 0, 120);
					break;
				case 1:
					spr_x.setColor(0, 0, 255, 120);
					spr_y.setColor(0, 0, 255, 120);
					break;
				case 2:
					spr_x.setColor(0, 255, 0, 120);
					spr_y.setColor(0, 255, 0, 120);
					break;
				case 3:
					spr_x.setColor(255, 255, 0, 120);
					spr_y.setColor(255, 255, 0, 120);
					break;
				}

				int pos_x4Buffer = TouchManager.convert_to_buffer_point_x(mUnsyncTouchPointer[i].mX);
				int pos_y4Buffer = TouchManager.convert_to_buffer_point_y(mUnsyncTouchPointer[i].mY);
				spr_x.setRect(3, GLView1.coordinateSystemUi.mHeight);
				spr_x.setDraw(pos_x4Buffer - 1, 0);
				spr_y.setRect(GLView1.coordinateSystemUi.mWidth, 3);
				spr_y.setDraw(0, pos_y4Buffer - 1);
			}
		}
	}
	
	/// <summary>
	/// Canvas variant: each crosshair is red once the pointer has moved at least 20 on an axis from
	/// its start and blue otherwise, and during a pinch a green line joins the two pinch fingers.
	/// </summary>
	public static void draw_touchpointer(Android.Graphics.Canvas canvas) {
		Android.Graphics.Paint p = new Android.Graphics.Paint();
		int[] colors=new int[4];
		colors[0]=(int)Android.Graphics.Color.Argb(120, 255, 0, 0);
		colors[1]=(int)Android.Graphics.Color.Argb(120, 0, 0, 255);
		colors[2]=(int)Android.Graphics.Color.Argb(120, 0, 255, 0);
		colors[3]=(int)Android.Graphics.Color.Argb(120, 255, 255, 0);
		for(int i=0; i<TOUCHPOINTER_MAX; i++) {
			if(mUnsyncTouchPointer[i]!=null) {
				int j=i%4;
				int color_a = (int)((colors[j] & 0xFF000000L) >> 24);
				int color_r = (colors[j] & 0x00FF0000) >> 16;
				int color_g = (colors[j] & 0x0000FF00) >> 8;
				int color_b = (colors[j] & 0x000000FF);
				p.SetARGB(color_a, color_r, color_g, color_b);
				
				p.Color = Android.Graphics.Color.Argb(60, 255, 255, 0);
				if (mUnsyncTouchPointer[i].isDirectionKey()) {
					p.Color = Android.Graphics.Color.Argb(255, 255, 0, 0);
				} else {
					p.Color = Android.Graphics.Color.Argb(255, 0, 0, 255);
				}

				int pos_x4Buffer = TouchManager.convert_to_buffer_point_x(mUnsyncTouchPointer[i].mX);
				int pos_y4Buffer = TouchManager.convert_to_buffer_point_y(mUnsyncTouchPointer[i].mY);
				
				canvas.DrawLine(pos_x4Buffer, 0, pos_x4Buffer, GLView1.coordinateSystemUi.mHeight, p);
				canvas.DrawLine(0, pos_y4Buffer, GLView1.coordinateSystemUi.mWidth, pos_y4Buffer, p);
			}
		}
		
		//ピンチ実装
		if(mPinchFlag){
			int pinchPointer0 = TouchManager.searchPointer(mPinchPointer[0], mUnsyncTouchPointer);
			int pinchPointer1 = TouchManager.searchPointer(mPinchPointer[1], mUnsyncTouchPointer);
			if(pinchPointer0 != -1 && pinchPointer1 != -1){
				int pos_x4Buffer0 = TouchManager.convert_to_buffer_point_x(mUnsyncTouchPointer[pinchPointer0].mX);
				int pos_y4Buffer0 = TouchManager.convert_to_buffer_point_y(mUnsyncTouchPointer[pinchPointer0].mY);
				int pos_x4Buffer1 = TouchManager.convert_to_buffer_point_x(mUnsyncTouchPointer[pinchPointer1].mX);
				int pos_y4Buffer1 = TouchManager.convert_to_buffer_point_y(mUnsyncTouchPointer[pinchPointer1].mY);
				p.Color = Android.Graphics.Color.Argb(255, 0, 255, 0);
				canvas.DrawLine(pos_x4Buffer0, pos_y4Buffer0, pos_x4Buffer1, pos_y4Buffer1, p);
			}
		}
		// The Paint is made for each call and disposed here after all lines are drawn.
		p.Dispose();
	}
}
}//end of namespace com.garnorex.ellicia
