/*
 * Adds a footprint to one message board entry (category 16, command 5). The body is a count byte
 * of 1 followed by the message id. No reply data is read, and dispose only sets isEnd.
 */
using System;

using java.io;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.@set.messageboard
{
	public class FootPrintAddSet : DataSetProtocol
	{
		public static int ERROR_PENALTY = 2;

		private string id;

		public bool isEnd;

		public FootPrintAddSet(string messageId)
		{
			category = 16;
			command = 5;
			id = messageId;
			isEnd = false;
		}

		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				setRequestHeader(dos);
				dos.writeByte(1);
				dos.writeUTF(id);
			}
			catch (Exception t)
			{
				ExMethod.printStackTrace(t);
			}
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
