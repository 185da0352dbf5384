/*
 * Fetches sub-society data but keeps only one record. It reads the record count, discards the
 * fields of the first record, and copies id, level and exp from the second position into a single
 * GuildSociety.
 */
using System;

using java.io;
using com.garnorex.ellicia.guild;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.request
{
	public class GuildSubSocietyInfoRequest : DataRequestProtocol
	{
		public GuildSubSocietyInfoRequest()
		{
			category = 9;
			command = 17;
			requestAll();
		}

		/// <summary>
		/// Skips the first society record's fields, then reads id, level and exp into the single
		/// result.
		/// </summary>
		public override bool getParameter(DataInputStream dis)
		{
			GuildSociety[] societies = null;
			try
			{
				getResponseHeader(dis);
				societies = new GuildSociety[1];
				societies[0] = new GuildSociety();
				int count = dis.readInt();
				// With a count of 0, one default GuildSociety is returned and nothing more is
				// read. Any count of 1 or more reads the second record's first three fields,
				// leaving its dedication int and any later records unread.
				if (count >= 1)
				{
					dis.readInt();
					dis.readByte();
					dis.readLong();
					dis.readInt();
					societies[0].id = dis.readInt();
					societies[0].lv = dis.readByte();
					societies[0].exp = dis.readLong();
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
