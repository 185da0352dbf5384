/*
 * Puts an amount of money into the trade box. The amount is written as a 4-byte int after the
 * header.
 */
namespace com.garnorex.ellicia.network.protocol.set.trade;
using System;

public class TradeBoxMoneySet : DataSetProtocol
{
	private int money;

	public TradeBoxMoneySet(int money) {
		this.money = money;
		category = 11;
		command = 8;
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			dos.writeInt(money);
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
