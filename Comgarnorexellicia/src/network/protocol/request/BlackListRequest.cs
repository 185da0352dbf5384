/*
 * Loads the blacklist (category 14, command 1) into datas as BlackPlayer entries, each read as an
 * id string and then a name string. isUpdate starts false.
 */
using System;

using java.io;
using com.garnorex.ellicia.blacklist;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.request
{
	public class BlackListRequest : DataRequestProtocol
	{
		public bool isUpdate;

		public BlackListRequest()
		{
			isUpdate = false;
			category = 14;
			command = 1;
			requestAll();
		}

		public override bool getParameter(DataInputStream dis)
		{
			BlackPlayer[] players = null;
			try
			{
				getResponseHeader(dis);
				// No int is skipped here; the count follows the header directly.
				int count = dis.readInt();
				players = new BlackPlayer[count];
				for (int i = 0; i < count; i++)
				{
					players[i] = new BlackPlayer();
					players[i].id = dis.readUTF();
					players[i].name = dis.readUTF();
				}
			}
			catch (Exception t)
			{
				ExMethod.printStackTrace(t);
				datas = null;
				return false;
			}
			// datas is set only after every entry has been read; on failure it stays null.
			datas = players;
			return true;
		}

		protected override void setOriginalParameter(DataOutputStream dos)
		{
		}
	}
}
