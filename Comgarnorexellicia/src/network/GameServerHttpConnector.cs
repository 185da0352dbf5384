/*
 * Batches game-server protocol objects into one HTTP POST and routes the reply back to them.
 * Callers queue requests with add(). While a request is in flight, or after the last one failed,
 * new entries go to a reserve array instead of the current batch. request() appends due periodic
 * protocols and writes a header plus each queued protocol's parameters. It then lets each protocol
 * read its own part of the reply in the same order and dispatches trailing pushed messages through
 * callPurser. On success reset() disposes the sent batch and promotes the reserve; on failure the
 * batch stays queued for the next call.
 */
using com.garnorex.ellicia;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.network.protocol.push.field;
using com.garnorex.ellicia.network.protocol.set;
using com.garnorex.ellicia.util;
using com.tordetra.io;
using java.io;
using javax.microedition.io;
using System;
using System.Diagnostics;
namespace com.garnorex.ellicia.network
{

	public class GameServerHttpConnector
	{
		/// <summary>
		/// Starting size of the current, reserve and periodic arrays; DEFAULT_UP is how many slots
		/// each growth adds.
		/// </summary>
		private static int DEFAULT_CAPACITY = 50;
		private static int DEFAULT_UP = 15;
		public static long CPU_WAIT_TIME = 100L;
		/// <summary>
		/// Byte passed back and forth with the server: each request sends it and each successful
		/// reply overwrites it with the server's value.
		/// </summary>
		public static int netGuide = 0;
		/// <summary>
		/// The batch the next request() sends; reserveProtocols collects entries added while a
		/// request runs or after a failure.
		/// </summary>
		private GameServerProtocol[] currentProtocols;
		private GameServerProtocol[] reserveProtocols;
		/// <summary>
		/// Repeating requests, at most one per category and command pair; only entries whose
		/// isSet() is true are sent.
		/// </summary>
		private PeriodicDataSetProtocol[] periodicProtocols;
		private int currentCapacity;
		private int reserveCapacity;
		private int currentCount;
		private int reserveCount;
		private string URL;
		public bool isConnecting;
		/// <summary>
		/// Set when the last request threw; while true, add() queues into reserve and the current
		/// batch is kept so it can be sent again.
		/// </summary>
		private bool isError;
		public long connectedTime;
		public GameServerHttpConnector(string url)
		{
			this.URL = url;
			this.currentCapacity = GameServerHttpConnector.DEFAULT_CAPACITY;
			this.reserveCapacity = GameServerHttpConnector.DEFAULT_CAPACITY;
			this.currentProtocols = new GameServerProtocol[this.currentCapacity];
			this.reserveProtocols = new GameServerProtocol[this.reserveCapacity];
			this.currentCount = 0;
			this.isConnecting = false;
			this.connectedTime = SystemTool.currentTimeMillis();
		}
		public void dispose()
		{
			this.currentProtocols = null;
			this.reserveProtocols = null;
			this.URL = null;
		}
		private void addCurrent(GameServerProtocol prots)
		{
			// Grows while one free slot is still left, so the array always ends in a null that
			// reset() walks up to. Example: at capacity 50 and count 49, the next add first grows
			// the array to 65.
			if (this.currentCount >= this.currentCapacity - 1)
			{
				int num = this.currentCapacity + GameServerHttpConnector.DEFAULT_UP;
				GameServerProtocol[] array = new GameServerProtocol[num];
				for (int i = 0; i < this.currentCapacity; i++)
				{
					array[i] = this.currentProtocols[i];
				}
				this.currentProtocols = array;
				this.currentCapacity = num;
			}
			this.currentProtocols[this.currentCount] = prots;
			this.currentCount++;
		}
		private void addReserve(GameServerProtocol prots)
		{
			// Same one-spare-slot growth as addCurrent, so the copy loop in reset() meets a null
			// before the reserve array ends.
			if (this.reserveCount >= this.reserveCapacity - 1)
			{
				int num = this.reserveCapacity + GameServerHttpConnector.DEFAULT_UP;
				GameServerProtocol[] array = new GameServerProtocol[num];
				for (int i = 0; i < this.reserveCapacity; i++)
				{
					array[i] = this.reserveProtocols[i];
				}
				this.reserveProtocols = array;
				this.reserveCapacity = num;
			}
			this.reserveProtocols[this.reserveCount] = prots;
			this.reserveCount++;
		}
		public void addPeriodic(PeriodicDataSetProtocol prots)
		{
			if (this.periodicProtocols == null)
			{
				this.periodicProtocols = new PeriodicDataSetProtocol[GameServerHttpConnector.DEFAULT_CAPACITY];
			}
			int num = this.periodicProtocols.Length;
			// Fills the first empty slot, or replaces an entry with the same category and command,
			// so registering a pair again swaps it in place.
			for (int i = 0; i < num; i++)
			{
				if (this.periodicProtocols[i] == null)
				{
					this.periodicProtocols[i] = prots;
					return;
				}
				if (this.periodicProtocols[i].category == prots.category && this.periodicProtocols[i].command == prots.command)
				{
					this.periodicProtocols[i] = prots;
					return;
				}
			}
			// Full with no match: grow by DEFAULT_UP and put the new entry in the first new slot.
			PeriodicDataSetProtocol[] array = new PeriodicDataSetProtocol[num + GameServerHttpConnector.DEFAULT_UP];
			for (int j = 0; j < num; j++)
			{
				array[j] = this.periodicProtocols[j];
			}
			array[num] = prots;
			this.periodicProtocols = array;
		}

		public void add (GameServerProtocol prots)
		{
			if (this.isConnecting || this.isError) {
				this.addReserve (prots);
			} else {
				this.addCurrent (prots);
			}
		}

		public bool isExists(GameServerProtocol protocol)
		{
			return this.isExists(protocol.category, protocol.command);
		}
		public bool isExists(int category, int command)
		{
			// While a request runs only the reserve is searched, because the current batch is
			// already being sent. After an error with no request running, the current array is
			// searched.
			if (this.isConnecting)
			{
				for (int i = 0; i < this.reserveCount; i++)
				{
					if (this.reserveProtocols[i] == null)
					{
						break;
					}
					if (this.reserveProtocols[i].category == category && this.reserveProtocols[i].command == command)
					{
						return true;
					}
				}
			}
			else
			{
				for (int i = 0; i < this.currentCount; i++)
				{
					if (this.currentProtocols[i] == null)
					{
						break;
					}
					if (this.currentProtocols[i].category == category && this.currentProtocols[i].command == command)
					{
						return true;
					}
				}
			}
			return false;
		}
		private bool isCurrentExists(int category, int command)
		{
			for (int i = 0; i < this.currentCount; i++)
			{
				if (this.currentProtocols[i] == null)
				{
					break;
				}
				if (this.currentProtocols[i].category == category && this.currentProtocols[i].command == command)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// True when nothing is in flight, the current batch is empty and no periodic entry reports
		/// isSet(); request() then returns without connecting. Reserve entries are not counted
		/// here.
		/// </summary>
		public bool isEnd()
		{
			if (this.isConnecting)
			{
				return false;
			}
			if (0 < this.currentCount)
			{
				return false;
			}
			if (this.periodicProtocols != null)
			{
				for (int i = 0; i < this.periodicProtocols.Length; i++)
				{
					if (this.periodicProtocols[i] == null)
					{
						break;
					}
					if (this.periodicProtocols[i].isSet())
					{
						return false;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Reads a category short and a command short, then hands the rest of the stream to the
		/// matching push parser. The parser's bool decides whether request() reads another header.
		/// Unlisted pairs return false and end that loop. Example: 6 then 9 goes to
		/// FieldMonsterProtocol; 5 then 37 goes to FieldPlayerLoginStatus.
		/// </summary>
		private bool callPurser(DataInputStream dis)
		{
			int num = dis.readShort();
			int num2 = dis.readShort();
			if (6 == num)
			{
				if (9 == num2)
				{
					return FieldMonsterProtocol.parse(dis);
				}
				if (8 == num2)
				{
					return FieldPlayerProtocol.parse(dis, false);
				}
				if (12 == num2)
				{
					return FieldPlayerProtocol.parse(dis, true);
				}
				if (3 == num2)
				{
					return FieldNPCProtocol.parse(dis);
				}
			}
			if (5 == num)
			{
				if (19 == num2)
				{
					return FieldChatLogRequest.parse(dis);
				}
				if (37 == num2)
				{
					return FieldPlayerLoginStatus.parse(dis);
				}
				if (39 == num2)
				{
					return FieldPickupItemProtocol.parse(dis);
				}
				if (36 == num2)
				{
					return FieldPickupBaseExperienceProtocol.parse(dis);
				}
				if (6 == num2)
				{
					return FieldPickupJobExperienceProtocol.parse(dis);
				}
				if (30 == num2)
				{
					return FieldPickupJobSkillSlotProtocol.parse(dis);
				}
				if (55 == num2)
				{
					return FieldPickupMoneyProtocol.parse(dis);
				}
				if (35 == num2)
				{
					return FieldPartyInvitedProtocol.parse(dis);
				}
				if (38 == num2)
				{
					return FieldGuildInvitedProtocol.parse(dis);
				}
				if (92 == num2)
				{
					return FieldGuildMasterShiftProtocol.parse(dis);
				}
				if (56 == num2)
				{
					return FieldTradeInvitedProtocol.parse(dis);
				}
				if (63 == num2)
				{
					return FieldPickupSkillProficiencyProtocol.parse(dis);
				}
				if (67 == num2)
				{
					return FieldPlayerBuffStatus.parse(dis);
				}
				if (32 == num2)
				{
					return FieldFriendInvitedProtocol.parse(dis);
				}
			}
			// The last two pairs: 8/3 goes to the party member parser and 11/5 to the trade box
			// parser.
			return (8 == num && 3 == num2) ? FieldPartyMemberProtocol.parse(dis) : ((11 == num && 5 == num2) ? FieldTradeBox.parse(dis) : false);
		}
        public void request(bool isLog = false)
		{
			if (this.isEnd())
			{
				return;
			}
			ByteDataOutputStream byteDataOutputStream = new ByteDataOutputStream();
			// Set before the periodic pass, so any add() from here on goes to reserve.
			this.isConnecting = true;
			// Periodic entries are merged only on a fresh round; after a failure the kept batch is
			// sent again as it stands. A pair already in the current batch is skipped so it is not
			// sent twice.
			if (!this.isError && this.periodicProtocols != null)
			{
				for (int i = 0; i < this.periodicProtocols.Length; i++)
				{
					if (this.periodicProtocols[i] == null)
					{
						break;
					}
					if (this.periodicProtocols[i].isSet() && !this.isCurrentExists(periodicProtocols[i].category, periodicProtocols[i].command))
					{
						this.periodicProtocols[i].setSendData();
						this.addCurrent(this.periodicProtocols[i]);
					}
				}
			}
			this.isError = false;
			HttpConnection httpConnection = null;
			DataInputStream dataInputStream = null;
			DataOutputStream dataOutputStream = null;
			try
			{
				if (MasterData.GUID == null)
				{
					MasterData.GUID = "";
				}
				Tools.trace("create post data");
				// The first body byte selects the identity: 3 followed by the stored token, or 1
				// followed by the account id.
				if (Setting.TokenMode)
				{
					byteDataOutputStream.writeByte(3);
					byteDataOutputStream.writeUTF(Setting.garnorexToken);
					Tools.trace("post token");
				}
				else
				{
					byteDataOutputStream.writeByte(1);
					byteDataOutputStream.writeUTF(MasterData.ACCOUNT_ID);
					Tools.trace("post MasterData.ACCOUNT_ID=" + MasterData.ACCOUNT_ID);
				}
				// Token mode lasts for a single request; later requests send the account id.
				Setting.TokenMode = false;
				Tools.trace("connection guide=" + GameServerHttpConnector.netGuide);
				byteDataOutputStream.writeByte(GameServerHttpConnector.netGuide);
				Tools.trace("number of commands=" + ByteUtil.intTo2Byte(this.currentCount));
				// The count goes out as two bytes. The loop then writes protocol bodies until it
				// meets a null or a setParameter that returns false.
				byteDataOutputStream.writeShort(ByteUtil.intTo2Byte(this.currentCount));
				for (int i = 0; i < this.currentCount; i++)
				{
					if (this.currentProtocols[i] == null || !this.currentProtocols[i].setParameter(byteDataOutputStream))
					{
						break;
					}
				}
				byteDataOutputStream.flush();
				// The body is fully buffered first, then written in one piece before connect().
				httpConnection = Connector.open(this.URL, 0, true);
				httpConnection.setRequestMethod(0);
				httpConnection.setRequestProperty(NetworkResourceRequest.REQUEST_PROPERTY_CONTENT_TYPE, NetworkResourceRequest.CONTENT_TYPE);
				dataOutputStream = new DataOutputStream(httpConnection.openOutputStream());
				dataOutputStream.write(byteDataOutputStream.toByteArray());
				dataOutputStream.flush();
				dataOutputStream.close();
				dataOutputStream = null;
				httpConnection.connect();
				dataInputStream = httpConnection.openDataInputStream();
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				Tools.trace("packet size : " + httpConnection.getLength());
				// The reply starts with the new guide byte, followed by a short.
				GameServerHttpConnector.netGuide = dataInputStream.readByte();
				short num = dataInputStream.readShort();
				SystemTool.println("recieve command : " + this.currentCount);
				// Each queued protocol reads its reply section in the order it was written. A
				// false result returns at once; the finally block still runs with isError false,
				// so the batch is reset and pushed messages are not read.
				for (int i = 0; i < this.currentCount; i++)
				{
					if (this.currentProtocols[i] == null)
					{
						break;
					}
					if (!this.currentProtocols[i].getParameter(dataInputStream))
					{
						return;
					}
				}

				// Whatever follows the per-request sections is a sequence of pushed messages, each
				// with its own header.
				while(this.callPurser(dataInputStream)){
				}
				 
				stopwatch.Stop();
				dataInputStream.close();
				dataInputStream = null;
				httpConnection.close();
				httpConnection = null;
				this.connectedTime = SystemTool.currentTimeMillis();
			}
			catch (Exception ex)
			{
                ExMethod.printStackTrace(ex);
				// Leaves the current batch intact for the next request() and makes later add()
				// calls go to reserve.
				this.isError = true;
			}
			finally
			{
				try
				{
					byteDataOutputStream.close();
					if (dataOutputStream != null)
					{
						dataOutputStream.close();
						dataOutputStream = null;
					}
					if (dataInputStream != null)
					{
						dataInputStream.close();
						dataInputStream = null;
					}
					if (httpConnection != null)
					{
						httpConnection.close();
						httpConnection = null;
					}
					// The sent batch is discarded only after a successful exchange.
					if (!this.isError)
					{
						this.reset();
					}
				}
				catch (Exception ex2)
				{
                    ExMethod.printStackTrace(ex2);
				}
				// Cleared only after reset(), so a protocol added meanwhile goes to reserve and is
				// moved into the next batch instead of being dropped with the sent one.
				this.isConnecting = false;
				Tools_common.SystemGCCollect();
			}
		}
		private void reset()
		{
			// Stops at the first null, which the spare-slot growth in addCurrent guarantees.
			// Entries reporting isAutoDispose() are disposed; the rest are only removed from the
			// array.
			for (int i = 0; this.currentProtocols[i] != null; i++)
			{
				if (this.currentProtocols[i].isAutoDispose())
				{
					this.currentProtocols[i].dispose();
				}
				this.currentProtocols[i] = null;
			}
			// The new current array is at least as large as the reserve, so every reserved entry
			// fits when copied.
			if (this.currentCapacity < this.reserveCapacity)
			{
				this.currentCapacity = this.reserveCapacity;
			}
			this.currentProtocols = new GameServerProtocol[this.currentCapacity];
			for (int i = 0; i < this.reserveCount; i++)
			{
				if (this.reserveProtocols[i] == null)
				{
					break;
				}
				this.currentProtocols[i] = this.reserveProtocols[i];
			}
			// Promoted entries become the next batch, and an empty reserve array with the same
			// capacity starts collecting again.
			this.currentCount = this.reserveCount;
			this.reserveProtocols = new GameServerProtocol[this.reserveCapacity];
			this.reserveCount = 0;
		}
	}
}
