namespace com.tordetra.media {

    /// <summary>
    /// Sound data handed to an AudioPresenter; the game's AudioManager does the playing.
    /// </summary>
    public class MediaSound {

        private sbyte[] mData;
        private bool mUsed = false;

        public MediaSound(sbyte[] data) {
            mData = data;
        }

        public void use() {
            mUsed = true;
        }

        public void dispose() {
            mUsed = false;
            mData = null;
        }
    }
}

/* End of File */
