/*
 * Sends login, logout or timeout continuation signals for a player (category 5). login, logout and
 * continueTimeOut set command to 3, 4 or 5, and the constructor sets no command, so one of them
 * must run before setParameter. Every request starts with the player id. Login adds a fixed byte 5
 * and VersionCheck.version, and continuation adds the timeout length. A successful login reply is
 * parsed into playerPosition.
 */
using System;
using com.garnorex.ellicia.network.model;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	public class PlayerSignal : DataSetProtocol
	{
		public PlayerSignal(string pId)
		{
			category = 5;
			playerId = pId;
		}
		public void login()
		{
			command = 3;
		}
		public void logout()
		{
			command = 4;
		}
		public void continueTimeOut(int value)
		{
			command = 5;
			conTimeoutLength = value;
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
				dos.writeUTF(playerId);
				// Logout (command 4) writes only the player id.
				if (3 == command)
				{
					dos.writeByte(5);
					dos.writeInt(VersionCheck.version);
				}
				else
				{
					if (5 == command)
					{
						dos.writeInt(conTimeoutLength);
					}
				}
			}
			catch (Exception ex)
			{
				Tools.trace("exception in PlayerSignal.cs:setPamameter()");
				ex.printStackTrace();
				return false;
			}
			return true;
		}
		protected override void getOriginalParameter(DataInputStream dis)
		{
			// Only successful login replies are read; other commands leave playerPosition
			// unchanged.
			if (command == 3 && result)
			{
				this.playerPosition = new PlayerPosition();
				this.playerPosition.create(dis);
			}
		}
		public override void dispose()
		{
		}
		private string playerId;
		private int conTimeoutLength;
		public PlayerPosition playerPosition;
	}
}
