/*
 * Asks whether to form a guild. On yes it opens the guild name input dialog in front of itself,
 * then closes.
 */
namespace com.garnorex.ellicia.ui.dialog.@field
{

	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;

	public class FieldGuildCreateDialog : DialogYesNoCancel
	{
		private FieldScene fieldScene;

		public FieldGuildCreateDialog(FieldScene fs) : base()
		{
			fieldScene = fs;
		}

		public virtual void create()
		{
			base.create("ギルドを結成しますか？");
		}

		public override void yes()
		{
			//ギルドを結成
			FieldGuildNameInputDialog fgnid = new FieldGuildNameInputDialog(fieldScene);
			// create builds that dialog's cursor, which its control reads.
			fgnid.create();
			fieldScene.dialog.addFront(fgnid);
			isActive = false;
		}

	}

}
