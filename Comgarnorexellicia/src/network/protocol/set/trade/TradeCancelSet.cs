/*
 * Cancels the current trade. The request has only the header.
 */
namespace com.garnorex.ellicia.network.protocol.set.trade;
using System;

public class TradeCancelSet : DataSetProtocol
{
	public TradeCancelSet() {
		category = 11;
		command = 9;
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
	}
}
