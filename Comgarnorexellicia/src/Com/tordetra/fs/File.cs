using com.tordetra.io;

namespace com.tordetra.fs {

    /// <summary>
    /// A file of a Folder.
    /// </summary>
    public class File {

        private string mFullPath;
        private string mName;

        public File(string fullPath, string name) {
            mFullPath = fullPath;
            mName = name;
        }

        /// <summary>
        /// The path inside the folder, e.g. "/12" plus the extension.
        /// </summary>
        public string getPath() {
            return "/" + mName;
        }

        public void delete() {
            System.IO.File.Delete(mFullPath);
        }

        /// <summary>
        /// The entity opens its streams by path; whether it is read or written follows from the
        /// stream the caller opens.
        /// </summary>
        public FileEntity open(int mode) {
            return new FileEntity(mFullPath);
        }
    }
}

/* End of File */
