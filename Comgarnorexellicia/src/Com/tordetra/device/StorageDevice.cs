using System;
using System.IO;
using com.garnorex.ellicia;
using com.tordetra.fs;

namespace com.tordetra.device {

    /// <summary>
    /// A storage device ("/ext0" is the SD card). Its folder for the application is the game's
    /// cache folder, Global_each_platform.GetCachePath(), which other code also reads through
    /// System.IO, so both see the same files.
    /// </summary>
    public class StorageDevice {

        private string mName;
        private string mPath;

        private StorageDevice(string name, string path) {
            mName = name;
            mPath = path;
        }

        public static StorageDevice getInstance(string name) {
            return new StorageDevice(name, Global_each_platform.GetCachePath());
        }

        /// <summary>
        /// The device can be used when its folder exists or can be made.
        /// </summary>
        public bool isAccessible() {
            try {
                Directory.CreateDirectory(mPath);
                return true;
            } catch (Exception) {
                return false;
            }
        }

        public bool isWritable() {
            return (System.IO.File.GetAttributes(mPath) & FileAttributes.ReadOnly) == 0;
        }

        public bool isReadable() {
            try {
                Directory.GetFiles(mPath);
                return true;
            } catch (Exception) {
                return false;
            }
        }

        public Folder getFolder(AccessToken accessToken) {
            return new Folder(mPath);
        }
    }
}

/* End of File */
