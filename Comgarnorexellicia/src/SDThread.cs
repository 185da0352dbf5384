/*
 * Reads SD resources once on its own thread. isTerminated turns true when sdResConnector.read()
 * returns, so callers can poll it to know the read is over.
 */
using com.garnorex.ellicia.media.sd;

namespace com.garnorex.ellicia
{
    public class SDThread : Runnable
    {
        public static SDResourceConnector sdResConnector = new SDResourceConnector();

        private Thread thread;

        public bool isTerminated;

        public SDThread()
        {
            this.thread = new Thread(this);
            this.isTerminated = false;
        }

        public void start()
        {
            this.thread.setPriority(1);
            this.thread.start();
        }

        public override void run()
        {
            sdResConnector.read();
            this.isTerminated = true;
        }
    }
}
