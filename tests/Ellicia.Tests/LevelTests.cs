/*
 * Logs a fresh character into the game's static FieldData through the test server, then checks
 * realLevel in three cases: against an equipment level limit, on level-ups with and without a
 * synchronising party, and after the party empties. The level-up test calls BaseLevel.merge and
 * FieldData.PARTY.merge directly rather than going through a request.
 */
using System;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.job;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.item;
using com.garnorex.ellicia.master.skill;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.protocol;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.network.protocol.request.master;
using com.garnorex.ellicia.party;
using com.garnorex.ellicia.util;
using Xunit;

namespace Ellicia.Tests
{
	// The character's working level (BaseLevel.realLevel), which equipment checks, status, target panel
	// and scripts read: from the BaseLevelRequest reply, a level-up and the party's synchronised level.
	[Collection("GameSettings")]
	public class LevelTests : IClassFixture<ServerFixture>
	{
		/// <summary>
		/// Every test of the class shares one instance through IClassFixture, and the GameSettings
		/// collection keeps these tests from running in parallel with others in that collection.
		/// </summary>
		readonly ServerFixture server;

		public LevelTests(ServerFixture server)
		{
			this.server = server;
		}

		// A new character certified, made and loaded by FieldData.load.
		void LogIn(string name)
		{
			GameServerHttpConnector conn = server.Certify();
			server.LogIn(server.Create(conn, name + server.Http));
		}

		static void Request(DataRequestProtocol request)
		{
			GameServerHttpConnector conn = new GameServerHttpConnector(NetworkConfig.GAME_SERVER);
			conn.add(request);
			conn.request(false);
		}

		[Fact]
		public void LoadedLevelIsTheLevelEquipmentIsCheckedAgainst()
		{
			LogIn("Lv");
			MasterItemRequest items = new MasterItemRequest();
			items.requestPage(1, 200);
			Request(items);
			// If no equipment has a level minimum above 0, Array.Find gives null and the next line
			// throws.
			MasterEquipment sword = (MasterEquipment)Array.Find((MasterItem[])items.datas, i => i is MasterEquipment && 0 < ((MasterEquipment)i).useLevelMin);

			Assert.Equal(1, sword.useLevelMin);
			Assert.Equal(1, FieldData.PLAYER_BASELEVEL.realLevel);
			Assert.True(FieldData.PLAYER_ITEMBAG.isEquip(sword));
		}

		[Fact]
		public void LevelUpRaisesTheWorkingLevelUnlessThePartySynchronisesIt()
		{
			LogIn("Up");
			new FieldParty();
			BaseLevel lv = FieldData.PLAYER_BASELEVEL;
			// Built on each call because lv.level changes: at level 1 it reads
			// MASTER_BASELEVELS[0], scales it by the current transmigration's multiplier, and
			// wraps it in the one-element array that merge takes.
			Func<long[]> nextLevel = () => new long[] { StatusUtil.multiExperience(MasterData.MASTER_BASELEVELS[lv.level - 1].experience, MasterData.MASTER_BASE_TRANSMIGRATIONS[lv.transmigrationCount].multiExperience) };

			lv.merge(null, nextLevel());
			Assert.Equal(2, lv.level);
			Assert.Equal(2, lv.realLevel);

			PartyMember me = new PartyMember { id = FieldData.ACCOUNT_PLAYER.id, name = FieldData.ACCOUNT_PLAYER.name, level = 1, levelType = PartyMember.LEVEL_TYPE_SYNCHRONIZE, type = PartyMember.TYPE_LEADER, isSynchronize = true };
			FieldData.PARTY.merge(null, new[] { me });
			lv.merge(null, nextLevel());
			Assert.Equal(3, lv.level);
			// The party's synchronised level 1 stands in for the real level 3.
			Assert.Equal(1, lv.realLevel);

			FieldData.PARTY.merge(null, new PartyMember[0]);
			// An empty member list ends synchronisation, so realLevel is back at level.
			Assert.Equal(3, lv.realLevel);
		}
	}
}
