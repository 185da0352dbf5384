/*
 * While the scene's gmInfoView has isView set, counts the characters of type 1 in the scene's
 * character list and draws that count in green near the top-left corner.
 */
using com.garnorex.ellicia.framework.scene;
using com.tordetra.ui;
using com.garnorex.ellicia.character;

namespace com.garnorex.ellicia.framework.job.field
{
	public class GmInfoView:Job
	{
		public string errorName()
		{
			return "GmInfoView";
		}
		
		public bool isView;
		
		private com.garnorex.ellicia.framework.scene.FieldScene fieldScene;
		
		public GmInfoView(com.garnorex.ellicia.framework.scene.FieldScene fs)
		{
			fieldScene = fs;
		}
		
		public bool onExecute(GameThread gt)
		{
			if (fieldScene.gmInfoView.isView)
			{
				gt.g.setColor(Graphics.getColorOfRGB(0,255,0));
				int num = 0;
				// The list is walked from its head through next links; an empty list gives a count
				// of zero, drawn as PC CNT:0.
				for (CharacterBase characterBase = fieldScene.allCharacterList.character;
					characterBase != null; characterBase = characterBase.next)
				{
					if (characterBase == null)
					{
						break;
					}
					if (characterBase.type == 1)
					{
						num++;
					}
				}
				gt.g.drawString("PC CNT:" + SystemTool.valueOf(num),5,16);
			}
			return true;
		}
	}
}
