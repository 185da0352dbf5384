using com.garnorex.ellicia;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.world;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.protocol.push.field;
using com.garnorex.ellicia.network.protocol.set;
using com.garnorex.ellicia.network.protocol.set.player;
using Xunit;

namespace Ellicia.Tests
{
	// Two players on the server stand-in, each with the game's own TCP connector: what one sends reaches
	// the other as the push its connector parses.
	[Collection("GameSettings")]
	public class ChatRelayTests : IClassFixture<ServerFixture>
	{
		readonly ServerFixture server;

		public ChatRelayTests(ServerFixture server)
		{
			this.server = server;
		}

		// A chat line wrapped to a width keeps every character, half-width kana with sound marks too: the lines are as
		// many as the breaking needs.
		[Fact]
		public void WrappedChatLineKeepsEveryCharacter()
		{
			string text = "ｱﾊﾞﾀｰｶﾞｲﾄﾞﾊﾞｻﾞｰﾃﾞﾊﾞｲﾊﾞｲｼﾞｮｳｶﾞﾁｮｳﾀﾞｲﾃﾞﾌﾞﾌﾞｶﾞﾝﾊﾞﾛｳｾﾞﾎﾞｳﾎﾞﾊﾟﾍﾟﾎﾟ";
			for (int width = 40; width <= 200; width += 7)
			{
				MessageLog[] lines = new MessageLog(ChatLog.TYPE_SAY, "a", text, 0).split(width);
				Assert.Equal(text, string.Concat(System.Array.ConvertAll(lines, l => l.message)));
			}
		}

		[Fact]
		public void WhisperReachesTheNamedCharacterOnly()
		{
			string nameA = "Whisperer" + server.Http, nameB = "Listener" + server.Http;
			server.LogIn(server.Create(server.Certify(), nameA));
			string accountA = MasterData.ACCOUNT_ID;
			MasterChannel channel = server.LogIn(server.Create(server.Certify(), nameB));
			string accountB = MasterData.ACCOUNT_ID;
			GameServerTCPConnector a = new GameServerTCPConnector(channel.tcpURL), b = new GameServerTCPConnector(channel.tcpURL);

			MasterData.ACCOUNT_ID = accountA;
			PlayerChatLogSet chat = new PlayerChatLogSet();
			chat.set(new ChatLog(ChatLog.TYPE_WISPER, "こんにちは", nameB));
			chat.setSendData();
			a.add(chat);
			a.request();
			Assert.True(chat.result, Programs.Text(server.Log));

			FieldChatLogRequest.messageLogs = null;
			MasterData.ACCOUNT_ID = accountB;
			PeriodicDummyProtocol poll = new PeriodicDummyProtocol();
			b.add(poll);
			b.request();
			MessageLog line = Assert.Single(FieldChatLogRequest.messageLogs);
			Assert.Contains("こんにちは", line.message);
			Assert.Equal(nameA, line.name);

			FieldChatLogRequest.messageLogs = null;
			MasterData.ACCOUNT_ID = accountA;
			a.add(new PeriodicDummyProtocol());
			a.request();
			Assert.Null(FieldChatLogRequest.messageLogs);
		}
	}
}
