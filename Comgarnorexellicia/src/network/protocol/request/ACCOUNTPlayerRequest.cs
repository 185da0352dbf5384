/*
 * Fetches the account's player characters on one world and decodes the reply into an AccountPlayer
 * array held in datas. The constructor sets category 4 and command 6 and stores the world id,
 * which setOriginalParameter writes as the only parameter. dispose nulls each player's id before
 * it drops the array.
 */
using System;

using java.io;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.request
{
	public class ACCOUNTPlayerRequest : DataRequestProtocol
	{
		private int worldId;

		public ACCOUNTPlayerRequest(int worldId)
		{
			category = 4;
			command = 6;
			this.worldId = worldId;
			requestAll();
		}

		public override bool getParameter(DataInputStream dis)
		{
			try
			{
				getResponseHeader(dis);
				// An int and a UTF string follow the header and are read and discarded; reading
				// them keeps the stream aligned for the player count.
				dis.readInt();
				dis.readUTF();
				// A count of zero gives an empty array, not null.
				AccountPlayer[] players = new AccountPlayer[dis.readInt()];
				for (int i = 0; i < players.Length; i++)
				{
					players[i] = new AccountPlayer();
					players[i].read(dis);
				}
				datas = players;
			}
			catch (Exception t)
			{
				ExMethod.printStackTrace(t);
				// On any read error datas becomes null, so callers never see a partly filled
				// array.
				datas = null;
				return false;
			}
			return true;
		}

		protected override void setOriginalParameter(DataOutputStream dos)
		{
			dos.writeInt(worldId);
		}

		public override void dispose()
		{
			base.dispose();
			if (datas != null)
			{
				AccountPlayer[] players = (AccountPlayer[])datas;
				foreach (AccountPlayer accountPlayer in players)
				{
					accountPlayer.id = null;
				}
				datas = null;
			}
		}
	}
}
