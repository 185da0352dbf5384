/*
 * Wraps background music on AudioManager. create registers and loads a track id, change swaps in a
 * new id without playing it, and play starts it at the configured volume. check resyncs isPlay
 * with the audio manager's actual state.
 */
using com.garnorex.ellicia.configuration;
using System;
namespace com.garnorex.ellicia.media
{
	public class BGM : MLD
	{
		public static int PRIORITY = 10;

		public static int INTERVAL = 500;

		public bool isPlay;

		public int currentTime;

		public long distTime;

		public Integer id;

		public BGM()
		{
			this.isPlay = AudioManager.IsPlayBGM();
			this.currentTime = 0;
			this.distTime = 0L;
			this.id = new Integer(0);
		}

		public void create(Integer key)
		{
			this.create();
			this.audioPresenter.setAttribute(0, BGM.PRIORITY);
			this.id = key;
			AudioManager.FlushSavedBGMNo(this.id.intValue());
			AudioManager.LoadBGMNetwork(this.id.intValue());
		}

		public void load()
		{
		}

		public void change(Integer key)
		{
			this.isPlay = false;
			this.id = key;
			AudioManager.LoadBGMNetwork(key.intValue());
		}

		public void off()
		{
			AudioManager.StopBGM();
			this.isPlay = false;
			AudioManager.FlushSavedBGMNo();
		}

		public void stop()
		{
			// Only mutes; isPlay and the loaded track id are left unchanged.
			AudioManager.SetBGMVolume(0f);
		}

		public void play()
		{
			try
			{
				// The setting is divided by 10, so a setting of 7 gives volume 0.7.
				float volume = Configuration.getValue(Configuration.ID_VOLUME_BGM) / 10f;
				AudioManager.PlayBGM(this.id.intValue());
				AudioManager.SetBGMVolume(volume);
			}
			catch (Exception exception)
			{
				ExMethod.printStackTrace(exception);
			}
			// isPlay becomes true even when starting playback threw.
			this.isPlay = true;
		}

		public void check()
		{
			if (AudioManager.IsPlayBGM())
			{
				this.isPlay = true;
				return;
			}
			this.isPlay = false;
		}

		public override void dispose()
		{
			base.dispose();
		}
	}
}
