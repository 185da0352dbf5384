/*
 * Sends the first trade confirmation. It is the header plus one fixed byte of 1.
 */
namespace com.garnorex.ellicia.network.protocol.set.trade;
using System;

public class TradeFixFirstSet : DataSetProtocol
{
	public TradeFixFirstSet() {
		category = 11;
		command = 3;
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
