/*
 * Sends the second trade confirmation. Its body is a single fixed byte of 1, like the first
 * confirmation, but it uses command 4.
 */
namespace com.garnorex.ellicia.network.protocol.set.trade;
using System;

public class TradeFixSecondSet : DataSetProtocol
{
	public TradeFixSecondSet() {
		category = 11;
		command = 4;
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			dos.writeByte(1);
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
