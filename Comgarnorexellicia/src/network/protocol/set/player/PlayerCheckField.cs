/*
 * Asks the server about a field by id. When the reply succeeds, it keeps the member count the
 * server returns. isEnd becomes true at dispose so the caller can poll for completion.
 */
namespace com.garnorex.ellicia.network.protocol.set.player;
using System;

public class PlayerCheckField : DataSetProtocol
{
	public const int ERROR_CONFLICT = 2;

	private int fieldId;

	public bool isEnd;

	public int memberNum;

	public PlayerCheckField(int fieldId) {
		category = 5;
		command = 71;
		this.fieldId = fieldId;
		isEnd = false;
	}

	public override bool setParameter(java.io.DataOutputStream dos) {
		try {
			setRequestHeader(dos);
			dos.writeInt(fieldId);
		} catch( Exception e ) {
			ExMethod.printStackTrace(e);
			return false;
		}
		return true;
	}

	/// <summary>
	/// memberNum is read only on success; otherwise it keeps its default of 0.
	/// </summary>
	protected override void getOriginalParameter(java.io.DataInputStream dis) {
		if( result ) {
			memberNum = dis.readInt();
		}
	}

	public override void dispose() {
		isEnd = true;
	}
}
