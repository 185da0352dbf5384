/*
 * Asks the resource server for two 32-bit values: the current data version, which is compared with
 * the local one, and an app update flag.
 */
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.media;

namespace com.garnorex.ellicia
{
    public class VersionCheck
    {
        public enum ERROR
        {
            NONE,
            VERSION,
            CONNECTION
        };
        private static int BIT_SIZE = 32;
        public static int version;

        /// <summary>
        /// Versionを調べる
        /// </summary>
        public static VersionCheck.ERROR execute()
        {
            NetworkResourceRequest ret = new NetworkResourceRequest();
            IDResource res = new IDResource(0, null);
            ret.openAsGET("version_a", res, false);
            // An empty reply means the request failed, and it is reported as CONNECTION before any
            // value is read.
            if (res.data.Length == 0)
            {
                return VersionCheck.ERROR.CONNECTION;
            }
            int serverVersion = res.readUnsignedInt(BIT_SIZE);
            version = 171;
           Tools.trace("MyVersion:" + version);
           Tools.trace("ServerVersion:" + serverVersion);

            // Only a newer server version is an error: with the local value 171, a server value of
            // 172 gives VERSION, while 171 or lower gives NONE.
            if (version < serverVersion)
            {
                return VersionCheck.ERROR.VERSION;
            }
            return VersionCheck.ERROR.NONE;
        }

        /// <summary>
        /// Androidアプリケーションのアップデートをおすすめします
        /// </summary>
        public static VersionCheck.ERROR AppUpdateCheck()
        {
            NetworkResourceRequest ret = new NetworkResourceRequest();
            IDResource res = new IDResource(0, null);
            ret.openAsGET("app_update", res, false);
            if (res.data.Length == 0)
            {
                return VersionCheck.ERROR.CONNECTION;
            }
            int serverVersion = res.readUnsignedInt(BIT_SIZE);
            // Only the value 1 asks for an app update; every other value gives NONE.
            if (serverVersion == 1)
            {
                return VersionCheck.ERROR.VERSION;
            }
            return VersionCheck.ERROR.NONE;
        }
    }
}
