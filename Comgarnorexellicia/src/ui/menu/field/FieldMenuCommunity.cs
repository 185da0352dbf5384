/*
 * Runs the community menu of five entries, where each constant indexes both MENU_NAMES and
 * isMenus. Every update re-enables all entries, then disables guild, party and message board
 * during a fort battle, and the message board also after setDisableMessageBoard. select opens the
 * chosen submenu with this menu as its previous menu and reserves it on the field menu.
 */
namespace com.garnorex.ellicia.ui.menu.@field
{
	using SEConfig = com.garnorex.ellicia.config.SEConfig;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;


	/// <summary>
	/// ソーシャルネットワーク
	/// </summary>
	public class FieldMenuCommunity : MenuNormal
	{
	  private static int MENU_GUILD = 0;
	  private static int MENU_PARTY = 1;
	  private static int MENU_FRIEND = 2;
	  private static int MENU_BLACK = 3;
	  private static int MENU_MESSAGEBOARD = 4;

	  private static string[] MENU_NAMES = new string[] {"ｷﾞﾙﾄﾞ", "ﾊﾟｰﾃｨｰ", "ﾌﾚﾝﾄﾞﾘｽﾄ", "ﾌﾞﾗｯｸﾘｽﾄ", "ﾒｯｾｰｼﾞﾎﾞｰﾄﾞ"};

	  private bool disableMessageBoardFlag = false;
	  public void setDisableMessageBoard()
	  {
		// The flag is never reset here, so once set the message board stays disabled for this
		// instance.
		this.disableMessageBoardFlag = true;
	  }

	  public FieldMenuCommunity() : base(MENU_NAMES)
	  {
	  }

	  public override void update(FieldScene fs)
	  {
		// Recomputing from all-true each frame lets entries come back once a fort battle ends.
		for (int i = 0; i < isMenus.Length; ++i)
		{
		  isMenus[i] = true;
		}

		if (fs.fieldFortBattle.isActive)
		{
		  isMenus[MENU_GUILD] = false;
		  isMenus[MENU_PARTY] = false;
		  isMenus[MENU_MESSAGEBOARD] = false;
		}

		if (this.disableMessageBoardFlag)
		{
		  isMenus[MENU_MESSAGEBOARD] = false;
		}
	  }

	  public override void select(FieldScene fs)
	  {
		if (MENU_GUILD == cursor.point)
		{
		  fs.fieldMenu.fieldMenuGuild.open(this);
		  fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuGuild);
		}
		else if (MENU_PARTY == cursor.point)
		{
		  fs.fieldMenu.fieldMenuParty.open(this);
		  fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuParty);
		}
		else if (MENU_FRIEND == cursor.point)
		{
		  fs.fieldMenu.fieldMenuFriend.open(this);
		  fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuFriend);
		}
		else if (MENU_BLACK == cursor.point)
		{
		  fs.fieldMenu.fieldMenuBlackList.open(this);
		  fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuBlackList);
		}
		else if (MENU_MESSAGEBOARD == cursor.point)
		{
		  fs.fieldMenu.fieldMenuMessageBoard.open(this);
		  fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuMessageBoard);
		}
		// The select sound plays even when the cursor matches none of the five entries.
		fs.sePlayer.play(SEConfig.MENU_SELECT);
	  }

	}
}
