/*
 * Batches quest flag changes (category 5, command 60). set appends to a pending chain through
 * next. setSendData appends the pending chain to the outgoing one and empties pending.
 * setParameter writes a count byte, then the quest id, flag number and value of each entry.
 * dispose drops the outgoing chain. Entries are not merged, so repeated changes to one flag are
 * all sent, in order.
 */
using System;
using com.garnorex.ellicia.quest;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	public class PlayerQuestFlag : PeriodicDataSetProtocol
	{
		public PlayerQuestFlag()
		{
			questFlag = null;
			sendQuestFlag = null;
			category = 5;
			command = 60;
		}
		public void set(QuestFlag questFlag)
		{
			// The first flag becomes the head. Later ones are linked at the tail and keep any
			// chain they already carry.
			if (this.questFlag == null)
			{
				this.questFlag = questFlag;
				return;
			}
			for (QuestFlag questFlag2 = this.questFlag; questFlag2 != null; questFlag2 = questFlag2.next)
			{
				if (questFlag2.next == null)
				{
					questFlag2.next = questFlag;
					return;
				}
			}
		}
		public override bool isSet()
		{
			bool result;
			if (sendQuestFlag != null)
			{
				result = true;
			}
			else
			{
				if (questFlag != null)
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
			if (sendQuestFlag == null)
			{
				sendQuestFlag = questFlag;
			}
			else
			{
				// The loop variable shadows the field, so this.questFlag refers to the pending
				// chain.
				for (QuestFlag questFlag = sendQuestFlag; questFlag != null; questFlag = questFlag.next)
				{
					if (questFlag.next == null)
					{
						questFlag.next = this.questFlag;
						break;
					}
				}
			}
			questFlag = null;
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
				int num = 0;
				// The entries are counted first because the count byte precedes them.
				for (QuestFlag questFlag = sendQuestFlag; questFlag != null; questFlag = questFlag.next)
				{
					num++;
				}
				dos.writeByte(num);
				for (QuestFlag questFlag2 = sendQuestFlag; questFlag2 != null; questFlag2 = questFlag2.next)
				{
					dos.writeInt(questFlag2.id);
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
		}
		public override void dispose()
		{
			// Only the outgoing chain is dropped; pending entries wait for the next setSendData.
			sendQuestFlag = null;
		}
		private QuestFlag questFlag;
		private QuestFlag sendQuestFlag;
	}
}
