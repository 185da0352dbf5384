/*
 * Queues macro command edits as a linked chain through each node's next field. set() appends to
 * the pending chain, setSendData() moves it onto the outgoing chain or joins it to the end,
 * setParameter() writes that chain under category 5, command 41, and dispose() drops it. No reply
 * data is read.
 */
using System;
using com.garnorex.ellicia.macro;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	/// <summary>
	/// Batches macro command edits in the same two-stage way as macro names, one node per call.
	/// </summary>
	public class PlayerMacroSet : PeriodicDataSetProtocol
	{
		public PlayerMacroSet()
		{
			macroSetLog = null;
			sendMacroSetLog = null;
			category = 5;
			command = 41;
		}
		public void set(MacroCommand macroSetLog)
		{
			if (this.macroSetLog == null)
			{
				this.macroSetLog = macroSetLog;
				return;
			}
			// Walks to the tail and links the new node there. The new node's own next is left as
			// it is, so any chain it already carries is appended along with it.
			for (com.garnorex.ellicia.macro.MacroCommand macroCommand = this.macroSetLog; macroCommand != null; macroCommand = macroCommand.next)
			{
				if (macroCommand.next == null)
				{
					macroCommand.next = macroSetLog;
					return;
				}
			}
		}
		public override bool isSet()
		{
			bool result;
			// True while an outgoing chain is still held or edits are pending, so the outgoing
			// chain stays reported until dispose clears it.
			if (sendMacroSetLog != null)
			{
				result = true;
			}
			else
			{
				if (macroSetLog != null)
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
			if (sendMacroSetLog == null)
			{
				sendMacroSetLog = macroSetLog;
			}
			else
			{
				for (com.garnorex.ellicia.macro.MacroCommand macroCommand = sendMacroSetLog; macroCommand != null; macroCommand = macroCommand.next)
				{
					if (macroCommand.next == null)
					{
						macroCommand.next = macroSetLog;
						break;
					}
				}
			}
			// Clearing the pending head keeps the same nodes from being joined onto the outgoing
			// chain a second time.
			macroSetLog = null;
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
				int num = 0;
				for (com.garnorex.ellicia.macro.MacroCommand macroCommand = sendMacroSetLog; macroCommand != null; macroCommand = macroCommand.next)
				{
					num++;
				}
				// The node count goes out as one byte and must match the number of entries the
				// loop below writes.
				dos.writeByte(num);
				for (com.garnorex.ellicia.macro.MacroCommand macroCommand2 = sendMacroSetLog; macroCommand2 != null; macroCommand2 = macroCommand2.next)
				{
					dos.writeByte(macroCommand2.pageNum);
					dos.writeByte(macroCommand2.macroNum);
					// Each entry is addressed by page, macro and command slot, each sent as one
					// byte, followed by the command text.
					dos.writeByte(macroCommand2.commandNum);
					dos.writeUTF(macroCommand2.command);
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
			sendMacroSetLog = null;
		}
		private MacroCommand macroSetLog;
		private MacroCommand sendMacroSetLog;
	}
}
