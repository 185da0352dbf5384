/*
 * Offers a single shared instance for loading network resources as raw data, 3D objects or
 * streams. Every method goes through the shared resource request on NetworkThread, only once
 * neither it nor the game-server connection is busy. Data is decompressed by openAsGET's default.
 */
namespace com.garnorex.ellicia.network
{
	using System;
	using NetCon = com.garnorex.ellicia.config.NetworkConfig;
	using ResourceManager = com.garnorex.ellicia.media.ResourceManager;
	using IDResource = com.garnorex.ellicia.media.IDResource;
	using Object3D = com.tordetra.ui.graphics3d.Object3D;

	public class NetworkResouceManager
	{
		private static NetworkResouceManager networkResouceFactory = new NetworkResouceManager();

		public static NetworkResouceManager getInstance()
		{
			return networkResouceFactory;
		}

		/// <summary>
		/// Does not wait: returns null at once if either connection is busy, and null when the
		/// download yields no data.
		/// </summary>
		public virtual IDResource loadResource(string key, Integer id)
		{
			Tools.trace("NetworkResouceManager:loadResource key=" + key);
			if (!NetworkThread.netResConnector.netResRequest.isConnecting && !NetworkThread.gameServerTCPConnector.isConnecting)
			{
				IDResource res = new IDResource(0, id);

				NetworkThread.netResConnector.netResRequest.openAsGET(key, res);
				if (res.data.Length == 0)
				{
					return null;
				}
				return res;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Also gives up with null when busy, and returns null when the data is null or empty.
		/// Otherwise the downloaded bytes are parsed into an Object3D and the stream is closed.
		/// </summary>
		public virtual Object3D loadObject3D(string key, Integer id)
		{
			Tools.trace("NetworkResouceManager:loadObject3D key=" + key);
			IDResource res = new IDResource(0, id);
			Object3D obj = null;

			if (!NetworkThread.netResConnector.netResRequest.isConnecting && !NetworkThread.gameServerTCPConnector.isConnecting)
			{
				NetworkThread.netResConnector.netResRequest.openAsGET(key, res);
				if (res.data == null || res.data.Length == 0)
				{
					obj = null;
				}
				else
				{
					java.io.InputStream stream = res.getInputStream();
					obj = ResourceManager.loadObject3D(stream);
					try
					{
						stream.close();
						stream = null;
					}
					catch (Exception e)
					{
						ExMethod.printStackTrace(e);
					}
					finally
					{
						if (stream != null)
						{
							try
							{
								stream.close();
							}
							catch (Exception e)
							{
								ExMethod.printStackTrace(e);
							}
							stream = null;
						}
						Tools_common.SystemGCCollect();
					}
				}
			}
			return obj;
		}

		/// <summary>
		/// Unlike the two loaders above, this spins until both connections are idle, then
		/// downloads. It returns null on missing or empty data.
		/// </summary>
		public virtual java.io.InputStream open(string path, Integer id)
		{
			Tools.trace("NetworkResouceManager:open path=" + path);
			IDResource res = new IDResource(0, id);

			do
			{
			} while (NetworkThread.netResConnector.netResRequest.isConnecting || NetworkThread.gameServerTCPConnector.isConnecting);

			NetworkThread.netResConnector.netResRequest.openAsGET(path, res);

			if (res.data == null || res.data.Length == 0)
			{
				return null;
			}
			return res.getInputStream();
		}
	}
}
