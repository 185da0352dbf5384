/*
 * Posts a message board entry (category 16, command 2) by sending the message category byte and
 * then the text. The ERROR_ constants give result codes 2 to 7 for this command. No reply data is
 * read, and dispose sets isEnd.
 */
using System;

using java.io;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.@set.messageboard
{
	public class MessageAddSet : DataSetProtocol
	{
		public static int ERROR_NG_WORD = 2;

		public static int ERROR_OVER_CATEGORY = 3;

		public static int ERROR_CONTRIBUTION = 4;

		public static int ERROR_NON_MESSAGE = 5;

		public static int ERROR_PENALTY = 6;

		public static int ERROR_NON_GUILD = 7;

		private sbyte messageCategory;

		private string message;

		public bool isEnd;

		public MessageAddSet(sbyte category, string message)
		{
			// The parameter category shadows the protocol field, so this.category is needed here;
			// the parameter itself is stored as messageCategory.
			this.category = 16;
			command = 2;
			messageCategory = category;
			this.message = message;
			isEnd = false;
		}

		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				setRequestHeader(dos);
				dos.writeByte(messageCategory);
				dos.writeUTF(message);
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
