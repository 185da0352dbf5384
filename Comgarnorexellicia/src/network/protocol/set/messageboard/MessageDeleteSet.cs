/*
 * Sends a delete for one board message, writing the header, a count of 1 and the message id. The
 * reply body is not read, and dispose only sets isEnd.
 */
using System;

using java.io;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.@set.messageboard
{
	/// <summary>
	/// Deletes one board message by id.
	/// </summary>
	public class MessageDeleteSet : DataSetProtocol
	{
		private string id;

		public bool isEnd;

		public MessageDeleteSet(string messageId)
		{
			category = 16;
			command = 3;
			id = messageId;
			isEnd = false;
		}

		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				setRequestHeader(dos);
				// Entry count, always 1, before the id.
				dos.writeByte(1);
				dos.writeUTF(id);
			}
			catch (Exception t)
			{
				ExMethod.printStackTrace(t);
			}
			// Returns true even when a write threw; the exception is just printed.
			return true;
		}

		protected override void getOriginalParameter(DataInputStream dis)
		{
		}

		public override void dispose()
		{
			isEnd = true;
		}
	}
}
