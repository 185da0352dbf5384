/*
 * Offers sound playback controls and attribute keys; every instance method is empty or returns
 * zero, and getAudioPresenter builds a new instance on each call.
 */
using com.tordetra.media;

namespace com.tordetra.ui {
	public class AudioPresenter {
		public const int PRIORITY = 0;
		public const int SET_VOLUME = 1;
		
		public void play () {}
		public void stop () {}
		public void restart () {}
		public int getCurrentTime () { return 0; }
		public void pause () {}
		public void setAttribute (int a, int b) {}

		public static AudioPresenter getAudioPresenter() {
			return new AudioPresenter();
		}

		public void setSound(MediaSound sound) { }
	}
}
