/*
 * Job that, each time it runs, sets soft key 1 to the return label, clears soft key 2 and returns
 * true.
 */
namespace com.garnorex.ellicia.framework.job.charactercreate
{
	using GameThread = com.garnorex.ellicia.GameThread;
	using Job = com.garnorex.ellicia.framework.job.Job;

	public class SoftKeyMenuUpdate : Job
	{

		private const string RETURN_LABEL = "戻る";

		private bool isUpdate;

		public virtual string errorName()
		{
			return "SoftKeyMenuUpdate";
		}

		public SoftKeyMenuUpdate() : base()
		{
			isUpdate = true;
		}

		public virtual bool onExecute(GameThread gt)
		{

			if(isUpdate)
			{
				gt.canvas.setSoftLabel(1, RETURN_LABEL);
				gt.canvas.setSoftLabel(2, null);
				isUpdate = false;
			}

			gt.canvas.setSoftLabel(1 , RETURN_LABEL);
			gt.canvas.setSoftLabel(2 , null);

			return true;
		}
	}
}
