namespace com.tordetra.fs {

    /// <summary>
    /// Collects what is written in the java.io.OutputStream buffer and writes it to the file of
    /// the storage on flush and close.
    /// </summary>
    public class SDOutputStream : java.io.OutputStream {

        private string mPath;

        public SDOutputStream(string path) {
            mPath = path;
        }

        public override void flush() {
            System.IO.File.WriteAllBytes(mPath, m_memory.ToArray());
        }

        public override void close() {
            flush();
            base.close();
        }
    }
}

/* End of File */
