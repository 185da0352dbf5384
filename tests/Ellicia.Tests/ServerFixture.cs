using System;
using System.Collections.Generic;
using System.Diagnostics;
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
using Xunit;

namespace Ellicia.Tests
{
	// The server stand-in, started once for a test class (IClassFixture), and the steps the title,
	// CharacterCreateMenu and CharacterSelectMenu take to bring a new character into its field data.
	public class ServerFixture : IDisposable
	{
		public readonly int Http = Programs.FreePort();
		public readonly int Tcp = Programs.FreePort();
		public readonly StringBuilder Log = new StringBuilder();
		readonly Process server;

		public ServerFixture() : this(new Dictionary<string, string>())
		{
		}

		// A server with its own settings (the stand-in's environment variables).
		protected ServerFixture(Dictionary<string, string> settings)
		{
			server = Programs.Start("GameServer.dll", Log, settings, "--http", Http.ToString(), "--tcp", Tcp.ToString());
			Assert.True(Programs.WaitFor(Log, "game server stand-in", 60000), Programs.Text(Log));
		}

		// NetworkConfig (game server, resources, web APIs) at this server, and Activity1 as the game's activity.
		public void PointGame()
		{
			var configure = new Configure();
			configure.create(new java.io.InputStream(Encoding.UTF8.GetBytes("RESOURCE_SERVER=http://127.0.0.1:" + Http + "/res/\r\nGAME_SERVER_A=http://127.0.0.1:" + Http + "/game\r\nGAME_API_URL=http://127.0.0.1:" + Http + "\r\n")));
			NetworkConfig.setParametersFromConfigure(configure);
			if (Global_each_platform.mActivity == null)
			{
				Activity1 game = new Activity1();
				Global_each_platform.mActivity = game;
				Global_each_platform.mContext = game;
			}
		}

		// A new account (its own sign-in token) certifies, as the title's start does.
		public GameServerHttpConnector Certify()
		{
			GameApp.Park();
			PointGame();
			Setting.garnorexToken = "test-" + Guid.NewGuid().ToString("N");
			Assert.Equal(VersionCheck.ERROR.NONE, VersionCheck.execute());
			GameServerHttpConnector conn = new GameServerHttpConnector(NetworkConfig.GAME_SERVER);
			AccountCertification cert = new AccountCertification();
			conn.add(cert);
			conn.request(false);
			Assert.True(cert.result, Programs.Text(Log));
			return conn;
		}

		// Makes a character on the certified account and lists it (4/6).
		public AccountPlayer Create(GameServerHttpConnector conn, string name)
		{
			PlayerNewCharacter create = new PlayerNewCharacter();
			create.create(name, 1, 1, 1, 1, MasterJob.ID_INTERN_VENTURER);
			conn.add(create);
			conn.request(false);
			Assert.True(create.result, Programs.Text(Log));
			ACCOUNTPlayerRequest list = new ACCOUNTPlayerRequest(1);
			conn.add(list);
			conn.request(false);
			return Array.Find((AccountPlayer[])list.datas, p => p.name == name);
		}

		// Channel 1 of world 1 (2/17), the character logged in there (5/3, 5/5) and its player data loaded
		// (FieldData reads it against the masters: the game in the test process loads them).
		public MasterChannel LogIn(AccountPlayer player)
		{
			if (MasterData.MASTER_FIELDS == null)
			{
				GameApp.Start().LoadMasters();
				PointGame();
			}
			GameServerHttpConnector conn = new GameServerHttpConnector(NetworkConfig.GAME_SERVER);
			MasterWorldRequest worlds = new MasterWorldRequest();
			worlds.requestByIds(new int[] { 1 });
			conn.add(worlds);
			conn.request(false);
			MasterChannel channel = ((MasterWorld)worlds.datas[0]).channels[0];
			conn = new GameServerHttpConnector(channel.httpURL);
			PlayerSignal login = new PlayerSignal(player.id);
			login.login();
			conn.add(login);
			PlayerSignal keep = new PlayerSignal(player.id);
			keep.continueTimeOut(900);
			conn.add(keep);
			conn.request(false);
			Assert.True(login.result, Programs.Text(Log));
			Assert.True(FieldData.load(channel, player, login.playerPosition), Programs.Text(Log));
			return channel;
		}

		public void Dispose()
		{
			server.Kill(true);
			server.WaitForExit();
		}
	}
}
