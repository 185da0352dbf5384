/*
 * Creates a new AccessToken from the given access and share values on every call.
 */
namespace com.tordetra.fs {

    public class StarStorageService {

        public static AccessToken getAccessToken(int access, int share) {
            return new AccessToken(access, share);
        }
    }
}

/* End of File */
