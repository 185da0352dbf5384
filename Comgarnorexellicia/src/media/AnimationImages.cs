/*
 * Steps a frame counter forward or backward using the game thread's elapsed time, and draws the
 * current frame. The frame comes from an image array, optionally remapped through a draw-order
 * table, or is a sizeW by sizeH region of images[0] chosen by frame number. The counter moves one
 * frame per 100 units of accumulated time, and nextImage and prevImage return true when it wraps
 * around. setImage, setDrawOrder and setOnlyImage each overwrite drawImageMax, so whichever runs
 * last sets the frame count.
 */
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;
namespace com.garnorex.ellicia.media
{
	public class AnimationImages
	{
		private ImageUI[] images;

		private bool isOrder;

		private int[] drawOrder;

		private bool isOnlyImage;

		private int wNum;

		private int sizeW;

		private int sizeH;

		protected int drawImageNum;

		protected long drawImageTimer;

		private int drawImageMax;

		public AnimationImages()
		{
			this.drawImageNum = 0;
			this.drawImageTimer = 0L;
			this.isOrder = false;
			this.isOnlyImage = false;
		}

		public virtual void dispose()
		{
			this.images = null;
			this.drawOrder = null;
		}

		public void setImage(ImageUI[] img)
		{
			this.images = img;
			this.drawImageMax = this.images.Length;
		}

		public void setDrawOrder(int[] order)
		{
			// The order array is copied, so later edits to the caller's array do not change
			// playback; each entry is used as an index into images.
			this.drawOrder = new int[order.Length];
			for (int i = 0; i < this.drawOrder.Length; i++)
			{
				this.drawOrder[i] = order[i];
			}
			this.drawImageMax = this.drawOrder.Length;
			this.isOrder = true;
		}

		public void setOnlyImage(int num, int wNum, int sizeW, int sizeH)
		{
			this.drawImageMax = num;
			this.drawImageTimer = num * 100;
			this.wNum = wNum;
			this.sizeW = sizeW;
			this.sizeH = sizeH;
			this.isOnlyImage = true;
		}

		public virtual bool nextImage()
		{
			this.drawImageTimer += Ellicia.gameThread.elapseTime;
			// Moves at most one frame per call, even when the accumulated time has passed several
			// frame boundaries.
			if (this.drawImageTimer > this.drawImageNum * 100)
			{
				this.drawImageNum++;
			}
			if (this.drawImageMax <= this.drawImageNum)
			{
				this.drawImageNum = 0;
				this.drawImageTimer = 0L;
				return true;
			}
			return false;
		}

		public bool prevImage()
		{
			this.drawImageTimer += Ellicia.gameThread.elapseTime;
			if (this.drawImageTimer < this.drawImageNum * 100)
			{
				this.drawImageNum--;
			}
			if (0 > this.drawImageNum)
			{
				// Wraps to the last frame.
				this.drawImageNum = this.drawImageMax - 1;
				this.drawImageTimer = this.drawImageMax * 100;
				return true;
			}
			return false;
		}

		public virtual void drawImage(Graphics g, int x, int y)
		{
			int num = 0;
			if (this.isOrder)
			{
				num = this.drawOrder[this.drawImageNum];
			}
			else
			{
				num = this.drawImageNum;
			}
			if (this.isOnlyImage)
			{
				// Sheet mode uses drawImageNum directly, not the drawOrder mapping: with wNum 4,
				// frame 6 gives offsets (2 * sizeW, 1 * sizeH).
				this.images[0].draw(g, x, y, this.sizeW * (this.drawImageNum % this.wNum), this.sizeH * (this.drawImageNum / this.wNum), this.sizeW, this.sizeH);
				return;
			}
			this.images[num].draw(g, x, y);
		}
	}
}
