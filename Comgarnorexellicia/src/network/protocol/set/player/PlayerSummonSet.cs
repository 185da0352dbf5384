/*
 * Tells the server to fill or clear one summon slot and reports back through the given reservation
 * list. The constructor takes the slot index from the reserved monster and sends master id 0 when
 * clearing. getOriginalParameter stores result in connectionResult and sets progress to 2 whether
 * or not the call succeeded.
 */
using System;
using java.io;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.framework.job.field;
using com.garnorex.ellicia.network.protocol;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.guild;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.change_types_of_machine;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.ui.menu.field;
namespace com.garnorex.ellicia.network.protocol.set.player
{
	
	public class PlayerSummonSet : DataSetProtocol
	{
		
		
		/// <summary> 0～2 PLAYER.MONSTER_ARRAYのインデックスを設定する。 
		/// </summary>
		private int summonIndex;
		/// <summary> true: 消す false: 消さない。 
		/// </summary>
		private bool disummonFlag;
		/// <summary> モンスターデータのID。 
		/// </summary>
		private int monsterMasterId;
		
		/// <summary>
		/// This object belongs to the caller; only connectionResult and progress are written to it
		/// here.
		/// </summary>
		private MainPlayerCharacter.SummonReservationList summonReservationList;
		
		/// <summary> pingping protocol
		/// </summary>
		public PlayerSummonSet(MainPlayerCharacter.SummonReservationList _summonReservationList, bool disummonFlag)
		{
			
			category = GameServerProtocol.CATEGORY_PLAYER_SUMMON;
			command = GameServerProtocol.COM_PLAYER_SUMMON_CALL;
			
			summonIndex = _summonReservationList.summonedMonster.summonIndex;
			
			summonReservationList = _summonReservationList;
			
			// When clearing, master.id is not read, but summonedMonster must still be set because
			// the slot index comes from it.
			if (disummonFlag)
			{
				monsterMasterId = 0;
			}
			else
			{
				monsterMasterId = _summonReservationList.summonedMonster.master.id;
			}
		}
		
		/// <summary> 引数で渡された値をそのままプロトコルに設定する。
		/// </summary>
		
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				setRequestHeader(dos);
				//0～2　召喚枠のインデックス
				dos.writeByte(summonIndex);
				
				//モンスターのマスタのID。
				dos.writeInt(monsterMasterId);
			}
			catch (System.Exception e)
			{
				ExMethod.printStackTrace(e);
				return false;
			}
			return true;
		}

		protected override void  getOriginalParameter(DataInputStream dis)
		{
			if (result == false)
			{
				Tools.trace("summon failed!");
			}
			else
			{
				Tools.trace("summon success");
			}


			// connectionResult is stored before progress becomes 2, so code that checks progress
			// first finds the result already in place.
			summonReservationList.connectionResult = result;
			
			
			summonReservationList.progress = 2;
			
			return ;
		}

		public override void  dispose()
		{

		}
	}
}
