/*
 * Warps the player once the field fade is no longer processing. It is a dialog that draws nothing.
 * On that frame it writes the warp place's field, coordinates and facing into the shared player
 * position and saves current HP and SP. It then hands a warp-flagged footstep to both periodic
 * position updaters and deactivates.
 */
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master.events;

namespace com.garnorex.ellicia.ui.dialog.field
{
	using Logger = com.garnorex.ellicia.character.log.Footstep;
	
	public class FieldWarpDialog : DialogBoxJob
	{
		private FieldScene fieldScene;
		
		private MasterWarpPlace mstWarpPlace;
		
		private int fieldId;
		
		public FieldWarpDialog(FieldScene fs, MasterWarpPlace mst)
		{
			fieldScene = fs;
			mstWarpPlace = mst;
			// Field at creation, compared each frame to detect a field change.
			fieldId = FieldData.PLAYER_POSITION.mstFieldId;
		}
		
		override public void  createImage()
		{
		}
		
		override public void  dispose()
		{
		}
		
		override public void  disposeImage()
		{
		}
		
		
		//-------------------------------------------------------------------------------------------------
		// Control
		//-------------------------------------------------------------------------------------------------
		override public void  control()
		{
			// If the player has already left that field, the warp is dropped without moving
			// anything.
			if (fieldId != FieldData.PLAYER_POSITION.mstFieldId)
			{
				isActive = false;
				return ;
			}
			if (!fieldScene.displayFadeInOut.isProcessing())
			{
				fieldScene.reservedMasterFieldId = mstWarpPlace.nextFieldId;
				FieldData.PLAYER_POSITION.mstFieldId = mstWarpPlace.nextFieldId;
				
				FieldData.PLAYER_POSITION.x = mstWarpPlace.nextX;
				FieldData.PLAYER_POSITION.y = mstWarpPlace.nextY;
				FieldData.PLAYER_POSITION.z = mstWarpPlace.nextZ;
				FieldData.PLAYER_POSITION.degree = mstWarpPlace.nextDegree;
				
				FieldData.PLAYER_STATUS.hp = fieldScene.pc.statusNow.hp;
				FieldData.PLAYER_STATUS.sp = fieldScene.pc.statusNow.sp;

				Logger logger = new Logger();
				logger.x = FieldData.PLAYER_POSITION.x;
				logger.y = FieldData.PLAYER_POSITION.y;
				logger.z = FieldData.PLAYER_POSITION.z;
				logger.degree = FieldData.PLAYER_POSITION.degree;
				logger.isWarp = true;
				
				fieldScene.periodicConnect.playerSavePosition.setFieldChange(logger);
				fieldScene.periodicConnect.playerSummonPositionSet.setFieldChange(logger);
				
				isActive = false;
			}
		}
		
		override public void  draw(com.tordetra.ui.Graphics g)
		{
		}
	}
}
