/*
 * Asks whether to turn SD card auto-save on, and the prompt ends with the current setting. Yes or
 * no stores ON or OFF locally, then sends that one parameter to the game server. Cancel closes the
 * dialog without changing or sending anything.
 */
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.protocol.set;

namespace com.garnorex.ellicia.ui.dialog.sdhandling
{
	public class SDHandlingSDConfigDialog : DialogYesNoCancel
	{
		private GameServerHttpConnector gameServerConnector;

		public SDHandlingSDConfigDialog()
		{
			gameServerConnector = new GameServerHttpConnector(NetworkConfig.GAME_SERVER);
		}

		public void create()
		{
			string str = "SDｶｰﾄﾞの自動保存ﾓｰﾄﾞをONにすると、新しいﾃﾞｰﾀを発見した場合、自動でSDｶｰﾄﾞに保存します。\n\n自動保存ﾓｰﾄﾞをONにしますか？現在の設定は";
			// Parameters are indexed by their ID minus one.
			if (com.garnorex.ellicia.configuration.Configuration.PARAMETERS[com.garnorex.ellicia.configuration.Configuration.ID_SD_AUTO_SAVE - 1].value == com.garnorex.ellicia.configuration.Configuration.ON)
			{
				str += "ONです。";
			}
			else
			{
				str += "OFFです。";
			}
			base.create(str);
		}

		public override void yes()
		{
			// Only the auto-save ID goes into the set, so the request carries just that parameter.
			com.garnorex.ellicia.configuration.Configuration.PARAMETERS[com.garnorex.ellicia.configuration.Configuration.ID_SD_AUTO_SAVE - 1].value = com.garnorex.ellicia.configuration.Configuration.ON;
			AccountConfigSet accountConfigSet = new AccountConfigSet();
			accountConfigSet.@set(new int[]
			{
				com.garnorex.ellicia.configuration.Configuration.ID_SD_AUTO_SAVE
			});
			accountConfigSet.setSendData();
			gameServerConnector.@add(accountConfigSet);
			gameServerConnector.request(false);
			// isActive is cleared only after the request has been issued.
			isActive = false;
		}

		public override void no()
		{
			// Same steps as yes, but the stored value is OFF.
			com.garnorex.ellicia.configuration.Configuration.PARAMETERS[com.garnorex.ellicia.configuration.Configuration.ID_SD_AUTO_SAVE - 1].value = com.garnorex.ellicia.configuration.Configuration.OFF;
			AccountConfigSet accountConfigSet = new AccountConfigSet();
			accountConfigSet.@set(new int[]
			{
				com.garnorex.ellicia.configuration.Configuration.ID_SD_AUTO_SAVE
			});
			accountConfigSet.setSendData();
			gameServerConnector.@add(accountConfigSet);
			gameServerConnector.request(false);
			isActive = false;
		}

		public override void cancel()
		{
			// Neither the local setting nor the server is touched.
			isActive = false;
		}
	}
}
