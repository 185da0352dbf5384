/*
 * Per-frame job for the character select scene's background music: it loads the music on its first
 * run, then, while the mute setting is off, starts playback if the music is not playing and
 * otherwise calls check on it.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.media;

namespace com.garnorex.ellicia.framework.job.characterselect
{
	public class BGMControl : Job
	{
		public string errorName()
		{
			return "BGMControl";
		}
		
		private com.garnorex.ellicia.framework.scene.CharacterSelectScene characterSelectScene;
		
		private bool isLoad;
		
		public BGMControl(com.garnorex.ellicia.framework.scene.CharacterSelectScene css)
		{
			characterSelectScene = css;
			isLoad = true;
		}

		public  bool onExecute(GameThread gt)
		{
			com.garnorex.ellicia.media.BGM bgm = characterSelectScene.bgm;
			// isLoad is set true in the constructor, so load runs only on the first onExecute of
			// each instance and later calls skip it.
			if (isLoad)
			{
				bgm.load();
				isLoad = false;
			}
			if (com.garnorex.ellicia.configuration.Configuration.PARAMETERS[com.garnorex.ellicia.configuration.Configuration.ID_MUTE - 1].value == com.garnorex.ellicia.configuration.Configuration.OFF)
			{
				if (!bgm.isPlay)
				{
					bgm.play();
				}
				else
				{
					bgm.check();
				}
			}
			return true;
		}
	}
}
