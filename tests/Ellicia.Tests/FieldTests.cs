using System;
using System.Linq;
using Android.Views;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.world;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.model.field;
using com.garnorex.ellicia.network.protocol.push.field;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.network.protocol.set;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.script;
using Xunit;

namespace Ellicia.Tests
{
	// The field's jobs against the server stand-in: areas, the save point, a kill and what it gives, chat
	// between two characters. The game run in the test process, or the game's own protocol classes and
	// TCP connector for a character of the test's own.
	[Collection("GameSettings")]
	public class FieldTests
	{
		readonly GameApp app = GameApp.Start();

		// A new character logged in, with a TCP connector of its own.
		GameServerTCPConnector LogIn(string name)
		{
			ServerFixture server = app.Server;
			MasterChannel channel = server.LogIn(server.Create(server.Certify(), name + server.Http));
			return new GameServerTCPConnector(channel.tcpURL);
		}

		static void Send(GameServerTCPConnector tcp, PeriodicDataSetProtocol set)
		{
			set.setSendData();
			tcp.add(set);
			tcp.request();
		}

		// A batch with nothing to set, for the pushes waiting on its reply.
		static void Poll(GameServerTCPConnector tcp)
		{
			tcp.add(new PeriodicDummyProtocol());
			tcp.request();
		}

		// Entering the field (area 0) puts the character in area 1 of the three FieldAreaRequest lists;
		// the area it then asks for (SitdownJob's setArea) is kept.
		[Fact]
		public void AreaListIsReadAndTheChosenAreaKept()
		{
			GameServerTCPConnector tcp = LogIn("Area");
			PlayerSavePosition position = new PlayerSavePosition();
			position.set();
			Send(tcp, position);
			Assert.Equal(1, FieldData.PLAYER_POSITION.area);

			FieldAreaRequest areas = new FieldAreaRequest();
			tcp.add(areas);
			tcp.request();
			MasterArea[] list = (MasterArea[])areas.datas;
			Assert.Equal(new sbyte[] { 1, 2, 3 }, list.Select(a => a.num));
			Assert.All(list, a => Assert.Equal(MasterArea.STATE_GOOD, a.state));

			position.setArea(2);
			position.set();
			Send(tcp, position);
			Assert.Equal(2, FieldData.PLAYER_POSITION.area);
			Assert.Contains(FieldData.ACCOUNT_PLAYER.name + " field 1 area 2", Programs.Text(app.Server.Log));
		}

		static Monster Monster(FieldScene fs, int masterId)
		{
			for (CharacterBase c = fs.allCharacterList.character; c != null; c = c.next)
			{
				if (c is Monster && ((Monster)c).master.id == masterId && c.position != null)
				{
					return (Monster)c;
				}
			}
			return null;
		}

		static int Stack(int masterId)
		{
			for (Item i = FieldData.PLAYER_ITEMBAG.playerItem; i != null; i = i.next)
			{
				if (i.masterId == masterId)
				{
					return i.stack;
				}
			}
			return 0;
		}

		// A blow of 強打 that kills ｳﾘﾎﾞｰ (the player's 5/43): it is gone from the field, and the pushes of the
		// kill, merged by PeriodicConnect, raise the base and job level, bring its money and potions and a
		// point of the skill's proficiency.
		[Fact]
		public void KillsPushesAreMergedIntoLevelMoneyAndBag()
		{
			FieldScene fs = app.EnterField("Hunter" + app.Server.Http);
			Monster boar = null;
			Assert.True(GameApp.WaitFor(() => (boar = app.Run(() => Monster(fs, 2))) != null), Programs.Text(app.Server.Log));
			int money = FieldData.PLAYER_MONEY.money, potions = app.Run(() => Stack(3));

			app.Run(() =>
			{
				ActionLog blow = new ActionLog { skillId = 2, skillLevel = 1, delay = 1000, damageLog = new DamageLog { targetType = 2, targetId = boar.id, damage = -1000, isHit = true } };
				fs.periodicConnect.playerAttackLogSet.set(blow);
			});
			// Read between frames, as PeriodicConnect merges a reply's pushes in one frame.
			Assert.True(GameApp.WaitFor(() => app.Run(() => FieldData.PLAYER_BASELEVEL.level == 2)), Programs.Text(app.Server.Log));
			Assert.True(GameApp.WaitFor(() => app.Run(() => Monster(fs, 2)) != boar));
			app.Run(() =>
			{
				Assert.Equal(2, FieldData.PLAYER_JOBLEVEL.getCurrent().level);
				Assert.Equal(money + 60, FieldData.PLAYER_MONEY.money);
				Assert.Equal(potions + 2, Stack(3));
				Assert.Equal(2, FieldData.PLAYER_SKILL_INVENTORY.skills[2 - 1].point);
			});
		}

		// 案内人's セーブポイント rows: ここを記録する sets save point 1 (5/50, then 5/51 as the script waits), and
		// セーブポイントへ戻る, after the player has walked off, brings it back there.
		[Fact]
		public void SavePointIsSetAndReturnedTo()
		{
			FieldScene fs = app.EnterField("Saver" + app.Server.Http);
			Script script = app.TalkToGuide(fs);
			app.Key(Keycode.Space);
			Func<string, bool> menu = first => GameApp.WaitFor(() => app.Run(() => script.state == 2 && script.selectMessages[0] == first));
			Action<int> choose = row =>
			{
				for (int i = 0; i < row; i++)
				{
					app.Stick(0, 30);
				}
				app.Frames(20);
				app.Key(Keycode.Space);
			};
			Assert.True(menu("ショップ"));
			choose(6);
			Assert.True(menu("ここを記録する"));
			choose(0);
			Assert.True(menu("ショップ"), Programs.Text(app.Server.Log));
			Assert.Contains("5/50 save point 1 -> set, field 1", Programs.Text(app.Server.Log));
			Assert.Equal(1, FieldData.PLAYER_SAVE_POINT.fieldSavePointId);

			app.Run(() => fs.pc.setPosition(FieldData.PLAYER_SAVE_POINT.position.getX() + 5, FieldData.PLAYER_SAVE_POINT.position.getY(), FieldData.PLAYER_SAVE_POINT.position.getZ()));
			choose(6);
			Assert.True(menu("ここを記録する"));
			choose(1);
			Assert.True(GameApp.WaitFor(() => app.Run(() => fs.pc.position != null && Math.Abs(fs.pc.position.getX() - FieldData.PLAYER_SAVE_POINT.position.getX()) < 0.1f && !fs.dialog.isActive())), Programs.Text(app.Server.Log));
		}

		// Another character's emotion and blow, sent after it was first seen, come in its 6/12 record's
		// action log, as mergeOPC plays them.
		[Fact]
		public void OthersEmotionAndBlowReachTheViewer()
		{
			GameServerTCPConnector a = LogIn("Waver");
			string accountA = MasterData.ACCOUNT_ID, idA = FieldData.ACCOUNT_PLAYER.id;
			GameServerTCPConnector b = LogIn("Watcher");
			string accountB = MasterData.ACCOUNT_ID;
			Poll(b);
			MasterData.ACCOUNT_ID = accountA;
			Poll(a);
			MasterData.ACCOUNT_ID = accountB;
			Poll(b);

			MasterData.ACCOUNT_ID = accountA;
			PlayerEmotionLogSet emotion = new PlayerEmotionLogSet();
			emotion.set(new EmotionLog { type = EmotionLog.TYPE_BYEBYE });
			Send(a, emotion);
			PlayerActionLogSet blow = new PlayerActionLogSet();
			blow.set(new ActionLog { delay = 1000, damageLog = new DamageLog { targetType = 2, targetId = "M1-1", damage = -5, isHit = true } });
			Send(a, blow);

			FieldPlayerProtocol.fieldPlayerList = null;
			MasterData.ACCOUNT_ID = accountB;
			Poll(b);
			FieldPlayer seen = FieldPlayerProtocol.fieldPlayerList;
			while (seen != null && seen.playerId != idA)
			{
				seen = seen.next;
			}
			Assert.NotNull(seen);
			Assert.Equal(EmotionLog.TYPE_BYEBYE, seen.emotionLog.type);
			Assert.Equal(-5, seen.actionLog.damageLog.damage);
			Assert.Equal("M1-1", seen.actionLog.damageLog.targetId);
		}
	}
}
