/*
 * Drives the social features between two freshly made characters through the game's own TCP
 * connectors against the server fixture, plus two tests that run the whole game through GameApp.
 * Two logs both characters in and builds a connector for each. Send then queues one batch on a
 * connector and requests it, after switching the shared MasterData.ACCOUNT_ID to that connector's
 * account. Invitation pushes land in static fields of the game's push protocols, so tests null a
 * field before the invitee's poll to prove that poll filled it, and Dispose clears them after each
 * test. Assertions pass the server log as their failure message.
 */
using System;
using System.Runtime.CompilerServices;
using com.garnorex.ellicia;
using com.garnorex.ellicia.blacklist;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.friend;
using com.garnorex.ellicia.guild;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.world;
using com.garnorex.ellicia.messageboard;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.protocol.push.field;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.network.protocol.request.messageboard;
using com.garnorex.ellicia.network.protocol.request.player;
using com.garnorex.ellicia.network.protocol.set;
using com.garnorex.ellicia.network.protocol.set.messageboard;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.network.protocol.set.trade;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.ui.menu.field;
using Xunit;

namespace Ellicia.Tests
{
	// Trade, party, guild, friends, black list and message board between two players on the server stand-in,
	// each with the game's own TCP connector: the invitation reaches the invitee as the push its connector
	// parses, the answer decides, and both sides read the outcome.
	[Collection("GameSettings")]
	public class SocialTests : IClassFixture<ServerFixture>, IDisposable
	{
		readonly ServerFixture server;
		/// <summary>
		/// Filled by Two, where each test's prefix keeps its players' names apart from those of
		/// other tests.
		/// </summary>
		string nameA, nameB, accountA, accountB;
		/// <summary>
		/// Send tells these apart by reference, so any connector other than a counts as b.
		/// </summary>
		GameServerTCPConnector a, b;

		public SocialTests(ServerFixture server)
		{
			this.server = server;
		}

		// The pushes parsed here are the game's statics: none is left for the game's next field.
		public void Dispose()
		{
			// Each test gets a new instance, but these statics would still carry one test's pushes
			// into the next.
			FieldPartyInvitedProtocol.playerName = FieldTradeInvitedProtocol.playerName = FieldFriendInvitedProtocol.playerName = null;
			FieldGuildInvitedProtocol.playerName = FieldGuildMasterShiftProtocol.playerName = null;
			FieldPartyMemberProtocol.partyMembers = null;
			FieldTradeBox.tradeBoxData = null;
			FieldChatLogRequest.messageLogs = null;
			FieldPlayerProtocol.fieldPlayerList = null;
			FieldPlayerProtocol.isUpdate = false;
		}

		// Two new characters logged in on channel 1, each with a connector.
		void Two(string prefix)
		{
			nameA = prefix + "A" + server.Http;
			nameB = prefix + "B" + server.Http;
			// MasterData.ACCOUNT_ID is read straight after each login, before the second login
			// overwrites it.
			server.LogIn(server.Create(server.Certify(), nameA));
			accountA = MasterData.ACCOUNT_ID;
			MasterChannel channel = server.LogIn(server.Create(server.Certify(), nameB));
			accountB = MasterData.ACCOUNT_ID;
			// Both connectors use the channel returned by B's login, so both players stand on the
			// same channel.
			a = new GameServerTCPConnector(channel.tcpURL);
			b = new GameServerTCPConnector(channel.tcpURL);
		}

		// One batch of the player's (its pushes parsed); nothing given = a poll.
		void Send(GameServerTCPConnector conn, params GameServerProtocol[] protocols)
		{
			// The account id is a static shared by both connectors, so it must be set to the
			// sender's before any protocol below builds its data.
			MasterData.ACCOUNT_ID = conn == a ? accountA : accountB;
			// An empty batch becomes one PeriodicDummyProtocol, which gives the server a request
			// to answer with pending pushes.
			foreach (GameServerProtocol p in protocols.Length > 0 ? protocols : new GameServerProtocol[] { new PeriodicDummyProtocol() })
			{
				// Data-set protocols get setSendData called before queuing, while the account id
				// set above is in force.
				if (p is PeriodicDataSetProtocol)
				{
					((PeriodicDataSetProtocol)p).setSendData();
				}
				conn.add(p);
			}
			// The asserts right after a Send read its results, so the batch's replies and pushes
			// are handled by the time this returns.
			conn.request();
		}

		[Fact]
		public void PartyInvitationAnsweredJoinsBothAndLeavingEndsIt()
		{
			Two("Pt");
			PartyInviteSet invite = new PartyInviteSet();
			invite.set(nameB);
			Send(a, invite);
			// Cleared after the invite so that the assert below proves it was B's poll that
			// delivered the push.
			FieldPartyInvitedProtocol.playerName = null;
			Send(b);
			Assert.Equal(nameA, FieldPartyInvitedProtocol.playerName);

			Send(b, new PartyAnswerSet { isAnswer = true });
			// B's own answer batch already carries the two-member party.
			Assert.Equal(2, FieldPartyMemberProtocol.partyMembers.Length);
			Send(a);
			Assert.Equal(new[] { nameA, nameB }, Array.ConvertAll(FieldPartyMemberProtocol.partyMembers, m => m.name));
			Assert.Equal(2, FieldPartyMemberProtocol.partyMembers[0].type);
			// isSamePlace and a positive maxHp show that B's entry carries live status as seen by
			// A.
			Assert.True(FieldPartyMemberProtocol.partyMembers[1].isSamePlace && FieldPartyMemberProtocol.partyMembers[1].maxHp > 0, Programs.Text(server.Log));

			PlayerChatLogSet chat = new PlayerChatLogSet();
			chat.set(new ChatLog(ChatLog.TYPE_PARTY, "よろしく", ""));
			Send(b, chat);
			// Nulled so that only A's poll can fill it with B's party chat line.
			FieldChatLogRequest.messageLogs = null;
			Send(a);
			Assert.Equal(nameB, Assert.Single(FieldChatLogRequest.messageLogs).name);

			Send(b, new PartyLeaveSet());
			// The leaver's reply holds an empty list, not null.
			Assert.Empty(FieldPartyMemberProtocol.partyMembers);
			// Nulled so that A's poll must set it anew; an empty array afterwards shows A was told
			// of the leave.
			FieldPartyMemberProtocol.partyMembers = null;
			Send(a);
			Assert.Empty(FieldPartyMemberProtocol.partyMembers);
		}

		[Fact]
		public void CompletedTradeMovesTheItemAndMoney()
		{
			Two("Tr");
			ItemBagRequest bagA = new ItemBagRequest();
			Send(a, bagA);
			// The item with master id 5 in A's bag is the one traded; its id and stack are checked
			// on B's side.
			Item herbs = Array.Find((Item[])bagA.datas, i => i.masterId == 5);
			TradeInviteSet invite = new TradeInviteSet();
			invite.set(nameB);
			Send(a, invite);
			FieldTradeInvitedProtocol.playerName = null;
			Send(b);
			Assert.Equal(nameA, FieldTradeInvitedProtocol.playerName);

			Send(b, new TradeAnswerSet { isAnswer = true });
			Assert.Equal(new[] { nameA, nameB }, Array.ConvertAll(FieldTradeBox.tradeBoxData, x => x.name));
			// A fills its box with the item and 300 money and fixes first in one batch; B's first
			// fix follows in its own.
			Send(a, new TradeBoxItemSet(herbs), new TradeBoxMoneySet(300), new TradeFixFirstSet());
			Send(b, new TradeFixFirstSet());
			// Entry 0 is A's box, per the name order checked above.
			Assert.True(FieldTradeBox.tradeBoxData[0].isFixFirst && FieldTradeBox.tradeBoxData[0].items[0].id == herbs.id);
			Send(a, new TradeFixSecondSet());
			Send(b, new TradeFixSecondSet());
			// After both second fixes, isEnd is read from B's last reply.
			Assert.True(FieldTradeBox.tradeBoxData[0].isEnd, Programs.Text(server.Log));

			ItemBagRequest bagB = new ItemBagRequest();
			MoneyRequest moneyB = new MoneyRequest(false);
			Send(b, bagB, moneyB);
			Assert.Contains((Item[])bagB.datas, i => i.id == herbs.id && i.stack == herbs.stack);
			// 5300 is A's 300 on top of what B held, which this test takes as 5000 for a new
			// character.
			Assert.Equal(5300, ((Money[])moneyB.datas)[0].money);
			// A fresh request is used because bagA's data still holds the bag from before the
			// trade.
			Send(a, bagA = new ItemBagRequest());
			Assert.DoesNotContain((Item[])bagA.datas, i => i.id == herbs.id);
		}

		[Fact]
		public void GuildMadeWithTheEmblemTakesTheInviteeAndShiftsItsMaster()
		{
			Two("Gd");
			// A scene built without running its constructor, given a menu built the same way, only
			// so that GuildCreateSet has a scene to take.
			FieldScene fs = (FieldScene)RuntimeHelpers.GetUninitializedObject(typeof(FieldScene));
			fs.fieldMenu = (FieldMenu)RuntimeHelpers.GetUninitializedObject(typeof(FieldMenu));
			// The guild name takes the same suffix as the player names.
			GuildCreateSet create = new GuildCreateSet(fs, "団" + server.Http);
			Send(a, create);
			Assert.True(create.result, Programs.Text(server.Log));
			GuildInviteSet invite = new GuildInviteSet();
			invite.set(nameB);
			Send(a, invite);
			FieldGuildInvitedProtocol.playerName = null;
			Send(b);
			Assert.Equal(nameA, FieldGuildInvitedProtocol.playerName);
			Assert.Equal("団" + server.Http, FieldGuildInvitedProtocol.guildName);

			Send(b, new GuildAnswerSet { isAnswer = true });
			GuildDataRequest data = new GuildDataRequest();
			Send(b, data);
			GuildData guild = ((GuildData[])data.datas)[0];
			Assert.Equal(new[] { nameA, nameB }, Array.ConvertAll(guild.members, m => m.name));
			Assert.Equal(GuildMember.TYPE_MASTER, guild.members[0].type);
			// GuildDataRequest also keeps the master's name in a static, checked here after B's
			// request.
			Assert.Equal(nameA, GuildDataRequest.M_GuildMasterName);

			// members[1] is B, per the order checked above.
			Send(a, new GuildMasterShiftPacket(guild.members[1]));
			FieldGuildMasterShiftProtocol.playerName = null;
			Send(b);
			Assert.Equal(nameA, FieldGuildMasterShiftProtocol.playerName);
			// The invitee's answer dialog, as PeriodicConnect.merge makes it: its text has half-width sound marks.
			FieldGuildMasterShiftAnswerDialog answer = new FieldGuildMasterShiftAnswerDialog(fs);
			answer.create(FieldGuildMasterShiftProtocol.playerName, FieldGuildMasterShiftProtocol.guildName);
			Assert.Equal(nameA + "さんからｷﾞﾙﾄﾞﾏｽﾀｰ権限の移行依頼が来ています。受けますか？", string.Concat(answer.messages));
			Send(b, new GuildMasterShiftAnswerSet { isAnswer = true });
			// The check's answer goes to the field's chat, as FieldScene makes it (the game is out of the field).
			FieldData.CHAT = new FieldChat(FieldChat.LOG_NUM_FIELDSCENE);
			GuildMasterShiftCheck check = new GuildMasterShiftCheck(null);
			// data is replaced so that this read shows the guild after the shift.
			Send(a, check, data = new GuildDataRequest());
			Assert.True(check.result, Programs.Text(server.Log));
			// B, the second member, now has the master type.
			Assert.Equal(GuildMember.TYPE_MASTER, ((GuildData[])data.datas)[0].members[1].type);
		}

		// 氏族 chosen by a player who is no guild master (ScriptCommandEllicia.selectSociety): the server refuses it
		// (error 2), and the guild's society stays as it was.
		[Fact]
		public void RefusedSocietyLeavesTheGuildAsItWas()
		{
			GameApp app = GameApp.Start();
			FieldScene fs = app.EnterField("Clan" + app.Server.Http);
			// A guild of one society whose id starts at 0, the value the refusal must leave.
			GuildData guild = new GuildData { society = new[] { new GuildSociety() } };
			GuildSocietySet set = new GuildSocietySet(fs, 1, guild, 0);
			MoneyRequest next = new MoneyRequest(false);
			app.Run(() =>
			{
				NetworkThread.gameServerTCPConnector.add(set);
				// next is queued behind set, and its data arriving is what the test waits on, so
				// by then set's reply has been handled.
				NetworkThread.gameServerTCPConnector.add(next);
			});
			Assert.True(GameApp.WaitFor(() => next.datas != null), Programs.Text(app.Server.Log));
			Assert.Equal(2, set.error);
			Assert.Equal(0, guild.society[0].id);
		}

		[Fact]
		public void FriendInvitationAnsweredListsEachOtherLoggedIn()
		{
			Two("Fr");
			FriendInviteSet invite = new FriendInviteSet();
			invite.set(nameB);
			Send(a, invite);
			FieldFriendInvitedProtocol.playerName = null;
			Send(b);
			Assert.Equal(nameA, FieldFriendInvitedProtocol.playerName);

			FriendListRequest listB = new FriendListRequest();
			// The list request rides in the same batch after the answer, so it already shows A as
			// B's friend.
			Send(b, new FriendAnswerSet { isAnswer = true }, listB);
			Friend friend = Assert.Single((Friend[])listB.datas);
			// isLogin holds because A is still logged in through its connector.
			Assert.True(friend.name == nameA && friend.isLogin);
			FriendListRequest listA = new FriendListRequest();
			Send(a, listA);
			Assert.Equal(nameB, Assert.Single((Friend[])listA.datas).name);
		}

		[Fact]
		public void BlackListKeepsAddedPlayersUntilDeleted()
		{
			Two("Bl");
			BlackListAddSet add = new BlackListAddSet();
			add.set(nameB);
			BlackListRequest list = new BlackListRequest();
			// The add and the list go in one batch, so the list already holds B.
			Send(a, add, list);
			BlackPlayer black = Assert.Single((BlackPlayer[])list.datas);
			Assert.Equal(nameB, black.name);

			BlackListDeleteSet delete = new BlackListDeleteSet();
			// Deletion goes by the id the list returned, not by name.
			delete.set(black.id);
			// A fresh request, so the empty result comes from after the delete.
			Send(a, delete, list = new BlackListRequest());
			Assert.Empty((BlackPlayer[])list.datas);
		}

		[Fact]
		public void PostIsListedAndCarriesTheOtherPlayersFootprint()
		{
			Two("Mb");
			// Two tweets from A in one batch: the first is posted, and the second comes back with
			// ERROR_CONTRIBUTION.
			MessageAddSet post = new MessageAddSet(MessageSearchCondition.CATEGORY_TWEET, "こんにちは" + server.Http), again = new MessageAddSet(MessageSearchCondition.CATEGORY_TWEET, "もう一度");
			Send(a, post, again);
			Assert.True(post.result, Programs.Text(server.Log));
			Assert.Equal(MessageAddSet.ERROR_CONTRIBUTION, again.error);

			MessageSearchCondition condition = new MessageSearchCondition(MessageSearchCondition.CATEGORY_TWEET);
			// The name filter limits the search to A's posts, and the suffix in the text marks the
			// one expected.
			condition.name = nameA;
			MessageRequest messages = new MessageRequest(condition);
			Send(b, messages);
			Message message = Assert.Single((Message[])messages.datas);
			Assert.Equal("こんにちは" + server.Http, message.text);
			// B's visit leaves a footprint on A's post, which A then reads.
			Send(b, new FootPrintAddSet(message.id));
			FootPrintRequest footprints = new FootPrintRequest(message.id);
			Send(a, footprints);
			// The footprint data is the list of visitors' names, here only B.
			Assert.Equal(new object[] { nameB }, footprints.datas);
		}

		// A post of six lines (each '\n' ends one) is divided for the board's view, which held five.
		[Fact]
		public void PostOfSixLinesIsDividedForTheView()
		{
			GameApp app = GameApp.Start();
			FieldScene fs = app.EnterField("Poster" + app.Server.Http);
			// divideMessageContent is private, so reflection calls it on a new view dialog, inside
			// app.Run so that it runs within the game.
			string[] lines = app.Run(() => (string[])typeof(FieldMessageBoardViewDialog).GetMethod("divideMessageContent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(new FieldMessageBoardViewDialog(fs, "つぶやき", new MessageSearchCondition(MessageSearchCondition.CATEGORY_TWEET)), new object[] { "1\n2\n3\n4\n5\n6" }));
			// Six lines in gives six entries out, one per line.
			Assert.Equal(6, lines.Length);
		}
	}
}
