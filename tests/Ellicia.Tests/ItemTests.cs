using System;
using System.Reflection;
using Android.Views;
using com.garnorex.ellicia;
using com.garnorex.ellicia.auction;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.item;
using com.garnorex.ellicia.master.world;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.network.protocol.request.auction;
using com.garnorex.ellicia.network.protocol.request.master;
using com.garnorex.ellicia.network.protocol.request.player;
using com.garnorex.ellicia.network.protocol.request.ec;
using com.garnorex.ellicia.network.protocol.push.field;
using com.garnorex.ellicia.network.protocol.set.auction;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.network.protocol.set.ec;
using com.garnorex.ellicia.network.protocol.set.warehouse;
using com.garnorex.ellicia.framework.job.field;
using com.garnorex.ellicia.script;
using com.garnorex.ellicia.ui;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.ui.field;
using Xunit;

namespace Ellicia.Tests
{
	// The item jobs in the game run in the test process: the bag's menus and the NPC's dialogs, driven by 決定 and the stick,
	// against the server stand-in, which keeps each character's bag and money (read back as the dialogs do on closing).
	[Collection("GameSettings")]
	public class ItemTests
	{
		readonly GameApp app = GameApp.Start();

		const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		static object Get(object o, string name)
		{
			return o.GetType().GetField(name, Members).GetValue(o);
		}

		static void Set(object o, string name, object value)
		{
			o.GetType().GetField(name, Members).SetValue(o, value);
		}

		string Log
		{
			get { return Programs.Text(app.Server.Log); }
		}

		int Stack(int masterId)
		{
			return app.Run(() =>
			{
				int n = 0;
				for (Item i = FieldData.PLAYER_ITEMBAG.playerItem; i != null; i = i.next)
				{
					n += i.masterId == masterId ? i.stack : 0;
				}
				return n;
			});
		}

		int Money()
		{
			return app.Run(() => FieldData.PLAYER_MONEY.money);
		}

		Item First(int masterId)
		{
			return app.Run(() => FieldData.PLAYER_ITEMBAG.findMasterId(masterId));
		}

		// A system line in the chat log.
		bool Said(string text)
		{
			return app.Run(() =>
			{
				for (MessageLog m = FieldData.CHAT.log; m != null; m = m.next)
				{
					if (m.message != null && m.message.Contains(text))
					{
						return true;
					}
				}
				return false;
			});
		}

		// はい on a yes/no question (the stick to the left), then 決定.
		void Yes()
		{
			app.Stick(-40, 0);
			app.Key(Keycode.Space);
		}

		void Down(int n = 1)
		{
			for (int i = 0; i < n; i++)
			{
				app.Stick(0, 40);
			}
		}

		// An item of the bag used as its 使う row does (ItemBag.useConsumption).
		void Use(FieldScene fs, int masterId)
		{
			Assert.True(GameApp.WaitFor(() => app.Run(() => FieldData.PLAYER_ITEMBAG.isUseConsumption(fs))));
			app.Run(() => FieldData.PLAYER_ITEMBAG.useConsumption(fs, FieldData.PLAYER_ITEMBAG.findMasterId(masterId)));
		}

		// The bag and money read again from the server, as the dialogs do on closing.
		void Reload()
		{
			app.Run(() => FieldData.requestAllItemDataAndMoney());
			Assert.True(GameApp.WaitFor(() => app.Run(() => !FieldData.checkRequestingAllItemDataAndMoney())), Log);
		}

		// ショップ → 買う: three potions counted up with the stick, 決定, はい: 5/53 gives them, the 60 they cost is taken.
		[Fact]
		public void ShopBuyMergesTheItemsAndTheMoney()
		{
			FieldScene fs = app.EnterField("Buyer" + app.Server.Http);
			int potions = Stack(3), money = Money();
			app.Open(fs, () =>
			{
				FieldShopBuyDialog d = new FieldShopBuyDialog(fs);
				d.create(new[] { 3, 1 });
				return d;
			});
			for (int i = 0; i < 3; i++)
			{
				app.Stick(40, 0);
			}
			app.Key(Keycode.Space);
			Yes();
			Assert.True(GameApp.WaitFor(() => Stack(3) == potions + 3), Log);
			Assert.Equal(money - 60, Money());
			Reload();
			Assert.Equal(potions + 3, Stack(3));
			Assert.Equal(money - 60, Money());
			Assert.Contains("5/53 Buyer" + app.Server.Http + " buys 3 x3 for 60", Log);
		}

		// 使う on a potion and on ﾎﾟｰｼｮﾝのﾚｼﾋﾟ: 5/34 takes one of each on the server (the recipe learned, kept in 5/74); the recipe
		// list's 忘れる sends 5/75.
		[Fact]
		public void UsedItemsStayUsed()
		{
			FieldScene fs = app.EnterField("User" + app.Server.Http);
			int potions = Stack(3);
			Use(fs, 3);
			Use(fs, 26);
			Assert.True(GameApp.WaitFor(() => Stack(3) == potions - 1 && Stack(26) == 0), Log);
			Assert.True(Said("50のHP回復"));
			Assert.True(Said("ポーション作成を習得！"));
			Reload();
			Assert.Equal(potions - 1, Stack(3));
			Assert.Equal(0, Stack(26));
			Assert.Contains("uses ポーションのレシピ (0 left), knows recipes 1", Log);
			app.Run(() =>
			{
				fs.fieldMenu.fieldMenuRecipe.open(fs.fieldMenu.fieldMenuMain);
				fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuRecipe);
			});
			app.Frames(2);
			app.Key(Keycode.Space);
			Down();
			app.Key(Keycode.Space);
			Yes();
			Assert.True(GameApp.WaitFor(() => Log.Contains("forgets recipe 1 (knows )")), Log);
		}

		// Uses made while a batch is held (sent, its reply not read) join it at the next send: no hang on a pending chain
		// of two, and no item is written more often than it was used (a, b, then a again and c: at most 4 uses).
		[Fact]
		public void UsesMadeWhileABatchIsHeldJoinIt()
		{
			PlayerItemUse use = new PlayerItemUse();
			Item a = new Item { id = "a" }, b = new Item { id = "b" }, c = new Item { id = "c" };
			use.set(null, a, null);
			use.set(null, b, null);
			use.setSendData();
			use.set(null, a, null);
			use.set(null, c, null);
			Assert.True(System.Threading.Tasks.Task.Run(() => use.setSendData()).Wait(2000));
			com.garnorex.ellicia.media.ByteDataOutputStream dos = new com.garnorex.ellicia.media.ByteDataOutputStream();
			Assert.True(use.setParameter(dos));
			Assert.InRange((int)dos.toByteArray()[4], 3, 4);
		}

		// 強化 (script command 50): the sword, the 100% odds, はい: FieldItemUpgradeDialog reads 5/44's +1, a herb and 100 go.
		[Fact]
		public void UpgradeReplyIsReadByTheDialog()
		{
			FieldScene fs = app.EnterField("Smith" + app.Server.Http);
			int herbs = Stack(5), money = Money();
			FieldItemUpgradeDialog upgrade = app.Open(fs, () =>
			{
				FieldItemUpgradeDialog d = new FieldItemUpgradeDialog(fs);
				d.create();
				return d;
			});
			app.Key(Keycode.Space);
			app.Key(Keycode.Space);
			Down(3);
			app.Key(Keycode.Space);
			Yes();
			Assert.True(GameApp.WaitFor(() => app.Run(() => upgrade.playerItemUpgrade != null && upgrade.playerItemUpgrade.isReflect)), Log);
			Item sword = (Item)Get(upgrade, "selectItem");
			Assert.Equal("+1 ショートソード", sword.getName());
			Assert.Equal(money - 100, Money());
			app.Key(Keycode.Space);
			Reload();
			Assert.Equal(1, app.Run(() => (int)FieldData.PLAYER_ITEMBAG.findId(sword.id).upgrade));
			Assert.Equal(herbs - 1, Stack(5));
			Assert.Equal(money - 100, Money());
		}

		// 強化 refused by 5/44 (the sword locked on the server meanwhile): the dialog leaves its progress bar for its
		// menu with nothing applied, and 戻る, はい close it.
		[Fact]
		public void RefusedUpgradeReturnsToItsMenu()
		{
			FieldScene fs = app.EnterField("Refused" + app.Server.Http);
			FieldItemUpgradeDialog upgrade = app.Open(fs, () =>
			{
				FieldItemUpgradeDialog d = new FieldItemUpgradeDialog(fs);
				d.create();
				return d;
			});
			app.Key(Keycode.Space);
			app.Key(Keycode.Space);
			Down(3);
			app.Key(Keycode.Space);
			app.Run(() =>
			{
				Item locked = new Item();
				locked.id = ((Item)Get(upgrade, "selectItem")).id;
				locked.isLock = true;
				NetworkThread.gameServerTCPConnector.add(new PlayerItemLock(locked));
			});
			Yes();
			Assert.True(GameApp.WaitFor(() => app.Run(() => upgrade.playerItemUpgrade != null && upgrade.playerItemUpgrade.isEnd && (int)Get(upgrade, "mode") == 0)), Log);
			Assert.False(upgrade.playerItemUpgrade.isReflect);
			app.Key(Keycode.Back);
			Yes();
			Assert.True(GameApp.WaitFor(() => !app.Run(() => fs.dialog.isActive())));
		}

		// オークション: B lists a potion (15/2, its own list 15/3); A finds it (15/1) and buys it (15/4) in FieldAuctionBuyDialog;
		// B collects the money (15/6) and takes back a second listing (15/5).
		[Fact]
		public void AuctionListingIsBoughtByAnotherAccount()
		{
			app.LoadMasters();
			string seller = "Lister" + app.Server.Http;
			AccountPlayer b = app.Server.Create(app.Server.Certify(), seller);
			MasterChannel channel = app.Server.LogIn(b);
			string accountB = MasterData.ACCOUNT_ID;
			GameServerHttpConnector conn = new GameServerHttpConnector(channel.httpURL);
			Item potion = FieldData.PLAYER_ITEMBAG.findMasterId(3), herb = FieldData.PLAYER_ITEMBAG.findMasterId(5);
			AuctionExhibitionSet list = List(conn, potion.id, 2, 77);
			Assert.True(list.result, Log);
			Assert.True(List(conn, herb.id, 5, 30).result, Log);
			AuctionExhibitRequest own = new AuctionExhibitRequest();
			conn.add(own);
			conn.request(false);
			Assert.Equal(2, own.datas.Length);

			FieldScene fs = app.EnterField("Bidder" + app.Server.Http);
			int potions = Stack(3), money = Money();
			AuctionSearchCondition asc = new AuctionSearchCondition();
			asc.exhibitorName = seller;
			asc.sortType = 4;
			FieldAuctionSearchDialog search = app.Open(fs, () =>
			{
				FieldAuctionSearchDialog d = new FieldAuctionSearchDialog(fs);
				d.create(asc);
				return d;
			});
			app.Run(() => ((MenuCursor)Get(search, "searchCursor")).point = 10);
			app.Key(Keycode.Space);
			Assert.True(GameApp.WaitFor(() => Log.Contains("15/1 auction search")), Log);
			app.Frames(5);
			app.Key(Keycode.Space);
			Yes();
			Assert.True(GameApp.WaitFor(() => Stack(3) == potions + 2), Log);
			Assert.Equal(money - 77, Money());
			Reload();
			Assert.Equal(money - 77, Money());

			GameApp.Park();
			MasterData.ACCOUNT_ID = accountB;
			own = new AuctionExhibitRequest();
			conn.add(own);
			conn.request(false);
			AuctionItem sold = Array.Find((AuctionItem[])own.datas, i => i.isSold);
			AuctionItem unsold = Array.Find((AuctionItem[])own.datas, i => !i.isSold);
			AuctionRealizationSet collect = new AuctionRealizationSet(new[] { sold.id });
			AuctionCancelSet cancel = new AuctionCancelSet(unsold.id);
			conn.add(collect);
			conn.add(cancel);
			conn.request(false);
			Assert.Equal(new[] { 77 }, collect.addMoney);
			Assert.Equal(5, Assert.Single(cancel.receivedItems).stack);
			Assert.Contains("15/6 " + seller + " collects 77", Log);
		}

		static AuctionExhibitionSet List(GameServerHttpConnector conn, string id, int stack, int price)
		{
			AuctionExhibition e = new AuctionExhibition();
			e.itemId = id;
			e.stack = stack;
			e.price = price;
			e.day = 3;
			AuctionExhibitionSet set = new AuctionExhibitionSet(e);
			conn.add(set);
			conn.request(false);
			return set;
		}
	}

	// The item jobs a request of the game's own protocol classes makes, on a server stand-in of the class's own: each
	// character's bag and money are kept there and read back by the game's ItemBagRequest and MoneyRequest.
	[Collection("GameSettings")]
	public class ItemProtocolTests : IClassFixture<ServerFixture>
	{
		readonly ServerFixture server;
		MasterChannel channel;
		GameServerHttpConnector conn;

		public ItemProtocolTests(ServerFixture server)
		{
			this.server = server;
		}

		string Log
		{
			get { return Programs.Text(server.Log); }
		}

		// A new character logged in: its bag and money in FieldData, a connector to its channel.
		void Enter(string name)
		{
			channel = server.LogIn(server.Create(server.Certify(), name + server.Http));
			conn = new GameServerHttpConnector(channel.httpURL);
		}

		T Send<T>(T protocol) where T : GameServerProtocol
		{
			conn.add(protocol);
			conn.request(false);
			return protocol;
		}

		// The same over the channel's TCP connector, whose replies carry the character's pushes (5/39, 5/55). The field
		// pushes that come with them (this server's players, monsters and NPCs) are no field of the game's: let go.
		T SendTcp<T>(T protocol) where T : GameServerProtocol
		{
			GameServerTCPConnector tcp = new GameServerTCPConnector(channel.tcpURL);
			tcp.add(protocol);
			tcp.request();
			FieldPlayerProtocol.fieldPlayerList = null;
			FieldPlayerProtocol.isUpdate = false;
			FieldMonsterProtocol.fieldMonsterList = null;
			FieldMonsterProtocol.notExistMonsterList = null;
			FieldMonsterProtocol.isUpdate = false;
			FieldNPCProtocol.fieldNPCList = null;
			FieldNPCProtocol.isUpdate = false;
			return protocol;
		}

		static Item Held(int masterId)
		{
			return FieldData.PLAYER_ITEMBAG.findMasterId(masterId);
		}

		// The bag as the server keeps it.
		Item[] Bag()
		{
			return (Item[])Send(new ItemBagRequest()).datas;
		}

		Item Kept(string id)
		{
			return Array.Find(Bag(), i => i.id == id);
		}

		int Money()
		{
			return ((com.garnorex.ellicia.character.status.Money[])Send(new MoneyRequest()).datas)[0].money;
		}

		// 捨てる (a periodic set): 5/52 takes 5 herbs out of the bag.
		[Fact]
		public void DiscardIsKept()
		{
			Enter("Thrower");
			Item herb = Held(5);
			Item gone = new Item();
			gone.id = herb.id;
			gone.stack = 5;
			PlayerItemDiscard discard = new PlayerItemDiscard();
			discard.set(gone);
			discard.setSendData();
			Assert.True(Send(discard).result);
			Assert.Equal(herb.stack - 5, Kept(herb.id).stack);
		}

		// # on a bag row: 5/8 keeps the lock.
		[Fact]
		public void LockIsKept()
		{
			Enter("Locker");
			Item potion = Held(3);
			potion.isLock = true;
			Assert.True(Send(new PlayerItemLock(potion)).result);
			Assert.True(Kept(potion.id).isLock);
		}

		// 開封 (5/80) opens a rental for its time from now (お試しソード: 3 seconds); RentalItemCheck's 5/82: the
		// server echoes (and deletes) it only once that time is over.
		[Fact]
		public void OpenedRentalIsEchoedAndDeletedWhenItsTimeIsOver()
		{
			Enter("Trier");
			Item sword = Held(28);
			PlayerItemOpen open = Send(new PlayerItemOpen(sword));
			Assert.Equal(sword.id, open.itemId);
			Assert.Equal(Item.RENTAL_OPEN, open.rentalCondition);
			Assert.InRange(open.rentalTime - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), 0, 3000);
			sword.rentalCondition = open.rentalCondition;
			Assert.Null(Send(new PlayerItemRentalDiscard(sword)).discardItem);
			Assert.True(GameApp.WaitFor(() => Send(new PlayerItemRentalDiscard(sword)).discardItem == sword, 10000));
			Assert.Null(Kept(sword.id));
		}

		// The script's バッグを広げる (command 37) and レシピ枠を広げる (109): 5/29 and 5/42 keep the new limits for 5/27 and 5/74.
		[Fact]
		public void BagAndRecipeLimitsAreKept()
		{
			Enter("Wide");
			Assert.True(Send(new PlayerItemBagLimitSet(50)).result);
			Assert.True(Send(new PlayerRecipeListLimitSet(10)).result);
			Assert.Equal(50, Send(new ItemBagRequest()).slot);
			Assert.Equal(10, ((RecipeList)Send(new RecipeRequest()).datas[0]).slotMax);
		}

		// The script's useMoney (command 21, a periodic set): 5/70 takes the money.
		[Fact]
		public void MoneyUseIsKept()
		{
			Enter("Donor");
			int money = Money();
			PlayerMoneyUse use = new PlayerMoneyUse();
			use.set(100);
			use.setSendData();
			Assert.True(Send(use).result);
			Assert.Equal(money - 100, Money());
		}

		// The premium bag holds what was bought, so the test's own call stands for a purchase here, on a server world
		// of its own: 13/1 lists it and 13/2 moves it into the bag (5/27 reads it back).
		[Fact]
		public void PremiumItemsGoIntoTheBag()
		{
			GameServer.World world = new GameServer.World();
			GameServer.Account account = world.AccountByToken("premium-" + server.Http);
			GameServer.Character c;
			world.NewCharacter(account, "Premium" + server.Http, 1, 1, 1, 1, com.garnorex.ellicia.job.MasterJob.ID_INTERN_VENTURER, out c);
			world.SetPlaying(account, c);
			world.StartEcItems.Add(new[] { 3, 5 });
			ECItemBagRequest list = new ECItemBagRequest();
			list.mCategoryId = 2;
			ECItem potions = Assert.Single((ECItem[])Programs.Handle(world, account.Id, list).datas);
			Assert.Equal(5, potions.stack);
			ECItemToPlayerBag take = new ECItemToPlayerBag();
			take.ecItems = new[] { potions };
			Assert.True(Programs.Handle(world, account.Id, take).result);
			Assert.Empty((ECItem[])Programs.Handle(world, account.Id, list).datas);
			Assert.Equal(10 + 5, Array.Find((Item[])Programs.Handle(world, account.Id, new ItemBagRequest()).datas, i => i.masterId == 3).stack);
		}

		// The login bonus (5/87): a point on the day's first login, then the same day counted without a new point.
		[Fact]
		public void LoginBonusCountsTheDay()
		{
			Enter("Daily");
			PlayerLoginBonusJob job = new PlayerLoginBonusJob(null);
			PlayerLoginBonus first = Send(new PlayerLoginBonus(job));
			Assert.Equal(1, first.lastGivenPoint);
			Assert.Equal(1, first.currentPoint);
			Assert.True(job.needStartScriptFlag);
			PlayerLoginBonus again = Send(new PlayerLoginBonus(new PlayerLoginBonusJob(null)));
			Assert.Equal(0, again.lastGivenPoint);
			Assert.Equal(1, again.currentPoint);
		}

		// 売る: 5/54 takes a sword; its price comes as a 5/55 push on the TCP reply.
		[Fact]
		public void SoldItemIsPaidByThePush()
		{
			Enter("Seller");
			int money = Money();
			Item sword = Held(1);
			FieldPickupMoneyProtocol.pickupMoney = null;
			Assert.True(SendTcp(new PlayerItemSell(new[] { sword.id }, new[] { 1 })).result);
			Assert.Equal(new[] { 50 }, FieldPickupMoneyProtocol.pickupMoney);
			FieldPickupMoneyProtocol.pickupMoney = null;
			Assert.Equal(money + 50, Money());
			Assert.Null(Kept(sword.id));
		}

		// ｴﾝﾁｬﾝﾄ (5/20) sets the sphere in the sword; 抽出の粉 (5/21, remove type 2) takes it off and it comes back by 5/39,
		// 破壊の粉 (type 1) would break it.
		[Fact]
		public void SphereIsSetAndTakenOff()
		{
			Enter("Enchanter");
			Item sword = Held(1), sphere = Held(4);
			Assert.True(Send(new PlayerSphereSet(sword.id, sphere.id)).result);
			Assert.Equal(4, Kept(sword.id).spheres[0].id);
			Assert.Null(Kept(sphere.id));
			FieldPickupItemProtocol.pickupItems = null;
			Assert.True(SendTcp(new PlayerSphereRemoveSet(sword.id, 4, Held(21).id)).result);
			Assert.Equal(4, Assert.Single(FieldPickupItemProtocol.pickupItems).masterId);
			FieldPickupItemProtocol.pickupItems = null;
			Assert.Null(Kept(sword.id).spheres[0]);
			Assert.Equal(1, Kept(Held(21).id).stack);
		}

		// スロット解放 (5/25): 解放の石 and 40 taken; at the odds the dialog shows, one more slot, a failure or the sword lost.
		[Fact]
		public void SlotReleaseFollowsItsOdds()
		{
			Enter("Releaser");
			int money = Money();
			Item sword = Held(1);
			PlayerSphereSlotRelease release = Send(new PlayerSphereSlotRelease(sword.id, 22));
			Assert.True(release.result, Log);
			Assert.Contains(Held(22).id, release.discardItemIds);
			Item kept = Kept(sword.id);
			Assert.Equal(release.failureType == 2, kept == null);
			Assert.Equal(release.failureType == 0 ? 2 : 1, kept != null ? kept.spheres.Length : 1);
			Assert.Equal(money - 40, Money());
		}

		// 合成の粉: a ribbon and four more (5/48 with the compose item) make one new ribbon with their bonuses, as the dialog reads
		// them (bonusStatus.getStrings).
		[Fact]
		public void AvatarComposeGivesABonus()
		{
			Enter("Composer");
			Item[] ribbons = FieldData.PLAYER_ITEMBAG.findsName("リボン");
			PlayerItemCompose compose = Send(new PlayerItemCompose(ribbons[0], new[] { ribbons[1], ribbons[2], ribbons[3], ribbons[4] }, Held(23)));
			Assert.True(compose.result, Log);
			Assert.Equal(PlayerItemCompose.TYPE_SUCCESS, compose.failureType);
			Assert.NotEmpty(compose.getItem.bonusStatus.getStrings());
			Item[] bag = Bag();
			Assert.Single(bag, i => i.masterId == 6);
			Assert.NotNull(Array.Find(bag, i => i.id == compose.getItem.id).bonusStatus);
		}

		// 移行の粉 (5/91): the bonus of the ribbon that has one moves onto another ribbon.
		[Fact]
		public void AvatarBonusMoves()
		{
			Enter("Mover");
			Item[] ribbons = FieldData.PLAYER_ITEMBAG.findsName("リボン");
			Item source = Array.Find(ribbons, r => r.bonusStatus != null), dest = Array.Find(ribbons, r => r.bonusStatus == null);
			Assert.True(Send(new PlayerAvatarItemBonusTransplant(dest.id, source.id, Held(24).id)).result);
			Assert.Equal(FieldAvatarBonusMigration.PROCESSING_STATE.EXECUTE, FieldAvatarBonusMigration.sm_ProcessingState);
			Assert.NotNull(Kept(dest.id).bonusStatus);
			Assert.Null(Kept(source.id).bonusStatus);
		}

		// 合成 (5/48): four swords, at the sword's ComposeOdds, become its next grade or are lost; 200 is taken either way.
		[Fact]
		public void ComposeFollowsItsOdds()
		{
			Enter("Fuser");
			int money = Money();
			PlayerItemCompose compose = Send(new PlayerItemCompose(FieldData.PLAYER_ITEMBAG.findsName("ショートソード"), null));
			Assert.True(compose.result, Log);
			Item[] bag = Bag();
			Assert.DoesNotContain(bag, i => i.masterId == 1);
			Assert.Equal(compose.failureType == PlayerItemCompose.TYPE_SUCCESS, Array.Exists(bag, i => i.masterId == 27));
			Assert.Equal(money - 200, Money());
		}

		// 生産 at the NPC: 2/35 gives the recipe's production; 5/77 makes two potions from four herbs at its odds.
		[Fact]
		public void ProductionAtTheNpc()
		{
			Enter("Maker");
			MasterItemProductionRequest rows = new MasterItemProductionRequest();
			rows.requestByIds(new[] { 1 });
			MasterItemProduction row = (MasterItemProduction)Assert.Single(Send(rows).datas);
			Assert.Equal(3, row.mstItem.id);
			int potions = Held(3).stack, herbs = Held(5).stack;
			PlayerItemProduction make = Send(new PlayerItemProduction(1, row.id, 2, 0, 0, true));
			Assert.True(make.result, Log);
			Assert.Equal(2, make.successCount + make.failureCount);
			Item[] bag = Bag();
			Assert.Equal(potions + make.successCount, Array.Find(bag, i => i.masterId == 3).stack);
			Assert.Equal(herbs - 4, Array.Find(bag, i => i.masterId == 5).stack);
		}

		// 倉庫: three potions stored (4/11) and one taken out (4/10) of the account's warehouse (4/5); a second character of
		// the account finds the other two and takes them.
		[Fact]
		public void WarehouseIsSharedByTheAccount()
		{
			Enter("Keeper");
			Item potion = Held(3);
			Item three = new Item(potion);
			three.stack = 3;
			Assert.True(Send(new PlayerItemToWarehouse(three)).result);
			Item stored = Assert.Single(Stored());
			Item one = new Item(stored);
			one.stack = 1;
			Assert.Equal(potion.id, Assert.Single(Send(new WarehouseItemToPlayerBag(one, 0)).receivedItems).id);
			Assert.Equal(potion.stack - 2, Kept(potion.id).stack);

			channel = server.LogIn(server.Create(conn, "Keeper2" + server.Http));
			conn = new GameServerHttpConnector(channel.httpURL);
			Item left = Assert.Single(Stored());
			Assert.Equal(2, left.stack);
			Assert.Equal(Held(3).id, Assert.Single(Send(new WarehouseItemToPlayerBag(left, 0)).receivedItems).id);
			Assert.Equal(Held(3).stack + 2, Kept(Held(3).id).stack);
			Assert.Empty(Stored());
		}

		Item[] Stored()
		{
			WarehouseSearchCondition all = new WarehouseSearchCondition();
			all.page = 1;
			return (Item[])Send(new AccountWarehouseRequest(all)).datas;
		}
	}
}
