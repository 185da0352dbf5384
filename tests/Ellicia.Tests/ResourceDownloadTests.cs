/*
 * Serves a one-entry zip from a loopback HttpListener, points NetworkConfig's resource server at
 * it, then checks that DownloadResource returns the archive's bytes unchanged and that
 * ReadZipArray gives back the entry's text.
 */
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using com.garnorex.ellicia;
using com.garnorex.ellicia.config;
using Xunit;

namespace Ellicia.Tests
{
	// Resources come zipped from NetworkConfig.RESOURCE_SERVER: DownloadResource fetches one and
	// ReadZipArray unpacks it.
	[Collection("GameSettings")]
	public class ResourceDownloadTests
	{
		[Fact]
		public void DownloadsAndUnzipsResourceFromServer()
		{
			byte[] content = Encoding.UTF8.GetBytes("1,field001\r\n2,field002\r\n");
			var zipped = new MemoryStream();
			// leaveOpen true keeps zipped usable after the archive is disposed, and disposing
			// writes the archive's directory, so ToArray must come after this block.
			using (var archive = new ZipArchive(zipped, ZipArchiveMode.Create, true))
			using (Stream entry = archive.CreateEntry("idfilelist.txt").Open())
			{
				entry.Write(content, 0, content.Length);
			}
			byte[] zipBytes = zipped.ToArray();

			string server = "http://127.0.0.1:" + Programs.FreePort() + "/";
			using var listener = new HttpListener();
			listener.Prefixes.Add(server);
			listener.Start();
			Task serve = Task.Run(() =>
			{
				// GetContext is called once, so one request is answered and then the task ends.
				HttpListenerContext context = listener.GetContext();
				// Only /idfilelist.txt gets 200 and the zip; a wrongly joined URL gets 404.
				int status = context.Request.Url.AbsolutePath == "/idfilelist.txt" ? 200 : 404;
				context.Response.StatusCode = status;
				if (status == 200)
				{
					context.Response.OutputStream.Write(zipBytes, 0, zipBytes.Length);
				}
				context.Response.Close();
			});

			// network.txt sets the server as a "KEY=value" line.
			var configure = new Configure();
			configure.create(new java.io.InputStream(Encoding.UTF8.GetBytes("RESOURCE_SERVER=" + server + "\r\n")));
			NetworkConfig.setParametersFromConfigure(configure);

			byte[] downloaded = Tools_common.DownloadResource("idfilelist.txt");
			serve.Wait(10000);

			Assert.Equal(zipBytes, downloaded);
			Assert.Equal(content, Tools_common.ReadZipArray(downloaded));
		}
	}
}
