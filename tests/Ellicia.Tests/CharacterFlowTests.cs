using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using com.garnorex.android;
using com.garnorex.ellicia;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.job;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.world;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.network.protocol.request.master;
using com.garnorex.ellicia.network.protocol.set;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.master.skill;
using Xunit;

namespace Ellicia.Tests
{
	// A character made on the server stand-in is listed, logs in on a channel and loads its player
	// data, as CharacterCreateMenu, CharacterSelectScene and CharacterSelectMenu do it.
	// NetworkConfig and Setting are statics that ResourceDownloadTests and SignInAndBillingTests set too.
	[Collection("GameSettings")]
	public class CharacterFlowTests
	{
		[Fact]
		public void NewCharacterIsListedAndLogsIntoItsFieldData()
		{
			int http = Programs.FreePort();
			int tcp = Programs.FreePort();
			StringBuilder log = new StringBuilder();
			using Process server = Programs.Start("GameServer.dll", log, new Dictionary<string, string>(), "--http", http.ToString(), "--tcp", tcp.ToString());
			try
			{
				Programs.WaitFor(log, "game server stand-in", 20000);

				var configure = new Configure();
				configure.create(new java.io.InputStream(Encoding.UTF8.GetBytes("RESOURCE_SERVER=http://127.0.0.1:" + http + "/res/\r\nGAME_SERVER_A=http://127.0.0.1:" + http + "/game\r\n")));
				NetworkConfig.setParametersFromConfigure(configure);
				if (Global_each_platform.mActivity == null)
				{
					Activity1 game = new Activity1();
					Global_each_platform.mActivity = game;
					Global_each_platform.mContext = game;
				}
				Setting.garnorexToken = "character-flow-" + Guid.NewGuid().ToString("N");
				// The masters LoadMasterDataScene would have loaded: the job table up to the intern venturer, no skills.
				MasterData.MASTER_JOBS = new MasterJob[MasterJob.ID_INTERN_VENTURER];
				MasterData.MASTER_SKILLS = new MasterSkill[0];

				// The start's version check sets the version that certification and login send.
				Assert.Equal(VersionCheck.ERROR.NONE, VersionCheck.execute());
				GameServerHttpConnector conn = new GameServerHttpConnector(NetworkConfig.GAME_SERVER);
				AccountCertification cert = new AccountCertification();
				conn.add(cert);
				conn.request(false);
				Assert.True(cert.result, Programs.Text(log));

				string name = "Tester" + http;
				PlayerNewCharacter create = new PlayerNewCharacter();
				create.create(name, 1, 1, 1, 1, MasterJob.ID_INTERN_VENTURER);
				conn = new GameServerHttpConnector(NetworkConfig.GAME_SERVER);
				conn.add(create);
				conn.request(false);
				Assert.True(create.result);

				PlayerNewCharacter again = new PlayerNewCharacter();
				again.create(name, 1, 1, 1, 1, MasterJob.ID_INTERN_VENTURER);
				conn.add(again);
				conn.request(false);
				Assert.Equal(PlayerNewCharacter.ERROR_NAME_DUPLICATE, again.error);

				ACCOUNTPlayerRequest list = new ACCOUNTPlayerRequest(1);
				conn.add(list);
				conn.request(false);
				AccountPlayer player = Assert.Single((AccountPlayer[])list.datas);
				Assert.Equal(name, player.name);

				MasterWorldRequest worlds = new MasterWorldRequest();
				worlds.requestByIds(new int[] { 1 });
				conn.add(worlds);
				conn.request(false);
				MasterChannel channel = ((MasterWorld)worlds.datas[0]).channels[0];
				Assert.True(channel.isLogin);
				Assert.Equal("socket://127.0.0.1:" + tcp, channel.tcpURL);

				conn = new GameServerHttpConnector(channel.httpURL);
				PlayerSignal login = new PlayerSignal(player.id);
				login.login();
				conn.add(login);
				PlayerSignal keep = new PlayerSignal(player.id);
				keep.continueTimeOut(900);
				conn.add(keep);
				conn.request(false);
				Assert.True(login.result);
				Assert.Equal(player.fieldId, login.playerPosition.mstFieldId);

				Assert.True(FieldData.load(channel, player, login.playerPosition));
				Assert.Equal(MasterJob.ID_INTERN_VENTURER, FieldData.PLAYER_JOBLEVEL.getCurrent().id);
				Assert.Equal(player.fieldId, FieldData.PLAYER_SAVE_POINT.masterFieldId);
				Assert.Equal(1, FieldData.PLAYER_BASELEVEL.level);

				string seen = Programs.Text(log);
				Assert.Contains("5/1 PlayerNewCharacter", seen);
				Assert.Contains("4/6 ACCOUNTPlayerRequest", seen);
				Assert.Contains("5/3 PlayerSignal login", seen);
				Assert.Contains("1/1 ETCGameServerTimeRequest", seen);
			}
			finally
			{
				server.Kill();
			}
		}
	}
}
