namespace com.tordetra.fs {

    /// <summary>
    /// Right to a folder of a storage device, as StarStorageService issues it.
    /// </summary>
    public class AccessToken {

        private int mAccess;
        private int mShare;

        public AccessToken(int access, int share) {
            mAccess = access;
            mShare = share;
        }
    }
}

/* End of File */
