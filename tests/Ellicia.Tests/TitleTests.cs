using System;
using System.Reflection;
using System.Diagnostics;
using Thread = System.Threading.Thread;
using com.garnorex.android.android.Billing2020_sou;
using com.garnorex.ellicia;
using com.garnorex.ellicia.change_types_of_machine;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.job;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.skill;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.network.protocol.set.player;
using Com.Android.Billingclient.Api;
using Xunit;

namespace Ellicia.Tests
{
	// The title side against the server stand-in: the device transfer's 4/12 step, and a purchase's
	// receipt registered through coinRegisterV3.
	[Collection("GameSettings")]
	public class TitleTests : IClassFixture<ServerFixture>
	{
		readonly ServerFixture server;

		public TitleTests(ServerFixture server)
		{
			this.server = server;
		}

		// A issues a code (getMigrationCode, as 移行を準備する asks it); B sends it in
		// ChangeTypesOfMachinePacket as ChangeTypesOfMachine's code entry does: a wrong code gets the
		// game's error text, the right one moves A's character to B's list.
		[Fact]
		public void TransferCodeMovesIssuersCharactersToEnteringAccount()
		{
			GameApp app = GameApp.Start();
			GameServerHttpConnector a = server.Certify();
			AccountPlayer moved = server.Create(a, "Mover" + server.Http);
			ChangeTypesOfMachine issuer = app.Run(() => new ChangeTypesOfMachine(null));
			typeof(ChangeTypesOfMachine).GetMethod("ShowCodeToUser", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(issuer, null);
			string code = (string)typeof(ChangeTypesOfMachine).GetField("m_MigrationCode", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(issuer);

			GameServerHttpConnector b = server.Certify();
			ChangeTypesOfMachine.sm_MigrationPacket = false;
			b.add(new ChangeTypesOfMachinePacket("x" + code));
			b.request(false);
			Assert.True(ChangeTypesOfMachine.sm_MigrationPacket, Programs.Text(server.Log));
			Assert.False(ChangeTypesOfMachine.sm_PacketResult);
			Assert.Equal("無効なコードです", ChangeTypesOfMachine.sm_ErrorCode);

			b.add(new ChangeTypesOfMachinePacket(code));
			b.request(false);
			Assert.True(ChangeTypesOfMachine.sm_PacketResult, Programs.Text(server.Log));
			ACCOUNTPlayerRequest list = new ACCOUNTPlayerRequest(1);
			b.add(list);
			b.request(false);
			Assert.Contains((AccountPlayer[])list.datas, p => p.name == moved.name);
		}

		// A purchase the test made paid goes from the store to coinRegisterV3 and on to the game's
		// listener, whose success branch puts up its dialog.
		[Fact]
		public void TestPaidPurchaseIsRegisteredThroughCoinRegisterV3()
		{
			GameApp app = GameApp.Start();
			BillingClient.ApproveNextPurchaseForTest("ellicia.coin500");
			Global_each_platform.Alert_Dialog_Close();
			app.Run(() => BillingSou2020.getInstance().purchase("garnorexpayment:ellicia.coin500"));

			Assert.True(GameApp.WaitFor(Global_each_platform.isAlertDialogActive));
			Assert.Matches("POST /api/coinRegisterV3 .*\"result_code\":\"0\"", Programs.Text(app.Server.Log));
		}
	}
}
