/*
 * Draws the field scene's static revivalPoint character each frame, unless the field menu or a
 * dialog is full screen or no point is set. An invisible character is skipped. A visible one is
 * drawn in full only when its model and AT motion are created and, for type 1, its PCModel is not
 * in LOD; otherwise renderAsLOD is used if the LOD setting is on.
 */
using com.tordetra.ui.graphics3d;

namespace com.garnorex.ellicia.framework.job.field
{
	public class revivalPointView : Job
	{
		public string errorName()
		{
			return "revivalPointView";
		}
		
		private com.garnorex.ellicia.framework.scene.FieldScene fieldScene;
		
		private com.tordetra.ui.graphics3d.Graphics3D g3d;
		
		public revivalPointView(com.garnorex.ellicia.framework.scene.FieldScene fc)
		{
			fieldScene = fc;
			g3d = (Graphics3D) Ellicia.gameThread.g;
		}
		
		public bool onExecute(GameThread gt)
		{
			if (fieldScene.fieldMenu.IsFullScreen() || fieldScene.dialog.isFullScreen())
			{
				return true;
			}
			if (com.garnorex.ellicia.framework.scene.FieldScene.revivalPoint == null)
			{
				return true;
			}
			view(scene.FieldScene.revivalPoint);
			return true;
		}
		
		private void  view(com.garnorex.ellicia.character.CharacterBase ch)
		{
			view(ch, true);
		}
		
		private void  view(com.garnorex.ellicia.character.CharacterBase ch, bool isView)
		{
			if (!ch.isVisible)
			{
				return ;
			}
			if (isView)
			{
				if (ch.model.isCreated())
				{
					if (1 == ch.type && ((com.garnorex.ellicia.character.model.PCModel) ch.model).isLOD())
					{
						isView = false;
					}
				}
				else
				{
					isView = false;
				}
				if (!ch.motion.isCreatedAT())
				{
					isView = false;
				}
			}
			// The target's own fog is used when the point is the current target, and fog is reset
			// to null afterward so later draws are not tinted.
			if (ch == fieldScene.target.character)
			{
				g3d.setFog(fieldScene.target.fog);
			}
			else
			{
				g3d.setFog(ch.changeStatus.getFog());
			}
			if (isView)
			{
				ch.render(g3d);
			}
			else if (com.garnorex.ellicia.configuration.Configuration.ON == com.garnorex.ellicia.configuration.Configuration.getValue(com.garnorex.ellicia.configuration.Configuration.ID_LOD))
			{
				ch.renderAsLOD(g3d);
			}
			g3d.setFog(null);
		}
	}
}
