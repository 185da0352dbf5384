// Stands in for the game server's item store: the items each character holds (ItemBagRequest 5/27, and every reply or push that carries an Item record), written as the client's Item.read takes them.
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>One item a character holds (Item.read's fields).</summary>
	public class PlayerItem
	{
		public string Id;
		public int MasterId;
		public int Upgrade;
		public bool HighQuality;
		public bool Lock;
		public int Stack = 1;
		/// <summary>The name of the character who made it ("" = bought or found).</summary>
		public string Maker = "";
		/// <summary>Item.RENTAL_NONE 0, RENTAL_CLOSE 1 (not opened yet), RENTAL_OPEN 2.</summary>
		public int Rental;
		/// <summary>A closed rental: its length; an open one: when it ends (server time, seconds since the epoch).</summary>
		public long RentalSeconds;
		/// <summary>Bonus entries as MasterHandlers.WriteBonus takes them (type, value pairs).</summary>
		public int[] Bonus = new int[0];
		/// <summary>The sphere master id set in each slot, 0 = an empty slot.</summary>
		public int[] Spheres = new int[0];

		/// <summary>A copy with its own arrays and another stack (a merge record, or the part of a stack that moves).</summary>
		public PlayerItem Copy(int stack)
		{
			PlayerItem c = (PlayerItem)MemberwiseClone();
			c.Stack = stack;
			c.Bonus = (int[])Bonus.Clone();
			c.Spheres = (int[])Spheres.Clone();
			return c;
		}
	}

	public partial class World
	{
		/// <summary>The money a new character starts with.</summary>
		public int StartMoney = 5000;

		/// <summary>
		/// What a new character finds in its bag: master id, stack (equipment one item each), and for some a bonus status
		/// row (2/9) the item carries: four swords to compose, five ribbons (one with a bonus to move), each craft's
		/// consumable or material, the recipe, two rentals.
		/// </summary>
		public List<int[]> StartItems = new List<int[]>
		{
			new[] { 1, 4 }, new[] { 2, 1 }, new[] { 3, 10 }, new[] { 4, 1 }, new[] { 5, 20 }, new[] { 6, 4 }, new[] { 6, 1, 2 },
			new[] { 7, 1 }, new[] { 8, 1 }, new[] { 9, 1 }, new[] { 28, 1 }, new[] { 122, 1 }, new[] { 123, 10 },
			new[] { 20, 2 }, new[] { 21, 2 }, new[] { 22, 2 }, new[] { 23, 1 }, new[] { 24, 1 }, new[] { 25, 2 }, new[] { 26, 1 },
		};

		int nextItem = 1;

		public MstItem ItemMaster(int id)
		{
			return Items.Find(i => i.Id == id);
		}

		public string NewId()
		{
			lock (sync)
			{
				return "I" + (nextItem++).ToString("D7");
			}
		}

		/// <summary>A new item of a master, with the master's empty sphere slots; a rental master's item comes closed.</summary>
		public PlayerItem NewItem(int masterId, int stack)
		{
			MstItem m = ItemMaster(masterId);
			PlayerItem it = new PlayerItem();
			it.Id = NewId();
			it.MasterId = masterId;
			it.Stack = stack;
			if (m != null && m.Category == 1)
			{
				it.Spheres = new int[m.SphereSlotDefault];
			}
			if (m != null && m.RentalSeconds > 0)
			{
				it.Rental = 1;
				it.RentalSeconds = m.RentalSeconds;
			}
			return it;
		}

		/// <summary>Item.STACK_MAX: the most one stack holds.</summary>
		public const int STACK_MAX = 999;

		/// <summary>The 2/9 row's bonus entries (a new item's own bonus, StartItems' third column).</summary>
		public int[] BonusRow(int id)
		{
			object[] row = BonusStatuses.Find(r => (int)r[0] == id);
			return row != null ? (int[])((int[])row[1]).Clone() : new int[0];
		}

		/// <summary>The item of that id in a list (a bag, a warehouse), or null; lock the list.</summary>
		public static PlayerItem Find(List<PlayerItem> list, string id)
		{
			return list.Find(i => i.Id == id);
		}

		/// <summary>The stack items of a master join in a list: same master and quality, never equipment or a rental.</summary>
		PlayerItem StackFor(List<PlayerItem> list, int masterId, bool highQuality)
		{
			if (ItemMaster(masterId).Category == 1)
			{
				return null;
			}
			return list.Find(i => i.MasterId == masterId && i.HighQuality == highQuality && i.Rental == 0);
		}

		/// <summary>The new slots n items of a master take in a list of max slots: 0 when they join a stack; -1 when the stack would pass STACK_MAX, -2 when there is no room.</summary>
		public int SlotsFor(List<PlayerItem> list, int max, int masterId, int n)
		{
			bool equipment = ItemMaster(masterId).Category == 1;
			PlayerItem s = StackFor(list, masterId, false);
			if (!equipment && (s != null ? s.Stack : 0) + n > STACK_MAX)
			{
				return -1;
			}
			int slots = s != null ? 0 : equipment ? n : 1;
			return list.Count + slots > max ? -2 : slots;
		}

		/// <summary>n items of a master into the character's bag (onto its stack), pushed as 5/39 (FieldPickupItemProtocol: "…をN個得た").</summary>
		public void GiveItem(Character c, int masterId, int stack)
		{
			PlayerItem got;
			lock (c.Items)
			{
				got = Put(c.Items, NewItem(masterId, stack));
			}
			Push(c, 5, 39, b => WriteItem(b, got));
		}

		/// <summary>Puts an item into a list, onto its stack if it has one; returns the record the client merges (the stack's id with the count added).</summary>
		public PlayerItem Put(List<PlayerItem> list, PlayerItem it)
		{
			PlayerItem s = it.Rental == 0 ? StackFor(list, it.MasterId, it.HighQuality) : null;
			if (s == null)
			{
				list.Add(it);
				return it.Copy(it.Stack);
			}
			s.Stack += it.Stack;
			s.Lock |= it.Lock;
			return s.Copy(it.Stack);
		}

		/// <summary>Takes n of an item out of a list: the item itself when all of it goes, else a part with an id of its own; null when it holds fewer.</summary>
		public PlayerItem Take(List<PlayerItem> list, string id, int n)
		{
			PlayerItem it = Find(list, id);
			if (it == null || n <= 0 || it.Stack < n)
			{
				return null;
			}
			if (it.Stack == n)
			{
				list.Remove(it);
				return it;
			}
			it.Stack -= n;
			PlayerItem part = it.Copy(n);
			part.Id = NewId();
			return part;
		}

		/// <summary>Item.read: UTF id, int master id, byte upgrade, u8 quality, u8 lock, u16 stack, UTF maker, u8 rental (+ long seconds),
		/// u8 n bonus entries, u8 n sphere slots (int id, and for a set sphere its master without the category byte), MasterItem.createMaster.</summary>
		public void WriteItem(JavaWriter w, PlayerItem it)
		{
			w.WriteUTF(it.Id);
			w.WriteInt(it.MasterId);
			w.WriteByte(it.Upgrade);
			w.WriteBoolean(it.HighQuality);
			w.WriteBoolean(it.Lock);
			w.WriteShort(it.Stack);
			w.WriteUTF(it.Maker);
			w.WriteByte(it.Rental);
			if (it.Rental != 0)
			{
				w.WriteLong(it.RentalSeconds);
			}
			MasterHandlers.WriteBonus(w, it.Bonus);
			w.WriteByte(it.Spheres.Length);
			foreach (int s in it.Spheres)
			{
				w.WriteInt(s);
				if (s != 0)
				{
					ItemMaster(s).WriteMaster(w, false);
				}
			}
			ItemMaster(it.MasterId).WriteMaster(w);
		}
	}
}
