/*
 * Tracks a 2D position that moves by a set step while touched and keeps drifting vertically after
 * release, with that speed decaying on each call. move is called repeatedly; it measures the time
 * since its previous call and scales steps by that time over 100 ms.
 */
using System;

namespace com.garnorex.ellicia
{
	public class inertialObjectPosition
	{
		public void stop()
		{
			this.plusX = 0f;
			this.plusY = 0f;
		}

		public void setPlusXY(int px, int py)
		{
			this.plusX = px;
			this.plusY = py;
		}

		public void move(bool touchingFlag)
		{
			if (this.lastMoveTime != -1L)
			{
				this.lastSpentTime = (int)(SystemTool.currentTimeMillis() - this.lastMoveTime);
			}
			else
			{
				this.lastSpentTime = 0L;
			}
			this.lastMoveTime = SystemTool.currentTimeMillis();
			float num;
			if (touchingFlag)
			{
				num = 1f;
				float ratio = this.moveRatio();
				if (ratio > 0f)
				{
					// Turns the step into a per-100 ms speed for use after release; e.g. plusY 10
					// over 50 ms gives 20.
					float num2 = this.plusY / ratio;
					this.afterReleasePlusY = num2;
				}
			}
			else
			{
				this.plusY = this.afterReleasePlusY;
				// Decays by 30% per call, so 20 becomes 14, then 9.8.
				this.afterReleasePlusY *= 0.7f;
				num = this.moveRatio();
			}
			float num3 = this.plusX * num;
			float num4 = this.plusY * num;
			if (!touchingFlag)
			{
				// After release, steps under 4 units are dropped, which ends the drift once the
				// speed is small.
				if (Math.Abs(num3) < 4f)
				{
					num3 = 0f;
				}
				if (Math.Abs(num4) < 4f)
				{
					num4 = 0f;
				}
			}
			this.x += num3;
			this.y += num4;
		}

		private float moveRatio()
		{
			return lastSpentTime / 100f;
		}

		public int getX()
		{
			return (int)this.x;
		}

		public int getY()
		{
			return (int)this.y;
		}

		public void setX(float setX)
		{
			this.x = setX;
		}

		public void setY(float setY)
		{
			this.y = setY;
		}

		private float x;

		private float y;

		private float plusX;

		private float plusY;

		private float maxPlusX;

		private float maxPlusY;

		private float afterReleasePlusY;

		private long lastMoveTime = -1L;

		private long lastSpentTime;

		private const int NORMAL_ONE_FRAME_TIME = 100;
	}
}
