namespace com.tordetra.fs {

    /// <summary>
    /// Reads a whole file of the storage into the java.io.InputStream buffer.
    /// </summary>
    public class SDInputStream : java.io.InputStream {

        private string mPath;

        public SDInputStream(string path) {
            mPath = path;
        }

        /// <summary>
        /// False when the file does not exist.
        /// </summary>
        public bool open() {
            if (!System.IO.File.Exists(mPath)) {
                return false;
            }
            m_buff = System.IO.File.ReadAllBytes(mPath);
            m_length = m_buff.Length;
            return true;
        }
    }
}

/* End of File */
