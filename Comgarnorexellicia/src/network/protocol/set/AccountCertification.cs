/*
 * Builds the account sign-in protocol and stores the account details the server returns. Creating
 * it turns on token mode, so the game-server request header carries the token rather than the
 * account ID. The request sends client type and version, plus a registration id when the command
 * is 4. The reply fills the account, GUID, GM level, character limit and course bytes.
 */
namespace com.garnorex.ellicia.network.protocol.set
{
	using System;
	using NetCon = com.garnorex.ellicia.config.NetworkConfig;
	using MasterData = com.garnorex.ellicia.master.MasterData;

	public class AccountCertification : DataSetProtocol
	{
		new
		public const int ERROR_ACCESS_STOP = 2;
		new
		public const int ERROR_ACCESS_PENALTY = 3;
		new
		public const int ERROR_GM = 4;
		new
		public const int ERROR_TYPE = 5;
		new
		public const int ERROR_VERSION = 6;
		new
		public const int ERROR_NO_CHARGE = 7;
		new
		public const int ERROR_COURSE = 8;
		new
		public const int ERROR_ALREADY_LOGIN = 9;

		public AccountCertification()
		{
			category = 4;
			command = 3;
			Setting.TokenMode = true;
		}

		public override bool setParameter(java.io.DataOutputStream dos)
		{
			try
			{
				setRequestHeader(dos);
				Tools.trace("gameserver=" + NetCon.GAME_SERVER);
				Tools.trace("registrationId=" + Global.registrationId);
				dos.writeByte(Ellicia.getClientType());
				dos.writeInt(VersionCheck.version);
				// Only when the command is 4 is the registration id sent. A null or empty id is
				// replaced with the literal "error" first.
				if (4 == command)
				{
					if (Global.registrationId == null || Global.registrationId.Length < 1)
					{
						Global.registrationId = "error";
					}
					dos.writeUTF(Global.registrationId);
				}
			}
			catch (Exception e)
			{
				ExMethod.printStackTrace(e);
				return false;
			}
			return true;
		}

		protected override void getOriginalParameter(java.io.DataInputStream dis)
		{
			MasterData.ACCOUNT_ID = dis.readUTF();
			MasterData.GUID = dis.readUTF();
			MasterData.GM_LEVEL = dis.readByte();
			MasterData.CHARACTER_MAX = dis.readByte();
			Tools.trace("masterData.character_max=" + MasterData.CHARACTER_MAX);
			// The course count comes as an unsigned byte, so 0 to 255 entries follow. For example,
			// a count of 2 reads two more bytes.
			MasterData.USER_COURSE = new sbyte[dis.readUnsignedByte()];
			SystemTool.println("MasterData.USER_COURSE.Length=" + MasterData.USER_COURSE.Length);
			for (int i = 0; i < MasterData.USER_COURSE.Length; i++)
			{
				MasterData.USER_COURSE[i] = dis.readByte();
				Tools.trace("MasterData.USER_COURSE[" + i + "]=" + MasterData.USER_COURSE[i]);
			}

			// Records the push-registration sent flag when the registration id was sent.
			if (4 == command)
			{
				Tools.writeGCMSentFlagAndTime();
			}
			SystemTool.println("getOriginalParameter finish");
		}

		public override void dispose()
		{
		}
	}
}
