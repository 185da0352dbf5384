// Stands in for the game server's world activities: fishing, the roulette and the fort battle (crystal battle).
using System;
using System.Collections.Generic;
using System.Threading;

namespace GameServer
{
	/// <summary>One member of a fort battle room (FortBattleMember): a character, or one of the stand-in's own fighters (Character null).</summary>
	public class FortMember
	{
		public Character Character;
		public string Name;
		/// <summary>FortBattleMember.PERMISSION_NORMAL 1, PERMISSION_ROOMLEADER 2.</summary>
		public int Permission = 1;
		public int State = 1;
		/// <summary>1 or 2 once the battle starts, 0 before.</summary>
		public int Team;
	}

	/// <summary>A fort battle room (FortBattleRoom): waiting (1) until its leader starts it, then playing (2) until a side wins.</summary>
	public class FortRoom
	{
		public string Id;
		public int FieldId;
		public int State = 1;
		public List<FortMember> Members = new List<FortMember>();
		/// <summary>Crystals each team (1, 2) has destroyed.</summary>
		public int[] Destroyed = new int[2];
		public Timer Battle;
	}

	public partial class World
	{
		/// <summary>What a field work gives (the fishing place's field work id, 2/39): field work id, item master id, odds weight.</summary>
		public List<int[]> FishingCatches = new List<int[]>
		{
			new[] { 1, 130, 80 },
			new[] { 1, 131, 20 },
		};

		/// <summary>Character id -> the field work setting 5/79 saved (bait item master id, auto 0/1), read back by 5/78.</summary>
		public readonly Dictionary<string, int[]> FieldWorkConfigs = new Dictionary<string, int[]>();

		/// <summary>
		/// The fort battle rooms. A room starts with FortStandInMembers fighters of the stand-in's own beside its
		/// creator (the client's start needs six members); once started, the stand-in's fighters break a crystal
		/// after FortFirstCrystal and then every FortCrystalEvery, and the team that breaks FortCrystalsToWin wins.
		/// </summary>
		public readonly List<FortRoom> FortRooms = new List<FortRoom>();
		public int FortStandInMembers = 5;
		public int FortRoomMax = 20;
		public TimeSpan FortFirstCrystal = TimeSpan.FromSeconds(15);
		public TimeSpan FortCrystalEvery = TimeSpan.FromSeconds(8);
		public int FortCrystalsToWin = 3;
		int nextFortRoom = 1;

		public string NewFortRoomId()
		{
			lock (FortRooms)
			{
				return "R" + (nextFortRoom++).ToString("D5");
			}
		}
	}

	public static class ActivityHandlers
	{
		public static void Register()
		{
			GameProtocol.Register(5, 79, "PlayerFieldWorkConfigSet", FieldWorkConfigSet);
			GameProtocol.Register(5, 76, "PlayerFieldWorkSet", FieldWorkSet);
			GameProtocol.Register(17, 3, "ArenaTestSet", RoomEnter);
			GameProtocol.Register(17, 4, "FortBattleRoomListRequest", RoomList);
			GameProtocol.Register(17, 6, "FortBattleStartSet", RoomStart);
			GameProtocol.Register(17, 9, "FortBattleQuitSet", RoomQuit);
			GameProtocol.Register(17, 10, "ArenaSearchPreviousRoomRequest", PreviousRoom);
			GameProtocol.Register(17, 11, "ArenaReenterSet", RoomReenter);
		}

		/// <summary>PlayerFieldWorkConfigSet (FieldWorkConfig.write): byte 1, byte 1 kind, FishingConfig.write (int bait item id, byte auto). Reply result.</summary>
		static void FieldWorkConfigSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			req.ReadByte();
			req.ReadByte();
			int itemId = req.ReadInt();
			int auto = req.ReadByte();
			Character c = ctx.World.PlayingCharacter(ctx.Account);
			if (c != null)
			{
				lock (ctx.World.FieldWorkConfigs)
				{
					ctx.World.FieldWorkConfigs[c.Id] = new[] { itemId, auto };
				}
				Log.Line("  5/79 " + c.Name + " fishing bait " + itemId + (auto == 1 ? ", auto" : ", manual"));
			}
			GameProtocol.WriteResult(reply, c != null, 0);
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>FieldWorkConfigRequest: DataRequest mode. Reply int n, FieldWorkConfig.read each (byte 1 = fishing, int bait item id, byte auto); 0 keeps the client's defaults.</summary>
		public static void FieldWorkConfig(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			Character c = ctx.World.PlayingCharacter(ctx.Account);
			int[] config = null;
			lock (ctx.World.FieldWorkConfigs)
			{
				if (c != null)
				{
					ctx.World.FieldWorkConfigs.TryGetValue(c.Id, out config);
				}
			}
			if (config == null)
			{
				reply.WriteInt(0);
				return;
			}
			reply.WriteInt(1);
			reply.WriteByte(1);
			reply.WriteInt(config[0]);
			reply.WriteByte(config[1]);
		}

		/// <summary>
		/// PlayerFieldWorkSet (a cast's end): byte 1, int field work id, UTF bait player item id, byte auto, byte success.
		/// Reply result. The bait is used up; a catch, drawn from the field work's FishingCatches, comes as 5/39 and
		/// the fishing skill's new point as 5/63.
		/// </summary>
		static void FieldWorkSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			req.ReadByte();
			int fieldWorkId = req.ReadInt();
			string baitId = req.ReadUTF();
			req.ReadByte();
			bool success = req.ReadByte() == 1;
			World w = ctx.World;
			Character c = w.PlayingCharacter(ctx.Account);
			PlayerItem bait = null;
			if (c != null)
			{
				lock (c.Items)
				{
					bait = c.Items.Find(i => i.Id == baitId);
					if (bait != null && --bait.Stack <= 0)
					{
						c.Items.Remove(bait);
					}
				}
			}
			List<int[]> catches = w.FishingCatches.FindAll(f => f[0] == fieldWorkId);
			if (bait == null || catches.Count == 0)
			{
				Log.Line("  5/76 field work " + fieldWorkId + ": no bait " + baitId + " or nothing to catch there");
				GameProtocol.WriteResult(reply, false, 0);
				FieldHandlers.AddFieldPushes(ctx);
				return;
			}
			if (success)
			{
				int total = 0;
				catches.ForEach(f => total += f[2]);
				int roll = Random.Shared.Next(total);
				int[] caught = catches.Find(f => (roll -= f[2]) < 0);
				w.GiveItem(c, caught[1], 1);
				int point;
				lock (c.Skills)
				{
					c.Skills.TryGetValue(World.FishingSkillId, out point);
					w.LearnSkill(c, World.FishingSkillId, ++point);
				}
				Log.Line("  5/76 " + c.Name + " caught " + w.ItemMaster(caught[1]).Name + " at field work " + fieldWorkId + ", fishing point " + point);
			}
			else
			{
				Log.Line("  5/76 " + c.Name + " lost the bait at field work " + fieldWorkId);
			}
			GameProtocol.WriteResult(reply, true, 0);
			FieldHandlers.AddFieldPushes(ctx);
		}

		static FortMember MemberOf(FortRoom room, Character c)
		{
			return room.Members.Find(m => m.Character == c);
		}

		/// <summary>
		/// ArenaTestSet: byte mode; 1 (create) int field id, else (join) UTF room id. Reply result, error (ArenaTestSet.ERROR_*:
		/// 6 room full, 8 no such waiting room), and when ok the room id.
		/// </summary>
		static void RoomEnter(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int mode = req.ReadByte();
			int fieldId = mode == 1 ? req.ReadInt() : 0;
			string roomId = mode == 1 ? null : req.ReadUTF();
			World w = ctx.World;
			Character c = w.PlayingCharacter(ctx.Account);
			int error = 0;
			FortRoom room = null;
			lock (w.FortRooms)
			{
				if (c == null)
				{
					error = 5;
				}
				else if (mode == 1)
				{
					room = new FortRoom { Id = w.NewFortRoomId(), FieldId = fieldId };
					room.Members.Add(new FortMember { Character = c, Name = c.Name, Permission = 2 });
					for (int i = 1; i <= w.FortStandInMembers; i++)
					{
						room.Members.Add(new FortMember { Name = "ｸﾘｽﾀﾙ兵" + i });
					}
					w.FortRooms.Add(room);
				}
				else
				{
					room = w.FortRooms.Find(r => r.Id == roomId && r.State == 1);
					if (room == null)
					{
						error = 8;
					}
					else if (room.Members.Count >= w.FortRoomMax)
					{
						error = 6;
					}
					else if (MemberOf(room, c) == null)
					{
						room.Members.Add(new FortMember { Character = c, Name = c.Name });
					}
				}
			}
			Log.Line("  17/3 " + (mode == 1 ? "create in field " + fieldId : "join " + roomId) + " -> " + (error == 0 ? "room " + room.Id + ", " + room.Members.Count + " members" : "error " + error));
			GameProtocol.WriteResult(reply, error == 0, error);
			if (error == 0)
			{
				reply.WriteUTF(room.Id);
			}
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>
		/// FortBattleRoomListRequest: DataRequest (all, or UTF room ids). Reply int n, per room UTF id, int players, byte state,
		/// UTF leader, byte has members (the rooms asked by id), and per member UTF name, UTF guild, int society, byte
		/// permission, byte state, byte team.
		/// </summary>
		static void RoomList(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest r = DataRequest.Read(req, true);
			World w = ctx.World;
			lock (w.FortRooms)
			{
				List<FortRoom> rooms = w.FortRooms.FindAll(x => r.UUIds == null || Array.IndexOf(r.UUIds, x.Id) >= 0);
				Log.Line("  17/4 rooms " + r + " -> " + rooms.Count);
				reply.WriteInt(rooms.Count);
				foreach (FortRoom room in rooms)
				{
					FortMember leader = room.Members.Find(m => m.Permission == 2);
					reply.WriteUTF(room.Id);
					reply.WriteInt(room.Members.Count);
					reply.WriteByte(room.State);
					reply.WriteUTF(leader != null ? leader.Name : "");
					reply.WriteBoolean(r.UUIds != null);
					if (r.UUIds == null)
					{
						continue;
					}
					foreach (FortMember m in room.Members)
					{
						reply.WriteUTF(m.Name);
						reply.WriteUTF("");
						reply.WriteInt(0);
						reply.WriteByte(m.Permission);
						reply.WriteByte(m.State);
						reply.WriteByte(m.Team);
					}
				}
			}
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>
		/// FortBattleStartSet: UTF room id. Reply result. The leader of a waiting room of six or more starts it: the members
		/// are split into teams 1 and 2, each character member gets the 17/7 push (FortBattleWaitingReady: int n, UTF room
		/// id), and the stand-in's fighters start breaking crystals.
		/// </summary>
		static void RoomStart(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			string roomId = req.ReadUTF();
			World w = ctx.World;
			Character c = w.PlayingCharacter(ctx.Account);
			bool ok = false;
			lock (w.FortRooms)
			{
				FortRoom room = w.FortRooms.Find(x => x.Id == roomId && x.State == 1);
				FortMember me = room != null ? MemberOf(room, c) : null;
				if (me != null && me.Permission == 2 && room.Members.Count >= 6)
				{
					ok = true;
					room.State = 2;
					for (int i = 0; i < room.Members.Count; i++)
					{
						room.Members[i].Team = i % 2 + 1;
						if (room.Members[i].Character != null)
						{
							w.Push(room.Members[i].Character, 17, 7, b => b.WriteUTF(room.Id));
						}
					}
					room.Battle = new Timer(_ => Crystal(w, room), null, w.FortFirstCrystal, w.FortCrystalEvery);
				}
			}
			Log.Line("  17/6 start " + roomId + " -> " + (ok ? "started" : "refused"));
			GameProtocol.WriteResult(reply, ok, 0);
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>
		/// A crystal of the started room breaks: a team, drawn at random, gets one more (17/8 record byte 1, byte team, byte
		/// crystals), and at FortCrystalsToWin that team wins (byte 2, byte winner) and the room is closed.
		/// </summary>
		static void Crystal(World w, FortRoom room)
		{
			lock (w.FortRooms)
			{
				if (room.State != 2)
				{
					return;
				}
				int team = Random.Shared.Next(2);
				int crystals = ++room.Destroyed[team];
				bool won = crystals >= w.FortCrystalsToWin;
				foreach (FortMember m in room.Members)
				{
					if (m.Character == null || !w.IsPlaying(m.Character))
					{
						continue;
					}
					w.Push(m.Character, 17, 8, b =>
					{
						b.WriteByte(1);
						b.WriteByte(team + 1);
						b.WriteByte(crystals);
					});
					if (won)
					{
						w.Push(m.Character, 17, 8, b =>
						{
							b.WriteByte(2);
							b.WriteByte(team + 1);
						});
					}
				}
				Log.Line("  17/8 room " + room.Id + ": team " + (team + 1) + " has broken " + crystals + (won ? ", team " + (team + 1) + " wins" : ""));
				if (won)
				{
					Close(w, room);
				}
			}
		}

		static void Close(World w, FortRoom room)
		{
			room.State = 0;
			if (room.Battle != null)
			{
				room.Battle.Dispose();
			}
			w.FortRooms.Remove(room);
		}

		/// <summary>
		/// FortBattleQuitSet: UTF room id. Reply result. The character leaves the room; a waiting room's leadership passes to
		/// the next character member, and a room left with no character closes.
		/// </summary>
		static void RoomQuit(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			string roomId = req.ReadUTF();
			World w = ctx.World;
			Character c = w.PlayingCharacter(ctx.Account);
			bool ok = false;
			lock (w.FortRooms)
			{
				FortRoom room = w.FortRooms.Find(x => x.Id == roomId);
				FortMember me = room != null ? MemberOf(room, c) : null;
				if (me != null)
				{
					ok = true;
					room.Members.Remove(me);
					FortMember next = room.Members.Find(m => m.Character != null);
					if (next == null)
					{
						Close(w, room);
					}
					else if (me.Permission == 2)
					{
						next.Permission = 2;
					}
				}
			}
			Log.Line("  17/9 quit " + roomId + " -> " + (ok ? "left" : "not a member"));
			GameProtocol.WriteResult(reply, ok, 0);
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>
		/// ArenaSearchPreviousRoomRequest: DataRequest mode. Reply int n, per room UTF id, byte team 1's and byte team 2's
		/// crystals: the started rooms the character is still a member of (it left the field during the battle).
		/// </summary>
		static void PreviousRoom(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			World w = ctx.World;
			Character c = w.PlayingCharacter(ctx.Account);
			lock (w.FortRooms)
			{
				List<FortRoom> rooms = w.FortRooms.FindAll(x => x.State == 2 && MemberOf(x, c) != null);
				reply.WriteInt(rooms.Count);
				foreach (FortRoom room in rooms)
				{
					reply.WriteUTF(room.Id);
					reply.WriteByte(room.Destroyed[0]);
					reply.WriteByte(room.Destroyed[1]);
				}
				Log.Line("  17/10 previous rooms -> " + rooms.Count);
			}
			FieldHandlers.AddFieldPushes(ctx);
		}

		/// <summary>ArenaReenterSet: UTF room id. Reply result: ok when the room's battle goes on and the character is one of its members.</summary>
		static void RoomReenter(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			string roomId = req.ReadUTF();
			World w = ctx.World;
			Character c = w.PlayingCharacter(ctx.Account);
			bool ok;
			lock (w.FortRooms)
			{
				ok = w.FortRooms.Exists(x => x.Id == roomId && x.State == 2 && MemberOf(x, c) != null);
			}
			Log.Line("  17/11 reenter " + roomId + " -> " + (ok ? "ok" : "refused"));
			GameProtocol.WriteResult(reply, ok, 0);
			FieldHandlers.AddFieldPushes(ctx);
		}
	}
}
