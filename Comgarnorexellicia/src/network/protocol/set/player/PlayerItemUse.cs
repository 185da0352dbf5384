/*
 * Batches item uses into periodic requests (category 5, command 34). set adds used items to a
 * pending chain linked through nextItem and counts repeats of an id in stackControlCount.
 * setSendData merges the pending chain into the outgoing chain and empties it. setParameter writes
 * one id per use and records each one in sentLog. getOriginalParameter then pairs the per-use
 * result codes with sentLog in order, reports each outcome to the bag and applies the returned
 * items. The bag sits in a static field that every instance shares.
 */
using System;
using System.Collections.Generic;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	public class PlayerItemUse : PeriodicDataSetProtocol
	{
		public PlayerItemUse()
		{
			itemLog = null;
			sendItemLog = null;
			sentLog = null;
			category = 5;
			command = 34;
		}
		/// <summary>
		/// The first item becomes the chain head. Otherwise the chain is walked: an equal id
		/// increments that entry's count and the new object is not linked; reaching the tail
		/// appends the new item, after cutting its own nextItem so no other chain hangs off it. For
		/// example, using A, A, B gives A (count raised by one) followed by B.
		/// </summary>
		public void set(FieldScene fs, com.garnorex.ellicia.item.Item itemLog, ItemBag bag)
		{
			// Scene and bag are replaced on every call, so the reply is applied to the most
			// recently given ones.
			fieldScene = fs;
			sm_bag = bag;
			if (this.itemLog == null)
			{
				this.itemLog = itemLog;
				return;
			}
			for (com.garnorex.ellicia.item.Item item = this.itemLog; item != null; item = item.nextItem)
			{
				if (item.id == itemLog.id)
				{
					item.stackControlCount++;
					return;
				}
				if (item.nextItem == null)
				{
					if (itemLog.nextItem != null)
					{
						itemLog.nextItem = null;
					}
					item.nextItem = itemLog;
					return;
				}
			}
		}
		/// <summary>
		/// Returns true while either an outgoing chain or a pending chain exists.
		/// </summary>
		public override bool isSet()
		{
			bool result;
			if (sendItemLog != null)
			{
				result = true;
			}
			else
			{
				if (itemLog != null)
				{
					result = true;
				}
				else
				{
					result = false;
				}
			}
			return result;
		}
		public override void setSendData()
		{
			if (sendItemLog == null)
			{
				sendItemLog = itemLog;
			}
			else
			{
				// Pending items are merged into the outgoing chain; a pending id already present
				// in it adds its count to that entry, unless it is that same item object.
				for (com.garnorex.ellicia.item.Item item2 = itemLog; item2 != null; )
				{
					// next is saved first because appending item2 sets its nextItem to null, which
					// would otherwise end this walk early.
					com.garnorex.ellicia.item.Item next = item2.nextItem;
					for (com.garnorex.ellicia.item.Item item = sendItemLog; item != null; item = item.nextItem)
					{
						if (item.id == item2.id)
						{
							// Adding an item's count to itself would double it.
							if (item != item2)
							{
								item.stackControlCount += item2.stackControlCount;
							}
							break;
						}
						if (item.nextItem == null)
						{
							item2.nextItem = null;
							item.nextItem = item2;
							break;
						}
					}
					item2 = next;
				}
			}
			itemLog = null;
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
				// Counts total uses, not distinct items. For example, A with count 2 and B with
				// count 1 gives 3, and three ids follow.
				int num = 0;
				for (com.garnorex.ellicia.item.Item item = sendItemLog; item != null; item = item.nextItem)
				{
					num += item.stackControlCount;
				}
				dos.writeByte(num);
				com.garnorex.ellicia.item.Item item2 = null;
				sentLog = new List<com.garnorex.ellicia.item.Item>();
				for (com.garnorex.ellicia.item.Item item3 = sendItemLog; item3 != null; item3 = item3.nextItem)
				{
					// Each node is unlinked once the walk has moved past it, so after the loop no
					// sent item still points to the next one.
					if (item2 != null)
					{
						item2.nextItem = null;
					}
					// An id with count n is written n times and added n times to sentLog. This
					// lets sentLog positions line up with the per-use reply codes.
					for (int i = 0; i < item3.stackControlCount; i++)
					{
						dos.writeUTF(item3.id);
						this.sentLog.Add(item3);
					}
					// The counts are reset after writing, so if set receives this object again it
					// starts from one use.
					item3.stackControlCount = 1;
					item3.useCount = 0;
					item2 = item3;
				}
			}
			catch (Exception ex)
			{
				ex.printStackTrace();
				return false;
			}
			// Reached only when every write succeeded.
			sendItemLog = null;
			return true;
		}
		protected override void getOriginalParameter(DataInputStream dis)
		{
			if (result)
			{
				// The code count is a signed byte; a value of zero or less reads no codes.
				int num = dis.readByte();
				if (num >= 1)
				{
					int[] array = new int[num];
					for (int i = 0; i < num; i++)
					{
						array[i] = dis.readByte();
					}
					int num2 = 0;
					// Each sentLog entry takes the code at its own position. Entries past the
					// received codes count as code 0, which keeps useCheck true. For example, 3
					// sent uses with codes [0,2] gives the third entry code 0.
					foreach (com.garnorex.ellicia.item.Item current in this.sentLog)
					{
						bool useCheck = true;
						int num3 = 0;
						if (num2 < array.Length)
						{
							num3 = array[num2];
						}
						switch (num3)
						{
						case 0:
							break;
						// Codes 1 to 4 mark the use as failed. When Chat.isFilter passes for the
						// system type, they also store a system message in ItemBag.sm_MsgLog. Any
						// other code keeps useCheck true.
						case 1:
						{
							useCheck = false;
							if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
							{
								string msg = "ｴﾗｰが発生したため、ｱｲﾃﾑを使用できませんでした。";
								ItemBag.sm_MsgLog = ChatLog.createMessageLog(null, msg, ChatLog.TYPE_SYSTEM);
							}
							break;
						}
						case 2:
						{
							useCheck = false;
							if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
							{
								string msg = "ｱｲﾃﾑ所持数が一杯のため、宝箱は使えませんでした。";
								ItemBag.sm_MsgLog = ChatLog.createMessageLog(null, msg, ChatLog.TYPE_SYSTEM);
							}
							break;
						}
						case 3:
						{
							useCheck = false;
							if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
							{
								string msg = "ﾒｲﾝｿｻｴﾃｨが登録されていないため、使用できませんでした。";
								ItemBag.sm_MsgLog = ChatLog.createMessageLog(null, msg, ChatLog.TYPE_SYSTEM);
							}
							break;
						}
						case 4:
						{
							useCheck = false;
							if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
							{
								string msg = "ｿｻｴﾃｨのﾚﾍﾞﾙが最大のため、使用できませんでした。";
								ItemBag.sm_MsgLog = ChatLog.createMessageLog(null, msg, ChatLog.TYPE_SYSTEM);
							}
							break;
						}
						}
						// Every sent use is reported to the bag, whether it passed or failed.
						sm_bag.UseCheck(current, useCheck);
						num2++;
					}
				}
				// Returned item data follows the codes and is read only on success.
				com.garnorex.ellicia.item.Item[] array2 = Tools_common.reiceiveItemData(dis);
				fieldScene.pc.receivedItemLIst(array2);
			}
			// Error 5 resets all item data and money on the player character. This check runs
			// whether or not result is set.
			if (error == 5)
			{
				fieldScene.pc.resetAllItemDataAndMoney();
			}
			// sentLog is emptied after every reply, so the next batch starts its positions from
			// zero.
			this.sentLog.Clear();
		}
		public override void dispose()
		{
			sendItemLog = null;
		}
		private FieldScene fieldScene;
		private com.garnorex.ellicia.item.Item itemLog;
		private List<com.garnorex.ellicia.item.Item> sentLog;
		private com.garnorex.ellicia.item.Item sendItemLog;
		public static ItemBag sm_bag;
	}
}
