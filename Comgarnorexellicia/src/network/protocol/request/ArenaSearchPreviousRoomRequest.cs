/*
 * Asks the server for fort battle rooms the player can re-enter. Each room becomes a
 * FortBattleReenterRoom holding its id string and two destroyed-crystal bytes. The constructor
 * sets the protocol ids and requests all entries. getParameter fills datas and raises
 * connectionFinishFlag, and the request itself carries no body.
 */
using System;

using java.io;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.request
{
	public class ArenaSearchPreviousRoomRequest : DataRequestProtocol
	{
		/// <summary>
		/// False after construction and after a failed read; it becomes true only once a response
		/// has been parsed in full.
		/// </summary>
		public bool connectionFinishFlag;

		public ArenaSearchPreviousRoomRequest()
		{
			category = 17;
			command = 10;
			requestAll();
			connectionFinishFlag = false;
		}

		/// <summary>
		/// With a count of zero, datas is null rather than an empty array.
		/// </summary>
		public override bool getParameter(DataInputStream dis)
		{
			try
			{
				getResponseHeader(dis);
				int count = dis.readInt();
				FortBattleReenterRoom[] rooms = null;
				if (count >= 1)
				{
					rooms = new FortBattleReenterRoom[count];
					for (int i = 0; i < count; i++)
					{
						rooms[i] = new FortBattleReenterRoom();
						rooms[i].roomIdStr = dis.readUTF();
						// Two crystal bytes are read per room in wire order, and destroyedCrystal
						// must already hold at least two slots because the code indexes it without
						// allocating.
						rooms[i].destroyedCrystal[0] = dis.readByte();
						rooms[i].destroyedCrystal[1] = dis.readByte();
					}
				}
				datas = rooms;
				// Set only after a full successful read.
				connectionFinishFlag = true;
			}
			catch (Exception t)
			{
				ExMethod.printStackTrace(t);
				datas = null;
				return false;
			}
			return true;
		}

		protected override void setOriginalParameter(DataOutputStream dos)
		{
		}
	}
}
