/*
 * Loads the player's guild. The members come first, each parsed by GuildMember.read, then the
 * guild name, all stored as a single GuildData in datas. While reading, it records in a static
 * field the name of the member whose type is TYPE_MASTER, and that field is shared by all
 * instances.
 */
using System;

using java.io;
using com.garnorex.ellicia.guild;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.request
{
	/// <summary>
	/// Reads guild members followed by the guild name, wrapped in a one-element array.
	/// </summary>
	public class GuildDataRequest : DataRequestProtocol
	{
		public int updateCount;

		public long lastUpdateTime;

		/// <summary>
		/// Static, so it outlives each request. A response with no master leaves the previous name
		/// in place, and a read that fails after the master's record has already updated it.
		/// </summary>
		private static string GuildMasterName = null;

		public static int UPDATE_COUNT_MAX = 300;

		public static string M_GuildMasterName => GuildMasterName;

		public GuildDataRequest()
		{
			updateCount = 0;
			category = 9;
			command = 3;
			requestAll();
		}

		public override bool getParameter(DataInputStream dis)
		{
			GuildData guildData = null;
			try
			{
				getResponseHeader(dis);
				guildData = new GuildData();
				guildData.members = new GuildMember[dis.readInt()];
				for (int i = 0; i < guildData.members.Length; i++)
				{
					guildData.members[i] = new GuildMember();
					guildData.members[i].read(dis);
					if (GuildMember.TYPE_MASTER == guildData.members[i].type)
					{
						// If several members carry the master type, the last one read wins.
						GuildMasterName = guildData.members[i].name;
					}
				}
				guildData.name = dis.readUTF();
			}
			catch (Exception t)
			{
				ExMethod.printStackTrace(t);
				datas = null;
				return false;
			}
			datas = new GuildData[1] { guildData };
			return true;
		}

		protected override void setOriginalParameter(DataOutputStream dos)
		{
		}
	}
}
