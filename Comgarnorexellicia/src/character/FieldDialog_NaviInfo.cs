/*
 * Yes/no/cancel dialog that asks whether to start auto-navigation: yes starts the search from
 * scratch, and no leaves navigation idle.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui.dialog;

namespace com.garnorex.ellicia.character
{
  public class FieldDialog_NaviInfo : DialogYesNoCancel
  {
    private FieldScene fieldScene;

    public FieldDialog_NaviInfo(FieldScene fs) => this.fieldScene = fs;

    public override void create(string message)
    {
      base.create(message);
      // The cursor starts on the yes answer.
      this.cursor.point = DialogYesNoCancel.ANS_YES;
    }

    public override void yes()
    {
      this.isActive = false;
      // The old route and aim are cleared before the mode switches to SEARCH.
      MainPlayerCharacter.navi.Remove_AutoRun(this.fieldScene.pc);
      MainPlayerCharacter.navi.SetMode_SEARCH();
    }

    public override void no()
    {
      MainPlayerCharacter.navi.SetMode_WAIT();
      base.no();
    }
  }
}
