/*
 * Batches game-server protocols and sends them in one length-prefixed exchange over a socket that
 * stays open between calls. Callers queue protocols with add, or addPeriodic for repeating ones,
 * then call request. request sends the current batch, reads each protocol's reply in the same
 * order, and passes any trailing pushed messages to callPurser until it returns false. While a
 * request is running or after an error, new protocols go to a reserve list, and reset moves that
 * list into the current batch after a successful exchange.
 */
namespace com.garnorex.ellicia.network
{
	using System;
	using SocketConnection = com.tordetra.io.SocketConnection;
	using NetCon = com.garnorex.ellicia.config.NetworkConfig;
	using ByteDataOutputStream = com.garnorex.ellicia.media.ByteDataOutputStream;
	using FieldMonsterProtocol = com.garnorex.ellicia.network.protocol.push.field.FieldMonsterProtocol;
	using FieldPlayerProtocol = com.garnorex.ellicia.network.protocol.push.field.FieldPlayerProtocol;
	using FieldNPCProtocol = com.garnorex.ellicia.network.protocol.push.field.FieldNPCProtocol;
	using FieldChatLogRequest = com.garnorex.ellicia.network.protocol.push.field.FieldChatLogRequest;
	using FieldPlayerLoginStatus = com.garnorex.ellicia.network.protocol.push.field.FieldPlayerLoginStatus;
	using FieldPickupItemProtocol = com.garnorex.ellicia.network.protocol.push.field.FieldPickupItemProtocol;
	using FieldPickupBaseExperienceProtocol = com.garnorex.ellicia.network.protocol.push.field.FieldPickupBaseExperienceProtocol;
	using FieldPickupJobExperienceProtocol = com.garnorex.ellicia.network.protocol.push.field.FieldPickupJobExperienceProtocol;
	using FieldPickupJobSkillSlotProtocol = com.garnorex.ellicia.network.protocol.push.field.FieldPickupJobSkillSlotProtocol;
	using FieldPickupMoneyProtocol = com.garnorex.ellicia.network.protocol.push.field.FieldPickupMoneyProtocol;
	using FieldPartyInvitedProtocol = com.garnorex.ellicia.network.protocol.push.field.FieldPartyInvitedProtocol;
	using FieldGuildInvitedProtocol = com.garnorex.ellicia.network.protocol.push.field.FieldGuildInvitedProtocol;
	using FieldGuildMasterShiftProtocol = com.garnorex.ellicia.network.protocol.push.field.FieldGuildMasterShiftProtocol;
	using FieldTradeInvitedProtocol = com.garnorex.ellicia.network.protocol.push.field.FieldTradeInvitedProtocol;
	using FieldPickupSkillProficiencyProtocol = com.garnorex.ellicia.network.protocol.push.field.FieldPickupSkillProficiencyProtocol;
	using FieldPlayerBuffStatus = com.garnorex.ellicia.network.protocol.push.field.FieldPlayerBuffStatus;
	using FieldFriendInvitedProtocol = com.garnorex.ellicia.network.protocol.push.field.FieldFriendInvitedProtocol;
	using FieldPartyMemberProtocol = com.garnorex.ellicia.network.protocol.push.field.FieldPartyMemberProtocol;
	using FieldTradeBox = com.garnorex.ellicia.network.protocol.push.field.FieldTradeBox;
	using PeriodicDataSetProtocol = com.garnorex.ellicia.network.protocol.set.PeriodicDataSetProtocol;
	using FortBattleWaitingReady = com.garnorex.ellicia.network.protocol.set.FortBattleWaitingReady;
	using FortBattleGeneralRequest = com.garnorex.ellicia.network.protocol.request.FortBattleGeneralRequest;

	public class GameServerTCPConnector
	{
		/// <summary>
		/// Starting slot count for the current and reserve arrays and for the first periodic array;
		/// each growth adds DEFAULT_UP slots.
		/// </summary>
		private const int DEFAULT_CAPACITY = 50;

		private const int DEFAULT_UP = 15;

		/// <summary>
		/// Protocols sent by the next request. Indexes 0 to currentCount-1 are filled and later
		/// slots stay null, and loops use the first null as an early stop.
		/// </summary>
		private GameServerProtocol[] currentProtocols;

		/// <summary>
		/// Protocols queued while isConnecting or isError is set; reset moves them into
		/// currentProtocols after a successful request.
		/// </summary>
		private GameServerProtocol[] reserveProtocols;

		/// <summary>
		/// Repeating protocols, at most one per category and command pair. request adds each one
		/// whose isSet returns true to the batch. Slots fill from index 0 with no gaps, so the
		/// first null ends the list.
		/// </summary>
		private PeriodicDataSetProtocol[] periodicProtocols;

		private int currentCapacity;

		private int reserveCapacity;

		private int currentCount;

		private int reserveCount;

		private string URL;

		/// <summary>
		/// True from the start of request until its cleanup finishes; add sends new protocols to
		/// the reserve list while it is set.
		/// </summary>
		public bool isConnecting;

		/// <summary>
		/// Set when the last exchange failed. It keeps the current batch for a resend, sends new
		/// protocols to reserve, and makes request skip adding periodic protocols.
		/// </summary>
		private bool isError;

		public long connectedTime;

		/// <summary>
		/// Incremented after each exchange whose reply length was read, and wrapped back to 0 at
		/// int.MaxValue.
		/// </summary>
		public int connectedCount;

		public static int netGuide = 0;

		private SocketConnection con;

		private java.io.DataInputStream dis;

		private java.io.DataOutputStream dos;



		public GameServerTCPConnector(string url)
		{
			URL = url;
			currentCapacity = DEFAULT_CAPACITY;
			reserveCapacity = DEFAULT_CAPACITY;
			currentProtocols = new GameServerProtocol[currentCapacity];
			reserveProtocols = new GameServerProtocol[reserveCapacity];
			currentCount = 0;
			isConnecting = false;
			connectedTime = SystemTool.currentTimeMillis();
			connectedCount = 0;
			con = null;
			dis = null;
			dos = null;
		}

		/// <summary>
		/// Releases the protocol arrays and the URL; the socket and streams are left as they are.
		/// </summary>
		public virtual void dispose()
		{
			currentProtocols = null;
			reserveProtocols = null;
			URL = null;
		}

		/// <summary>
		/// Closes any open socket and streams, then nulls them even if a close throws, so the next
		/// request opens a fresh connection to the new URL.
		/// </summary>
		public virtual void setURL(string url)
		{
			try
			{
				if (con != null)
				{
					con.close();
				}
				if (dos != null)
				{
					dos.close();
				}
				if (dis != null)
				{
					dis.close();
				}
			}
			catch (Exception e)
			{
				ExMethod.printStackTrace(e);
			}
			finally
			{
				con = null;
				dos = null;
				dis = null;
			}
			URL = url;
		}

		/// <summary>
		/// Appends to the current batch and grows the array by DEFAULT_UP when only one free slot
		/// remains, so a trailing null is always left; reset's first loop stops on that null.
		/// Example: with capacity 50 and count 49, the array grows to 65 before index 49 is
		/// written.
		/// </summary>
		private void addCurrent(GameServerProtocol prots)
		{
			if (currentCount >= currentCapacity - 1)
			{
				int newCapacity = currentCapacity + DEFAULT_UP;
				GameServerProtocol[] newProtocols = new GameServerProtocol[newCapacity];
				for (int i = 0; i < currentCapacity; i++)
				{
					newProtocols[i] = currentProtocols[i];
				}
				currentProtocols = newProtocols;
				currentCapacity = newCapacity;
			}
			currentProtocols[currentCount] = prots;
			currentCount++;
		}

		/// <summary>
		/// Uses the same growth rule as addCurrent, applied to the reserve list.
		/// </summary>
		private void addReserve(GameServerProtocol prots)
		{
			if (reserveCount >= reserveCapacity - 1)
			{
				int newCapacity = reserveCapacity + DEFAULT_UP;
				GameServerProtocol[] newProtocols = new GameServerProtocol[newCapacity];
				for (int i = 0; i < reserveCapacity; i++)
				{
					newProtocols[i] = reserveProtocols[i];
				}
				reserveProtocols = newProtocols;
				reserveCapacity = newCapacity;
			}
			reserveProtocols[reserveCount] = prots;
			reserveCount++;
		}

		/// <summary>
		/// Stores the protocol in the first empty slot, or replaces the entry with the same
		/// category and command, so each pair is held once. When every slot holds another pair, the
		/// array grows by DEFAULT_UP and the new protocol takes index len.
		/// </summary>
		public virtual void addPeriodic(PeriodicDataSetProtocol prots)
		{
			if (periodicProtocols == null)
			{
				periodicProtocols = new PeriodicDataSetProtocol[DEFAULT_CAPACITY];
			}
			int len = periodicProtocols.Length;
			for (int i = 0; i < len; i++)
			{
				if (periodicProtocols[i] == null)
				{
					periodicProtocols[i] = prots;
					return;
				}
				if (periodicProtocols[i].category == prots.category && periodicProtocols[i].command == prots.command)
				{
					periodicProtocols[i] = prots;
					return;
				}
			}
			PeriodicDataSetProtocol[] newProtocols = new PeriodicDataSetProtocol[len + DEFAULT_UP];
			for (int i = 0; i < len; i++)
			{
				newProtocols[i] = periodicProtocols[i];
			}
			newProtocols[len] = prots;
			periodicProtocols = newProtocols;
		}

		/// <summary>
		/// Queued protocols go out on the next request. Routing them to reserve during a request or
		/// after an error leaves the batch being sent or retried unchanged.
		/// </summary>
		public virtual void add(GameServerProtocol prots)
		{
			if (isConnecting || isError)
			{
				addReserve(prots);
			}
			else
			{
				addCurrent(prots);
			}
		}

		public virtual bool isExists(GameServerProtocol protocol)
		{
			return isExists(protocol.category, protocol.command);
		}

		/// <summary>
		/// Searches the reserve list while a request is running and the current list otherwise;
		/// periodic protocols are not searched.
		/// </summary>
		public virtual bool isExists(int category, int command)
		{
			if (isConnecting)
			{
				for (int i = 0; i < reserveCount; i++)
				{
					if (reserveProtocols[i] == null)
					{
						break;
					}
					if (reserveProtocols[i].category == category && reserveProtocols[i].command == command)
					{
						return true;
					}
				}
			}
			else
			{
				for (int i = 0; i < currentCount; i++)
				{
					if (currentProtocols[i] == null)
					{
						break;
					}
					if (currentProtocols[i].category == category && currentProtocols[i].command == command)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Checks only the current batch, so request can skip a periodic protocol whose pair is
		/// already queued.
		/// </summary>
		private bool isCurrentExists(int category, int command)
		{
			for (int i = 0; i < currentCount; i++)
			{
				if (currentProtocols[i] == null)
				{
					break;
				}
				if (currentProtocols[i].category == category && currentProtocols[i].command == command)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True when nothing needs sending: no request is running, the current batch is empty, and
		/// no periodic protocol reports isSet. Reserve entries alone do not count, so they wait
		/// until a request with current work reaches reset.
		/// </summary>
		public virtual bool isEnd()
		{
			if (isConnecting)
			{
				return false;
			}
			if (0 < currentCount)
			{
				return false;
			}
			if (periodicProtocols != null)
			{
				for (int i = 0; i < periodicProtocols.Length; i++)
				{
					if (periodicProtocols[i] == null)
					{
						break;
					}
					if (periodicProtocols[i].isSet())
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Reads one pushed message header as two shorts, category then command, and gives the
		/// stream to the matching parser. The parser's result decides whether request reads another
		/// message, and an unmatched pair returns false, which ends the loop.
		/// </summary>
		private bool callPurser(java.io.DataInputStream dis)
		{
			int category = dis.readShort();
			int command = dis.readShort();
			if (6 == category)
			{
				if (9 == command)
				{
					return FieldMonsterProtocol.parse(dis);
				}
				if (8 == command)
				{
					return FieldPlayerProtocol.parse(dis, false);
				}
				if (12 == command)
				{
					return FieldPlayerProtocol.parse(dis, true);
				}
				if (3 == command)
				{
					return FieldNPCProtocol.parse(dis);
				}
			}
			if (5 == category)
			{
				if (19 == command)
				{
					return FieldChatLogRequest.parse(dis);
				}
				if (37 == command)
				{
					return FieldPlayerLoginStatus.parse(dis);
				}
				if (39 == command)
				{
					return FieldPickupItemProtocol.parse(dis);
				}
				if (36 == command)
				{
					return FieldPickupBaseExperienceProtocol.parse(dis);
				}
				if (6 == command)
				{
					return FieldPickupJobExperienceProtocol.parse(dis);
				}
				if (30 == command)
				{
					return FieldPickupJobSkillSlotProtocol.parse(dis);
				}
				if (55 == command)
				{
					return FieldPickupMoneyProtocol.parse(dis);
				}
				if (35 == command)
				{
					return FieldPartyInvitedProtocol.parse(dis);
				}
				if (38 == command)
				{
					return FieldGuildInvitedProtocol.parse(dis);
				}
				if (92 == command)
				{
					return FieldGuildMasterShiftProtocol.parse(dis);
				}
				if (56 == command)
				{
					return FieldTradeInvitedProtocol.parse(dis);
				}
				if (63 == command)
				{
					return FieldPickupSkillProficiencyProtocol.parse(dis);
				}
				if (67 == command)
				{
					return FieldPlayerBuffStatus.parse(dis);
				}
				if (32 == command)
				{
					return FieldFriendInvitedProtocol.parse(dis);
				}
			}
			if (8 == category && 3 == command)
			{
				return FieldPartyMemberProtocol.parse(dis);
			}
			if (11 == category && 5 == command)
			{
				return FieldTradeBox.parse(dis);
			}
			if (17 == category)
			{
				if (7 == command)
				{
					return FortBattleWaitingReady.parse(dis);
				}
				if (8 == command)
				{
					return FortBattleGeneralRequest.parse(dis);
				}
			}
			return false;
		}

		/// <summary>
		/// Sends the whole current batch in one frame and reads the reply. Failures are recorded in
		/// isError rather than thrown. Unless isEnd returns early, the method always sleeps 200 ms
		/// before it returns.
		/// </summary>
		public virtual void request()
		{
			if (isEnd())
			{
				return;
			}
			ByteDataOutputStream bdos = new ByteDataOutputStream();
			isConnecting = true;
			// Periodic protocols join the batch only on a fresh attempt; after an error, the
			// retried batch is sent exactly as it was.
			if (!isError && periodicProtocols != null)
			{
				for (int i = 0; i < periodicProtocols.Length; i++)
				{
					if (periodicProtocols[i] == null)
					{
						break;
					}
					if (periodicProtocols[i].isSet() && !isCurrentExists(periodicProtocols[i].category, periodicProtocols[i].command))
					{
						periodicProtocols[i].setSendData();
						addCurrent(periodicProtocols[i]);
					}
				}
			}
			isError = false;
			try
			{
				if (com.garnorex.ellicia.master.MasterData.GUID == null)
				{
					com.garnorex.ellicia.master.MasterData.GUID = "";
				}
				// Header layout: a mode byte with either the token or the account id as UTF, then
				// the shared netGuide byte, then the protocol count.
				if (Setting.TokenMode)
				{
					bdos.writeByte(3);
					bdos.writeUTF(Setting.garnorexToken);
				}
				else
				{
					bdos.writeByte(1);
					bdos.writeUTF(com.garnorex.ellicia.master.MasterData.ACCOUNT_ID);
				}
				bdos.writeByte(GameServerHttpConnector.netGuide);
				// The count written is currentCount even if the loop below stops early at a null
				// or when setParameter returns false.
				bdos.writeShort(com.garnorex.ellicia.util.ByteUtil.intTo2Byte(currentCount));
				for (int i = 0; i < currentCount; i++)
				{
					if (currentProtocols[i] == null)
					{
						break;
					}
					if (!currentProtocols[i].setParameter(bdos))
					{
						break;
					}
				}
				bdos.flush();
				// The socket is opened once and reused; it is nulled on error or by setURL, which
				// makes the next request reconnect.
				if (con == null)
				{
					con = javax.microedition.io.Connector.open(URL);
					con.openRemotePort();
					con.connect();
				}
				dos = con.openDataOutputStream();
				dis = con.openDataInputStream();
				// The frame is a 4-byte length followed by the payload, and the reply length is
				// read into totalBytes the same way.
				dos.writeInt(bdos.toByteArray().Length);
				dos.write(bdos.toByteArray());
				dos.flush();
				int totalBytes = dis.readInt();
				if (LoadingScreen.Instance != null)
				{
					LoadingScreen.Instance.addMiniGauge();
				}
				Global.mTotalProtocolBytes = totalBytes;
				// The interval is recorded only from the second reply onward, since the first
				// reply has no previous time to compare with.
				if (Global.mReadProtocolLastTime != 0)
				{
					Global.mReadProtocolInterval = (int)(SystemTool.currentTimeMillis() - Global.mReadProtocolLastTime);
				}
				Global.mReadProtocolLastTime = SystemTool.currentTimeMillis();
				// A zero or negative reply length marks the exchange failed, so the batch is kept
				// and resent by the next request.
				if (totalBytes <= 0)
				{
					isError = true;
				}
				else
				{
					sbyte[] bytes = new sbyte[totalBytes];
					dis.read(ref bytes);
					java.io.ByteArrayInputStream bais = null;
					java.io.DataInputStream bdis = null;
					try
					{
						bais = new java.io.ByteArrayInputStream(bytes);
						bdis = new java.io.DataInputStream(bais);
						// The server's netGuide byte replaces the shared value and is written back
						// in the next request header; ctrl is read only to advance the stream.
						GameServerHttpConnector.netGuide = bdis.readByte();
						int ctrl = bdis.readShort();
						// Replies are read in the order the protocols were written. If
						// getParameter returns false, the method returns at once and skips pushed
						// messages and the connection counters. Cleanup still runs with isError
						// unset, so reset clears the batch.
						for (int i = 0; i < currentCount; i++)
						{
							if (currentProtocols[i] == null)
							{
								break;
							}
							if (!currentProtocols[i].getParameter(bdis))
							{
								return;
							}
						}
						// The remaining bytes are pushed messages, each consumed by one callPurser
						// call until a call returns false.
						while (callPurser(bdis))
						{
						}
					}
					catch (Exception e)
					{
						SystemTool.println(e);
						ExMethod.printStackTrace(e);
						isError = true;
					}
					finally
					{
						if (bdis != null)
						{
							bdis.close();
							bdis = null;
						}
						if (bais != null)
						{
							bais.close();
							bais = null;
						}
					}
				}
				connectedTime = SystemTool.currentTimeMillis();
				connectedCount++;
				if (connectedCount >= int.MaxValue)
				{
					connectedCount = 0;
				}
			}
			catch (Exception e)
			{
				SystemTool.println(e);
				ExMethod.printStackTrace(e);
				isError = true;
			}
			finally
			{
				bool allClose = false;
				try
				{
					bdos.close();
					// On success, reset clears the sent batch and promotes the reserve. On error,
					// the connection is closed so the next request reconnects and resends the same
					// batch.
					if (!isError)
					{
						reset();
					}
					else
					{
						if (con != null)
						{
							con.close();
							con = null;
						}
						if (dos != null)
						{
							dos.close();
							dos = null;
						}
						if (dis != null)
						{
							dis.close();
							dis = null;
						}
					}
				}
				catch (Exception e)
				{
					ExMethod.printStackTrace(e);
					allClose = true;
				}
				finally
				{
					// If a close threw, the references are still dropped so the broken connection
					// is not reused.
					if (allClose)
					{
						con = null;
						dos = null;
						dis = null;
					}
				}
				// Cleared only after reset(), so a protocol added meanwhile goes to reserve and is
				// moved into the next batch instead of being dropped with the sent one.
				isConnecting = false;
				// Spaces successive requests at least 200 ms apart.
				Tools_common.ThreadSleep(200);
			}
		}

		/// <summary>
		/// Disposes each sent protocol that asks for it, then gives the current list a new array at
		/// least as large as the reserve's and copies the reserve into it in order. Example: 3
		/// reserved entries become current entries 0 to 2, currentCount becomes 3, and the reserve
		/// starts empty.
		/// </summary>
		private void reset()
		{
			// Stops at the first null, which addCurrent's growth rule keeps present after the last
			// entry.
			for (int i = 0; currentProtocols[i] != null; i++)
			{
				if (currentProtocols[i].isAutoDispose())
				{
					currentProtocols[i].dispose();
				}
				currentProtocols[i] = null;
			}
			if (currentCapacity < reserveCapacity)
			{
				currentCapacity = reserveCapacity;
			}
			currentProtocols = new GameServerProtocol[currentCapacity];
			for (int i = 0; i < reserveCount; i++)
			{
				if (reserveProtocols[i] == null)
				{
					break;
				}
				currentProtocols[i] = reserveProtocols[i];
			}
			currentCount = reserveCount;
			reserveProtocols = new GameServerProtocol[reserveCapacity];
			reserveCount = 0;
		}
	}
}
