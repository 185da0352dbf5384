/*
 * Collects macro name changes and sends them in batches (category 5, command 69). set appends to a
 * pending chain linked by next. setSendData appends the pending chain to the outgoing one and
 * empties pending. setParameter writes a count byte, then the page, macro number and name of each
 * entry. dispose drops the outgoing chain. Entries are never merged, so two renames of the same
 * slot are both sent, in order.
 */
using System;
using com.garnorex.ellicia.macro;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	public class PlayerMacroNameSet : PeriodicDataSetProtocol
	{
		public PlayerMacroNameSet()
		{
			macroNameSetLog = null;
			sendMacroNameSetLog = null;
			category = 5;
			command = 69;
		}
		public void set(MacroName macroNameSetLog)
		{
			if (this.macroNameSetLog == null)
			{
				this.macroNameSetLog = macroNameSetLog;
				return;
			}
			// Walks to the tail and links the new entry there. The new entry's own next is kept,
			// so a chain passed in is appended whole.
			for (com.garnorex.ellicia.macro.MacroName macroName = this.macroNameSetLog; macroName != null; macroName = macroName.next)
			{
				if (macroName.next == null)
				{
					macroName.next = macroNameSetLog;
					return;
				}
			}
		}
		public override bool isSet()
		{
			bool result;
			if (sendMacroNameSetLog != null)
			{
				result = true;
			}
			else
			{
				if (macroNameSetLog != null)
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
			if (sendMacroNameSetLog == null)
			{
				// When nothing is waiting to go out, the pending chain is taken over as it is.
				sendMacroNameSetLog = macroNameSetLog;
			}
			else
			{
				// Otherwise the pending chain goes after the outgoing tail, so entries from an
				// earlier batch stay ahead of newer ones.
				for (com.garnorex.ellicia.macro.MacroName macroName = sendMacroNameSetLog; macroName != null; macroName = macroName.next)
				{
					if (macroName.next == null)
					{
						macroName.next = macroNameSetLog;
						break;
					}
				}
			}
			macroNameSetLog = null;
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
				int num = 0;
				// The entries are counted first because the count byte precedes them.
				for (com.garnorex.ellicia.macro.MacroName macroName = sendMacroNameSetLog; macroName != null; macroName = macroName.next)
				{
					num++;
				}
				dos.writeByte(num);
				for (com.garnorex.ellicia.macro.MacroName macroName2 = sendMacroNameSetLog; macroName2 != null; macroName2 = macroName2.next)
				{
					dos.writeByte(macroName2.pageNum);
					dos.writeByte(macroName2.macroNum);
					dos.writeUTF(macroName2.name);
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
			// Only the outgoing chain is dropped; changes made after the last setSendData stay
			// pending.
			sendMacroNameSetLog = null;
		}
		private MacroName macroNameSetLog;
		private MacroName sendMacroNameSetLog;
	}
}
