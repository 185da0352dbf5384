/*
 * Job that rebuilds the character-creation preview model from the current sex, hair and face
 * choices, then advances the preview's actions. A running action is dropped once its update
 * returns true; any reserved action then replaces it and is created. While no action is running,
 * the motion is set to the normal wait. The job returns true on every path and does nothing else
 * when the scene has no character.
 */
using System;

namespace com.garnorex.ellicia.framework.job.charactercreate
{
	using GameThread = com.garnorex.ellicia.GameThread;
	using Job = com.garnorex.ellicia.framework.job.Job;
	using CharacterCreateScene = com.garnorex.ellicia.framework.scene.CharacterCreateScene;
	using PCModel = com.garnorex.ellicia.character.model.PCModel;
	using PCMotion = com.garnorex.ellicia.character.motion.PCMotion;
	using OtherPlayerCharacter = com.garnorex.ellicia.character.OtherPlayerCharacter;
	using Display = com.tordetra.ui.Display;
	using Graphics3D = com.tordetra.ui.graphics3d.Graphics3D;
	using RefBase = com.garnorex.ellicia.media.reference.RefBase;
	using MasterData = com.garnorex.ellicia.master.MasterData;
	using ImagePanel = com.garnorex.ellicia.ui.image.ImagePanel;
	using ImageUI = com.garnorex.ellicia.ui.image.ImageUI;

	public class PlayerCharacterUpdate : Job
	{

		private CharacterCreateScene ccScene;

		public virtual string errorName()
		{
			return "PlayerCharacterUpdate";
		}

		public PlayerCharacterUpdate(CharacterCreateScene ccs) : base()
		{
			ccScene = ccs;
		}

		public virtual bool onExecute(GameThread gt)
		{
			if(ccScene.pc == null)
			{
				return true;
			}
			OtherPlayerCharacter pc = ccScene.pc;
			PCModel model = ((PCModel)pc.model);
			PCMotion motion = ((PCMotion)pc.motion);

			// キャラ作成
			model.setModel(ccScene.cMenu.sex , ccScene.cMenu.hairTypeId , ccScene.cMenu.hairColorId , ccScene.cMenu.faceTypeId);
			// The model is re-created and fused on every execution, so a changed menu choice shows
			// up on the next run.
			model.create(RefBase.PRIORITY_PC);
			model.fusion();

			if(pc.action != null)
			{
				if(pc.action.update())
				{
					// actionの切り替え
					pc.action = null;
				}
			}
			if(pc.action == null)
			{
				if(pc.reserveAction != null)
				{
					// リザーブされたアクションの適用
					pc.action = pc.reserveAction;
					pc.action.create();
					pc.reserveAction = null;
				}
				// The wait motion is set whenever no action is running, including just after a
				// reserved action has been created.
				motion.set(PCMotion.TYPE_NORMAL);
				motion.setActiveActionIndex(MasterData.PC_MOTION_TABLE.wait);
			}

			return true;
		}
	}

}
