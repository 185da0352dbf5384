/*
 * Sends one item's lock state. The body is a fixed count byte of 1, the item id, and 1 or 0 for
 * locked or unlocked.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;
using ellicia.item;

public class PlayerItemLock : DataSetProtocol
{
	private Item item;

	public PlayerItemLock(Item item) {
		category = 5;
		command = 8;
		this.item = item;
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			dos.writeByte(1);
			dos.writeUTF(item.id);
			// Reads the lock flag as it is when the request is written, not when the object was
			// built.
			dos.writeByte(item.isLock ? 1 : 0);
		} catch( Exception e ) {
			ExMethod.printStackTrace(e);
			return false;
		}
		return true;
	}

	protected override void getOriginalParameter(java.io.DataInputStream dis) {
	}

	public override void dispose() {
	}
}
