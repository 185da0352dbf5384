/*
 * Runs the periodic network work on its own thread. Each loop asks the game server TCP connector
 * for a request when no connection is busy, then sends a resource request when one is pending, and
 * paces itself to intervalTime whenever a request was made. Setting terminator, or a suspend of
 * the activity, ends the loop after one last TCP request if that connector is not finished. isEnd
 * then shows that the thread is done.
 */
using System;
using com.garnorex.ellicia.network;

namespace com.garnorex.ellicia
{
    public class NetworkThread : Runnable
    {
		public static com.garnorex.ellicia.network.GameServerTCPConnector gameServerTCPConnector = new com.garnorex.ellicia.network.GameServerTCPConnector(com.garnorex.ellicia.config.NetworkConfig.TCP_GAME_SERVER);
        public static com.garnorex.ellicia.network.NetworkResouceConnector netResConnector = new com.garnorex.ellicia.network.NetworkResouceConnector();
        private static long CONNECTING_WAIT_TIME = 100; // 0.1sec

        private Thread thread;
        private long intervalTime;
        public bool terminator;
        public bool isEnd;
        /// <summary>
        /// While this or Global.stopPeriodicConnection is set, no request is made and terminator is
        /// not checked, so the thread only sleeps and does not end.
        /// </summary>
        public bool isAbsolutelyWaitingFlag;

        public NetworkThread(long interTime)
        {
            this.intervalTime = interTime;
            this.terminator = false;
            this.isEnd = false;
            this.isAbsolutelyWaitingFlag = false;
            thread = new Thread(this);
        }

        public void start()
        {
            this.thread.setPriority(1);
            this.thread.start();
        }

        public override void run()
        {
            for (; ; )
            {
                bool isConnected = false;
                // この通信を行ったことにより待ち時間を設定するかのフラグ
                long setTime;
                setTime = SystemTool.currentTimeMillis(); // 通信時間取得

                if (!this.isAbsolutelyWaitingFlag && !Global.stopPeriodicConnection)
                {
                    try
                    {
                        // Both connectors are checked so that the two kinds of request do not
                        // overlap from this loop.
                        if (!gameServerTCPConnector.isConnecting
                            && !netResConnector.netResRequest.isConnecting
                        )
                        {   // TCPで通信していない
                            if (!gameServerTCPConnector.isEnd())
                            {
                                gameServerTCPConnector.request();
                                isConnected = true;
                                Thread.sleep( CONNECTING_WAIT_TIME ); // TCPが終了するまで待つ
                            }
                        }
                        // ゲームサーバー接続は優先的に処理したい ↑
                        if ( !gameServerTCPConnector.isConnecting
                            && !netResConnector.netResRequest.isConnecting
                            && netResConnector.isUpdate )
                        { // TCPで通信しておらず、なおかつ更新がある時
                            // The busy flags are read again because the TCP request above may
                            // still be running after its 100 ms wait.
                            netResConnector.request();
                            isConnected = true;
                            Thread.sleep( CONNECTING_WAIT_TIME );
                        }
                    }
                    catch (Exception localException)
                    {
                        ExMethod.printStackTrace(localException);
                    }

                    // terminator and the suspend flag are only checked here, after this loop's
                    // requests have been made.
                    if ((this.terminator) || (com.garnorex.android.Activity1.mSuspendFlag))
                    {
                        if (gameServerTCPConnector.isEnd())
                        {
                            break;
                        }
                        else
                        {	// TCP/IPを最後に通信する
                            gameServerTCPConnector.request();
                        }
                        break;
                    }
                }
                Thread.@yield();
                try
                {
                    // 通信しているスレッドが最優先なので、待つ時間を指定する。
                    if (isConnected)
                    {
                        // 終了時間-開始時間で通信時間取得
                        long sleepTime = this.intervalTime - 
                            ( SystemTool.currentTimeMillis() - setTime );
                        // Example: with an intervalTime of 1000, a loop that took 350 ms sleeps
                        // 650 ms, while a loop that took 1200 ms does not sleep.
                        if ( sleepTime > 0 ){	// マイナスだったらここで回復
                            Thread.sleep( sleepTime );
                        }
                    }
                    else
                    {   // 通信していない場合でも少し待たないとスレッドが回らない
                        Thread.sleep( CONNECTING_WAIT_TIME );
                    }
                }
                catch (Exception localException)
                {
                    ExMethod.printStackTrace(localException);
                }
            }
            // Set only after the loop breaks, so callers can wait on it after setting terminator.
            this.isEnd = true;
        }
    }
}
