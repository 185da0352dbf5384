/*
 * Job bound to a field scene whose onExecute only returns true; the stored scene is never read.
 */
namespace com.garnorex.ellicia.framework.job.field
{
	public class SummonedMonsterView : Job
	{
		public string errorName()
		{
			return "SummonedMonsterView";
		}
		
		private com.garnorex.ellicia.framework.scene.FieldScene fieldScene;
		
		public SummonedMonsterView(com.garnorex.ellicia.framework.scene.FieldScene fc)
		{
			fieldScene = fc;
		}

		
		public bool onExecute(GameThread gt)
		{
			return true;
		}
	}
}
