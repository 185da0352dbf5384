/*
 * Sends a death notice that carries only the header. set raises the flag, isSet reports it, and
 * dispose clears it once the notice is released.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;

public class PlayerDead : PeriodicDataSetProtocol
{
	private bool isDead;

	public PlayerDead() {
		category = 5;
		command = 47;
		isDead = false;
	}

	public void set() {
		isDead = true;
	}

	public override bool isSet() {
		return isDead;
	}

	/// <summary>
	/// Nothing needs preparing, because the request has no body.
	/// </summary>
	public override void setSendData() {
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
		} catch( Exception e ) {
			ExMethod.printStackTrace(e);
			return false;
		}
		return true;
	}

	protected override void getOriginalParameter(java.io.DataInputStream dis) {
	}

	public override void dispose() {
		isDead = false;
	}
}
