/*
 * Sends the hair type and hair colour the player chose. Each is written as a 4-byte int after the
 * header.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;

public class PlayerHairSet : DataSetProtocol
{
	private int hairTypeId;

	private int hairColorId;

	public PlayerHairSet(int hairTypeId, int hairColorId) {
		category = 5;
		command = 31;
		this.hairTypeId = hairTypeId;
		this.hairColorId = hairColorId;
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			dos.writeInt(hairTypeId);
			dos.writeInt(hairColorId);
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
