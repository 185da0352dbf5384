/*
 * Sends a new item bag limit. The body is one 4-byte int after the header.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;

public class PlayerItemBagLimitSet : DataSetProtocol
{
	private int limit;

	public PlayerItemBagLimitSet(int limit) {
		category = 5;
		command = 29;
		this.limit = limit;
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			dos.writeInt(limit);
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
