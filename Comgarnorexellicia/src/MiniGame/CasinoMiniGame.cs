/*
 * Keeps the quest ID and medal item ID in static fields shared by every casino mini game; SetPara
 * sets both, and orderQuest sends the stored quest ID to the game server. The image, control and
 * draw overrides do nothing here.
 */
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.ui.dialog;
using com.tordetra.ui;

namespace com.garnorex.ellicia.MiniGame

{
	public abstract class CasinoMiniGame : DialogBoxJob
	{
		/// <summary>
		/// クエストID
		/// </summary>
		public static int questId;

		/// <summary>
		/// メダルのアイテムID
		/// </summary>
		public static int MedalItemId;

		public override void createImage()
		{
		}

		public override void dispose()
		{
		}

		public override void disposeImage()
		{
		}

		public override void control()
		{
		}

		public override void draw(Graphics g)
		{
		}

		public static void orderQuest()
		{
			// Reads the static questId, so SetPara must run before this for the right quest to be
			// ordered.
			PlayerQuestOrder uCommand = new PlayerQuestOrder(CasinoMiniGame.questId);
			NetworkThread.gameServerTCPConnector.add(uCommand);
		}

		public static void SetPara(int questId, int medalItemId)
		{
			CasinoMiniGame.questId = questId;
			CasinoMiniGame.MedalItemId = medalItemId;
		}
	}
}
