using System;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.job;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.world;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.protocol.set.player;
using Xunit;

namespace Ellicia.Tests
{
	// A character made on the server stand-in is listed, logs in on a channel and loads its player
	// data, as CharacterCreateMenu, CharacterSelectScene and CharacterSelectMenu do it.
	// NetworkConfig and Setting are statics that ResourceDownloadTests and SignInAndBillingTests set too.
	[Collection("GameSettings")]
	public class CharacterFlowTests : IClassFixture<ServerFixture>
	{
		readonly ServerFixture server;

		public CharacterFlowTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void NewCharacterIsListedAndLogsIntoItsFieldData()
		{
			GameServerHttpConnector conn = server.Certify();
			string name = "Tester" + server.Http;
			AccountPlayer player = server.Create(conn, name);
			Assert.NotNull(player);

			PlayerNewCharacter again = new PlayerNewCharacter();
			again.create(name, 1, 1, 1, 1, MasterJob.ID_INTERN_VENTURER);
			conn.add(again);
			conn.request(false);
			Assert.Equal(PlayerNewCharacter.ERROR_NAME_DUPLICATE, again.error);

			MasterChannel channel = server.LogIn(player);
			Assert.True(channel.isLogin);
			Assert.Equal("socket://127.0.0.1:" + server.Tcp, channel.tcpURL);
			Assert.Equal(MasterJob.ID_INTERN_VENTURER, FieldData.PLAYER_JOBLEVEL.getCurrent().id);
			Assert.Equal(player.fieldId, FieldData.PLAYER_SAVE_POINT.masterFieldId);
			Assert.Equal(1, FieldData.PLAYER_BASELEVEL.level);

			string seen = Programs.Text(server.Log);
			Assert.Contains("5/1 PlayerNewCharacter", seen);
			Assert.Contains("4/6 ACCOUNTPlayerRequest", seen);
			Assert.Contains("5/3 PlayerSignal login", seen);
			Assert.Contains("1/1 ETCGameServerTimeRequest", seen);
		}
	}
}
