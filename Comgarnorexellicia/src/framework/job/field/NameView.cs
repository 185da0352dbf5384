/*
 * Draws overhead labels for characters each frame. subType 2 characters and the player get names,
 * chat text and fort battle team icons, and subType 3 characters get an attack percentage gauge.
 * Name drawing depends on configuration switches, but an active fort battle forces names on.
 * Nothing at all is drawn while the field menu or the dialog is full screen.
 */
using System;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.configuration;
namespace com.garnorex.ellicia.framework.job.field
{
    using Job = com.garnorex.ellicia.framework.job.Job;
	
	public class NameView : Job
	{
		public System.String errorName()
		{
			return "NameView";
		}
		
		public NameView(FieldScene fs)
		{
			fieldScene = fs;
		}
		
		public  bool onExecute(GameThread gt)
		{
            bool notDrawName = false;
            // The all-names-off switch is ignored during an active fort battle.
            if (!fieldScene.fieldFortBattle.isActive && Configuration.ON == Configuration.PARAMETERS[Configuration.ID_NAME_VIEW_ALL_OFF - 1].value)
            {
                notDrawName = true;
            }
            if (fieldScene.fieldMenu.IsFullScreen() || fieldScene.dialog.isFullScreen())
            {
                return true;
            }
            // Walks the scene's characters as a linked list through next; characters of any other
            // subType get nothing drawn.
            for (CharacterBase cb = this.fieldScene.allCharacterList.character; cb != null; cb = cb.next)
            {
                if (2 == cb.subType)
                {
                    if (!notDrawName)
                    {
                        if (fieldScene.fieldFortBattle.isActive || Configuration.ON == Configuration.getValue(Configuration.ID_NAME_VIEW_OTHER_PC))
                        {
                            cb.drawName(fieldScene.fieldCamera, gt.g);
                        }
                    }
                    // Chat text and team icons do not depend on the name switches.
                    cb.drawChatTextOnHead(fieldScene.fieldCamera, gt.g);
                    if (fieldScene.fieldFortBattle.isDrawUi())
                    {
                        cb.drawFortBattleTeamColorIcon(fieldScene, fieldScene.fieldCamera, gt.g);
                    }
                }
                else
                {
                    if (3 == cb.subType)
                    {
                        cb.drawAttackPercentageGauge(fieldScene, fieldScene.fieldCamera, gt.g);
                    }
                }
            }
            // The player is handled after the list, with its own name switch ID_NAME_VIEW_PC in
            // place of the other-PC switch.
            if (!notDrawName)
            {
                if (fieldScene.fieldFortBattle.isActive || Configuration.ON == Configuration.getValue(Configuration.ID_NAME_VIEW_PC))
                {
                    fieldScene.pc.drawName(fieldScene.fieldCamera, gt.g);
                }
            }
            fieldScene.pc.drawChatTextOnHead(fieldScene.fieldCamera, gt.g);
            if (fieldScene.fieldFortBattle.isDrawUi())
            {
                fieldScene.pc.drawFortBattleTeamColorIcon(fieldScene, fieldScene.fieldCamera, gt.g);
            }
            return true;
		}
		
		private FieldScene fieldScene;
	}
}
