/*
 * Acts as a terminal menu that, on its first update, closes every menu in its prevMenu chain from
 * newest to oldest and then clears the field menu's current and reserved menus and deactivates it.
 */
namespace com.garnorex.ellicia.ui.menu.@field
{
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using Graphics = com.tordetra.ui.Graphics;

	public class FieldMenuClose : MenuJob
	{
	  public FieldMenuClose() : base()
	  {
	  }

	  public override void create()
	  {
	  }

	  public override void dispose()
	  {

	  }

	  public override void control(FieldScene fs)
	  {

	  }

	  public override void update(FieldScene fs)
	  {
		MenuJob temp = prevMenu;
		// Each prev is read before close runs, so the walk does not depend on what close does to
		// that link.
		prevMenu = null;
		while (temp != null)
		{
		  MenuJob prev = temp.prevMenu;
		  temp.close(fs);
		  temp = prev;
		}
		fs.fieldMenu.currentMenu = null;
		fs.fieldMenu.reserveMenu = null;
		fs.fieldMenu.isActive = false;
	  }
	  public override void draw(Graphics g)
	  {

	  }

	}

}
