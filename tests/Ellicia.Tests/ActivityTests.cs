using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.Views;
using com.garnorex.ellicia;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.fieldwork;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master.events;
using com.garnorex.ellicia.master.world;
using com.garnorex.ellicia.MiniGame;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.network.protocol.request.player;
using com.garnorex.ellicia.network.protocol.set;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.script;
using com.garnorex.ellicia.ui;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.ui.menu.field;
using Xunit;
using MiniGameJob = com.garnorex.ellicia.framework.job.field.MiniGame;

namespace Ellicia.Tests
{
	// The world activities in the game run in the test process, against its server stand-in: the sign's
	// script place, fishing, the roulette and the fort battle that 案内人's 遊ぶ opens.
	[Collection("GameSettings")]
	public class ActivityTests
	{
		readonly GameApp app = GameApp.Start();

		static readonly FieldInfo CursorField = typeof(ScriptDialog).GetField("cursor", BindingFlags.NonPublic | BindingFlags.Instance);

		// 案内人 talked to, then the rows of its menu chosen with 決定.
		void GuideRows(FieldScene fs, params int[] rows)
		{
			app.TalkToGuide(fs);
			app.Key(Keycode.Space);
			foreach (int row in rows)
			{
				app.ScriptShown(fs, 2);
				app.Run(() => ((MenuCursor)CursorField.GetValue(fs.dialog.getScriptDialogInstance())).point = row);
				app.Key(Keycode.Space);
			}
		}

		// Walking into the sign's place (FieldEventPlace) runs its script from the resource server to its end.
		[Fact]
		public void SignPlaceRunsItsScriptToTheEnd()
		{
			FieldScene fs = app.EnterField("Reader" + app.Server.Http);
			MasterScriptPlace sign = null;
			Assert.True(GameApp.WaitFor(() => (sign = app.Run(() => fs.fieldEvent.eventPlaces == null ? null : (MasterScriptPlace)Array.Find(fs.fieldEvent.eventPlaces, p => p.type == 1))) != null));
			app.Run(() =>
			{
				fs.pc.setPosition(sign.x, sign.y, sign.z);
				fs.pc.isMove = true;
				fs.fieldEvent.onExecute(com.garnorex.ellicia.Ellicia.gameThread);
			});
			Script script = app.ScriptShown(fs, 1);
			Assert.Equal("古い立て札がある。", script.dialogMessages[0]);
			app.Key(Keycode.Space);
			Assert.True(GameApp.WaitFor(() => !app.Run(() => fs.dialog.isScript())));
			Assert.Contains("GET /res/sc_place_001.bin -> 200", Programs.Text(app.Server.Log));
		}

		// 釣り設定 shows the fishing skill's bait and saves the bait (5/79, read back by 5/78); a cast's
		// catch (5/76) comes back as the fish in the bag (5/39) and a fishing point more (5/63).
		[Fact]
		public void FishingSettingIsKeptAndACatchArrivesInTheBag()
		{
			FieldScene fs = app.EnterField("Angler" + app.Server.Http);
			app.Run(() =>
			{
				fs.fieldMenu.fieldMenuFishing.open(null);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuFishing);
			});
			Assert.True(GameApp.WaitFor(() => app.Run(() => fs.fieldMenu.currentMenu == fs.fieldMenu.fieldMenuFishing)));
			// 決定 on the bait row lists the baits the fishing skill can use: 解除, then the herbs.
			app.Key(Keycode.Space);
			FieldInfo itemsField = typeof(com.garnorex.ellicia.ui.menu.field.FieldMenuFishing).GetField("items", BindingFlags.NonPublic | BindingFlags.Instance);
			Item[] baits = null;
			Assert.True(GameApp.WaitFor(() => (baits = app.Run(() => (Item[])itemsField.GetValue(fs.fieldMenu.fieldMenuFishing))) != null));
			Assert.Equal(5, baits[1].masterId);
			app.Key(Keycode.Back);
			app.Run(() => FieldData.FIELD_WORK.fishing.itemId = 5);
			app.Key(Keycode.Back);
			Assert.True(GameApp.WaitFor(() => Programs.Text(app.Server.Log).Contains("5/79 Angler" + app.Server.Http + " fishing bait 5")), Programs.Text(app.Server.Log));
			GameServerHttpConnector conn = new GameServerHttpConnector(com.garnorex.ellicia.config.NetworkConfig.GAME_SERVER);
			FieldWorkConfigRequest config = new FieldWorkConfigRequest();
			conn.add(config);
			conn.request(false);
			Assert.Equal(5, ((FieldWorkConfig)config.datas[0]).fishing.itemId);

			Item bait = app.Run(() => FieldData.PLAYER_ITEMBAG.findMasterId(5));
			app.Run(() => NetworkThread.gameServerTCPConnector.add(new PlayerFieldWorkSet(1, bait.id, false, true)));
			Item fish = null;
			Assert.True(GameApp.WaitFor(() => (fish = app.Run(() => FieldData.PLAYER_ITEMBAG.findMasterId(130) ?? FieldData.PLAYER_ITEMBAG.findMasterId(131))) != null), Programs.Text(app.Server.Log));
			Assert.Equal(1, fish.stack);
			Assert.True(GameApp.WaitFor(() => app.Run(() => FieldData.PLAYER_SKILL_INVENTORY.skills[FishingConfig.SKILL_ID - 1].point) == 2));
		}

		// 遊ぶ → ルーレット (script command 172) opens the board with the medals held; a medal on red and
		// one on black always win 2, which the spin orders (5/57) and clears (5/58) as quest 2.
		[Fact]
		public void RouletteSpinIsPaidAsItsQuest()
		{
			FieldScene fs = app.EnterField("Gambler" + app.Server.Http);
			GuideRows(fs, 7, 0);
			Assert.True(GameApp.WaitFor(() => app.Run(() => MiniGameJob.roulette != null && Roulette.M_CoinNum == 10)));
			Assert.Equal(2, CasinoMiniGame.questId);
			foreach (string square in new[] { "RouletteBoardRed", "RouletteBoardBlack" })
			{
				RouletteSquare s = app.Run(() => (RouletteSquare)typeof(Roulette).GetField(square, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MiniGameJob.roulette));
				app.Touch(GameApp.Window(s.getCenterXPos()), GameApp.Window(s.getCenterYPos()));
			}
			Assert.True(GameApp.WaitFor(() => Roulette.M_CoinUseNum == 2));
			ImageButton start = app.Run(() => (ImageButton)typeof(Roulette).GetField("StartButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MiniGameJob.roulette));
			app.Touch(GameApp.Window(start.m_Xpos + start.M_Width / 2), GameApp.Window(start.m_Ypos + start.M_Height / 2));
			Assert.True(GameApp.WaitFor(() => Roulette.status == Roulette.STATUS.RESULT_STAY), Programs.Text(app.Server.Log));
			Assert.Equal(2, Roulette.GetCoinNum);
			Assert.True(Roulette.isSuccess);
			Assert.Contains("5/58 quest 2 cleared, 0 items taken, 2 given", Programs.Text(app.Server.Log));
			// The medals won are in the bag again (10 - 2 bet + 2); the board is left by its close button.
			Assert.True(GameApp.WaitFor(() => app.Run(() => Roulette.status == Roulette.STATUS.BET && Roulette.M_CoinNum == 10)));
			ImageButton close = app.Run(() => (ImageButton)typeof(Roulette).GetField("CloseButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MiniGameJob.roulette));
			app.Touch(GameApp.Window(close.m_Xpos + close.M_Width / 2), GameApp.Window(close.m_Ypos + close.M_Height / 2));
			Assert.True(GameApp.WaitFor(() => app.Run(() => MiniGameJob.roulette == null)));
		}

		// A field's mini-game job let go (the pipeline lets it go with its field) and collected leaves the roulette's
		// field scene set.
		[Fact]
		public void CollectedMiniGameJobLeavesTheFieldScene()
		{
			FieldScene fs = app.EnterField("Dropper" + app.Server.Http);
			LetGo(fs);
			GC.Collect();
			GC.WaitForPendingFinalizers();
			Assert.Same(fs, MiniGameJob.field_scene);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static void LetGo(FieldScene fs)
		{
			new MiniGameJob(fs);
		}

		// 遊ぶ → クリスタルバトル (script command 155): the room list (17/4, 17/10), a room made there (17/3)
		// with the stand-in's fighters, and its start (17/6) whose 17/7 push starts the battle in the field.
		[Fact]
		public void FortBattleRoomIsCreatedAndStarted()
		{
			FieldScene fs = app.EnterField("Fighter" + app.Server.Http);
			GuideRows(fs, 7, 1);
			FieldInfo modeField = typeof(FieldFortBattleRoomListDialog).GetField("mode", BindingFlags.NonPublic | BindingFlags.Instance);
			FieldFortBattleRoomListDialog rooms = (FieldFortBattleRoomListDialog)typeof(FortBattleWaitingReady).GetField("roomListDialog", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Func<int> mode = () => app.Run(() => (int)modeField.GetValue(rooms));
			Assert.True(GameApp.WaitFor(() => mode() == 1), Programs.Text(app.Server.Log));
			// 決定 on the empty first row, then はい to ﾙｰﾑを作成しますか？
			app.Key(Keycode.Space);
			app.Key(Keycode.Space);
			Assert.True(GameApp.WaitFor(() => mode() == 4), Programs.Text(app.Server.Log));
			app.Touch(98);
			Assert.True(GameApp.WaitFor(() => mode() == 5));
			app.Key(Keycode.Space);
			Assert.True(GameApp.WaitFor(() => app.Run(() => fs.fieldFortBattle.isActive)), Programs.Text(app.Server.Log));
			string log = Programs.Text(app.Server.Log);
			Assert.Contains("17/3 create in field 664 -> room", log);
			Assert.Matches("17/6 start R\\d+ -> started", log);
			// 3, 2, 1 shown before the battle starts (mode 5); in the battle the chat log's second page is the team's.
			FieldInfo battleMode = typeof(FieldFortBattle).GetField("mode", BindingFlags.NonPublic | BindingFlags.Instance);
			Assert.True(GameApp.WaitFor(() => app.Run(() => (int)battleMode.GetValue(fs.fieldFortBattle)) == 5, 60000));
			Assert.Equal(4, app.Run(() => (int)typeof(FieldFortBattle).GetField("countDownCount", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fs.fieldFortBattle)));
			app.Run(() =>
			{
				FieldMenuChatLog chatLog = fs.fieldMenu.fieldMenuChatLog;
				chatLog.open(null);
				((MenuCursor)typeof(FieldMenuChatLog).GetField("page", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(chatLog)).point = 1;
				chatLog.IMEEvent(3, "チームへ");
			});
			Assert.Equal(ChatLog.TYPE_FORTBATTLE_TEAM, app.Run(() =>
			{
				MessageLog m = FieldData.CHAT.log;
				while (m.next != null)
				{
					m = m.next;
				}
				return m.type;
			}));
		}

		// A member of a started room who is not in its battle (it left the field) finds the room again (17/10)
		// and re-enters it (17/11), until it quits the room (17/9).
		[Fact]
		public void StartedRoomIsFoundAgainUntilItsMemberQuits()
		{
			MasterChannel channel = app.Server.LogIn(app.Server.Create(app.Server.Certify(), "Returner" + app.Server.Http));
			GameServerTCPConnector tcp = new GameServerTCPConnector(channel.tcpURL);
			ArenaTestSet create = new ArenaTestSet(null, ArenaTestSet.TYPE_CREATE, 664, null);
			tcp.add(create);
			tcp.request();
			Assert.True(create.result, Programs.Text(app.Server.Log));
			tcp.add(new FortBattleStartSet(create.mCreatedIdStr));
			ArenaSearchPreviousRoomRequest previous = new ArenaSearchPreviousRoomRequest();
			tcp.add(previous);
			ArenaReenterSet reenter = new ArenaReenterSet(create.mCreatedIdStr);
			tcp.add(reenter);
			tcp.request();
			Assert.Equal(create.mCreatedIdStr, Assert.IsType<FortBattleReenterRoom>(Assert.Single(previous.datas)).roomIdStr);
			Assert.True(reenter.result);

			FortBattleQuitSet quit = new FortBattleQuitSet(create.mCreatedIdStr);
			tcp.add(quit);
			previous = new ArenaSearchPreviousRoomRequest();
			tcp.add(previous);
			reenter = new ArenaReenterSet(create.mCreatedIdStr);
			tcp.add(reenter);
			tcp.request();
			Assert.True(quit.result && previous.connectionFinishFlag);
			Assert.Null(previous.datas);
			Assert.False(reenter.result);
		}
	}
}
