/*
 * Collects the ids of players invited to trade and sends them in batches. Each id is wrapped in a
 * new link node. setSendData moves pending nodes behind any outgoing ones, setParameter writes
 * every id and dispose drops the outgoing chain.
 */
namespace com.garnorex.ellicia.network.protocol.set.trade;
using System;
using ellicia.network.model;

public class TradeInviteSet : PeriodicDataSetProtocol
{
	/// <summary>
	/// Pending chain head, linked through each node's next field.
	/// </summary>
	private LinkId invitePlayerId;

	private LinkId sendPlayerId;

	public TradeInviteSet() {
		invitePlayerId = null;
		sendPlayerId = null;
		category = 11;
		command = 1;
	}

	/// <summary>
	/// A new node is made for each call, so the caller's string is never linked itself. The same id
	/// given twice is queued twice.
	/// </summary>
	public void set(string id) {
		if( invitePlayerId == null ) {
			invitePlayerId = new LinkId(id);
		} else {
			for( LinkId linkId = invitePlayerId; linkId != null; linkId = linkId.next ) {
				if( linkId.next == null ) {
					linkId.next = new LinkId(id);
					return;
				}
			}
		}
	}

	public override bool isSet() {
		if( sendPlayerId != null ) {
			return true;
		}
		if( invitePlayerId != null ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Joins pending invites after outgoing ones that were not disposed, so both go out together.
	/// </summary>
	public override void setSendData() {
		if( sendPlayerId == null ) {
			sendPlayerId = invitePlayerId;
		} else {
			for( LinkId linkId = sendPlayerId; linkId != null; linkId = linkId.next ) {
				if( linkId.next == null ) {
					linkId.next = invitePlayerId;
					break;
				}
			}
		}
		// Clears the pending head so new invites start a fresh chain.
		invitePlayerId = null;
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			// Counts first because the count byte comes before the ids.
			int num = 0;
			for( LinkId linkId = sendPlayerId; linkId != null; linkId = linkId.next ) {
				num++;
			}
			dos.writeByte(num);
			for( LinkId linkId2 = sendPlayerId; linkId2 != null; linkId2 = linkId2.next ) {
				dos.writeUTF(linkId2.id);
			}
		} catch( Exception e ) {
			ExMethod.printStackTrace(e);
			return false;
		}
		return true;
	}

	protected override void getOriginalParameter(java.io.DataInputStream dis) {
	}

	public override void dispose() {
		sendPlayerId = null;
	}
}
