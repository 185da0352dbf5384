/*
 * Holds one player item's state. read decodes it from a DataInputStream in a fixed field order,
 * and the other methods answer naming and permission questions from it and its master record. set
 * copies another item's fields: master and bonusStatus keep the same references, spheres gets its
 * own array, and useCount and stackControlCount are reset. next and prev serve ItemBag's doubly
 * linked list.
 */
namespace com.garnorex.ellicia.item
{
	
	using MasterAttribute = com.garnorex.ellicia.master.MasterAttribute;
	using MasterBonusStatus = com.garnorex.ellicia.master.MasterBonusStatus;
	using MasterData = com.garnorex.ellicia.master.MasterData;
	
	/// <summary>
	/// プレイヤーのアイテム
	/// </summary>
	public class Item
	{
		
		public string id = null;
		
		public int masterId;
		
		public sbyte upgrade;
		
		public bool isHighQuality;
		
		public bool isLock;
		
		public int stack;
		
		public string createPlayerName;
		
		public int rentalCondition;
		
		public long rentalTime;
		
		public MasterBonusStatus bonusStatus;
		
		public com.garnorex.ellicia.master.item.MasterSphere[] spheres;
		
		public com.garnorex.ellicia.master.item.MasterItem master;
		
		public Item next;

		public Item prev;

		public int useCount;

		public int stackControlCount = 1;

		public static int STACK_MAX = 999;
		
		public Item nextItem;
		
		public static int RENTAL_NONE = 0;
		public static int RENTAL_CLOSE = 1;
		public static int RENTAL_OPEN = 2;
		
		public Item()
		{
			
			this.next = null;
			this.prev = null;
			
			this.nextItem = null;
			return ;
		}
		
		public Item(Item item)
		{
			
			this.next = null;
			this.prev = null;
			set(item);
			
			this.nextItem = null;
			return ;
		}
		
		public void set(Item item)
		{
			this.id = item.id;
			this.masterId = item.masterId;
			this.upgrade = item.upgrade;
			this.isHighQuality = item.isHighQuality;
			this.isLock = item.isLock;
			this.stack = item.stack;
			this.createPlayerName = item.createPlayerName;
			this.rentalCondition = item.rentalCondition;
			this.rentalTime = item.rentalTime;
			this.bonusStatus = item.bonusStatus;
			// The new array has the same length as the source, but the MasterSphere objects in it
			// are the source's own objects.
			this.spheres = new com.garnorex.ellicia.master.item.MasterSphere[item.spheres.Length];
			for (int i = 0; i < this.spheres.Length; i++)
			{
				this.spheres[i] = item.spheres[i];
			}
			this.master = item.master;
			this.useCount = 0;
			this.stackControlCount = 1;
			
			return ;
		}
		
		public virtual void read(java.io.DataInputStream dis)
		{
			
			this.id = dis.readUTF();
			this.masterId = dis.readInt();
			this.upgrade = dis.readByte();
			// Flags arrive as unsigned bytes, and only the value 1 means true, so a 2 reads as
			// false.
			this.isHighQuality = 1 == dis.readUnsignedByte();
			this.isLock = 1 == dis.readUnsignedByte();
			this.stack = dis.readUnsignedShort();
			
			this.createPlayerName = dis.readUTF();
			this.rentalCondition = dis.readUnsignedByte();
			// rentalTime is in the stream only when rentalCondition is not RENTAL_NONE, and it is
			// scaled by 1000, so 60 becomes 60000.
			if (RENTAL_NONE != this.rentalCondition)
			{
				this.rentalTime = dis.readLong() * 1000;
			}
			int i;
			// Every one of the counted records is read into the same MasterBonusStatus instance;
			// with a count of 0, bonusStatus keeps its previous value.
			int bonusStatusCnt = dis.readUnsignedByte();
			if (0 < bonusStatusCnt)
			{
				this.bonusStatus = new MasterBonusStatus();
				
				for (i = 0; i < bonusStatusCnt; i++)
				{
					this.bonusStatus.readInfo(dis);
				}
			}
			
			this.spheres = new com.garnorex.ellicia.master.item.MasterSphere[dis.readUnsignedByte()];
			for (i = 0; i < this.spheres.Length; i++)
			{
				// A sphere id of 0 marks an empty slot, which stays null and has no enchant data
				// after it.
				int sphereId = dis.readInt();
				if (0 != sphereId)
				{
					
					this.spheres[i] = new com.garnorex.ellicia.master.item.MasterSphere(sphereId);
					this.spheres[i].readEnchant(dis);
				}
			}
			// The master record is built from masterId and the rest of the stream, so it has to be
			// read after the sphere data.
			this.master = com.garnorex.ellicia.master.item.MasterItem.createMaster(this.masterId, dis);
			return ;
		}
		
		public com.garnorex.ellicia.master.item.MasterItem getMaster()
		{
			return this.master;
		}
		
		/// <summary>
		/// A high-quality item gets a star prefix, and a category 1 item with upgrade above 0 also
		/// gets +N in front, so upgrade 3 gives "+3 ★Name".
		/// </summary>
		public string getName()
		{
			string name = this.master.getName();
			if (this.isHighQuality)
			{
				name = "★" + name;
			}
			if (1 == this.master.categoryId && 0 < this.upgrade)
			{
				name = "+" + this.upgrade + " " + name;
			}
			return name;
		}
		
		/// <summary>
		/// The equipment's own attribute wins; otherwise the first filled sphere with a non-zero
		/// attribute supplies it. master must be a MasterEquipment for this cast.
		/// </summary>
		public int getAttributeId()
		{
			if (MasterAttribute.ID_NON != ((com.garnorex.ellicia.master.item.MasterEquipment)master).attributeId)
			{
				return ((com.garnorex.ellicia.master.item.MasterEquipment)master).attributeId;
			}
			for (int i = 0; i < this.spheres.Length; i++)
			{
				if (this.spheres[i] != null && 0 != this.spheres[i].attributeId)
				{
					return this.spheres[i].attributeId;
				}
			}
			return MasterAttribute.ID_NON;
		}
		
		/// <summary>
		/// A rental-closed item never qualifies. Category 1 qualifies while any sphere slot is
		/// empty, and category 4 always qualifies.
		/// </summary>
		public bool isEnchant()
		{
			if (RENTAL_CLOSE == this.rentalCondition)
			{
				return false;
			}
			if (1 == this.master.categoryId)
			{
				for (int i = 0; i < this.spheres.Length; i++)
				{
					if (null == this.spheres[i])
					{
						return true;
					}
				}
			}
			else if (4 == this.master.categoryId)
			{
				return true;
			}
			return false;
		}
		
		public void CutSame()
		{
			if (nextItem == this)
			{
				nextItem = null;
			}
		}
		
		public bool isSphereRemove()
		{
			if (1 == this.master.categoryId)
			{
				for (int i = 0; i < this.spheres.Length; i++)
				{
					if (null != this.spheres[i])
					{
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Returns one label, checked in this order: high quality, any sphere, upgrade of 1 or
		/// more. The first one that applies is returned, and null means none applies.
		/// </summary>
		public string isPrecious()
		{
			string ret = "";
			if (this.isHighQuality)
			{
				ret += "ハイクオリティアイテム";
			}
			if (ret.Equals("") && 1 <= this.spheres.Length)
			{
				for (int i = 0; i < this.spheres.Length; i++)
				{
					if (null != this.spheres[i])
					{
						if (!ret.Equals(""))
						{
							ret += "。";
						}
						ret += "スフィア付きアイテム";
						break;
					}
				}
			}
			if (ret.Equals("") && 1 <= this.upgrade)
			{
				if (!ret.Equals(""))
				{
					ret += "。";
				}
				ret += "アップグレードされているアイテム";
			}
			if (ret.Equals(""))
			{
				ret = null;
			}
			return ret;
		}
	}
}
