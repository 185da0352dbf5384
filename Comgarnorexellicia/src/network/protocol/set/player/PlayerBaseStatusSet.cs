/*
 * Sends the player's six base stats. set stores the latest status object. setSendData moves it
 * into the outgoing slot, setParameter writes it and dispose clears it.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;
using ellicia.character.status;

public class PlayerBaseStatusSet : PeriodicDataSetProtocol
{
	private BaseStatus baseStatus;

	private BaseStatus sendBaseStatus;

	public PlayerBaseStatusSet() {
		baseStatus = null;
		sendBaseStatus = null;
		category = 5;
		command = 24;
	}

	/// <summary>
	/// A later call before setSendData replaces the earlier one, so only the newest status is sent.
	/// </summary>
	public void set(BaseStatus baseStatus) {
		this.baseStatus = baseStatus;
	}

	public override bool isSet() {
		if( sendBaseStatus != null ) {
			return true;
		}
		if( baseStatus != null ) {
			return true;
		}
		return false;
	}

	public override void setSendData() {
		// With nothing new pending, the outgoing status is kept as it is.
		if( baseStatus != null ) {
			sendBaseStatus = baseStatus;
			baseStatus = null;
		}
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			// Each stat goes out as a 16-bit short, in the fixed order str, vit, inte, agi, dex,
			// luk.
			dos.writeShort(sendBaseStatus.str);
			dos.writeShort(sendBaseStatus.vit);
			dos.writeShort(sendBaseStatus.inte);
			dos.writeShort(sendBaseStatus.agi);
			dos.writeShort(sendBaseStatus.dex);
			dos.writeShort(sendBaseStatus.luk);
		} catch( Exception e ) {
			ExMethod.printStackTrace(e);
			return false;
		}
		return true;
	}

	protected override void getOriginalParameter(java.io.DataInputStream dis) {
	}

	public override void dispose() {
		sendBaseStatus = null;
	}
}
