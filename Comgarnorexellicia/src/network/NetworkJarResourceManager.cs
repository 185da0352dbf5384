/*
 * Loads a jar resource over the network and opens it as the inflater that the JarResourceManager
 * base class uses. create waits until neither the resource request nor the game-server connection
 * is busy, then downloads the jar path and wraps the bytes; dispose releases the downloaded
 * resource before the base cleanup.
 */
namespace com.garnorex.ellicia.network
{
	using System;
	using NetCon = com.garnorex.ellicia.config.NetworkConfig;
	using IDResource = com.garnorex.ellicia.media.IDResource;
	using Extension = com.garnorex.ellicia.data.Extension;
	using JarResourceManager = com.garnorex.ellicia.media.JarResourceManager;

	public class NetworkJarResourceManager : JarResourceManager
	{
		public IDResource resource;


		public NetworkJarResourceManager()
		{
			resource = null;
		}

		public override bool create(string path)
		{
			resource = new IDResource(0, null);
			java.io.InputStream nis = null;

			// Yields and retries until both connections are idle, so the download never overlaps a
			// game-server round or another resource request.
			while (true)
			{
				if (!NetworkThread.netResConnector.netResRequest.isConnecting && !NetworkThread.gameServerTCPConnector.isConnecting)
				{
					// Downloads without decompression. Download errors are swallowed inside
					// opensAsGET, so any failure shows up when the inflater is built.
					NetworkThread.netResConnector.netResRequest.opensAsGET(path + Extension.JAR_EXTENSION, resource);

					if (resource != null)
					{
						nis = resource.getInputStream();
						try
						{
							jarInflater = new com.tordetra.util.JarInflater(nis);
							nis.close();
							nis = null;
							break;
						}
						catch (Exception e)
						{
							if (Ellicia.isDebug)
							{
								SystemTool.println(e);
								ExMethod.printStackTrace(e);
							}
							// A failure to build the inflater ends create with false. Otherwise
							// the loop breaks and create returns true.
							return false;
						}
						finally
						{
							if (nis != null)
							{
								try
								{
									nis.close();
								}
								catch (Exception e)
								{
									ExMethod.printStackTrace(e);
								}
								nis = null;
							}
							Tools_common.SystemGCCollect();
						}
					}
				}
				Thread.@yield();
			}
			return true;
		}

		public override void dispose()
		{
			if (resource != null)
			{
				resource.dispose();
				resource = null;
			}
			base.dispose();
		}
	}
}
