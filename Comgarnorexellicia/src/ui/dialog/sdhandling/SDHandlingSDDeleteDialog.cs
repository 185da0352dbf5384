/*
 * Confirms deleting the app's data from the SD card. On yes, it installs a delete job as the
 * menu's active job.
 */
using com.garnorex.ellicia.framework.job.sdhandling;
using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.ui.dialog.sdhandling
{
	public class SDHandlingSDDeleteDialog : DialogYesNoCancel
	{
		private SDHandlingScene scene;

		public SDHandlingSDDeleteDialog(SDHandlingScene sdhs)
		{
			this.scene = sdhs;
		}

		public void create()
		{
			base.create("ﾌｧｲﾙのﾁｪｯｸ・削除にかなりの時間がかかる場合があります。                                                  SDｶｰﾄﾞのｴﾘｼｱｱﾌﾟﾘのﾃﾞｰﾀを削除しますか？");
		}

		public override void yes()
		{
			scene.menu.activeJob = new SDHandlingMenuJobDelete();
			// If the job's create fails, the job is disposed and the slot is cleared, so the menu
			// is left with no active job.
			if (!scene.menu.activeJob.create())
			{
				scene.menu.activeJob.dispose();
				scene.menu.activeJob = null;
			}
			isActive = false;
		}
	}
}
