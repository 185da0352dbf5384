/*
 * Sends one quest clear at a time (category 5, command 58): the quest id, getNum, a count byte,
 * then the number and value of each flag in the quest's flag chain. set replaces the waiting clear
 * rather than queuing it, and setSendData points sendingQuestClear at it. On success, the reply
 * lists items to delete by id and stack. dispose publishes the sent clear in sentQuestClear and
 * clears the waiting one only if no newer clear replaced it.
 */
using System;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.quest;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	public class PlayerQuestClear : PeriodicDataSetProtocol
	{
		public PlayerQuestClear()
		{
			questClear = null;
			sentQuestClear = null;
			deleteItems = null;
			category = 5;
			command = 58;
		}
		/// <summary>
		/// A second set before sending overwrites the first clear.
		/// </summary>
		public void set(QuestClear questClear)
		{
			this.questClear = questClear;
		}
		/// <summary>
		/// Looks only at questClear; sendingQuestClear does not count.
		/// </summary>
		public override bool isSet()
		{
			bool result;
			if (questClear != null)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
		public override void setSendData()
		{
			// This is the same object, not a copy; questClear stays set until dispose.
			sendingQuestClear = questClear;
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
				dos.writeInt(sendingQuestClear.questId);
				// getNum is written as a single byte.
				dos.writeByte(sendingQuestClear.getNum);
				int num = 0;
				for (QuestFlag questFlag = sendingQuestClear.questFlag; questFlag != null; questFlag = questFlag.next)
				{
					num++;
				}
				dos.writeByte(num);
				for (QuestFlag questFlag2 = sendingQuestClear.questFlag; questFlag2 != null; questFlag2 = questFlag2.next)
				{
					dos.writeByte(questFlag2.number);
					dos.writeByte(questFlag2.value);
				}
			}
			catch (Exception ex)
			{
				ex.printStackTrace();
				return false;
			}
			return true;
		}
		protected override void getOriginalParameter(DataInputStream dis)
		{
			if (result)
			{
				// A count byte sizes the array, and each item is built from its id and stack only.
				Item[] array = new Item[(dis.readByte())];
				for (int i = 0; i < array.Length; i++)
				{
					array[i] = new Item();
					array[i].id = dis.readUTF();
					array[i].stack = dis.readInt();
				}
				deleteItems = array;
			}
		}
		public override void dispose()
		{
			// sentQuestClear gets the clear that was just sent, or null if none was.
			sentQuestClear = sendingQuestClear;
			// This is a reference comparison. If set supplied a different clear after setSendData,
			// that newer clear is kept for the next send.
			if (questClear == sendingQuestClear)
			{
				questClear = null;
			}
			sendingQuestClear = null;
		}
		private QuestClear questClear;
		private QuestClear sendingQuestClear;
		public QuestClear sentQuestClear;
		public Item[] deleteItems;
	}
}
