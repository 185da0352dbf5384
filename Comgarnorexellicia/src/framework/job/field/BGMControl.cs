/*
 * Keeps the field music in step with the mute setting each frame. When unmuted, it starts playback
 * if stopped, or lets the BGM object check itself while playing. When muted, it stops any running
 * playback.
 */
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.media;

namespace com.garnorex.ellicia.framework.job.field { 
	public class BGMControl : Job {
		public string errorName()
		{
			return "BGMControl";
		}

		public BGMControl(FieldScene fs)
		{
			this.fieldScene = fs;
		}

		public bool onExecute(GameThread gt)
		{
			BGM bgm = this.fieldScene.bgm;
			if (Configuration.PARAMETERS[Configuration.ID_MUTE - 1].value == Configuration.OFF)
			{
				if (bgm.isPlay == false)
					bgm.play();
				else
					bgm.check();
			}
			else
			{
				if (bgm.isPlay == true)
					bgm.off();
			}

			return true;
		}

		private FieldScene fieldScene;
	}
}
