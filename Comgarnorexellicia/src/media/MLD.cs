/*
 * Wraps the shared AudioPresenter for one sound reference. create fetches the presenter, setAudio
 * marks refMediaSound's sound as in use and hands it over, and dispose stops playback when a sound
 * reference is set.
 */
namespace com.garnorex.ellicia.media
{
	using System;
	using com.garnorex.ellicia.media.reference;
	using com.tordetra.media;
	using com.tordetra.ui;
	using com.garnorex.ellicia.util;

	public class MLD
	{
		public void create()
		{
			audioPresenter = AudioPresenter.getAudioPresenter();
		}

		public virtual void dispose()
		{
			if (null != refMediaSound)
			{
				audioPresenter.stop();
			}
			audioPresenter = null;
		}

		public void setAudio()
		{
			try
			{
				refMediaSound.mediaSound.use();
			}
			catch (Exception e)
			{
				ExMethod.printStackTrace(e);
			}

			audioPresenter.setSound(this.refMediaSound.mediaSound);
		}

		private static int MAX_VOLUME = 100;

		/// <summary>
		/// Clamps only from above. For example, 150 becomes 100, which reaches AudioManager as 1.0.
		/// </summary>
		public void setVolume(int volume)
		{
			if (volume > MAX_VOLUME)
			{
				volume = MAX_VOLUME;
			}
			audioPresenter.setAttribute(1, volume);

			AudioManager.SetBGMVolume(volume / (float) 100);
		}

		public RefMediaSound refMediaSound;
		public AudioPresenter audioPresenter;
	}
}
