// Stands in for the game server's account category (4): certification, the account's settings and the device transfer.
using System;

namespace GameServer
{
	public static class AccountHandlers
	{
		public const int ERROR_ACCESS_STOP = 2;
		public const int ERROR_GM = 4;
		public const int ERROR_TYPE = 5;
		public const int ERROR_VERSION = 6;

		public static void Register()
		{
			GameProtocol.Register(4, 3, "AccountCertification", Certification);
			GameProtocol.Register(4, 7, "AccountConfigRequest", ConfigRequest);
			GameProtocol.Register(4, 12, "ChangeTypesOfMachinePacket", ChangeTypesOfMachine);
		}

		/// <summary>
		/// Request: UTF sign-in id, u8 1, UTF store, UTF transfer code. Reply: result, error (1-6, World.CheckMigration);
		/// on success the code's account's characters are the sender's.
		/// </summary>
		static void ChangeTypesOfMachine(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			req.ReadUTF();
			req.ReadUnsignedByte();
			string store = req.ReadUTF();
			string code = req.ReadUTF();
			int error = ctx.World.Migrate(ctx.Account, code);
			Log.Line("  4/12 " + store + " code " + code + " -> " + (error == 0 ? "characters moved to " + ctx.Account.Id : "error " + error));
			GameProtocol.WriteResult(reply, error == 0, error);
		}

		/// <summary>
		/// Request: u8 client type, int version. Reply: result, error, then (read whatever the result)
		/// UTF account id, UTF GUID, u8 GM level, u8 character slots, u8 n + n course bytes.
		/// </summary>
		static void Certification(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int clientType = req.ReadUnsignedByte();
			int version = req.ReadInt();
			World w = ctx.World;
			Account a = ctx.LoginType == 3 ? ctx.Account : null;
			int error = 0;
			if (a == null)
			{
				error = ERROR_ACCESS_STOP;
			}
			else if (clientType != w.ClientType)
			{
				error = ERROR_TYPE;
			}
			else if (version < w.Version)
			{
				error = ERROR_VERSION;
			}
			else if (w.Maintenance && a.GmLevel == 0)
			{
				error = ERROR_GM;
			}
			Log.Line("  4/3 client type " + clientType + ", version " + version + " -> " + (error == 0 ? "ok, account " + a.Id : "error " + error));
			GameProtocol.WriteResult(reply, error == 0, error);
			if (error == 0)
			{
				reply.WriteUTF(a.Id);
				reply.WriteUTF(a.Guid);
				reply.WriteByte(a.GmLevel);
				reply.WriteByte(a.CharacterMax);
				reply.WriteByte(a.Courses.Count);
				foreach (byte c in a.Courses)
				{
					reply.WriteByte(c);
				}
			}
			else
			{
				reply.WriteUTF("");
				reply.WriteUTF("");
				reply.WriteByte(0);
				reply.WriteByte(0);
				reply.WriteByte(0);
			}
		}

		/// <summary>
		/// Request: DataRequestProtocol mode (all). Reply: an int the client discards (0), then
		/// Configuration.read: int n, n x (int id, byte value).
		/// </summary>
		static void ConfigRequest(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			reply.WriteInt(0);
			if (ctx.Account == null)
			{
				reply.WriteInt(0);
				return;
			}
			lock (ctx.Account.Config)
			{
				reply.WriteInt(ctx.Account.Config.Count);
				foreach (var kv in ctx.Account.Config)
				{
					reply.WriteInt(kv.Key);
					reply.WriteByte(kv.Value);
				}
			}
		}
	}
}
