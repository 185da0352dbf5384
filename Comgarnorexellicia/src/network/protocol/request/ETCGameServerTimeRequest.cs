/*
 * Sets the shared Ellicia.calendar to the game server's time (category 1, command 1, mode 1). The
 * reply carries one discarded int and then a long, which is passed to java.util.Date.setTime as
 * milliseconds since the epoch. No parameters are sent.
 */
using System;

using java.io;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.request
{
	public class ETCGameServerTimeRequest : DataRequestProtocol
	{
		public ETCGameServerTimeRequest()
		{
			category = 1;
			command = 1;
			mode = 1;
		}

		public override bool getParameter(DataInputStream dis)
		{
			try
			{
				getResponseHeader(dis);
				dis.readInt();
				long milliseconds = dis.readLong();
				java.util.Date date = new java.util.Date();
				date.setTime(milliseconds);
				Ellicia.calendar.setTime(date);
			}
			catch (Exception t)
			{
				ExMethod.printStackTrace(t);
				return false;
			}
			return true;
		}

		protected override void setOriginalParameter(DataOutputStream dos)
		{
		}
	}
}
