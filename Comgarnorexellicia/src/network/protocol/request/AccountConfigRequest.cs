/*
 * Loads account settings (category 4, command 7, mode 1) and sends no parameters. After the header
 * and one discarded int, the rest of the reply goes to Configuration.read; nothing is stored in
 * datas.
 */
using System;

using java.io;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.request
{
	public class AccountConfigRequest : DataRequestProtocol
	{
		public AccountConfigRequest()
		{
			category = 4;
			command = 7;
			mode = 1;
		}

		public override bool getParameter(DataInputStream dis)
		{
			try
			{
				getResponseHeader(dis);
				dis.readInt();
				Configuration.read(dis);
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
