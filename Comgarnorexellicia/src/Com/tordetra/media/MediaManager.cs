using java.io;

namespace com.tordetra.media {

    public class MediaManager {

        /// <summary>
        /// Takes the whole stream's data; the stream is left to its owner to close.
        /// </summary>
        public static MediaImage getImage(InputStream @is) {
            return new MediaImage(@is.readBytes());
        }

        public static MediaSound getSound(sbyte[] data) {
            return new MediaSound(data);
        }
    }
}

/* End of File */
