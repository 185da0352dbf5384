/*
 * Per-frame job that steps the animation of each non-null entry in the character select field's
 * bLands array, skipping empty slots, and always returns true.
 */
using com.garnorex.ellicia.framework.scene;
using com.tordetra.ui.util3d;
using com.garnorex.ellicia.character.motion;
using com.garnorex.ellicia.@field;
using com.garnorex.ellicia.config;

namespace com.garnorex.ellicia.framework.job.characterselect
{
	public class BLandsUpdate : Job
	{
		public string errorName()
		{
			return "BLandsUpdate";
		}
		
		public bool onExecute(GameThread gt)
		{

			for (int i = 0; i < CharacterSelectScene.field.bLands.Length; i++)
			{
				if (CharacterSelectScene.field.bLands[i] != null)
				{
					CharacterSelectScene.field.bLands[i].stepAnimation();
				}
			}
			return true;
		}
	}
}
