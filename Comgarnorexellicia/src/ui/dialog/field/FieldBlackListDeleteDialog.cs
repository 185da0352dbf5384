/*
 * Asks to confirm removing a player from the blacklist: create stores the id along with the
 * prompt, and yes queues that id for deletion on the scene's periodic connection and closes the
 * dialog.
 */
namespace com.garnorex.ellicia.ui.dialog.field
{
	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;

	public class FieldBlackListDeleteDialog : DialogYesNoCancel
	{
		private com.garnorex.ellicia.framework.scene.FieldScene fieldScene;

		private string deletePlayerId;

		public FieldBlackListDeleteDialog(com.garnorex.ellicia.framework.scene.FieldScene fs)
		{
			fieldScene = fs;
		}

		public override void create(string id)
		{
			base.create("本当に除名しますか？");
			deletePlayerId = id;
		}

		public override void yes()
		{
			fieldScene.periodicConnect.blackListDeleteSet.set(deletePlayerId);
			isActive = false;
		}
	}
}
