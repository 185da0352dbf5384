/*
 * Yes/no/cancel prompt for leaving the fort battle; answering yes ends that battle through the
 * field scene and closes the dialog.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui.dialog;

namespace com.garnorex.ellicia.ui.dialog.field
{
	public class FieldFortBattleQuitDialog : DialogYesNoCancel
	{
		private FieldScene fieldScene;

		public FieldFortBattleQuitDialog(FieldScene fs)
		{
			this.fieldScene = fs;
		}

		public void create()
		{
			base.create("攻城戦を抜けますか？");
		}

		public override void yes()
		{
			// The battle is quit before the dialog is deactivated.
			this.fieldScene.fieldFortBattle.gameQuit();
			this.isActive = false;
		}
	}
}
