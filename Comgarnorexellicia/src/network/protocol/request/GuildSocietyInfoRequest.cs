/*
 * Reads the guild's society records into GuildSociety objects. Each record is an int id, a byte
 * level, a long exp and an int dedication exp.
 */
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
		/// The array has one slot per reported record, and never fewer than one.
		/// </summary>
		public override bool getParameter(DataInputStream dis)
		{
			GuildSociety[] societies = null;
			try
			{
				getResponseHeader(dis);
				int count = dis.readInt();
				// For example, a count of 0 or a negative count gives one default GuildSociety and
				// reads no record, while a count of 3 gives three slots filled from the stream.
				societies = new GuildSociety[Math.Max(1, count)];
				for (int i = 0; i < societies.Length; i++)
				{
					societies[i] = new GuildSociety();
				}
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
