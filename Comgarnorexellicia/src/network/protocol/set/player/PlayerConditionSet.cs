/*
 * Reports the player's condition value whenever it changes. It uses two flags: isUpdate marks a
 * pending change and isSend marks a value being sent.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;

public class PlayerConditionSet : PeriodicDataSetProtocol
{
	private sbyte condition;

	private bool isUpdate;

	private bool isSend;

	public PlayerConditionSet() {
		category = 5;
		command = 28;
		// isUpdate starts true, so the default condition of 1 counts as pending before any set
		// call.
		condition = 1;
		isUpdate = true;
		isSend = false;
	}

	public void set(sbyte condition) {
		this.condition = condition;
		isUpdate = true;
	}

	public override bool isSet() {
		if( isSend ) {
			return true;
		}
		if( isUpdate ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Always sends the current condition field, so a value set after this call also goes out in
	/// the same request.
	/// </summary>
	public override void setSendData() {
		isUpdate = false;
		isSend = true;
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			dos.writeByte(condition);
		} catch( Exception e ) {
			ExMethod.printStackTrace(e);
			return false;
		}
		return true;
	}

	protected override void getOriginalParameter(java.io.DataInputStream dis) {
	}

	/// <summary>
	/// Only isSend is cleared; a change made in between leaves isUpdate set so it is reported
	/// again.
	/// </summary>
	public override void dispose() {
		isSend = false;
	}
}
