/*
 * Scene that runs account certification on a background thread and, when it succeeds, the account
 * config request, polling each frame until that thread finishes and then switching to TitleScene.
 */
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.network.protocol.set;
using Java.Lang;

namespace com.garnorex.ellicia.framework.scene
{
	public class LoadNetworkDataScene : Scene
	{
		private GameServerHttpConnector gameServerConnector;
		/// <summary>
		/// 0 = not started, 1 = worker running, 2 = worker done; volatile because Init writes it on
		/// the worker thread while onExecute reads it on the game thread.
		/// </summary>
		private volatile int initState;

		public LoadNetworkDataScene()
		{
			gameServerConnector = new GameServerHttpConnector(com.garnorex.ellicia.config.NetworkConfig.GAME_SERVER);
		}

		public void onCreate()
		{
			ErrorCode.setCodeScene(ErrorCode.CODE_SCENE_LOAD_NETWORKDATA);
		}

		public void onDispose()
		{
		}

		public void onExecute(GameThread gt)
		{
			Tools.trace("LoadNetWorkDataScene:onExecute()");
			switch (initState)
			{
				case 0:
					Tools_common.timeMeasurerStart("LoadNetWorkDataScene:onExecute()");
					initState = 1;
					System.Threading.Thread initThread = new System.Threading.Thread(new System.Threading.ThreadStart(Init));
					initThread.Start();
					break;
				case 1:
					break;
				case 2:
					Tools_common.timeMeasurerStop();
					gt.reserveScene = new TitleScene();
					break;
			}
		}

		public void Init()
		{
			LoadDisplayThread.getInstance().setMessage(LoadDisplayThread.MES_NOW_LOADING);
			AccountCertification accountCertification = new AccountCertification();
			gameServerConnector.add(accountCertification);
			gameServerConnector.request(false);
			// Config is requested only after a successful certification; initState still becomes 2
			// either way, so the scene moves on even when certification fails.
			if (accountCertification.result)
			{
				AccountConfigRequest accountConfigRequest = new AccountConfigRequest();
				gameServerConnector.add(accountConfigRequest);
				gameServerConnector.request(false);
			}
			initState = 2;
		}
		public void disposeField()
		{
		}

		public void onPause()
		{
		}
	}
}
