/*
 * Sets the soft key labels for the SD handling scene each frame. While the scene's dialog is
 * active, labels 1 and 2 are both cleared; otherwise label 1 shows TITLE_LABEL and label 2 is
 * cleared. isUpdate is true after construction and false after the first frame without an active
 * dialog.
 */
using com.garnorex.ellicia.framework.scene;
using com.tordetra.ui;

namespace com.garnorex.ellicia.framework.job.sdhandling { 
	public class SoftKeyMenuUpdate : Job {
		public string errorName()
		{
			return "SoftKeyMenuUpdate";
		}

		public SoftKeyMenuUpdate(SDHandlingScene s)
		{
			this.scene = s;
			isUpdate = true;
		}

		public bool onExecute(GameThread gt)
		{
			if (scene.dialog.isActive() == true)
			{
				gt.canvas.setSoftLabel(1, null);
				gt.canvas.setSoftLabel(2, null);

				return true;
			}

			if (isUpdate == true)
			{
				gt.canvas.setSoftLabel(1, TITLE_LABEL);
				gt.canvas.setSoftLabel(2, null);

				isUpdate = false;
			}

			gt.canvas.setSoftLabel(1, TITLE_LABEL);
			gt.canvas.setSoftLabel(2, null);

			return true;
		}

		private SDHandlingScene scene;
		private bool isUpdate;

		private static string TITLE_LABEL = "ﾀｲﾄﾙ";
	}
}
