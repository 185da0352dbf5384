using System;
using System.IO;
using com.garnorex.ellicia;

namespace com.tordetra.fs {

    /// <summary>
    /// A folder of a storage device: a directory on disk whose files are named by the caller.
    /// </summary>
    public class Folder {

        private string mPath;

        public Folder(string path) {
            mPath = path;
        }

        /// <summary>
        /// Throws FileNotFoundException when there is no such file; callers test existence so.
        /// </summary>
        public File getFile(string name) {
            string path = mPath + "/" + name;
            if (!System.IO.File.Exists(path)) {
                throw new FileNotFoundException(path);
            }
            return new File(path, name);
        }

        /// <summary>
        /// Free space of the storage in KB (Tools.GetFreeSpaceSD).
        /// </summary>
        public int getFreeSize() {
            return Tools.GetFreeSpaceSD();
        }

        /// <summary>
        /// Makes a new empty file; throws IOException when it already exists.
        /// </summary>
        public File createFile(string name, FileAttribute[] attributes) {
            string path = mPath + "/" + name;
            new FileStream(path, FileMode.CreateNew, FileAccess.Write).Dispose();
            return new File(path, name);
        }

        public File[] getFiles() {
            string[] paths = Directory.GetFiles(mPath);
            File[] files = new File[paths.Length];
            for (int i = 0; i < paths.Length; i++) {
                files[i] = new File(paths[i], Path.GetFileName(paths[i]));
            }
            return files;
        }
    }
}

/* End of File */
