/*
 * Scene that, in a single run, sends a logout signal for the account player to the current
 * channel, drops the field data held in static protocol fields, and reserves the next scene chosen
 * by the return point given at construction.
 */
using com.garnorex.ellicia.network.protocol.push.field;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.network;
using Java.Lang;
using Exception = System.Exception;
using com.garnorex.ellicia.data.field;

namespace com.garnorex.ellicia.framework.scene
{
	public class LogOutScene : Scene
	{
		private int mReturnPoint;

		public void onCreate()
		{
		}

		public LogOutScene()
		{
			this.mReturnPoint = 0;
		}

		public LogOutScene(int returnPoint)
		{
			this.mReturnPoint = returnPoint;
		}

		public void onExecute(GameThread gameThread)
		{
			try
			{
				// The graphics lock is held for the whole logout and released in finally, even
				// when the request or the clearing throws.
				gameThread.g.Lock();
				GameServerHttpConnector gameServerConnector = new GameServerHttpConnector(FieldData.CHANNEL.httpURL);
				PlayerSignal playerSignal = new PlayerSignal(FieldData.ACCOUNT_PLAYER.id);
				playerSignal.logout();
				gameServerConnector.add(playerSignal);
				gameServerConnector.request(false);
				// Clearing happens after the request, so an exception from the request skips it,
				// and no next scene is reserved in that run.
				FieldPlayerBuffStatus.buffs = null;
				FieldPlayerProtocol.fieldPlayerList = null;
				FieldPlayerProtocol.isUpdate = false;
				FieldMonsterProtocol.fieldMonsterList = null;
				FieldMonsterProtocol.notExistMonsterList = null;
				FieldMonsterProtocol.isUpdate = false;
				FieldNPCProtocol.fieldNPCList = null;
				FieldNPCProtocol.isUpdate = false;
				FieldChatLogRequest.messageLogs = null;
				FieldPartyInvitedProtocol.playerName = null;
				FieldPartyMemberProtocol.partyMembers = null;
				FieldPickupBaseExperienceProtocol.pickupExperiences = null;
				FieldPickupJobExperienceProtocol.pickupJobExperiences = null;
				FieldPickupJobSkillSlotProtocol.pickupDatas = null;
				FieldPickupSkillProficiencyProtocol.pickupSkillProficiencies = null;
				FieldPickupItemProtocol.pickupItems = null;
				FieldPickupMoneyProtocol.pickupMoney = null;
				FieldGuildInvitedProtocol.playerName = null;
				FieldTradeInvitedProtocol.playerName = null;
				FieldTradeBox.tradeBoxData = null;

				// A value of 0 returns to character selection; any other value sets the relogin
				// flag and goes through LoadMasterDataScene instead.
				if (mReturnPoint == 0)
				{
					gameThread.reserveScene = new CharacterSelectScene();
				}
				else
				{
					GLView1.mReloginCharacterSelectHeadFlag = true;
					gameThread.reserveScene = new LoadMasterDataScene();
				}
			}
			catch (Exception ex)
			{
				ExMethod.printStackTrace(ex);
			}
			finally
			{
				gameThread.g.unlock(true);
			}
		}

		public void onDispose()
		{
		}

		public void disposeField()
		{
		}

		public void onPause()
		{
		}
	}
}
