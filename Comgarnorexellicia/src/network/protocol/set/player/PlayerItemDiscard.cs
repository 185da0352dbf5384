/*
 * Batches item discards. set adds items to a pending chain. setSendData appends that chain to the
 * outgoing one, and setParameter writes each item id with its stack as a negative amount.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;
using ellicia.item;

public class PlayerItemDiscard : PeriodicDataSetProtocol
{
	/// <summary>
	/// Pending chain head, linked through each item's nextItem field.
	/// </summary>
	private Item itemLog;

	private Item SendItemLog;

	public PlayerItemDiscard() {
		itemLog = null;
		SendItemLog = null;
		category = 5;
		command = 52;
	}

	/// <summary>
	/// The items themselves are linked, so an item should be passed to set only once while it is
	/// queued.
	/// </summary>
	public void set(Item itemLog) {
		if( this.itemLog == null ) {
			this.itemLog = itemLog;
		} else {
			for( Item item = this.itemLog; item != null; item = item.nextItem ) {
				if( item.nextItem == null ) {
					item.nextItem = itemLog;
					return;
				}
			}
		}
	}

	public override bool isSet() {
		if( SendItemLog != null ) {
			return true;
		}
		if( itemLog != null ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Pending items follow any outgoing items that have not been disposed yet.
	/// </summary>
	public override void setSendData() {
		if( SendItemLog == null ) {
			SendItemLog = itemLog;
		} else {
			for( Item item = SendItemLog; item != null; item = item.nextItem ) {
				if( item.nextItem == null ) {
					item.nextItem = itemLog;
					break;
				}
			}
		}
		itemLog = null;
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			int num = 0;
			for( Item item = SendItemLog; item != null; item = item.nextItem ) {
				num++;
			}
			dos.writeByte(num);
			for( Item item2 = SendItemLog; item2 != null; item2 = item2.nextItem ) {
				dos.writeUTF(item2.id);
				// The stack is negated so the server gets a change in count: discarding a stack of
				// 3 sends -3.
				dos.writeInt(item2.stack * -1);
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
		SendItemLog = null;
	}
}
