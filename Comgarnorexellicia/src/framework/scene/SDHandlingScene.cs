/*
 * Scene that shows the SD handling menu with its dialog box. onCreate builds the menu and a
 * pipeline of clear, control, update and view jobs, then ends the loading display. onExecute runs
 * that pipeline once per call under the graphics lock. onDispose clears two soft-key labels,
 * restarts the loading display, and disposes the menu and pipeline.
 */
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.job;
using com.garnorex.ellicia.framework.job.sdhandling;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.media.reference;
using com.garnorex.ellicia.media.sd;
using com.garnorex.ellicia.ui.menu;
using com.garnorex.ellicia.ui.menu.title;
using com.garnorex.ellicia.ui.dialog;
using com.tordetra.ui.graphics3d;

namespace com.garnorex.ellicia.framework.scene
{
	public class SDHandlingScene : Scene
	{
		private bool isDrawing;
		private Pipline pipline;
		/// <summary>
		/// Public so that code holding this scene, such as the jobs given it in onCreate, can reach
		/// it.
		/// </summary>
		public SDHandlingMenu menu;
		public DialogBox dialog;
		
		public SDHandlingScene()
		{
			isDrawing = false;
		}
		
		public void onCreate()
		{
			ErrorCode.setCodeScene(ErrorCode.CODE_SCENE_SDHANDLING);
			dialog = new DialogBox();

			menu = new SDHandlingMenu(this);
			menu.create();
			pipline = new Pipline();
			pipline.add(new CleanDisplay(tordetra.ui.Graphics.getColorOfRGB(FieldConfig.BACK_COLOR_R, FieldConfig.BACK_COLOR_G, FieldConfig.BACK_COLOR_B)));
			pipline.add(new SDHandlingMenuControl(this));
			pipline.add(new SDHandlingMenuDialogBoxControl(this));
			pipline.add(new SDHandlingMenuUpdate(this));
			pipline.add(new SDHandlingMenuView(this));
			pipline.add(new SDHandlingMenuDialogBoxView(this));
			pipline.add(new SoftKeyMenuUpdate(this));
			LoadDisplayThread.getInstance().end();
		}
		
		public void onDispose()
		{
			Ellicia.gameThread.canvas.setSoftLabel(1, null);
			Ellicia.gameThread.canvas.setSoftLabel(2, null);
			LoadDisplayThread.getInstance().start();
			menu.dispose();
			menu = null;
			pipline.dispose();
			pipline = null;
		}
		
		public void onExecute(GameThread gt)
		{
			if (isDrawing)
			{
				return;
			}
			
			// Exceptions from any job are printed and the lock is always released, so one failing
			// frame does not propagate out of onExecute.
			try
			{
				gt.g.Lock();
				pipline.onExecute(gt);
			}
			catch( System.Exception e )
			{
				ExMethod.printStackTrace(e);
			}
			finally
			{
				gt.g.unlock(true);
				isDrawing = false;
			}
		}
		
		public void disposeField()
		{
		}
		
		public void onPause()
		{
		}
	}
}
