// Stands in for the game server's protocol layer: one batch of the game protocol (notes/flow-and-jobs.md §2.2), the same over HTTP and TCP, dispatched by (category, command).
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>What one batch carries besides its protocols: who sent it and the pushes to send back.</summary>
	public class GameRequest
	{
		public World World;
		public string Transport;
		/// <summary>1 = account id (MasterData.ACCOUNT_ID), 3 = sign-in token (Setting.garnorexToken, AccountCertification).</summary>
		public int LoginType;
		public string Login;
		/// <summary>The account the login names, or null (unknown id, empty token).</summary>
		public Account Account;
		public int NetGuide;
		/// <summary>Push events written after the replies (category, command, body); the list is ended with an unknown pair.</summary>
		public List<Push> Pushes = new List<Push>();
	}

	public class Push
	{
		public short Category;
		public short Command;
		public byte[] Body;
	}

	/// <summary>
	/// Reads a protocol's request fields (the header is already read) and writes its reply body (the header
	/// cat, cmd is already written). Each handler must read exactly what the client's setParameter wrote,
	/// since the next protocol follows without a length.
	/// </summary>
	public delegate void Handler(GameRequest ctx, JavaReader req, JavaWriter reply);

	/// <summary>The fields DataRequestProtocol writes after the header: mode, then page or ids.</summary>
	public class DataRequest
	{
		public const int REQUEST_ALL = 1;
		public const int REQUEST_PAGE = 2;
		public const int REQUEST_BY_ID = 3;
		public int Mode;
		public int Page;
		public int Length;
		public int[] Ids;
		public string[] UUIds;

		/// <summary>
		/// Mode 3 sends u8 n then n ints or n UTFs; which one is the caller's to say (byUUId), as the client
		/// writes UTFs only for requestByUUIds.
		/// </summary>
		public static DataRequest Read(JavaReader req, bool byUUId = false)
		{
			DataRequest r = new DataRequest();
			r.Mode = req.ReadUnsignedByte();
			if (r.Mode == REQUEST_BY_ID)
			{
				int n = req.ReadUnsignedByte();
				if (byUUId)
				{
					r.UUIds = new string[n];
					for (int i = 0; i < n; i++) r.UUIds[i] = req.ReadUTF();
				}
				else
				{
					r.Ids = new int[n];
					for (int i = 0; i < n; i++) r.Ids[i] = req.ReadInt();
				}
			}
			else if (r.Mode == REQUEST_PAGE)
			{
				r.Page = req.ReadInt();
				r.Length = req.ReadInt();
			}
			return r;
		}

		public override string ToString()
		{
			switch (Mode)
			{
				case REQUEST_PAGE: return "page " + Page + "x" + Length;
				case REQUEST_BY_ID: return "ids " + (Ids != null ? string.Join(",", Ids) : string.Join(",", UUIds));
				default: return "all";
			}
		}
	}

	public static class GameProtocol
	{
		static readonly Dictionary<int, Handler> handlers = new Dictionary<int, Handler>();
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();

		static GameProtocol()
		{
			AccountHandlers.Register();
			MasterHandlers.Register();
			PlayerHandlers.Register();
			FieldHandlers.Register();
			BattleHandlers.Register();
			CharacterHandlers.Register();
			ItemHandlers.Register();
			SocialHandlers.Register();
			ActivityHandlers.Register();
		}

		static int Key(int category, int command) { return category << 16 | (command & 0xFFFF); }

		public static void Register(int category, int command, string name, Handler handler)
		{
			handlers[Key(category, command)] = handler;
			names[Key(category, command)] = name;
		}

		/// <summary>DataSetProtocol's reply start: u8 result (1 = ok), u8 error.</summary>
		public static void WriteResult(JavaWriter reply, bool ok, int error)
		{
			reply.WriteByte(ok ? 1 : 0);
			reply.WriteByte(error);
		}

		/// <summary>
		/// Request: u8 loginType, UTF token or account id, u8 netGuide, u16 count, then per protocol s16 cat,
		/// s16 cmd and its fields. Reply: u8 netGuide, s16, per protocol s16 cat, s16 cmd and its reply, then
		/// the pushes and a closing 0,0 pair.
		/// </summary>
		public static byte[] Handle(World world, byte[] body, string transport)
		{
			JavaReader req = new JavaReader(body);
			GameRequest ctx = new GameRequest();
			ctx.World = world;
			ctx.Transport = transport;
			ctx.LoginType = req.ReadUnsignedByte();
			ctx.Login = req.ReadUTF();
			ctx.NetGuide = req.ReadUnsignedByte();
			int count = (ushort)req.ReadShort();
			ctx.Account = ctx.LoginType == 3 ? world.AccountByToken(ctx.Login) : world.AccountById(ctx.Login);

			JavaWriter reply = new JavaWriter();
			reply.WriteByte(ctx.NetGuide);
			reply.WriteShort(count);
			List<string> done = new List<string>();
			for (int i = 0; i < count; i++)
			{
				if (req.Remaining == 0)
				{
					// The client stops writing at a protocol whose setParameter fails.
					break;
				}
				short category = req.ReadShort();
				short command = req.ReadShort();
				Handler handler;
				if (!handlers.TryGetValue(Key(category, command), out handler))
				{
					// The request has no lengths, so nothing after an unknown protocol can be read.
					Log.Line(transport + " " + Who(ctx) + " UNHANDLED " + category + "/" + command + " (" + i + " of " + count + "); rest of batch dropped");
					break;
				}
				reply.WriteShort(category);
				reply.WriteShort(command);
				handler(ctx, req, reply);
				done.Add(category + "/" + command + " " + names[Key(category, command)]);
			}
			Character me = world.PlayingCharacter(ctx.Account);
			if (transport == "TCP" && me != null)
			{
				// What was queued for this character (Outbox.cs) rides on its TCP replies.
				ctx.Pushes.AddRange(world.TakePushes(me));
			}
			foreach (Push p in ctx.Pushes)
			{
				reply.WriteShort(p.Category);
				reply.WriteShort(p.Command);
				reply.WriteBytes(p.Body);
			}
			// No client parser knows 0/0, so it ends GameServerHttpConnector.callPurser's loop.
			reply.WriteShort(0);
			reply.WriteShort(0);
			Log.Line(transport + " " + Who(ctx) + " [" + string.Join("; ", done) + "]" + (ctx.Pushes.Count > 0 ? " +" + ctx.Pushes.Count + " pushes" : "") + " -> " + reply.Length + " bytes");
			return reply.ToArray();
		}

		static string Who(GameRequest ctx)
		{
			string login = ctx.LoginType == 3 ? "token " + World.Short(ctx.Login) : "id " + ctx.Login;
			return (ctx.Account != null ? ctx.Account.Id : "no account") + " (" + login + ")";
		}
	}
}
