/*
 * Keeps a singly linked chain of ECItem headed by item. merge replaces the chain, returnItem
 * appends to it and delete removes from it, and each of these sets isChange. isUpdate starts true
 * and is cleared only by merge.
 */
namespace com.garnorex.ellicia.item
{
	
	public class ECItemBag
	{
		
		public ECItem item;
		
		public bool isUpdate;
		
		public bool isChange;
		
		public ECItemBag()
		{
			
			//最初は更新が必要
			this.isUpdate = true;
			this.isChange = false;
			return ;
		}
		
		public void merge(ECItem[] items)
		{
			if (items.Length == 0)
			{
				this.item = null;
			}
			else
			{
				// The array becomes the chain in order; for [A,B,C] this sets A.next=B and
				// B.next=C, with A as the new head.
				this.item = items[0];
				for (int i = 1; i < items.Length; i++)
				{
					items[i - 1].next = items[i];
				}
			}
			this.isUpdate = false;
			this.isChange = true;
			return ;
		}
		
		public void returnItem(ECItem[] items)
		{
			if (items.Length == 0)
			{
				return ;
			}
			// The returned items are first relinked into their own chain ending in null, then
			// appended after the current tail, or made the head if the bag is empty.
			ECItem sItem = items[0];
			sItem.next = null;
			for (int i = 1; i < items.Length; i++)
			{
				items[i - 1].next = items[i];
				items[i].next = null;
			}
			if (this.item == null)
			{
				this.item = sItem;
			}
			else
			{
				for (ECItem item = this.item; item != null; item = item.next)
				{
					
					if (item.next == null)
					{
						item.next = sItem;
						break;
					}
				}
			}
			this.isChange = true;
			return ;
		}
		
		public void delete(ECItem item)
		{
			
			// Removal matches by id, not by reference, and only the first node with that id is
			// unlinked.
			if (item.id == this.item.id)
			{
				this.item = this.item.next;
			}
			else
			{
				for (ECItem sItem = this.item; sItem != null; sItem = sItem.next)
				{
					
					if (sItem.next == null)
					{
						break;
					}
					if (item.id == sItem.next.id)
					{
						sItem.next = sItem.next.next;
						break;
					}
				}
			}
			this.isChange = true;
			return ;
		}
		
		public bool isFindId(int id)
		{
			for (ECItem item = this.item; item != null; item = item.next)
			{
				
				if (id == item.id)
				{
					return true;
				}
			}
			return false;
		}
	}
}
