/*
 * Per-frame drawing job that has the scene's field macro box draw its active icon onto the game
 * thread's graphics context, always returning true.
 */
using System;
using com.garnorex.ellicia.framework.scene;
namespace com.garnorex.ellicia.framework.job.field
{
    using Job = com.garnorex.ellicia.framework.job.Job;
	
	public class MacroBoxView : Job
	{
		public System.String errorName()
		{
			return "MacroBoxView";
		}
		
		public MacroBoxView(FieldScene fs)
		{
			fieldScene = fs;
		}
		
		public  bool onExecute(GameThread gt)
		{
            fieldScene.fieldMacroBox.drawActiveIcon(gt.g);
            return true;
		}
		
		private FieldScene fieldScene;
	}
}
