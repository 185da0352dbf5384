/*
 * Lists the message board categories that configuration enables and opens the post-or-browse menu
 * for the chosen one. The constructor reads five enable flags and calls init, which keeps only the
 * enabled names and records in boardType which original category each shown row stands for. select
 * maps that original index to a MessageSearchCondition category and opens
 * FieldMenuMessageBoardMode with it.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.messageboard;
namespace com.garnorex.ellicia.ui.menu.field
{
	public class FieldMenuMessageBoard : MenuNormal
	{
		/// <summary>
		/// Original category indexes, the values boardType stores and select switches on.
		/// </summary>
		private const int MENU_TWEET = 0;

		private const int MENU_PARTY = 1;

		private const int MENU_GUILD = 2;

		private const int MENU_FRIEND = 3;

		private const int MENU_TRADE = 4;

		private const int MENU_MAX = 5;

		private static string[] MENU_NAMES = new string[]
		{
			"つぶやき",
			"ﾊﾟｰﾃｨｰﾒﾝﾊﾞｰ募集",
			"ｷﾞﾙﾄﾞﾒﾝﾊﾞｰ募集",
			"ﾌﾚﾝﾄﾞ募集",
			"ﾄﾚｰﾄﾞ募集"
		};

		private bool[] eachMenuEnableFlag;

		/// <summary>
		/// Row-to-category map built by init; with boards 1 and 3 disabled the rows are [0, 2, 4],
		/// so row 1 opens index 2, the guild board.
		/// </summary>
		private int[] boardType;

		public FieldMenuMessageBoard(FieldScene fs) : base(MENU_NAMES)
		{
			this.eachMenuEnableFlag = new bool[5];
			this.eachMenuEnableFlag[0] = ImmediateEffectConfig.checkBool("enable_messageboard0");
			this.eachMenuEnableFlag[1] = ImmediateEffectConfig.checkBool("enable_messageboard1");
			this.eachMenuEnableFlag[2] = ImmediateEffectConfig.checkBool("enable_messageboard2");
			this.eachMenuEnableFlag[3] = ImmediateEffectConfig.checkBool("enable_messageboard3");
			this.eachMenuEnableFlag[4] = ImmediateEffectConfig.checkBool("enable_messageboard4");
			init(fs);
		}

		public void init(FieldScene fs)
		{
			int num = 0;
			for (int i = 0; i < 5; i++)
			{
				if (this.eachMenuEnableFlag[i])
				{
					num++;
				}
			}
			// With no board enabled, the community menu is told to drop its message board entry,
			// and the menu names and boardType are left unset.
			if (num == 0)
			{
				fs.fieldMenu.fieldMenuCommunity.setDisableMessageBoard();
				return;
			}
			string[] array = new string[num];
			this.boardType = new int[num];
			num = 0;
			for (int j = 0; j < 5; j++)
			{
				if (this.eachMenuEnableFlag[j])
				{
					this.boardType[num] = j;
					array[num] = MENU_NAMES[j];
					num++;
				}
			}
			setMenuNames(array);
		}

		public override void select(FieldScene fs)
		{
			sbyte category = 0;
			int num = this.boardType[cursor.point];
			switch (num)
			{
			case 0:
				category = MessageSearchCondition.CATEGORY_TWEET;
				break;
			case 1:
				category = MessageSearchCondition.CATEGORY_PARTY;
				break;
			case 2:
				category = MessageSearchCondition.CATEGORY_GUILD;
				break;
			case 3:
				category = MessageSearchCondition.CATEGORY_FRIEND;
				break;
			case 4:
				category = MessageSearchCondition.CATEGORY_TRADE;
				break;
			}
			// Only a non-zero category opens the mode menu and plays the select sound.
			if (category != 0)
			{
				fs.fieldMenu.fieldMenuMessageBoardMode.open(this, category, MENU_NAMES[num]);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuMessageBoardMode);
				fs.sePlayer.play(SEConfig.MENU_SELECT);
			}
		}
	}
}
