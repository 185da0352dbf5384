/*
 * Plays sound effects by id through AudioManager, skipping playback when the configuration mutes
 * sound or sets the SE volume to zero; clear and dispose both stop sound effects.
 */
namespace com.garnorex.ellicia.media
{
	using System;
	using Configuration = com.garnorex.ellicia.configuration.Configuration;
	using com.tordetra.ui;
	using com.garnorex.ellicia.util;

	public class SEPlayer
	{
		private static int MAX_CAPACITY = 3;

		private MLD[] mlds;
		private bool[] isRefresh;

		public SEPlayer()
		{
		}

		/// <summary>
		/// Does nothing when muted or when SE volume is 0; the 0..10 setting is scaled to 0.0..1.0.
		/// </summary>
		public void play(Integer id)
		{
			if (Configuration.ON == Configuration.getValue(Configuration.ID_MUTE))
			{
				return;
			}

			if (Configuration.getValue(Configuration.ID_VOLUME_SE) == 0)
			{
				return;
			}

			try
			{
				// A stored setting of 7 gives a volume of 0.7.
				float adjustVol = Configuration.getValue(Configuration.ID_VOLUME_SE) / (float) 10;

				AudioManager.PlaySE(id.intValue(), adjustVol);
			}
			catch (Exception e)
			{
				// Playback errors are printed and swallowed, so a failed effect never reaches the
				// caller.
				ExMethod.printStackTrace(e);
			}
		}

		public void refresh()
		{

		}

		public void clear()
		{
			AudioManager.StopSE();
		}

		public void dispose()
		{
			clear();
		}
	}
}
