/*
 * Draws the party panel each frame only when the hide-all-UI parameter is OFF, the party UI
 * parameter is ON and the field menu is not full screen.
 */
using System;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.configuration;
namespace com.garnorex.ellicia.framework.job.field
{
    using Job = com.garnorex.ellicia.framework.job.Job;
	
	public class PartyView : Job
	{
		public System.String errorName()
		{
			return "PartyView";
		}
		
		public PartyView(FieldScene fs)
		{
			fieldScene = fs;
		}
		public  bool onExecute(GameThread gt)
		{
            // PARAMETERS is indexed by configuration ID minus one.
            if (Configuration.PARAMETERS[Configuration.ID_UI_NODRAW - 1].value == Configuration.OFF)
            {
                if (Configuration.PARAMETERS[Configuration.ID_UI_PARTY - 1].value == Configuration.ON)
                {
                    if (!fieldScene.fieldMenu.IsFullScreen())
                    {
                        fieldScene.fieldParty.draw(gt.g);
                    }
                }
            }
			return true;
		}
		
		private FieldScene fieldScene;
	}
}
