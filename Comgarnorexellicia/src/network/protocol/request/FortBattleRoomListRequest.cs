/*
 * Fetches the fort battle room list, either one room by its id string or all rooms, and turns the
 * response into FortBattleRoom objects stored in datas. Each room record is read field by field in
 * a fixed order, optionally followed by its member records, and every value is traced as it is
 * read. The stream carries no per-record length, so changing the order or type of any read shifts
 * every later read. On failure datas is reset to null and false is returned.
 */
using System;

using java.io;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.request
{
	public class FortBattleRoomListRequest : DataRequestProtocol
	{
		/// <summary>
		/// A null room id lists every room; otherwise only that room.
		/// </summary>
		public FortBattleRoomListRequest(string roomIdStr)
		{
			category = 17;
			command = 4;
			if (roomIdStr != null)
			{
				requestByUUIds(new string[1] { roomIdStr });
			}
			else
			{
				requestAll();
			}
		}

		/// <summary>
		/// Each room carries id, player count, state, leader and a has-members byte.
		/// </summary>
		public override bool getParameter(DataInputStream dis)
		{
			try
			{
				getResponseHeader(dis);
				// The room count comes first; zero gives an empty array and the loop is skipped.
				int roomCount = dis.readInt();
				FortBattleRoom[] rooms = new FortBattleRoom[roomCount];
				Tools.trace("number of rooms=" + rooms.Length.ToString());
				if (rooms.Length >= 1)
				{
					Tools.trace("number of rooms is 1 or more");
				}
				for (int i = 0; i < rooms.Length; i++)
				{
					rooms[i] = new FortBattleRoom();
					rooms[i].roomIdStr = dis.readUTF();
					// playerNumber is read as an int and also fixes how many member records follow
					// when the has-members byte is nonzero.
					rooms[i].playerNumber = dis.readInt();
					rooms[i].state = dis.readByte();
					rooms[i].leaderName = dis.readUTF();
					Tools.trace("room[" + i.ToString() + "]=" + rooms[i].roomIdStr);
					Tools.trace("number of players=" + rooms[i].playerNumber.ToString());
					Tools.trace("room state=" + rooms[i].state.ToString());
					Tools.trace("room leader name=" + rooms[i].leaderName);
					// When set, playerNumber member records follow; otherwise memberList stays
					// null and no member data is read.
					bool hasMembers = dis.readByte() != 0;
					if (hasMembers)
					{
						// Member fields in order: name, guild name, society id, then permission,
						// state and team bytes.
						rooms[i].memberList = new FortBattleMember[rooms[i].playerNumber];
						// Exactly playerNumber records are read. For example, a room reporting 3
						// players consumes three member records before the next room's id is read.
						for (int j = 0; j < rooms[i].playerNumber; j++)
						{
							rooms[i].memberList[j] = new FortBattleMember();
							string playerName = dis.readUTF();
							Tools.trace("playerId[" + j.ToString() + "]=" + playerName);
							rooms[i].memberList[j].name = playerName;
							string guildName = dis.readUTF();
							Tools.trace("guildName=" + guildName);
							rooms[i].memberList[j].guildName = guildName;
							int societyId = dis.readInt();
							Tools.trace("societyId=" + societyId.ToString());
							rooms[i].memberList[j].societyId = societyId;
							int permission = dis.readByte();
							Tools.trace("permission[" + j.ToString() + "]=" + permission.ToString());
							rooms[i].memberList[j].permission = permission;
							int state = dis.readByte();
							Tools.trace("state[" + j.ToString() + "]=" + state.ToString());
							rooms[i].memberList[j].state = state;
							int team = dis.readByte();
							Tools.trace("team[" + j.ToString() + "]=" + team.ToString());
							rooms[i].memberList[j].team = team;
						}
					}
					else
					{
						rooms[i].memberList = null;
					}
				}
				datas = rooms;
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
