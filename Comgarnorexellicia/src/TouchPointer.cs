/*
 * One tracked contact: id, current, start and end positions, summed per-axis travel, press and
 * release times and flags.
 */
using System;

namespace com.garnorex.ellicia{
public class TouchPointer
{

	public int mId;
	public int mX;
	public int mY;
	public int mStartX;
	public int mStartY;
	public int mEndX;
	public int mEndY;
	public int mTotalMovedX;
	public int mTotalMovedY;
	public bool mReleased;
	public bool mPushed;
	public long mTouchStartTime;
	public long mTouchEndTime;

	/// <summary>
	/// True once either axis has moved at least 20 from the start.
	/// </summary>
	public bool isDirectionKey() {
		int diff_x, diff_y;
		diff_x = mX - mStartX;
		diff_y = mY - mStartY;
		
		bool ret;
		int threshold = 20;
		
		if (System.Math.Abs(diff_x)>=threshold || System.Math.Abs(diff_y)>=threshold) {
			ret = true;
		} else {
			ret = false;
		}
		
		return ret;
	}
}
}//end of namespace com.garnorex.ellicia
