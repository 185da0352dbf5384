/*
 * Opens resources by name. File paths yield in-memory InputStreams read from a zip archive, and
 * URLs yield HTTP or socket connection objects with only the URL set.
 */
using com.garnorex.ellicia;
using java.util;
using java.io;
using com.tordetra.io;

namespace javax.microedition.io
{
    public class Connector
    {
        public const int READ_WRITE = 0;

        public static InputStream openInputStream(string path)
        {
            // The whole file is loaded into memory before the stream is returned.
            byte[] buf = Tools_common.ReadBufferFromZipFile(path);
            return new InputStream(buf);
        }

        public static HttpConnection open(string url, int type, bool flag)
        {
            // type and flag are not used; only url reaches the connection.
            HttpConnection http = new HttpConnection();
            http.setURL(url);
            
            return http;
        }

        public static SocketConnection open(string url)
        {
            SocketConnection conn = new SocketConnection();
            conn.setURL(url);
            return conn;
        }
    }
}
