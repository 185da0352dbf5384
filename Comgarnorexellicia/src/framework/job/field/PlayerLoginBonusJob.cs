/*
 * Sends a login bonus request to the game server the first time moveToNewField accepts a field. It
 * opens the login bonus script once needStartScriptFlag is set and neither the field menu nor a
 * dialog is active.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui.field;
using com.garnorex.ellicia.ui.dialog;

namespace com.garnorex.ellicia.framework.job.field
{
	public class PlayerLoginBonusJob:Job
	{
		public string errorName()
		{
			return "PlayerLoginBonusJob";
		}
		
		public network.protocol.set.player.PlayerLoginBonus playerLoginBonus;
		
		private com.garnorex.ellicia.framework.scene.FieldScene fs;
		
		public bool needStartScriptFlag;
		
		private bool alreadyCheckConnectionFlag;
		
		public PlayerLoginBonusJob(com.garnorex.ellicia.framework.scene.FieldScene argFieldScene)
		{
			fs = argFieldScene;
		}
		
		public void moveToNewField(int fieldId)
		{
			if (!alreadyCheckConnectionFlag)
			{
				// The request is skipped only when the field is a tutorial field and its id is
				// also 573; once it is sent, alreadyCheckConnectionFlag blocks further sends.
				if (!com.garnorex.ellicia.ui.field.MiniMap.isTutorialField(fieldId) || fieldId != 573)
				{
					alreadyCheckConnectionFlag = true;
					playerLoginBonus = new com.garnorex.ellicia.network.protocol.set.player.PlayerLoginBonus(this);
					NetworkThread.gameServerTCPConnector.add(playerLoginBonus);
				}
			}
		}
		
		public void startScript()
		{
			// The flag is cleared first so the next onExecute does not open a second script
			// dialog.
			needStartScriptFlag = false;
			com.garnorex.ellicia.ui.dialog.ScriptDialog sd = new ScriptDialog(fs,"sc_loginbonus.bin", null);
			sd.create();
			fs.dialog.add(sd);
		}

		public bool onExecute(GameThread gt)
		{
			if(!fs.fieldMenu.isActive && !fs.dialog.isActive() && needStartScriptFlag)
			{
				startScript();
			}
			return true;
		}
	}
}
