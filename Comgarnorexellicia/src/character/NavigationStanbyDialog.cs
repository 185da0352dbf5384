/*
 * Shows a yes/no/cancel prompt that starts auto-navigation on yes: it clears any current target
 * and route on the shared navigator, puts it into SEARCH mode, and closes both the calling menu
 * and the field menu.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.character.action;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.ui.menu.field;

namespace com.garnorex.ellicia.character
{
  public class NavigationStanbyDialog : DialogYesNoCancel
  {
    private FieldScene fieldScene;
    private MenuNormal menu;

    /// <summary>
    /// Yes starts a search, closes both menus, and a sitting player (condition 4) is set to stand
    /// up first.
    /// </summary>
    public NavigationStanbyDialog(MenuNormal menu, FieldScene fs)
    {
      this.menu = menu;
      this.fieldScene = fs;
    }

    public override void create(string message)
    {
      base.create(message);
      // The cursor starts on yes, so a plain confirm starts navigation.
      this.cursor.point = DialogYesNoCancel.ANS_YES;
    }

    public override void yes()
    {
      // This must run before SetMode_SEARCH because it sets the mode to WAIT; it also clears the
      // remembered arrow target, so the next frame's Set takes the guide arrow's target again as a
      // new aim.
      MainPlayerCharacter.navi.Remove_AutoRun(this.fieldScene.pc);
      MainPlayerCharacter.navi.SetMode_SEARCH();
      this.isActive = false;
      this.menu.close(this.fieldScene);
      this.fieldScene.fieldMenu.close(this.fieldScene);
      if (this.fieldScene.pc.condition != 4)
        return;
      this.fieldScene.pc.reserveAction = new StandupAction(this.fieldScene.pc);
    }
  }
}
