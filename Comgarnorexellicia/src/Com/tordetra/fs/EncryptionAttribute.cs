namespace com.tordetra.fs {

    /// <summary>
    /// Kept as an attribute only: the files are written as the code gives them.
    /// </summary>
    public class EncryptionAttribute : FileAttribute {

        private bool mEncryption = false;

        public EncryptionAttribute() {
        }

        public void setEncryption(bool encryption) {
            mEncryption = encryption;
        }
    }
}

/* End of File */
