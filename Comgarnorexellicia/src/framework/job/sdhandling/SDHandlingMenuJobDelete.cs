/*
 * Deletes every file in the SD resource folder, one per update call, with a progress bar and
 * cancellation through key 32. create lists the files and returns false on an empty folder. update
 * returns false to stop, setting isCompleted only once the last file is gone, and dispose drops
 * the bar.
 */
using com.garnorex.ellicia.framework.job.sdhandling;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.media.sd;
using com.garnorex.ellicia.ui;
using com.tordetra.fs;
using com.tordetra.ui;

namespace com.garnorex.ellicia.framework.job.sdhandling { 
	public class SDHandlingMenuJobDelete : SDHandlingMenuJob {
		public SDHandlingMenuJobDelete()
		{
			isCancel = false;
			count = 0;

			progressBar = null;
			files = null;
		}

		public override bool create()
		{
			files = SDResourceManager.getInstance().getFolderFiles();
			if (files.Length == 0)
				return false;

			progressBar = new ProgressBar(240, 20, Graphics.getColorOfRGB(0, 0, 0), 0, 300, Graphics.getColorOfRGB(155, 0, 0));
			progressBar.message = "Deleting ... ";
			progressBar.messageColor = Graphics.getColorOfRGB(255, 255, 255);

			return true;
		}

		public override void dispose()
		{
			if (progressBar != null)
			{
				progressBar = null;
				Tools_common.SystemGCCollect();
			}
		}

		public override void control()
		{
			if (Key.isKeyPush(32))
				isCancel = true;
		}

		/// <summary>
		/// Example with 3 files: successive calls delete indexes 0, 1 and 2; after the third, count
		/// is 3, so isCompleted is set and false returned. A delete that throws stops the job
		/// without marking completion.
		/// </summary>
		public override bool update()
		{
			try
			{
				files[count].delete();
			}
			catch (System.Exception)
			{
				return false;
			}

			++count;
			if (count >= files.Length)
			{
				isCompleted = true;
				return false;
			}
			progressBar.setBar(count, files.Length);

			// Cancel takes effect only after the current file has been deleted.
			if (isCancel == true)
				return false;

			return true;
		}

		public override void draw(Graphics g)
		{
			progressBar.draw(g);
			ImageManager.drawFacing(g, "Clearでキャンセル", 10, 280, Graphics.getColorOfRGB(255, 255, 255), Graphics.getColorOfRGB(0, 0, 255));
		}

		private bool isCancel;
		private ProgressBar progressBar;
		private com.tordetra.fs.File[] files;
		private int count;
	}
}
