/*
 * Per-frame job that calls update on the field scene's fieldFortBattle, so the fort battle
 * advances once for each execution of this job.
 */
using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.framework.job.field
{
	public class FortBattleUpdate : Job
	{
		public string errorName()
		{
			return "FortBattleUpdate";
		}
		
		private com.garnorex.ellicia.framework.scene.FieldScene fieldScene;
		
		public FortBattleUpdate(com.garnorex.ellicia.framework.scene.FieldScene fs)
		{
			fieldScene = fs;
		}
		public bool onExecute(GameThread gt)
		{
			fieldScene.fieldFortBattle.update();
			return true;
		}
	}
}
