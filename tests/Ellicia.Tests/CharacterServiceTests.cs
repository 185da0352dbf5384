using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Views;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.job;
using com.garnorex.ellicia.macro;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.world;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.model.field;
using com.garnorex.ellicia.network.protocol.push.field;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.network.protocol.request.master;
using com.garnorex.ellicia.network.protocol.request.player;
using com.garnorex.ellicia.network.protocol.set;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.network.protocol.set.player.summon;
using com.garnorex.ellicia.quest;
using com.garnorex.ellicia.script;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.ui;
using com.tordetra.ui.util3d;
using Xunit;

namespace Ellicia.Tests
{
	// The character services in the game run in the test process: 案内人's script rows (job and hair change,
	// quests, a minion), the quest menu, the mount command and the macro sets, kept across a logout and login.
	[Collection("GameSettings")]
	public class CharacterServiceTests
	{
		readonly GameApp app = GameApp.Start();

		static readonly FieldInfo cursorField = typeof(ScriptDialog).GetField("cursor", BindingFlags.NonPublic | BindingFlags.Instance);

		// 案内人 talked to as PCControl does, up to its menu.
		Script Talk(FieldScene fs)
		{
			Script script = app.TalkToGuide(fs);
			app.Key(Keycode.Space);
			return script;
		}

		// The row of the menu shown, as the stick moves the cursor there, then 決定.
		void Choose(FieldScene fs, Script script, string row)
		{
			Assert.True(GameApp.WaitFor(() => app.Run(() => script.state == 2 && Array.IndexOf(script.selectMessages, row) >= 0)), Programs.Text(app.Server.Log));
			app.Run(() => ((MenuCursor)cursorField.GetValue(fs.dialog.getScriptDialogInstance())).point = Array.IndexOf(script.selectMessages, row));
			app.Key(Keycode.Space);
		}

		void WaitText(Script script, string line)
		{
			Assert.True(GameApp.WaitFor(() => app.Run(() => script.state == 1 && script.dialogMessages[0] == line)), Programs.Text(app.Server.Log));
		}

		// Logs out to the character list and the same character in again (5/3 and the player data).
		void Relogin(string logLine)
		{
			Assert.True(GameApp.WaitFor(() => Programs.Text(app.Server.Log).Contains(logLine)), Programs.Text(app.Server.Log));
			AccountPlayer me = FieldData.ACCOUNT_PLAYER;
			GameApp.Park();
			app.Server.LogIn(me);
		}

		// ソードマンに転職: 5/22 answers the slots, ソードマン's own 連撃 comes as 5/63, and the new job is the
		// current one of 5/12 at the next login, with the old job's row kept.
		[Fact]
		public void JobChangedByTheGuideIsKept()
		{
			string name = "Changer" + app.Server.Http;
			FieldScene fs = app.EnterField(name);
			Script script = Talk(fs);
			Choose(fs, script, "キャラクター");
			Choose(fs, script, "ソードマンに転職");
			WaitText(script, "ソードマンに転職しました。");
			Assert.Equal(3, FieldData.PLAYER_JOBLEVEL.getCurrent().skillSlotCurrent);
			Assert.True(GameApp.WaitFor(() => app.Run(() => FieldData.PLAYER_SKILL_INVENTORY.skills[2] != null)));

			Relogin("5/22 " + name + " -> job 1 ソードマン");
			Assert.Equal(1, FieldData.PLAYER_JOBLEVEL.getCurrent().id);
			Assert.NotNull(FieldData.PLAYER_JOBLEVEL.jobs[MasterJob.ID_INTERN_VENTURER - 1]);
		}

		// 髪の色を変える → 茶: the hair is saved (5/31) and the character list (4/6) shows the new colour.
		[Fact]
		public void HairColourChangedByTheGuideShowsInTheCharacterList()
		{
			string name = "Stylist" + app.Server.Http;
			FieldScene fs = app.EnterField(name);
			Script script = Talk(fs);
			Choose(fs, script, "キャラクター");
			Choose(fs, script, "髪の色を変える");
			Choose(fs, script, "茶");
			WaitText(script, "髪の色を変えました。");
			Assert.True(GameApp.WaitFor(() => Programs.Text(app.Server.Log).Contains("5/31 " + name + " hair 1/2 saved")), Programs.Text(app.Server.Log));

			GameServerHttpConnector conn = new GameServerHttpConnector(NetworkConfig.GAME_SERVER);
			ACCOUNTPlayerRequest list = new ACCOUNTPlayerRequest(1);
			conn.add(list);
			conn.request(false);
			Assert.Equal(2, Array.Find((AccountPlayer[])list.datas, p => p.name == name).hairColorId);
		}

		// A quest taken and reported at 案内人 (5/57, flags 5/60, clear 5/58 taking the 3 herbs) is listed cleared
		// by the quest menu (5/90); reporting again is turned away by the kept flag (5/59).
		[Fact]
		public void QuestOrderedAndClearedIsListedCleared()
		{
			string name = "Errand" + app.Server.Http;
			FieldScene fs = app.EnterField(name);
			Script script = Talk(fs);
			Choose(fs, script, "クエスト");
			Choose(fs, script, "クエストを受ける");
			WaitText(script, "「はじめてのおつかい」を受けました。");
			app.Key(Keycode.Space);
			Choose(fs, script, "クエスト");
			Choose(fs, script, "クエストを報告する");
			WaitText(script, "ありがとう！");
			Assert.Equal(17, app.Run(() => FieldData.PLAYER_ITEMBAG.findMasterId(5).stack));
			app.Key(Keycode.Space);
			Choose(fs, script, "やめる");

			Assert.True(GameApp.WaitFor(() => !app.Run(() => fs.dialog.isActive())));
			app.Run(() =>
			{
				fs.fieldMenu.fieldMenuQuest.open(null);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuQuest);
			});
			FieldInfo request = fs.fieldMenu.fieldMenuQuest.GetType().GetField("questTitleReq", BindingFlags.NonPublic | BindingFlags.Instance);
			object[] titles = null;
			Assert.True(GameApp.WaitFor(() => (titles = ((QuestTitleRequest)request.GetValue(fs.fieldMenu.fieldMenuQuest)).datas) != null), Programs.Text(app.Server.Log));
			QuestTitle title = (QuestTitle)Assert.Single(titles);
			Assert.Equal("はじめてのおつかい", title.name);
			Assert.True(title.isClear);

			Relogin("5/90 1 quests (はじめてのおつかい cleared)");
			Assert.Equal(1, FieldData.QUESTS[0].flags[1].value);
		}

		// /mount 馬 with the reins in the bag: the casting ends riding, and 5/61 tells the server.
		[Fact]
		public void MountCommandRidesTheHorse()
		{
			string name = "Rider" + app.Server.Http;
			FieldScene fs = app.EnterField(name);
			app.Run(() => FieldCommandExecute.execute(fs, "/mount 馬"));
			Assert.True(GameApp.WaitFor(() => app.Run(() => fs.pc.isMounting())), Programs.Text(app.Server.Log));
			Assert.True(GameApp.WaitFor(() => Programs.Text(app.Server.Log).Contains("5/61 " + name + " mount 0 -> 1")), Programs.Text(app.Server.Log));
		}

		// ﾌﾟﾙﾌﾟﾙを連れる (script command 173): 19/1 answers and the minion joins the field; FieldDisummonConfirmDialog
		// ("ﾌﾟﾙﾌﾟﾙを帰還させますか？", its half-width sound marks wrapped as one char each) sends it home through 19/1.
		[Fact]
		public void MinionCalledByTheGuideFollowsUntilDismissed()
		{
			string name = "Caller" + app.Server.Http;
			FieldScene fs = app.EnterField(name);
			Script script = Talk(fs);
			Choose(fs, script, "キャラクター");
			Choose(fs, script, "ﾌﾟﾙﾌﾟﾙを連れる");
			WaitText(script, "ﾌﾟﾙﾌﾟﾙがついてきた。");
			SummonedMonster minion = app.Run(() => Assert.Single(fs.listSummonedMonster));
			Assert.Equal(1, minion.master.id);
			// A warp gives one step to the player's and the minions' position sets (FieldWarpDialog): the minion's
			// next step (SummonedMonsterUpdate) joins its own chain, not the player's.
			com.garnorex.ellicia.character.log.Footstep warp = new com.garnorex.ellicia.character.log.Footstep { isWarp = true };
			app.Run(() =>
			{
				new PlayerSavePosition().setFieldChange(warp);
				PlayerSummonPositionSet minions = new PlayerSummonPositionSet(fs);
				minions.setFieldChange(warp);
				minions.set(new com.garnorex.ellicia.character.log.Footstep(), minion.summonIndex, minion.condition);
			});
			Assert.Null(warp.next);
			app.Key(Keycode.Space);
			Choose(fs, script, "やめる");

			Assert.True(GameApp.WaitFor(() => !app.Run(() => fs.dialog.isActive())));
			app.Run(() =>
			{
				FieldDisummonConfirmDialog dialog = new FieldDisummonConfirmDialog(fs);
				dialog.create(minion.name);
				fs.dialog.add(dialog);
				dialog.setSummonedMonsterInstance(minion);
				dialog.yes();
			});
			Assert.True(GameApp.WaitFor(() => Programs.Text(app.Server.Log).Contains("19/1 " + name + " slot 0 dismissed")), Programs.Text(app.Server.Log));
		}

		// A macro's name and command as the macro menus set them (5/69, 5/41) come back at the next login (5/40).
		[Fact]
		public void MacroSetIsThereAtTheNextLogin()
		{
			string name = "Macro" + app.Server.Http;
			FieldScene fs = app.EnterField(name);
			app.Run(() =>
			{
				fs.periodicConnect.playerMacroNameSet.set(new MacroName { pageNum = 0, macroNum = 0, name = "jump" });
				fs.periodicConnect.playerMacroSet.set(new MacroCommand { pageNum = 0, macroNum = 0, commandNum = 0, command = "/jump" });
			});

			Relogin("5/41 PlayerMacroSet");
			Assert.Equal("jump", FieldData.MACRO_DATAS[0][0].name);
			Assert.Equal("/jump", FieldData.MACRO_DATAS[0][0].comList[0].command);
		}
	}

	// The server stand-in with GM accounts and characters starting at the transmigration's level.
	public sealed class CharacterServer : ServerFixture
	{
		public CharacterServer() : base(new Dictionary<string, string> { { "GAMESERVER_GM_LEVEL", "1" }, { "GAMESERVER_START_LEVEL", "10" } })
		{
		}
	}

	// The character services over the game's own protocol classes, two players where the others' view counts.
	[Collection("GameSettings")]
	public class CharacterProtocolTests : IClassFixture<CharacterServer>
	{
		readonly ServerFixture server;

		public CharacterProtocolTests(CharacterServer server)
		{
			this.server = server;
		}

		// A sword worn (5/46) is the look the other player gets in 6/12, and 5/45 lists it at the next login.
		[Fact]
		public void EquipmentWornIsSeenByOthersAndKept()
		{
			string nameA = "Wearer" + server.Http, nameB = "Onlooker" + server.Http;
			AccountPlayer a = server.Create(server.Certify(), nameA);
			server.LogIn(a);
			string accountA = MasterData.ACCOUNT_ID;
			Item sword = FieldData.PLAYER_ITEMBAG.findMasterId(1);
			MasterChannel channel = server.LogIn(server.Create(server.Certify(), nameB));
			string accountB = MasterData.ACCOUNT_ID;

			MasterData.ACCOUNT_ID = accountA;
			PlayerEquipSet equip = new PlayerEquipSet();
			equip.set(new Item[] { sword });
			equip.setSendData();
			GameServerTCPConnector conn = new GameServerTCPConnector(channel.tcpURL);
			conn.add(equip);
			conn.request();
			Assert.True(equip.result, Programs.Text(server.Log));

			MasterData.ACCOUNT_ID = accountB;
			FieldPlayerProtocol.fieldPlayerList = null;
			conn = new GameServerTCPConnector(channel.tcpURL);
			conn.add(new PeriodicDummyProtocol());
			conn.request();
			FieldPlayer seen = FieldPlayerProtocol.fieldPlayerList;
			while (seen != null && seen.name != nameA)
			{
				seen = seen.next;
			}
			FieldPlayerProtocol.fieldPlayerList = null;
			Assert.NotNull(seen);
			Assert.Equal(1, Assert.Single(seen.equipMasters).id);

			MasterData.ACCOUNT_ID = accountA;
			server.LogIn(a);
			Assert.Equal(new[] { sword.id }, FieldData.PLAYER_EQUIPMENT_IDS);
		}

		// A minion called (19/1) is in the caller's record of 6/12 that the other player gets; dismissed, as
		// FieldDisummonConfirmDialog does it (19/1 with no monster), it is gone from it.
		[Fact]
		public void MinionIsSeenByOthersUntilDismissed()
		{
			string nameA = "Summoner" + server.Http;
			server.LogIn(server.Create(server.Certify(), nameA));
			string accountA = MasterData.ACCOUNT_ID;
			MasterChannel channel = server.LogIn(server.Create(server.Certify(), "Watcher" + server.Http));
			string accountB = MasterData.ACCOUNT_ID;
			GameServerTCPConnector a = new GameServerTCPConnector(channel.tcpURL), b = new GameServerTCPConnector(channel.tcpURL);
			MasterMonsterRequest monsters = new MasterMonsterRequest();
			monsters.requestByIds(new int[] { 1 });
			b.add(monsters);
			b.request();
			MainPlayerCharacter.SummonReservationList reservation = new MainPlayerCharacter.SummonReservationList();
			reservation.summonedMonster = new SummonedMonster((MasterMonster)monsters.datas[0], "minion", new Vector3D(), 0, 0, 1f, 300);

			Func<bool, FieldPlayer> call = dismiss =>
			{
				MasterData.ACCOUNT_ID = accountA;
				PlayerSummonSet summon = new PlayerSummonSet(reservation, dismiss);
				a.add(summon);
				a.request();
				Assert.True(summon.result, Programs.Text(server.Log));
				MasterData.ACCOUNT_ID = accountB;
				FieldPlayerProtocol.fieldPlayerList = null;
				b.add(new PeriodicDummyProtocol());
				b.request();
				FieldPlayer seen = FieldPlayerProtocol.fieldPlayerList;
				FieldPlayerProtocol.fieldPlayerList = null;
				while (seen != null && seen.name != nameA)
				{
					seen = seen.next;
				}
				return seen;
			};
			Assert.Equal(1, Assert.Single(call(false).minion).monsterId);
			Assert.Null(call(true).minion);
		}

		// GM /skillset (5/66) teaches 連撃 through the 5/63 push; put in the current set (5/64) it is listed
		// current with its points by 5/62 at the next login.
		[Fact]
		public void SkillSetByGmIsLearnedAndKept()
		{
			AccountPlayer p = server.Create(server.Certify(), "Learner" + server.Http);
			MasterChannel channel = server.LogIn(p);
			Assert.Null(FieldData.PLAYER_SKILL_INVENTORY.skills[2]);

			FieldPickupSkillProficiencyProtocol.pickupSkillProficiencies = null;
			GameServerTCPConnector conn = new GameServerTCPConnector(channel.tcpURL);
			PlayerSkillPointSet set = new PlayerSkillPointSet(3, 40);
			conn.add(set);
			conn.request();
			Assert.True(set.result, Programs.Text(server.Log));
			Skill[] pushed = FieldPickupSkillProficiencyProtocol.pickupSkillProficiencies;
			FieldPickupSkillProficiencyProtocol.pickupSkillProficiencies = null;
			Skill learned = Assert.Single(pushed);
			Assert.Equal(3, learned.id);
			Assert.Equal(40, learned.point);

			PlayerSkillCurrentSet current = new PlayerSkillCurrentSet();
			current.set(new[] { learned });
			current.setSendData();
			conn = new GameServerTCPConnector(channel.tcpURL);
			conn.add(current);
			conn.request();

			server.LogIn(p);
			Skill kept = FieldData.PLAYER_SKILL_INVENTORY.skills[2];
			Assert.Equal(40, kept.point);
			Assert.Equal(Skill.STATE_CURRENT, kept.state);
		}

		// At the need level 5/83 transmigrates: level 1, every status 1, one transmigration, as 5/11 and 5/14
		// give them at the next login; a second one, at level 1 with no next row, is refused.
		[Fact]
		public void BaseTransmigrationResetsTheLevelAndCounts()
		{
			AccountPlayer p = server.Create(server.Certify(), "Reborn" + server.Http);
			MasterChannel channel = server.LogIn(p);
			Assert.Equal(10, FieldData.PLAYER_BASELEVEL.level);

			GameServerTCPConnector conn = new GameServerTCPConnector(channel.tcpURL);
			PlayerBaseTransmigrationSet first = new PlayerBaseTransmigrationSet();
			conn.add(first);
			conn.request();
			Assert.True(first.result, Programs.Text(server.Log));
			conn = new GameServerTCPConnector(channel.tcpURL);
			PlayerBaseTransmigrationSet again = new PlayerBaseTransmigrationSet();
			conn.add(again);
			conn.request();
			Assert.False(again.result);

			server.LogIn(p);
			Assert.Equal(1, FieldData.PLAYER_BASELEVEL.level);
			Assert.Equal(1, FieldData.PLAYER_BASELEVEL.transmigrationCount);
			Assert.Equal(1, FieldData.PLAYER_BASE_STATUS.str);
		}
	}
}
