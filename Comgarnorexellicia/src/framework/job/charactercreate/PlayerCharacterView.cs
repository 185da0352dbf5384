/*
 * Job that renders the creation scene's preview character, casting the game thread's graphics to
 * Graphics3D, and returns true each time it runs.
 */
namespace com.garnorex.ellicia.framework.job.charactercreate
{
	using GameThread = com.garnorex.ellicia.GameThread;
	using Job = com.garnorex.ellicia.framework.job.Job;
	using CharacterCreateScene = com.garnorex.ellicia.framework.scene.CharacterCreateScene;
	using Display = com.tordetra.ui.Display;
	using Graphics3D = com.tordetra.ui.graphics3d.Graphics3D;
	using ImagePanel = com.garnorex.ellicia.ui.image.ImagePanel;
	using ImageUI = com.garnorex.ellicia.ui.image.ImageUI;

	public class PlayerCharacterView : Job
	{

		private CharacterCreateScene ccScene;

		public virtual string errorName()
		{
			return "PlayerCharacterView";
		}

		public PlayerCharacterView(CharacterCreateScene ccs) : base()
		{
			ccScene = ccs;
		}

		public virtual bool onExecute(GameThread gt)
		{

			Graphics3D g = (Graphics3D)gt.g;
			ccScene.pc.render(g);

			return true;
		}
	}
}
