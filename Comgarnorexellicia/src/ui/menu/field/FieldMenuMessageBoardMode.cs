/*
 * Second level of the message board, offering posting or browsing for the category handed over by
 * FieldMenuMessageBoard. The three-argument open stores the category and its display name. select
 * builds a search condition for that category, typed TYPE_MYSELF for posting or TYPE_NON for
 * browsing, and pushes the matching edit or view dialog.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.messageboard;
using com.garnorex.ellicia.ui.dialog.field;
namespace com.garnorex.ellicia.ui.menu.field
{
	public class FieldMenuMessageBoardMode : MenuNormal
	{
		private static int MENU_EDIT = 0;

		private static int MENU_VIEW = 1;

		private static string[] MENU_NAMES = new string[]
		{
			"投稿",
			"閲覧"
		};

		private sbyte category;

		private string categoryName;

		public FieldMenuMessageBoardMode() : base(MENU_NAMES)
		{
		}

		/// <summary>
		/// The plain override is empty; the three-argument overload must be used so category and
		/// categoryName are set before select.
		/// </summary>
		public override void open(MenuJob prev)
		{
		}

		public void open(MenuJob prev, sbyte category, string categoryName)
		{
			base.open(prev);
			this.category = category;
			this.categoryName = categoryName;
		}

		public override void select(FieldScene fs)
		{
			MessageSearchCondition condition = new MessageSearchCondition(category);
			if (MENU_EDIT == cursor.point)
			{
				condition.type = MessageSearchCondition.TYPE_MYSELF;
				FieldMessageBoardEditDialog fieldMessageBoardEditDialog = new FieldMessageBoardEditDialog(fs, categoryName, condition);
				fieldMessageBoardEditDialog.create();
				fs.dialog.add(fieldMessageBoardEditDialog);
			}
			else if (MENU_VIEW == cursor.point)
			{
				condition.type = MessageSearchCondition.TYPE_NON;
				FieldMessageBoardViewDialog fieldMessageBoardViewDialog = new FieldMessageBoardViewDialog(fs, categoryName, condition);
				fieldMessageBoardViewDialog.create();
				fs.dialog.add(fieldMessageBoardViewDialog);
			}
			// Plays the select sound whichever row was chosen.
			fs.sePlayer.play(SEConfig.MENU_SELECT);
		}
	}
}
