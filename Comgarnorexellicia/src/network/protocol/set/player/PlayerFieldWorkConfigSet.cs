/*
 * Sends a field work configuration. The header is written first, then the configuration object
 * writes its own fields to the same stream.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;
using ellicia.fieldwork;

public class PlayerFieldWorkConfigSet : DataSetProtocol
{
	private FieldWorkConfig fieldWorkConfig;

	/// <summary>
	/// The configuration is stored by reference and serialized only when setParameter runs.
	/// </summary>
	public PlayerFieldWorkConfigSet(FieldWorkConfig fwc) {
		category = 5;
		command = 79;
		fieldWorkConfig = fwc;
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			fieldWorkConfig.write(dos);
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
