// Stands in for the game server's item services: the bag, premium bag, spheres, compose, rental, login bonus, NPC shop, warehouse, upgrade, production and the auction.
using System;
using System.Collections.Generic;
using System.Text;

namespace GameServer
{
	/// <summary>An item of an account's premium bag (ECItem: int id, then the Item record).</summary>
	public class EcItem
	{
		public int Id;
		public PlayerItem Item;
	}

	/// <summary>An auction listing: the item (its id is the listing's), the total price, when it ends, who listed it, and whether it was bought.</summary>
	public class AuctionListing
	{
		public PlayerItem Item;
		public int Price;
		public DateTime End;
		public Character Seller;
		public bool Sold;
	}

	public partial class World
	{
		/// <summary>What each account's premium bag holds when it is first looked at: master id, stack. Only a purchase puts
		/// anything there and every purchase ends unpaid, so it is empty; only a test's own call fills it.</summary>
		public List<int[]> StartEcItems = new List<int[]>();
		/// <summary>The slots of an account's warehouse (AccountWarehouseRequest's slotMax).</summary>
		public int WarehouseSlot = 100;
		/// <summary>How many listings a character may have and for how many days at most (AuctionExhibitRequest).</summary>
		public int AuctionSlot = 10;
		public int AuctionDays = 7;

		readonly Dictionary<Account, List<EcItem>> ecItems = new Dictionary<Account, List<EcItem>>();
		readonly Dictionary<Account, List<PlayerItem>> warehouses = new Dictionary<Account, List<PlayerItem>>();
		/// <summary>The auction: one table for every account.</summary>
		public readonly List<AuctionListing> Auctions = new List<AuctionListing>();
		int nextEcItem = 1;

		/// <summary>The account's premium bag (lock it to change it).</summary>
		public List<EcItem> EcItemsOf(Account a)
		{
			lock (ecItems)
			{
				List<EcItem> list;
				if (!ecItems.TryGetValue(a, out list))
				{
					ecItems[a] = list = new List<EcItem>();
					foreach (int[] s in StartEcItems)
					{
						list.Add(new EcItem { Id = nextEcItem++, Item = NewItem(s[0], s[1]) });
					}
				}
				return list;
			}
		}

		/// <summary>The account's warehouse (lock it to change it).</summary>
		public List<PlayerItem> WarehouseOf(Account a)
		{
			lock (warehouses)
			{
				List<PlayerItem> list;
				if (!warehouses.TryGetValue(a, out list))
				{
					warehouses[a] = list = new List<PlayerItem>();
				}
				return list;
			}
		}

		/// <summary>Whether a text holds (or is) another, compared in NFKC, as the search dialogs write names in half-width kana.</summary>
		public static bool SameText(string text, string part, bool within)
		{
			text = text.Normalize(NormalizationForm.FormKC);
			part = part.Normalize(NormalizationForm.FormKC);
			return within ? text.IndexOf(part, StringComparison.Ordinal) >= 0 : text == part;
		}

		/// <summary>PlayerItemUse of one item: a consumable's stack goes down by one, a recipe item teaches its recipe when the list has room. 0 used, 1 refused.</summary>
		public int UseItem(Character c, string id)
		{
			lock (c.Items)
			{
				PlayerItem it = Find(c.Items, id);
				MstItem m = it != null ? ItemMaster(it.MasterId) : null;
				if (m == null || m.Category != 2)
				{
					Log.Line("  5/34 " + c.Name + ": " + id + " is no consumable held");
					return 1;
				}
				lock (c.Recipes)
				{
					if (m.RecipeId != 0 && !c.Recipes.Contains(m.RecipeId) && c.Recipes.Count < c.RecipeSlotMax)
					{
						c.Recipes.Add(m.RecipeId);
					}
				}
				Take(c.Items, id, 1);
				Log.Line("  5/34 " + c.Name + " uses " + m.Name + " (" + (c.Items.Contains(it) ? it.Stack : 0) + " left)" + (m.RecipeId != 0 ? ", knows recipes " + string.Join(",", c.Recipes) : ""));
				return 0;
			}
		}

		/// <summary>PlayerItemDiscard of one item: n of an unlocked item that may be thrown away.</summary>
		public bool DiscardItem(Character c, string id, int n)
		{
			lock (c.Items)
			{
				PlayerItem it = Find(c.Items, id);
				PlayerItem gone = it != null && !it.Lock && (ItemMaster(it.MasterId).UseFlag & 1) != 0 ? Take(c.Items, id, n) : null;
				Log.Line("  5/52 " + c.Name + (gone != null ? " throws away " + ItemMaster(gone.MasterId).Name + " x" + n + " (" + (c.Items.Contains(it) ? it.Stack : 0) + " left)" : ": discard of " + id + " x" + n + " refused"));
				return gone != null;
			}
		}

		/// <summary>PlayerItemRentalDiscard of one item: an open rental whose time is over leaves the bag.</summary>
		public bool RentalEnded(Character c, string id)
		{
			lock (c.Items)
			{
				PlayerItem it = Find(c.Items, id);
				bool over = it != null && it.Rental == 2 && it.RentalSeconds <= DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				if (over)
				{
					c.Items.Remove(it);
				}
				Log.Line("  5/82 " + c.Name + "'s " + (it != null ? ItemMaster(it.MasterId).Name + " (" + id + ")" : id) + (over ? ": rental over, deleted" : ": not an open rental past its time"));
				return over;
			}
		}

		/// <summary>ECItemToPlayerBag: the account's premium items of these ids into the character's bag, all or none. 0, or 2 bag full, 3 a stack over 999, 1 not in the premium bag.</summary>
		public int EcItemsToBag(Account a, Character c, int[] ids)
		{
			List<EcItem> ec = EcItemsOf(a);
			lock (c.Items)
			{
				lock (ec)
				{
					List<EcItem> taken = ec.FindAll(e => Array.IndexOf(ids, e.Id) >= 0);
					int error = taken.Count != ids.Length ? 1 : 0;
					int slots = 0;
					foreach (EcItem e in taken)
					{
						int need = SlotsFor(c.Items, int.MaxValue, e.Item.MasterId, e.Item.Stack);
						error = error != 0 ? error : need == -1 ? 3 : 0;
						slots += Math.Max(0, need);
					}
					if (error == 0 && c.Items.Count + slots > c.ItemBagSlot + c.ItemBagSlotBonus)
					{
						error = 2;
					}
					if (error == 0)
					{
						foreach (EcItem e in taken)
						{
							ec.Remove(e);
							Put(c.Items, e.Item);
						}
					}
					Log.Line("  13/2 " + c.Name + " takes premium items " + string.Join(",", ids) + (error == 0 ? " (" + string.Join(", ", taken.ConvertAll(e => ItemMaster(e.Item.MasterId).Name + " x" + e.Item.Stack)) + ") into the bag" : ": error " + error));
					return error;
				}
			}
		}

		/// <summary>PlayerLoginBonus: the first login of a day gives a point (one a day logged in); the points given now.</summary>
		public int LoginBonus(FieldPresence p)
		{
			lock (p)
			{
				int given = p.LoginBonusDay == DateTime.Now.Date ? 0 : 1;
				p.LoginBonusPoint += given;
				p.LoginBonusDay = DateTime.Now.Date;
				Log.Line("  5/87 " + p.Character.Name + "'s login bonus: " + given + " given, day " + p.LoginBonusPoint);
				return given;
			}
		}

		/// <summary>
		/// Whether an item is what a search asks for (warehouse 4/5, auction 15/1): part of its name (the search dialogs send it
		/// in half-width kana: compared by NFKC), category and sub-category, use level range, job (0 = any).
		/// </summary>
		public bool Matches(PlayerItem it, string name, int category, int sub, int maxLv, int minLv, int job)
		{
			MstItem m = ItemMaster(it.MasterId);
			if (name != "" && !SameText(m.Name, name, true))
			{
				return false;
			}
			if (category != 0 && (m.Category != category || sub != 0 && m.SubCategory != sub))
			{
				return false;
			}
			if (m.Category == 1 && (maxLv != 0 && m.UseLevelMin > maxLv || minLv != 0 && m.UseLevelMin < minLv || job != 0 && m.Jobs.Length > 0 && Array.IndexOf(m.Jobs, job) < 0))
			{
				return false;
			}
			return true;
		}
	}

	public static class ItemHandlers
	{
		public static void Register()
		{
			GameProtocol.Register(5, 8, "PlayerItemLock", Lock);
			GameProtocol.Register(5, 80, "PlayerItemOpen", Open);
			GameProtocol.Register(5, 29, "PlayerItemBagLimitSet", BagLimit);
			GameProtocol.Register(5, 20, "PlayerSphereSet", SphereSet);
			GameProtocol.Register(5, 21, "PlayerSphereRemoveSet", SphereRemove);
			GameProtocol.Register(5, 25, "PlayerSphereSlotRelease", SlotRelease);
			GameProtocol.Register(5, 48, "PlayerItemCompose", Compose);
			GameProtocol.Register(5, 91, "PlayerAvatarItemBonusTransplant", BonusTransplant);
			GameProtocol.Register(5, 44, "PlayerItemUpgrade", Upgrade);
			GameProtocol.Register(5, 53, "PlayerItemBuy", Buy);
			GameProtocol.Register(5, 54, "PlayerItemSell", Sell);
			GameProtocol.Register(2, 35, "MasterItemProductionRequest", Productions);
			GameProtocol.Register(5, 77, "PlayerItemProduction", Production);
			GameProtocol.Register(5, 75, "PlayerRecipeDelete", RecipeDelete);
			GameProtocol.Register(5, 42, "PlayerRecipeListLimitSet", RecipeLimit);
			GameProtocol.Register(4, 5, "AccountWarehouseRequest", Warehouse);
			GameProtocol.Register(4, 11, "PlayerItemToWarehouse", ToWarehouse);
			GameProtocol.Register(4, 10, "WarehouseItemToPlayerBag", FromWarehouse);
			GameProtocol.Register(15, 1, "AuctionItemRequest", AuctionSearch);
			GameProtocol.Register(15, 2, "AuctionExhibitionSet", AuctionExhibit);
			GameProtocol.Register(15, 3, "AuctionExhibitRequest", AuctionOwn);
			GameProtocol.Register(15, 4, "AuctionBuySet", AuctionBuy);
			GameProtocol.Register(15, 5, "AuctionCancelSet", AuctionCancel);
			GameProtocol.Register(15, 6, "AuctionRealizationSet", AuctionCollect);
		}

		static readonly Random random = new Random();

		static int Roll()
		{
			lock (random)
			{
				return random.Next(100);
			}
		}

		static int I(object o) { return Convert.ToInt32(o); }

		/// <summary>The character the batch's account plays, or null.</summary>
		static Character Me(GameRequest ctx)
		{
			return ctx.World.PlayingCharacter(ctx.Account);
		}

		static string Name(World w, PlayerItem it)
		{
			return w.ItemMaster(it.MasterId).Name + " x" + it.Stack + " (" + it.Id + ")";
		}

		/// <summary>Tools_common.reiceiveItemData: int n, Item x n.</summary>
		static void WriteItems(World w, JavaWriter reply, List<PlayerItem> items)
		{
			reply.WriteInt(items.Count);
			foreach (PlayerItem it in items)
			{
				w.WriteItem(reply, it);
			}
		}

		/// <summary>Tools_common.reiceiveAddMoneyData: int n, int amount x n.</summary>
		static void WriteMoney(JavaWriter reply, params int[] amounts)
		{
			reply.WriteInt(amounts.Length);
			foreach (int m in amounts)
			{
				reply.WriteInt(m);
			}
		}

		/// <summary>Money pushed as 5/55 (FieldPickupMoneyProtocol: added, "Nｲﾃﾞｱを得た" for a gain).</summary>
		public static void PushMoney(World w, Character c, int amount)
		{
			w.Push(c, 5, 55, b => b.WriteInt(amount));
		}

		/// <summary>The bag's first unlocked stack of a master holding n, or null.</summary>
		static PlayerItem Held(Character c, int masterId, int n)
		{
			return c.Items.Find(i => i.MasterId == masterId && !i.Lock && i.Stack >= n);
		}

		/// <summary>PlayerItemLock: u8 n, n x (UTF item id, u8 lock); the item is in the bag or the account's warehouse. Result only.</summary>
		static void Lock(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			Character c = Me(ctx);
			bool ok = c != null;
			for (int i = 0; i < n; i++)
			{
				string id = req.ReadUTF();
				bool locked = req.ReadUnsignedByte() == 1;
				PlayerItem it = null;
				if (c != null)
				{
					lock (c.Items)
					{
						it = World.Find(c.Items, id);
					}
					List<PlayerItem> store = ctx.World.WarehouseOf(c.Owner);
					lock (store)
					{
						it = it ?? World.Find(store, id);
					}
				}
				if (it != null)
				{
					it.Lock = locked;
				}
				ok &= it != null;
				Log.Line("  5/8 " + id + (it != null ? (locked ? " locked" : " unlocked") : " not held"));
			}
			GameProtocol.WriteResult(reply, ok, ok ? 0 : 1);
		}

		/// <summary>
		/// PlayerItemOpen: u8 n, n item id UTFs. A closed rental opens: it lasts its length from now. Reply: result, error,
		/// u8 n x (UTF id, u8 rental condition, long end in seconds since the epoch).
		/// </summary>
		static void Open(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			Character c = Me(ctx);
			List<PlayerItem> opened = new List<PlayerItem>();
			for (int i = 0; i < n; i++)
			{
				string id = req.ReadUTF();
				if (c == null)
				{
					continue;
				}
				lock (c.Items)
				{
					PlayerItem it = World.Find(c.Items, id);
					if (it != null && it.Rental == 1)
					{
						it.Rental = 2;
						it.RentalSeconds += DateTimeOffset.UtcNow.ToUnixTimeSeconds();
						opened.Add(it);
						Log.Line("  5/80 " + c.Name + " opens " + Name(ctx.World, it) + ": until " + DateTimeOffset.FromUnixTimeSeconds(it.RentalSeconds).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"));
					}
					else
					{
						Log.Line("  5/80 " + id + " is no closed rental of " + c.Name);
					}
				}
			}
			GameProtocol.WriteResult(reply, opened.Count > 0, opened.Count > 0 ? 0 : 1);
			reply.WriteByte(opened.Count);
			foreach (PlayerItem it in opened)
			{
				reply.WriteUTF(it.Id);
				reply.WriteByte(it.Rental);
				reply.WriteLong(it.RentalSeconds);
			}
		}

		/// <summary>PlayerItemBagLimitSet (script command 37): int the bag's new slot count. Result only.</summary>
		static void BagLimit(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int limit = req.ReadInt();
			Character c = Me(ctx);
			if (c != null)
			{
				c.ItemBagSlot = limit;
				Log.Line("  5/29 " + c.Name + "'s bag: " + limit + " slots");
			}
			GameProtocol.WriteResult(reply, c != null, c != null ? 0 : 1);
		}

		/// <summary>PlayerSphereSet: UTF equipment id, UTF sphere item id; the sphere goes into the first empty slot. Result only.</summary>
		static void SphereSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			string equipId = req.ReadUTF();
			string sphereId = req.ReadUTF();
			Character c = Me(ctx);
			World w = ctx.World;
			bool ok = false;
			if (c != null)
			{
				lock (c.Items)
				{
					PlayerItem equip = World.Find(c.Items, equipId);
					PlayerItem sphere = World.Find(c.Items, sphereId);
					int slot = equip != null && w.ItemMaster(equip.MasterId).Category == 1 && equip.Rental != 1 ? Array.IndexOf(equip.Spheres, 0) : -1;
					if (slot >= 0 && sphere != null && w.ItemMaster(sphere.MasterId).Category == 4 && w.Take(c.Items, sphereId, 1) != null)
					{
						equip.Spheres[slot] = sphere.MasterId;
						ok = true;
					}
					Log.Line("  5/20 " + c.Name + " sets " + (sphere != null ? w.ItemMaster(sphere.MasterId).Name : sphereId) + " in " + (equip != null ? Name(w, equip) : equipId) + (ok ? " slot " + (slot + 1) : ": refused"));
				}
			}
			GameProtocol.WriteResult(reply, ok, ok ? 0 : 1);
		}

		/// <summary>
		/// PlayerSphereRemoveSet: UTF equipment id, int sphere master id, UTF the remove item used (MASTER_ITEM_SPHERE_REMOVES:
		/// type 1 breaks the sphere, 2 takes it off, back into the bag by a 5/39 push). The slots left close up. Result only.
		/// </summary>
		static void SphereRemove(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			string equipId = req.ReadUTF();
			int sphereMst = req.ReadInt();
			string removeId = req.ReadUTF();
			Character c = Me(ctx);
			World w = ctx.World;
			bool ok = false;
			if (c != null)
			{
				lock (c.Items)
				{
					PlayerItem equip = World.Find(c.Items, equipId);
					PlayerItem tool = World.Find(c.Items, removeId);
					int[] row = tool != null ? w.ItemSphereRemoves.Find(r => r[0] == tool.MasterId) : null;
					int slot = equip != null ? Array.IndexOf(equip.Spheres, sphereMst) : -1;
					if (row != null && slot >= 0 && sphereMst != 0 && w.Take(c.Items, removeId, 1) != null)
					{
						List<int> left = new List<int>(equip.Spheres);
						left.RemoveAt(slot);
						left.RemoveAll(s => s == 0);
						for (int i = 0; i < equip.Spheres.Length; i++)
						{
							equip.Spheres[i] = i < left.Count ? left[i] : 0;
						}
						if (row[1] == 2)
						{
							w.GiveItem(c, sphereMst, 1);
						}
						ok = true;
					}
					Log.Line("  5/21 " + c.Name + (row != null && row[1] == 2 ? " takes " : " breaks ") + (w.ItemMaster(sphereMst) != null ? w.ItemMaster(sphereMst).Name : sphereMst.ToString()) + " off " + (equip != null ? Name(w, equip) : equipId) + (ok ? "" : ": refused"));
				}
			}
			GameProtocol.WriteResult(reply, ok, ok ? 0 : 1);
		}

		/// <summary>
		/// PlayerSphereSlotRelease: UTF equipment id, int material master id (MASTER_ITEM_SLOT_RELEASES). Takes one material and
		/// useLevelMin² x 40 money (none with a level 10 material), and opens one more sphere slot at the odds
		/// FieldItemSlotReleaseDialog shows: (level x 10 - useLevelMin) / 2 + 10 percent, at most 50, 100 at level 10; a failure
		/// loses the equipment (with its spheres) at a tenth of the rest. Reply when ok: byte failure type (0 opened, 1 failed,
		/// 2 lost), int n x (UTF id, int stack) discarded.
		/// </summary>
		static void SlotRelease(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			string id = req.ReadUTF();
			int material = req.ReadInt();
			Character c = Me(ctx);
			World w = ctx.World;
			if (c != null)
			{
				lock (c.Items)
				{
					PlayerItem equip = World.Find(c.Items, id);
					MstItem m = equip != null ? w.ItemMaster(equip.MasterId) : null;
					int[] row = w.ItemSlotReleases.Find(r => r[0] == material);
					PlayerItem stone = Held(c, material, 1);
					int money = row == null || row[1] == 10 || m == null ? 0 : m.UseLevelMin * m.UseLevelMin * 40;
					if (m != null && m.Category == 1 && !equip.Lock && equip.Spheres.Length < m.SphereSlotDefault + m.SphereSlotRelease && row != null && m.UseLevelMin <= row[1] * 10 && stone != null && c.Money >= money)
					{
						int odds = row[1] == 10 ? 100 : Math.Min(50, (row[1] * 10 - m.UseLevelMin) / 2 + 10);
						int roll;
						lock (random)
						{
							roll = random.Next(1000);
						}
						int type = roll < odds * 10 ? 0 : roll < odds * 10 + 100 - odds ? 2 : 1;
						List<PlayerItem> discards = new List<PlayerItem> { stone.Copy(1) };
						w.Take(c.Items, stone.Id, 1);
						if (type == 0)
						{
							Array.Resize(ref equip.Spheres, equip.Spheres.Length + 1);
						}
						else if (type == 2)
						{
							c.Items.Remove(equip);
							discards.Add(equip.Copy(1));
						}
						c.Money -= money;
						Log.Line("  5/25 " + c.Name + " releases a slot of " + Name(w, equip) + " with " + w.ItemMaster(material).Name + " at " + odds + "%: "
							+ new[] { "slot " + equip.Spheres.Length + " opened", "failed", "the equipment is lost" }[type] + "; paid " + money + " (" + c.Money + " left)");
						GameProtocol.WriteResult(reply, true, 0);
						reply.WriteByte(type);
						reply.WriteInt(discards.Count);
						foreach (PlayerItem d in discards)
						{
							reply.WriteUTF(d.Id);
							reply.WriteInt(d.Stack);
						}
						return;
					}
					Log.Line("  5/25 " + c.Name + ": slot release of " + id + " with " + material + " refused");
				}
			}
			GameProtocol.WriteResult(reply, false, 1);
		}

		/// <summary>
		/// PlayerItemCompose: UTF equipment id, u8 n + UTF item ids, UTF compose item id, UTF insurance id. With a compose item
		/// (MASTER_ITEM_COMPOSES type 1) the main avatar and four sharing a slot become a new one of the main's master carrying
		/// their bonuses (their own and their masters' 2/9 rows); without, four equal equipment of a next grade compose into
		/// its ComposeItemId at its ComposeOdds, for ComposeNeedMoney (a failure takes the four, or with an insurance item only
		/// that). Reply when ok: u8 type (0 failure, 1 success + Item, 2 failure that kept the four).
		/// </summary>
		static void Compose(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			string equipId = req.ReadUTF();
			string[] ids = new string[req.ReadUnsignedByte()];
			for (int i = 0; i < ids.Length; i++)
			{
				ids[i] = req.ReadUTF();
			}
			string composeId = req.ReadUTF();
			string insuranceId = req.ReadUTF();
			Character c = Me(ctx);
			World w = ctx.World;
			if (c != null)
			{
				lock (c.Items)
				{
					List<PlayerItem> parts = new List<PlayerItem> { World.Find(c.Items, equipId) };
					foreach (string id in ids)
					{
						parts.Add(World.Find(c.Items, id));
					}
					MstItem main = parts[0] != null ? w.ItemMaster(parts[0].MasterId) : null;
					bool usable = main != null && main.Category == 1 && !parts.Exists(p => p == null || p.Lock || p.Rental != 0) && new HashSet<PlayerItem>(parts).Count == parts.Count;
					if (composeId != "")
					{
						PlayerItem tool = World.Find(c.Items, composeId);
						bool avatars = usable && tool != null && w.ItemComposes.Exists(r => r[0] == tool.MasterId && r[1] == 1)
							&& parts.TrueForAll(p => (w.ItemMaster(p.MasterId).UseFlag & 32) != 0 && Array.Exists(w.ItemMaster(p.MasterId).EquipmentSlots, s => Array.IndexOf(main.EquipmentSlots, s) >= 0));
						if (avatars)
						{
							PlayerItem made = w.NewItem(main.Id, 1);
							made.Bonus = parts[0].Bonus;
							for (int i = 1; i < parts.Count; i++)
							{
								made.Bonus = AddBonus(AddBonus(made.Bonus, parts[i].Bonus), w.BonusRow(w.ItemMaster(parts[i].MasterId).BonusStatusId));
							}
							parts.ForEach(p => c.Items.Remove(p));
							w.Take(c.Items, composeId, 1);
							w.Put(c.Items, made);
							Log.Line("  5/48 " + c.Name + " composes " + parts.Count + " avatars into " + Name(w, made) + ", bonus " + string.Join(",", made.Bonus));
							GameProtocol.WriteResult(reply, true, 0);
							reply.WriteByte(1);
							w.WriteItem(reply, made);
							return;
						}
					}
					else if (usable && parts.Count == 4 && main.ComposeNextGrade != 0 && (main.UseFlag & 32) == 0 && parts.TrueForAll(p => p.MasterId == main.Id) && c.Money >= main.ComposeNeedMoney)
					{
						PlayerItem insurance = insuranceId != "" ? World.Find(c.Items, insuranceId) : null;
						bool insured = insurance != null && w.ItemComposeFailures.Exists(r => r[0] == insurance.MasterId);
						bool success = Roll() < main.ComposeOdds;
						c.Money -= main.ComposeNeedMoney;
						PlayerItem made = null;
						if (success || !insured)
						{
							parts.ForEach(p => c.Items.Remove(p));
						}
						if (success)
						{
							made = w.NewItem(main.ComposeItemId != 0 ? main.ComposeItemId : main.Id, 1);
							w.Put(c.Items, made);
						}
						else if (insured)
						{
							w.Take(c.Items, insuranceId, 1);
						}
						int type = success ? 1 : insured ? 2 : 0;
						Log.Line("  5/48 " + c.Name + " composes 4 " + main.Name + " (" + main.ComposeOdds + "%): " + (success ? "made " + Name(w, made) : insured ? "failed, kept by the insurance" : "failed, lost") + "; " + c.Money + " left");
						GameProtocol.WriteResult(reply, true, 0);
						reply.WriteByte(type);
						if (success)
						{
							w.WriteItem(reply, made);
						}
						return;
					}
					Log.Line("  5/48 " + c.Name + ": compose of " + equipId + " + " + string.Join(",", ids) + " refused");
				}
			}
			GameProtocol.WriteResult(reply, false, 1);
		}

		/// <summary>Bonus pairs (type, value) added up by type.</summary>
		static int[] AddBonus(int[] a, int[] b)
		{
			List<int> sum = new List<int>(a);
			for (int i = 0; i + 1 < b.Length; i += 2)
			{
				int at = -1;
				for (int j = 0; j + 1 < sum.Count; j += 2)
				{
					if (sum[j] == b[i])
					{
						at = j;
					}
				}
				if (at >= 0)
				{
					sum[at + 1] += b[i + 1];
				}
				else
				{
					sum.Add(b[i]);
					sum.Add(b[i + 1]);
				}
			}
			return sum.ToArray();
		}

		/// <summary>
		/// PlayerAvatarItemBonusTransplant: UTF destination id, UTF source id, UTF the item used (MASTER_ITEM_COMPOSES type 2):
		/// the source's bonus moves onto the destination. Result only.
		/// </summary>
		static void BonusTransplant(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			string destId = req.ReadUTF();
			string srcId = req.ReadUTF();
			string usedId = req.ReadUTF();
			Character c = Me(ctx);
			World w = ctx.World;
			bool ok = false;
			if (c != null)
			{
				lock (c.Items)
				{
					PlayerItem dest = World.Find(c.Items, destId);
					PlayerItem src = World.Find(c.Items, srcId);
					PlayerItem used = World.Find(c.Items, usedId);
					if (dest != null && src != null && dest != src && src.Bonus.Length > 0 && used != null && w.ItemComposes.Exists(r => r[0] == used.MasterId && r[1] == 2) && w.Take(c.Items, usedId, 1) != null)
					{
						dest.Bonus = src.Bonus;
						src.Bonus = new int[0];
						ok = true;
					}
					Log.Line("  5/91 " + c.Name + " moves the bonus of " + srcId + " to " + destId + (ok ? ": " + string.Join(",", dest.Bonus) : ": refused"));
				}
			}
			GameProtocol.WriteResult(reply, ok, ok ? 0 : 1);
		}

		/// <summary>
		/// PlayerItemUpgrade: UTF item id, int odds id (2/33, one the item's 2/32 row lists for its level), int insurance master
		/// id (2/4's upgrade failures) or 0. Takes the materials and money; succeeds at the odds (the insurance's multiOdds and
		/// milder failure type applied as FieldItemUpgradeDialog shows them), else the failure type: 1 the item is lost, 2 back
		/// to +0, 3 one down, 4 kept; a failure uses up the insurance. Reply when ok: byte failure type, byte new level, int n x
		/// (UTF id, int stack) discarded.
		/// </summary>
		static void Upgrade(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			string id = req.ReadUTF();
			int oddsId = req.ReadInt();
			int insuranceMst = req.ReadInt();
			Character c = Me(ctx);
			World w = ctx.World;
			if (c != null)
			{
				lock (c.Items)
				{
					PlayerItem it = World.Find(c.Items, id);
					MstItem m = it != null ? w.ItemMaster(it.MasterId) : null;
					object[] upgrade = m != null && m.Category == 1 ? w.ItemUpgrades.Find(r => I(r[0]) == m.UpgradeId) : null;
					int[][] levels = upgrade != null ? (int[][])upgrade[1] : new int[0][];
					object[] odds = it != null && it.Upgrade < levels.Length && Array.IndexOf(levels[it.Upgrade], oddsId) >= 0 ? w.ItemUpgradeOdds.Find(r => I(r[0]) == oddsId) : null;
					List<PlayerItem> materials = new List<PlayerItem>();
					int[] needIds = odds != null ? (int[])odds[4] : new int[0];
					int[] needStacks = odds != null ? (int[])odds[5] : new int[0];
					for (int i = 0; i < needIds.Length; i++)
					{
						materials.Add(Held(c, needIds[i], needStacks[i]));
					}
					if (odds != null && !it.Lock && c.Money >= I(odds[3]) && !materials.Contains(null))
					{
						int chance = I(odds[1]);
						int failure = I(odds[2]);
						int[] ins = insuranceMst != 0 ? w.ItemUpgradeFailures.Find(r => r[0] == insuranceMst) : null;
						PlayerItem insurance = ins != null ? Held(c, ins[0], 1) : null;
						if (insurance != null && chance < 100 && (ins[2] > 100 || failure < ins[1]))
						{
							chance = chance * ins[2] / 100;
							failure = Math.Max(failure, ins[1]);
						}
						chance = Math.Max(1, Math.Min(100, chance));
						bool success = Roll() < chance;
						List<PlayerItem> discards = new List<PlayerItem>();
						for (int i = 0; i < materials.Count; i++)
						{
							discards.Add(materials[i].Copy(needStacks[i]));
							w.Take(c.Items, materials[i].Id, needStacks[i]);
						}
						if (!success && insurance != null)
						{
							discards.Add(insurance.Copy(1));
							w.Take(c.Items, insurance.Id, 1);
						}
						c.Money -= I(odds[3]);
						int type = success ? 0 : failure == 0 ? FAILURE_KEEP : failure;
						int before = it.Upgrade;
						if (success)
						{
							it.Upgrade++;
						}
						else if (type == 1)
						{
							c.Items.Remove(it);
							discards.Add(it.Copy(1));
						}
						else if (type == 2)
						{
							it.Upgrade = 0;
						}
						else if (type == 3)
						{
							it.Upgrade = Math.Max(0, it.Upgrade - 1);
						}
						Log.Line("  5/44 " + c.Name + " upgrades " + m.Name + " +" + before + " at " + chance + "%: " + (success ? "+" + it.Upgrade : new[] { "", "lost", "reset to +0", "down to +" + it.Upgrade, "kept at +" + it.Upgrade }[type]) + "; " + c.Money + " left");
						GameProtocol.WriteResult(reply, true, 0);
						reply.WriteByte(type);
						reply.WriteByte(it.Upgrade);
						reply.WriteInt(discards.Count);
						foreach (PlayerItem d in discards)
						{
							reply.WriteUTF(d.Id);
							reply.WriteInt(d.Stack);
						}
						return;
					}
					Log.Line("  5/44 " + c.Name + ": upgrade of " + id + " with odds " + oddsId + " refused");
				}
			}
			GameProtocol.WriteResult(reply, false, 1);
		}

		/// <summary>MasterItemUpgradeFailure.TYPE_KEEP: what a failed upgrade of a row without a failure type does.</summary>
		const int FAILURE_KEEP = 4;

		/// <summary>
		/// PlayerItemBuy (the NPC shop; /getitem): u8 n, n x (int master id, int stack). Reply: result, error (1 failed, 2 money,
		/// 3 bag full), when ok int n Items (a stack's record carries the count added) and int n money changes.
		/// </summary>
		static void Buy(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			int[][] rows = new int[n][];
			for (int i = 0; i < n; i++)
			{
				rows[i] = new[] { req.ReadInt(), req.ReadInt() };
			}
			Character c = Me(ctx);
			World w = ctx.World;
			int error = c == null || n == 0 ? 1 : 0;
			List<PlayerItem> got = new List<PlayerItem>();
			long price = 0;
			if (c != null)
			{
				lock (c.Items)
				{
					int slots = 0;
					foreach (int[] r in rows)
					{
						MstItem m = w.ItemMaster(r[0]);
						int need = m != null && r[1] > 0 ? w.SlotsFor(c.Items, int.MaxValue, r[0], r[1]) : -3;
						error = error != 0 ? error : need == -3 ? 1 : need < 0 ? 3 : 0;
						slots += Math.Max(0, need);
						price += m != null ? (long)m.BuyPrice * r[1] : 0;
					}
					if (error == 0 && c.Items.Count + slots > c.ItemBagSlot + c.ItemBagSlotBonus)
					{
						error = 3;
					}
					if (error == 0 && price > c.Money)
					{
						error = 2;
					}
					if (error == 0)
					{
						foreach (int[] r in rows)
						{
							for (int k = 0; k < (w.ItemMaster(r[0]).Category == 1 ? r[1] : 1); k++)
							{
								got.Add(w.Put(c.Items, w.NewItem(r[0], w.ItemMaster(r[0]).Category == 1 ? 1 : r[1])));
							}
						}
						c.Money -= (int)price;
					}
				}
				Log.Line("  5/53 " + c.Name + " buys " + string.Join(", ", Array.ConvertAll(rows, r => r[0] + " x" + r[1])) + " for " + price + " -> " + (error == 0 ? c.Money + " left" : "error " + error));
			}
			GameProtocol.WriteResult(reply, error == 0, error);
			if (error == 0)
			{
				WriteItems(w, reply, got);
				WriteMoney(reply, -(int)price);
			}
		}

		/// <summary>PlayerItemSell: u8 n, n x (UTF item id, int stack); each at its master's sell price, the money as a 5/55 push. Result only.</summary>
		static void Sell(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			Character c = Me(ctx);
			World w = ctx.World;
			int money = 0;
			bool ok = c != null;
			for (int i = 0; i < n; i++)
			{
				string id = req.ReadUTF();
				int stack = req.ReadInt();
				if (c == null)
				{
					continue;
				}
				lock (c.Items)
				{
					PlayerItem it = World.Find(c.Items, id);
					PlayerItem sold = it != null && !it.Lock && (w.ItemMaster(it.MasterId).UseFlag & 2) != 0 ? w.Take(c.Items, id, stack) : null;
					if (sold != null)
					{
						money += w.ItemMaster(sold.MasterId).SellPrice * stack;
					}
					ok &= sold != null;
					Log.Line("  5/54 " + c.Name + " sells " + (sold != null ? Name(w, sold) : id + " x" + stack + ": not held"));
				}
			}
			if (c != null && money > 0)
			{
				c.Money += money;
				PushMoney(w, c, money);
				Log.Line("  5/54 " + c.Name + " gets " + money + " (" + c.Money + ")");
			}
			GameProtocol.WriteResult(reply, ok, ok ? 0 : 1);
		}

		/// <summary>MasterItemProductionRequest: DataRequest (ids). Reply: int n x (int id, int product master id, int odds, int oddsMax, byte n x (int material master id, int stack)).</summary>
		static void Productions(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest r = DataRequest.Read(req);
			List<object[]> rows = ctx.World.ItemProductions.FindAll(p => r.Ids == null || Array.IndexOf(r.Ids, I(p[0])) >= 0);
			Log.Line("  2/35 productions " + r + " -> " + rows.Count + " rows");
			reply.WriteInt(rows.Count);
			foreach (object[] p in rows)
			{
				reply.WriteInt(I(p[0]));
				reply.WriteInt(I(p[1]));
				reply.WriteInt(I(p[2]));
				reply.WriteInt(I(p[3]));
				int[] ids = (int[])p[4];
				int[] stacks = (int[])p[5];
				reply.WriteByte(ids.Length);
				for (int i = 0; i < ids.Length; i++)
				{
					reply.WriteInt(ids[i]);
					reply.WriteInt(stacks[i]);
				}
			}
		}

		/// <summary>
		/// PlayerItemProduction: int recipe, int production (2/35), int count, int insurance master id, int support master id,
		/// u8 at an NPC. A recipe the character knows (any at an NPC); each of count crafts succeeds at the production's odds
		/// (plus, away from an NPC, FieldItemProductionDialog.getAddOdds' share of its headroom); a failure uses the materials,
		/// or with an insurance item (2/4's production failures) that item instead; a support item is used once. The products go
		/// into the bag (the dialog reads the bag again on closing). Reply: result, error (2 bag full, 3 stack over 999), when ok
		/// int successes, int high quality (none), int failures, int n x (UTF id, int stack) discarded.
		/// </summary>
		static void Production(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int recipeId = req.ReadInt();
			int productionId = req.ReadInt();
			int count = req.ReadInt();
			int insuranceMst = req.ReadInt();
			int supportMst = req.ReadInt();
			bool npc = req.ReadUnsignedByte() == 1;
			Character c = Me(ctx);
			World w = ctx.World;
			int error = 1;
			if (c != null)
			{
				lock (c.Items)
				{
					object[] recipe = w.ItemRecipes.Find(r => I(r[0]) == recipeId);
					object[] p = recipe != null && Array.IndexOf((int[])recipe[5], productionId) >= 0 ? w.ItemProductions.Find(r => I(r[0]) == productionId) : null;
					int[] needIds = p != null ? (int[])p[4] : new int[0];
					int[] needStacks = p != null ? (int[])p[5] : new int[0];
					List<PlayerItem> materials = new List<PlayerItem>();
					for (int i = 0; i < needIds.Length; i++)
					{
						materials.Add(Held(c, needIds[i], needStacks[i] * count));
					}
					int slots = p != null ? w.SlotsFor(c.Items, c.ItemBagSlot + c.ItemBagSlotBonus, I(p[1]), count) : 0;
					if (p != null && count > 0 && (npc || c.Recipes.Contains(recipeId)) && !materials.Contains(null))
					{
						error = slots == -1 ? 3 : slots == -2 ? 2 : 0;
					}
					if (error == 0)
					{
						int[] support = w.ItemProductionSupports.Find(r => r[0] == supportMst && Held(c, r[0], 1) != null);
						int odds = I(p[2]) + (npc ? 0 : AddOdds(w, c, recipe, p, support));
						PlayerItem insurance = w.ItemProductionFailures.Exists(r => r[0] == insuranceMst) ? Held(c, insuranceMst, 1) : null;
						int success = 0, failure = 0, insured = 0;
						for (int k = 0; k < count; k++)
						{
							if (Roll() < odds)
							{
								success++;
							}
							else
							{
								failure++;
								insured += insurance != null && insured < insurance.Stack ? 1 : 0;
							}
						}
						List<PlayerItem> discards = new List<PlayerItem>();
						for (int i = 0; i < materials.Count; i++)
						{
							discards.Add(materials[i].Copy(needStacks[i] * (count - insured)));
						}
						if (insured > 0)
						{
							discards.Add(insurance.Copy(insured));
						}
						if (support != null)
						{
							discards.Add(Held(c, support[0], 1).Copy(1));
						}
						discards.RemoveAll(d => d.Stack == 0);
						discards.ForEach(d => w.Take(c.Items, d.Id, d.Stack));
						if (success > 0)
						{
							PlayerItem made = w.NewItem(I(p[1]), success);
							made.Maker = c.Name;
							w.Put(c.Items, made);
						}
						Log.Line("  5/77 " + c.Name + (npc ? " (NPC)" : "") + " makes " + count + " " + w.ItemMaster(I(p[1])).Name + " at " + odds + "%: " + success + " made, " + failure + " failed" + (insured > 0 ? " (" + insured + " insured)" : ""));
						GameProtocol.WriteResult(reply, true, 0);
						reply.WriteInt(success);
						reply.WriteInt(0);
						reply.WriteInt(failure);
						reply.WriteInt(discards.Count);
						foreach (PlayerItem d in discards)
						{
							reply.WriteUTF(d.Id);
							reply.WriteInt(d.Stack);
						}
						return;
					}
					Log.Line("  5/77 " + c.Name + ": production " + recipeId + "/" + productionId + " x" + count + " refused, error " + error);
				}
			}
			GameProtocol.WriteResult(reply, false, error);
		}

		/// <summary>
		/// FieldItemProductionDialog.getAddOdds: the recipe skill's level (1 when learned) x 20 scaled by the product's stat
		/// (its sub-category's type) and half of LUK, plus a support's capacity, as a share of recipe level x 100 of the odds'
		/// headroom (raised by the support), within 100.
		/// </summary>
		static int AddOdds(World w, Character c, object[] recipe, object[] p, int[] support)
		{
			MstItem product = w.ItemMaster(I(p[1]));
			object[] category = w.ItemCategories.Find(r => I(r[0]) == product.Category);
			object[] sub = category != null ? Array.Find((object[])category[2], s => I(((object[])s)[0]) == product.SubCategory) as object[] : null;
			int type = sub != null ? I(sub[2]) : 0;
			int v = type >= 1 && type <= 6 ? c.BaseStatus[type - 1] : 0;
			int level = c.Skills.ContainsKey(I(recipe[3])) ? 1 : 0;
			int capacity = (int)(level * 20f * (100f + v + c.BaseStatus[5] * 0.5f) / 100f) + (support != null ? support[1] : 0);
			int headroom = I(p[3]) - I(p[2]);
			int add = Math.Min((int)((float)headroom * capacity / (I(recipe[2]) * 100f)), headroom + (support != null ? support[2] : 0));
			return Math.Min(add, 100 - I(p[2]));
		}

		/// <summary>PlayerRecipeDelete: u8 n, n recipe ids forgotten. Result only.</summary>
		static void RecipeDelete(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			Character c = Me(ctx);
			bool ok = c != null;
			for (int i = 0; i < n; i++)
			{
				int id = req.ReadInt();
				if (c != null)
				{
					lock (c.Recipes)
					{
						ok &= c.Recipes.Remove(id);
					}
					Log.Line("  5/75 " + c.Name + " forgets recipe " + id + " (knows " + string.Join(",", c.Recipes) + ")");
				}
			}
			GameProtocol.WriteResult(reply, ok, ok ? 0 : 1);
		}

		/// <summary>PlayerRecipeListLimitSet (script command 109): int the recipe list's new slot count. Result only.</summary>
		static void RecipeLimit(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int limit = req.ReadInt();
			Character c = Me(ctx);
			if (c != null)
			{
				c.RecipeSlotMax = limit;
				Log.Line("  5/42 " + c.Name + "'s recipe list: " + limit + " slots");
			}
			GameProtocol.WriteResult(reply, c != null, c != null ? 0 : 1);
		}

		/// <summary>
		/// AccountWarehouseRequest: DataRequest (page from 1, length), UTF name part, int category, byte sub-category, short
		/// max level, short min level, int job, byte sort (1 by name). Reply: int n, Item x n (the page), int slot max, int
		/// found, int items stored.
		/// </summary>
		static void Warehouse(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest r = DataRequest.Read(req);
			string name = req.ReadUTF();
			int category = req.ReadInt();
			int sub = req.ReadByte();
			int maxLv = req.ReadShort();
			int minLv = req.ReadShort();
			int job = req.ReadInt();
			int sort = req.ReadByte();
			World w = ctx.World;
			List<PlayerItem> store = ctx.Account != null ? w.WarehouseOf(ctx.Account) : new List<PlayerItem>();
			List<PlayerItem> found;
			int total;
			lock (store)
			{
				found = store.FindAll(it => w.Matches(it, name, category, sub, maxLv, minLv, job));
				total = store.Count;
				found = found.ConvertAll(it => it.Copy(it.Stack));
			}
			if (sort == 1)
			{
				found.Sort((a, b) => string.CompareOrdinal(w.ItemMaster(a.MasterId).Name, w.ItemMaster(b.MasterId).Name));
			}
			int length = r.Length > 0 ? r.Length : found.Count;
			int from = Math.Min(found.Count, (Math.Max(r.Page, 1) - 1) * length);
			List<PlayerItem> page = found.GetRange(from, Math.Min(length, found.Count - from));
			Log.Line("  4/5 " + (ctx.Account != null ? ctx.Account.Id : "no account") + "'s warehouse \"" + name + "\" cat " + category + ": " + found.Count + " of " + total + (page.Count > 0 ? " (" + string.Join(", ", page.ConvertAll(it => Name(w, it))) + ")" : ""));
			WriteItems(w, reply, page);
			reply.WriteInt(w.WarehouseSlot);
			reply.WriteInt(found.Count);
			reply.WriteInt(total);
		}

		/// <summary>PlayerItemToWarehouse: u8 n, n x (UTF item id, int stack) from the bag into the account's warehouse. Result only (a failure gives the client its item back).</summary>
		static void ToWarehouse(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			Character c = Me(ctx);
			World w = ctx.World;
			bool ok = c != null;
			for (int i = 0; i < n; i++)
			{
				string id = req.ReadUTF();
				int stack = req.ReadInt();
				if (c == null)
				{
					continue;
				}
				List<PlayerItem> store = w.WarehouseOf(c.Owner);
				lock (c.Items)
				{
					lock (store)
					{
						PlayerItem it = World.Find(c.Items, id);
						bool fits = it != null && (w.ItemMaster(it.MasterId).UseFlag & 4) != 0 && w.SlotsFor(store, w.WarehouseSlot, it.MasterId, stack) >= 0;
						PlayerItem moved = fits ? w.Take(c.Items, id, stack) : null;
						if (moved != null)
						{
							w.Put(store, moved);
						}
						ok &= moved != null;
						Log.Line("  4/11 " + c.Name + " stores " + (moved != null ? Name(w, moved) + " in " + c.Owner.Id + "'s warehouse (" + store.Count + " kinds)" : id + " x" + stack + ": refused"));
					}
				}
			}
			GameProtocol.WriteResult(reply, ok, ok ? 0 : 1);
		}

		/// <summary>WarehouseItemToPlayerBag: u8 n, n x (UTF item id, int stack) from the warehouse into the bag. Reply: result, error (1 failed, 4 bag full), when ok int n Items merged into the bag.</summary>
		static void FromWarehouse(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			Character c = Me(ctx);
			World w = ctx.World;
			int error = c == null ? 1 : 0;
			List<PlayerItem> got = new List<PlayerItem>();
			for (int i = 0; i < n; i++)
			{
				string id = req.ReadUTF();
				int stack = req.ReadInt();
				if (c == null)
				{
					continue;
				}
				List<PlayerItem> store = w.WarehouseOf(c.Owner);
				lock (c.Items)
				{
					lock (store)
					{
						PlayerItem it = World.Find(store, id);
						int slots = it != null ? w.SlotsFor(c.Items, c.ItemBagSlot + c.ItemBagSlotBonus, it.MasterId, stack) : -3;
						PlayerItem moved = slots >= 0 ? w.Take(store, id, stack) : null;
						if (moved != null)
						{
							got.Add(w.Put(c.Items, moved));
						}
						error = error != 0 ? error : moved != null ? 0 : slots == -2 ? 4 : 1;
						Log.Line("  4/10 " + c.Name + " takes " + (moved != null ? Name(w, moved) + " out of " + c.Owner.Id + "'s warehouse" : id + " x" + stack + ": refused"));
					}
				}
			}
			GameProtocol.WriteResult(reply, error == 0, error);
			if (error == 0)
			{
				WriteItems(w, reply, got);
			}
		}

		/// <summary>The milliseconds a listing has left (AuctionItem.time; 0 = over, waiting to be taken back).</summary>
		static long Left(AuctionListing l)
		{
			return Math.Max(0, (long)(l.End - DateTime.UtcNow).TotalMilliseconds);
		}

		/// <summary>
		/// AuctionItemRequest: DataRequest (page from 1, length), UTF item name part, UTF exhibitor, int category, byte sub, short
		/// max level, short min level, int job, int max price, int min price (0 = any), byte sort (1 name, 4 price high, 5 price
		/// low). The listings on sale. Reply: int n x (Item, int price, long ms left, UTF exhibitor), int found.
		/// </summary>
		static void AuctionSearch(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest r = DataRequest.Read(req);
			string name = req.ReadUTF();
			string exhibitor = req.ReadUTF();
			int category = req.ReadInt();
			int sub = req.ReadByte();
			int maxLv = req.ReadShort();
			int minLv = req.ReadShort();
			int job = req.ReadInt();
			int maxPrice = req.ReadInt();
			int minPrice = req.ReadInt();
			int sort = req.ReadByte();
			World w = ctx.World;
			List<AuctionListing> found;
			lock (w.Auctions)
			{
				found = w.Auctions.FindAll(l => !l.Sold && Left(l) > 0 && (exhibitor == "" || World.SameText(l.Seller.Name, exhibitor, false))
					&& (maxPrice == 0 || l.Price <= maxPrice) && l.Price >= minPrice && w.Matches(l.Item, name, category, sub, maxLv, minLv, job));
			}
			if (sort == 1)
			{
				found.Sort((a, b) => string.CompareOrdinal(w.ItemMaster(a.Item.MasterId).Name, w.ItemMaster(b.Item.MasterId).Name));
			}
			else if (sort == 4 || sort == 5)
			{
				found.Sort((a, b) => sort == 4 ? b.Price.CompareTo(a.Price) : a.Price.CompareTo(b.Price));
			}
			int length = r.Length > 0 ? r.Length : found.Count;
			int from = Math.Min(found.Count, (Math.Max(r.Page, 1) - 1) * length);
			List<AuctionListing> page = found.GetRange(from, Math.Min(length, found.Count - from));
			Log.Line("  15/1 auction search \"" + name + "\" by \"" + exhibitor + "\" cat " + category + ": " + found.Count + " found" + (page.Count > 0 ? " (" + string.Join(", ", page.ConvertAll(l => Name(w, l.Item) + " " + l.Price + " by " + l.Seller.Name)) + ")" : ""));
			reply.WriteInt(page.Count);
			foreach (AuctionListing l in page)
			{
				w.WriteItem(reply, l.Item);
				reply.WriteInt(l.Price);
				reply.WriteLong(Left(l));
				reply.WriteUTF(l.Seller.Name);
			}
			reply.WriteInt(found.Count);
		}

		/// <summary>
		/// AuctionExhibitionSet: u8 n, n x (UTF item id, int stack, int total price, int days). The fee (FieldAuctionExhibitDialog.
		/// getCommission, by the field's region) is taken and pushed as a 5/55 loss. Result, error (2 money, 3 item, 4 too many
		/// listings, 5 days).
		/// </summary>
		static void AuctionExhibit(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			Character c = Me(ctx);
			World w = ctx.World;
			int error = c == null ? 1 : 0;
			for (int i = 0; i < n; i++)
			{
				string id = req.ReadUTF();
				int stack = req.ReadInt();
				int price = req.ReadInt();
				int days = req.ReadInt();
				if (c == null)
				{
					continue;
				}
				MstField f = w.FieldById(c.FieldId);
				object[] region = w.Regions.Find(r => I(r[0]) == (f != null ? f.RegionId : 1));
				int fee = (int)(price * ((0.6f + 0.2f * days) / 100f) * (I(region[2]) / 100000f) + 50f);
				lock (c.Items)
				{
					lock (w.Auctions)
					{
						PlayerItem it = World.Find(c.Items, id);
						int e = it == null || it.Lock || it.Stack < stack || stack <= 0 || (w.ItemMaster(it.MasterId).UseFlag & 16) == 0 ? 3
							: days < 1 || days > w.AuctionDays ? 5
							: w.Auctions.FindAll(l => l.Seller == c).Count >= w.AuctionSlot ? 4
							: price <= 0 || c.Money < fee ? 2 : 0;
						if (e == 0)
						{
							PlayerItem listed = w.Take(c.Items, id, stack);
							w.Auctions.Add(new AuctionListing { Item = listed, Price = price, End = DateTime.UtcNow.AddDays(days), Seller = c });
							c.Money -= fee;
							PushMoney(w, c, -fee);
							Log.Line("  15/2 " + c.Name + " lists " + Name(w, listed) + " for " + price + ", " + days + " days; fee " + fee + " (" + c.Money + " left)");
						}
						else
						{
							Log.Line("  15/2 " + c.Name + ": listing of " + id + " x" + stack + " refused, error " + e);
						}
						error = error != 0 ? error : e;
					}
				}
			}
			GameProtocol.WriteResult(reply, error == 0, error);
		}

		/// <summary>AuctionExhibitRequest: DataRequest mode. The character's own listings. Reply: int n x (Item, int price, long ms left, byte sold), int slot max, int days max.</summary>
		static void AuctionOwn(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			Character c = Me(ctx);
			World w = ctx.World;
			List<AuctionListing> own;
			lock (w.Auctions)
			{
				own = w.Auctions.FindAll(l => l.Seller == c);
			}
			Log.Line("  15/3 " + (c != null ? c.Name : "nobody") + "'s listings: " + own.Count + (own.Count > 0 ? " (" + string.Join(", ", own.ConvertAll(l => Name(w, l.Item) + " " + l.Price + (l.Sold ? " sold" : ""))) + ")" : ""));
			reply.WriteInt(own.Count);
			foreach (AuctionListing l in own)
			{
				w.WriteItem(reply, l.Item);
				reply.WriteInt(l.Price);
				reply.WriteLong(Left(l));
				reply.WriteByte(l.Sold ? 1 : 0);
			}
			reply.WriteInt(w.AuctionSlot);
			reply.WriteInt(w.AuctionDays);
		}

		/// <summary>AuctionBuySet: u8 n, n listing ids. Reply: result, error (1 failed, 2 bag full, 3 stack over, 4 money, 5 one's own, 6 gone), when ok int n Items and int n money changes.</summary>
		static void AuctionBuy(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			Character c = Me(ctx);
			World w = ctx.World;
			int error = c == null ? 1 : 0;
			List<PlayerItem> got = new List<PlayerItem>();
			List<int> paid = new List<int>();
			for (int i = 0; i < n; i++)
			{
				string id = req.ReadUTF();
				if (c == null)
				{
					continue;
				}
				lock (c.Items)
				{
					lock (w.Auctions)
					{
						AuctionListing l = w.Auctions.Find(x => x.Item.Id == id);
						int slots = l != null ? w.SlotsFor(c.Items, c.ItemBagSlot + c.ItemBagSlotBonus, l.Item.MasterId, l.Item.Stack) : 0;
						int e = l == null || l.Sold || Left(l) == 0 ? 6 : l.Seller == c ? 5 : l.Price > c.Money ? 4 : slots == -1 ? 3 : slots == -2 ? 2 : 0;
						if (e == 0)
						{
							l.Sold = true;
							c.Money -= l.Price;
							PlayerItem bought = l.Item.Copy(l.Item.Stack);
							bought.Id = w.NewId();
							got.Add(w.Put(c.Items, bought));
							paid.Add(-l.Price);
							Log.Line("  15/4 " + c.Name + " buys " + Name(w, l.Item) + " from " + l.Seller.Name + " for " + l.Price + " (" + c.Money + " left)");
						}
						else
						{
							Log.Line("  15/4 " + c.Name + ": buying " + id + " refused, error " + e);
						}
						error = error != 0 ? error : e;
					}
				}
			}
			GameProtocol.WriteResult(reply, error == 0, error);
			if (error == 0)
			{
				WriteItems(w, reply, got);
				WriteMoney(reply, paid.ToArray());
			}
		}

		/// <summary>AuctionCancelSet: u8 n, n listing ids of one's own not sold: the items come back. Reply: result, error (1 failed, 2 bag full, 3 stack over), when ok int n Items.</summary>
		static void AuctionCancel(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			Character c = Me(ctx);
			World w = ctx.World;
			int error = c == null ? 1 : 0;
			List<PlayerItem> got = new List<PlayerItem>();
			for (int i = 0; i < n; i++)
			{
				string id = req.ReadUTF();
				if (c == null)
				{
					continue;
				}
				lock (c.Items)
				{
					lock (w.Auctions)
					{
						AuctionListing l = w.Auctions.Find(x => x.Item.Id == id && x.Seller == c && !x.Sold);
						int slots = l != null ? w.SlotsFor(c.Items, c.ItemBagSlot + c.ItemBagSlotBonus, l.Item.MasterId, l.Item.Stack) : 0;
						int e = l == null ? 1 : slots == -1 ? 3 : slots == -2 ? 2 : 0;
						if (e == 0)
						{
							w.Auctions.Remove(l);
							got.Add(w.Put(c.Items, l.Item));
						}
						Log.Line("  15/5 " + c.Name + " takes back " + (l != null ? Name(w, l.Item) : id) + (e == 0 ? "" : ": refused, error " + e));
						error = error != 0 ? error : e;
					}
				}
			}
			GameProtocol.WriteResult(reply, error == 0, error);
			if (error == 0)
			{
				WriteItems(w, reply, got);
			}
		}

		/// <summary>AuctionRealizationSet: u8 n, n ids of one's own sold listings: their prices are paid out. Reply: result, error (1 failed), when ok int n money changes.</summary>
		static void AuctionCollect(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			Character c = Me(ctx);
			World w = ctx.World;
			List<int> money = new List<int>();
			bool ok = c != null;
			for (int i = 0; i < n; i++)
			{
				string id = req.ReadUTF();
				if (c == null)
				{
					continue;
				}
				lock (w.Auctions)
				{
					AuctionListing l = w.Auctions.Find(x => x.Item.Id == id && x.Seller == c && x.Sold);
					if (l != null)
					{
						w.Auctions.Remove(l);
						c.Money += l.Price;
						money.Add(l.Price);
					}
					ok &= l != null;
					Log.Line("  15/6 " + c.Name + " collects " + (l != null ? l.Price + " for " + Name(w, l.Item) + " (" + c.Money + ")" : id + ": no sold listing"));
				}
			}
			GameProtocol.WriteResult(reply, ok, ok ? 0 : 1);
			if (ok)
			{
				WriteMoney(reply, money.ToArray());
			}
		}
	}
}
