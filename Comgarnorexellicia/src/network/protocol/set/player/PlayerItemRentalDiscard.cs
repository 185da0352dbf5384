/*
 * Asks the server to discard one rented item. The reply is a list of ids; if the request's own
 * item id is in that list, discardItem is set to the item.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;
using ellicia.item;

public class PlayerItemRentalDiscard : DataSetProtocol
{
	private Item item;

	public bool isEnd;

	public Item discardItem;

	public PlayerItemRentalDiscard(Item item) {
		category = 5;
		command = 82;
		this.item = item;
		isEnd = false;
		discardItem = null;
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			// A count byte of 1 comes before the single item id.
			dos.writeByte(1);
			dos.writeUTF(this.item.id);
		} catch( Exception e ) {
			ExMethod.printStackTrace(e);
			return false;
		}
		return true;
	}

	protected override void getOriginalParameter(java.io.DataInputStream dis) {
		// Every id is read even after a match so the stream ends where the reply ends; discardItem
		// stays null if no id matches.
		int num = dis.readUnsignedByte();
		for( int i = 0; i < num; i++ ) {
			string text = dis.readUTF();
			if( this.item.id.Equals(text) ) {
				discardItem = this.item;
			}
		}
	}

	public override void dispose() {
		isEnd = true;
	}

	public Item getItem() {
		return item;
	}
}
