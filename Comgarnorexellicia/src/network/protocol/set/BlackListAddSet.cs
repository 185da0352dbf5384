/*
 * Sends player ids to add to a block list as a periodic protocol, keeping a pending chain of ids
 * and an in-flight chain. setSendData moves the pending chain onto the end of the in-flight one,
 * so ids from a failed round are sent again together with new ones; dispose drops the in-flight
 * chain once a round succeeds.
 */
namespace com.garnorex.ellicia.network.protocol.set
{
	using System;
	using LinkId = com.garnorex.ellicia.network.model.LinkId;

	public class BlackListAddSet : PeriodicDataSetProtocol
	{
		private LinkId invitePlayerId;

		private LinkId sendPlayerId;


		public BlackListAddSet()
		{
			invitePlayerId = null;
			sendPlayerId = null;
			category = 14;
			command = 2;
		}

		/// <summary>
		/// Appends the id to the tail of the pending chain by walking from the head.
		/// </summary>
		public virtual void set(string id)
		{
			if (invitePlayerId == null)
			{
				invitePlayerId = new LinkId(id);
			}
			else
			{
				for (LinkId link = invitePlayerId; link != null; link = link.next)
				{
					if (link.next == null)
					{
						link.next = new LinkId(id);
						break;
					}
				}
			}
		}

		public override bool isSet()
		{
			if (sendPlayerId != null)
			{
				return true;
			}
			if (invitePlayerId != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Joins the pending chain onto the tail of any chain still in flight from a failed round,
		/// e.g. unsent A and B plus new C give A, B, C.
		/// </summary>
		public override void setSendData()
		{
			if (sendPlayerId == null)
			{
				sendPlayerId = invitePlayerId;
			}
			else
			{
				for (LinkId link = sendPlayerId; link != null; link = link.next)
				{
					if (link.next == null)
					{
						link.next = invitePlayerId;
						break;
					}
				}
			}
			invitePlayerId = null;
		}

		public override bool setParameter(java.io.DataOutputStream dos)
		{
			try
			{
				setRequestHeader(dos);
				// The chain is counted first because the count byte must come before the ids, e.g.
				// 3 ids are written as the byte 3 followed by three UTF strings.
				int size = 0;
				for (LinkId link = sendPlayerId; link != null; link = link.next)
				{
					size++;
				}

				dos.writeByte(size);

				for (LinkId link = sendPlayerId; link != null; link = link.next)
				{
					dos.writeUTF(link.id);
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
		}

		public override void dispose()
		{
			sendPlayerId = null;
		}
	}
}
