/*
 * Wraps a System.Threading.Thread behind Java-style names. The inner thread is created in the
 * constructor and only runs after Start or start, which do the same thing.
 */
using System.Threading;

namespace com.garnorex.ellicia
{
	/**ja 
	 * java.lang.Threadのかわり*/
	/** en the java.lang.Thread instead*/
	public class Thread
	{

		public const int MIN_PRIORITY=1;
		public const int MAX_PRIORITY=2;
		
		public Thread(Runnable run){
			m_thread = new System.Threading.Thread (new ThreadStart(run.run));
		}

		// System.Threading-style forms: a method or lambda runs on the new thread.
		public Thread(ThreadStart start){
			m_thread = new System.Threading.Thread (start);
		}

		public static void Sleep(int mtime){
			System.Threading.Thread.Sleep(mtime);
		}

		public bool IsAlive { get { return m_thread.IsAlive; } }

		public void Start(){
			m_thread.Start ();
		}

		public static void sleep(long mtime){
			// Sleeps through Tools_common.ThreadSleep, while Sleep calls the .NET thread directly.
			// The long is cast to int before the call.
			Tools_common.ThreadSleep((int)mtime);
		}

		public static void yield(){
			System.Threading.Thread.Yield();//Sleepをさせるとカクカクしたのでとりあえずこれで
		}

		/**
		 * スレッド動作中か確認する
		 * true スレッド動作中
		 * false スレッド終了
		 */
		/**
		 * check during thread operation
		 * true Thread Running
		 * false thread end
		 */
		public bool isAlive(){
			return m_thread.IsAlive;
		}
		
		/**
		 * スレッドの優先順位を設定
		 * @param 1最低 2最高
		 */
		/**
		 * set the thread priority
		 * @param 1Lowest 2 highest
		 */
		public void setPriority(int priority){
			// Only 1 and 2 are mapped, to Lowest and Highest; any other value leaves the priority
			// unchanged.
			switch (priority) {
				case MIN_PRIORITY:
					m_thread.Priority = System.Threading.ThreadPriority.Lowest;
					break;
				case MAX_PRIORITY:
					m_thread.Priority = System.Threading.ThreadPriority.Highest;
					break;
			}
		}
		
		/**
		 * スレッドスタート
		 */
		/**
		 * Thread Start
		 */
		public void start(){
			m_thread.Start ();				
		}

		private System.Threading.Thread m_thread;
	}
}
