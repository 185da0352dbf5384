/*
 * Downloads resource files with HTTP GET into an IDResource, optionally unzipping them. openAsGET
 * and opensAsGET build the URL with cdnResourceUrl, call execute, and copy the bytes into the
 * resource. execute rethrows failures after tracing them, but the open methods catch them. For
 * resources with an id, the key is mapped through a static id-to-file-name table that is loaded
 * from a zipped list on first use.
 */
namespace com.garnorex.ellicia.network
{
	using System;
	using System.Collections.Generic;
	using HttpConnection = com.tordetra.io.HttpConnection;
	using NetCon = com.garnorex.ellicia.config.NetworkConfig;
	using Resource = com.garnorex.ellicia.media.Resource;
	using IDResource = com.garnorex.ellicia.media.IDResource;

	public class NetworkResourceRequest
	{
		/// <summary>
		/// Upper limit in bytes for a reported content length; larger or negative lengths are
		/// rejected before the buffer is sized.
		/// </summary>
		private static int MAX_SIZE = 1000000;

		public static string REQUEST_PROPERTY_CONTENT_TYPE = "Content-Type";

		public static string CONTENT_TYPE = "application/x-www-form-urlencoded";

		public static int HTTP_RESPONSE_OK = 200;

		public bool isConnecting;

		private Resource responseData;

		/// <summary>
		/// Id-to-file-name map shared by all instances, built by createFileIdList either directly
		/// or on first lookup.
		/// </summary>
		private static Dictionary<string, string> fileIdList;


		public NetworkResourceRequest()
		{
			isConnecting = false;
			responseData = null;
		}

		/// <summary>
		/// Reads into the existing responseData buffer, and with isResize sizes that buffer from
		/// the content length first. A range is read only when neither offset nor size is -1;
		/// otherwise the whole buffer is filled. Errors are traced and rethrown after the finally
		/// block closes the stream and connection.
		/// </summary>
		private void execute(string url, int offset, int size, bool isResize)
		{
			HttpConnection connection = null;
			java.io.InputStream inputStream = null;
			try
			{
				connection = javax.microedition.io.Connector.open(url, 0, true);
				connection.setRequestMethod(1);
				connection.connect();

				Thread.@yield();

				if (isResize)
				{
					long contentLength = connection.getLength();
					if (contentLength < 0 || contentLength > MAX_SIZE)
					{
						throw new System.IO.IOException("invalid content length: " + contentLength);
					}
					responseData.setDataSize(contentLength);
				}
				inputStream = connection.openInputStream();
				if (-1 != offset && -1 != size)
				{
					inputStream.read(ref responseData.data, offset, size);
				}
				else
				{
					inputStream.read(ref responseData.data);
				}
				inputStream.close();
				inputStream = null;
				connection.close();
				connection = null;
			}
			catch (Exception e)
			{
				showFailedToGetFile(url);
				throw e;
			}
			finally
			{
				if (inputStream != null)
				{
					try
					{
						inputStream.close();
					}
					catch (Exception e)
					{
						ExMethod.printStackTrace(e);
					}
					inputStream = null;
				}
				if (connection != null)
				{
					try
					{
						connection.close();
					}
					catch (Exception e)
					{
						ExMethod.printStackTrace(e);
					}
					connection = null;
				}
				Tools_common.SystemGCCollect();
			}
		}

		/// <summary>
		/// Sizes responseData from the response length before reading, so callers pass a freshly
		/// created Resource. A negative length or one above MAX_SIZE throws.
		/// </summary>
		private void execute(string url)
		{
			Tools.trace("NetworkResourceRequest.execute url=" + url);
			HttpConnection connection = null;
			java.io.InputStream inputStream = null;
			try
			{
				connection = javax.microedition.io.Connector.open(url, 0, true);
				connection.setRequestMethod(1);
				connection.connect();
				long length = connection.getLength();
				if (length < 0 || length > MAX_SIZE)
				{
					throw new System.IO.IOException("invalid content length: " + length);
				}
				responseData.setDataSize(length);
				inputStream = connection.openInputStream();
				inputStream.read(ref responseData.data);
				inputStream.close();
				inputStream = null;
				connection.close();
				connection = null;
				if (LoadingScreen.Instance != null)
				{
					LoadingScreen.Instance.addMiniGauge();
				}
			}
			catch (Exception e)
			{
				showFailedToGetFile(url);
				throw e;
			}
			finally
			{
				if (inputStream != null)
				{
					try
					{
						inputStream.close();
					}
					catch (Exception e)
					{
						ExMethod.printStackTrace(e);
					}
					inputStream = null;
				}
				if (connection != null)
				{
					try
					{
						connection.close();
					}
					catch (Exception e)
					{
						ExMethod.printStackTrace(e);
					}
					connection = null;
				}
			}
		}

		private void showFailedToGetFile(string url)
		{
			Tools.trace("failed to download the file:" + url);
		}

		/// <summary>
		/// Appends to RESOURCE_SERVER the mapped file name for resources with an id, or the key
		/// itself otherwise. An id whose key is missing from the table also falls back to the key.
		/// </summary>
		private string cdnResourceUrl(string key, IDResource res)
		{
			string url = NetCon.RESOURCE_SERVER;
			if(res.id != null)
			{
				Tools.trace("id,file=" + res.id + "," + key);
				string fileName = convertResourceIdToFileName(key);
				url = url + (fileName.Equals("") ? key : fileName);
				if(fileName.Equals(""))
				{
					Tools.trace("file id[" + key + "] is not found in the fileIdList");
					Tools.trace("it will be downloaded from old resource server");
				}
			}
			else
			{
				url = url + key;
			}
			return url;
		}

		/// <summary>
		/// With isZip, the raw download is kept in zipData and the unzipped bytes go to data. Any
		/// failure is only logged, and isConnecting is cleared in every case.
		/// </summary>
		public virtual void openAsGET(string key, IDResource res, bool isZip = true)
		{
			Tools.trace("openAsGET() key=" + key);
			isConnecting = true;
			string url = cdnResourceUrl(key, res);
			responseData = new Resource(0);

			try
			{
				execute(url);
				if(isZip)
				{
					res.zipData = responseData.data;
					res.data = ((sbyte[]) (object)Tools_common.ReadZipArray((byte[]) (object)responseData.data));
				}
				else
				{
					res.data = responseData.data;
				}
			}
			catch (Exception e)
			{
				ExMethod.printStackTrace(e);
				Tools_common.SystemGCCollect();
			}
			finally
			{
				isConnecting = false;
			}
		}

		/// <summary>
		/// Works like openAsGET without unzipping; failures are swallowed without a log.
		/// </summary>
		public virtual void opensAsGET(string path, IDResource res)
		{
			isConnecting = true;
			string url = cdnResourceUrl(path, res);
			responseData = new Resource(0);

			try
			{
				execute(url);
				res.data = responseData.data;
			}
			catch (Exception)
			{
			}
			isConnecting = false;
		}

		/// <summary>
		/// Replaces the table with an empty one before downloading, so if the download fails,
		/// lookups find nothing and the list is not fetched again. Each line is split on commas,
		/// and the first two fields become the key and the file name; a repeated key makes
		/// Dictionary.Add throw.
		/// </summary>
		public static void createFileIdList()
		{
			fileIdList = new Dictionary<string,string>();
			byte[] buffer = Tools_common.DownloadResource("idfilelist.txt");
			if(buffer == null)
			{
				return;
			}
			byte[] tmpResource = (byte[])(object)Tools_common.ReadZipArray(buffer);
			// Carriage returns are removed so CRLF and LF line ends both split on '\n'; empty
			// lines yield fewer than two fields and are skipped.
			string resourceList = System.Text.Encoding.UTF8.GetString(tmpResource) + "\r\n";
			resourceList = resourceList.Replace("\r", "");
			foreach(string str in resourceList.Split( '\n' ))
			{
				string[] map = str.Split( ',' );
				if(2 <= map.Length)
				{
					fileIdList.Add(map[0], map[1]);
				}
			}
			tmpResource = null;
			resourceList = null;
			Tools_common.SystemGCCollect();
		}

		/// <summary>
		/// Loads the table on first use; a key that is not found returns an empty string, which
		/// cdnResourceUrl treats as missing.
		/// </summary>
		private string convertResourceIdToFileName(string idStr)
		{
			if(fileIdList == null)
			{
				Tools.trace("alert:fileIdList is null");
				createFileIdList();
			}
			string url = null;
			if(fileIdList.TryGetValue(idStr, out url))
			{
				Tools.trace("key[" + idStr + "] is found. value=" + url);
			}
			if(url == null)
			{
				Tools.trace("value is null. it changes to ''");
				url = "";
			}
			return url;
		}
	}
}
