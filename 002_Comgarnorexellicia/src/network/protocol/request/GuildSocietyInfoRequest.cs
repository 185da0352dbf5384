using System;

using java.io;
using com.garnorex.ellicia.guild;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.request
{
	public class GuildSocietyInfoRequest : DataRequestProtocol
	{
		public GuildSocietyInfoRequest()
		{
			category = 9;
			command = 12;
			requestAll();
		}

		/// <summary>
		/// The array has one slot, so a count above 1 overruns it and the read fails.
		/// </summary>
		public override bool getParameter(DataInputStream dis)
		{
			GuildSociety[] societies = null;
			try
			{
				getResponseHeader(dis);
				societies = new GuildSociety[1];
				for (int i = 0; i < societies.Length; i++)
				{
					societies[i] = new GuildSociety();
				}
				int count = dis.readInt();
				if (count >= 1)
				{
					for (int j = 0; j < count; j++)
					{
						societies[j].id = dis.readInt();
						societies[j].lv = dis.readByte();
						societies[j].exp = dis.readLong();
						societies[j].dedicationExp = dis.readInt();
					}
				}
			}
			catch (Exception t)
			{
				ExMethod.printStackTrace(t);
				datas = null;
				return false;
			}
			datas = societies;
			return true;
		}

		protected override void setOriginalParameter(DataOutputStream dos)
		{
		}
	}
}
