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
	}

	public partial class World
	{
		/// <summary>The money a new character starts with.</summary>
		public int StartMoney = 5000;

		/// <summary>What a new character finds in its bag: master id, stack (equipment one item each).</summary>
		public List<int[]> StartItems = new List<int[]>
		{
			new[] { 1, 1 }, new[] { 2, 1 }, new[] { 3, 10 }, new[] { 4, 1 }, new[] { 5, 20 }, new[] { 6, 1 },
			new[] { 7, 1 }, new[] { 8, 1 }, new[] { 9, 1 }, new[] { 122, 1 }, new[] { 123, 10 },
		};

		int nextItem = 1;

		public MstItem ItemMaster(int id)
		{
			return Items.Find(i => i.Id == id);
		}

		/// <summary>A new item of a master, with the master's empty sphere slots; a rental master's item comes closed.</summary>
		public PlayerItem NewItem(int masterId, int stack)
		{
			MstItem m = ItemMaster(masterId);
			PlayerItem it = new PlayerItem();
			lock (sync)
			{
				it.Id = "I" + (nextItem++).ToString("D7");
			}
			it.MasterId = masterId;
			it.Stack = stack;
			if (m != null && m.Category == 1)
			{
				it.Spheres = new int[m.SphereSlotDefault];
			}
			if (m != null && m.RentalDays > 0)
			{
				it.Rental = 1;
				it.RentalSeconds = m.RentalDays * 24L * 3600;
			}
			return it;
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
