/*
 * Base for thread work; subclasses override run, which is empty by default.
 */
namespace com.garnorex.ellicia
{
	/**ja java.lang.Threadで実行するRunnableの代わり*/
	/**en Runnable instead of running in the java.lang.Thread*/
	public class Runnable
	{
		public virtual void run(){}
	}
}
