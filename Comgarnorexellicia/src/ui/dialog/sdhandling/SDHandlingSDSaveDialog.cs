/*
 * Confirms saving the app's data to the SD card. On yes, it installs a save job as the menu's
 * active job.
 */
using com.garnorex.ellicia.framework.job.sdhandling;
using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.ui.dialog.sdhandling
{
	public class SDHandlingSDSaveDialog : DialogYesNoCancel
	{
		private SDHandlingScene scene;

		public SDHandlingSDSaveDialog(SDHandlingScene sdhs)
		{
			this.scene = sdhs;
		}

		public void create()
		{
			base.create("ﾌｧｲﾙのﾁｪｯｸ・保存にかなりの時間がかかる場合があります。1度保存したﾃﾞｰﾀはｱﾌﾟﾘ終了後も保存されます。                                SDｶｰﾄﾞにｴﾘｼｱｱﾌﾟﾘのﾃﾞｰﾀを保存しますか？");
		}

		public override void yes()
		{
			scene.menu.activeJob = new SDHandlingMenuJobSave();
			// A failed create leaves no job behind: it is disposed and activeJob is set to null.
			if (!scene.menu.activeJob.create())
			{
				scene.menu.activeJob.dispose();
				scene.menu.activeJob = null;
			}
			isActive = false;
		}
	}
}
