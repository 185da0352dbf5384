using com.garnorex.ellicia;

namespace com.tordetra {

    /// <summary>
    /// The running application (Ellicia derives from it). terminate() ends the program the way the
    /// game's other exits do: GLView1 sees terminateFlag on its next frame without a dialog up and
    /// finishes the activity.
    /// </summary>
    public class StarApplication {

        private static StarApplication mThisStarApplication = null;

        public StarApplication() {
            mThisStarApplication = this;
        }

        /// <summary>
        /// The activity hosts the game, so when no application object was made one is made here.
        /// </summary>
        public static StarApplication getThisStarApplication() {
            if (mThisStarApplication == null) {
                mThisStarApplication = new StarApplication();
            }
            return mThisStarApplication;
        }

        public void terminate() {
            GLView1.terminateFlag = true;
        }
    }
}

/* End of File */
